/*
 * Tests run the full-screen saver frmScrSafer in two ways: through RunProgram with command-line
 * arguments and a callback that gets the form and may run several times, or directly over a native
 * TfenroVan made by Module1.LSCreateApp and released with LSFreeApp. Private effect methods are
 * bound by name with Delegate.CreateDelegate and given ANSI paths made with Marshal; private
 * fields are read through Field. The pictures come from MakePicture in solid colours, so a check
 * only has to read the centre colour of what the picture box shows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NUnit.Framework;

namespace fenroVan.Tests
{
    /// <summary>
    /// The full-screen saver (/s): a run through the start, then the rules it rests on.
    /// </summary>
    [TestFixture]
    public unsafe class SaverTests : TestSupport
    {
        /// <summary>
        /// Matches the effect methods: two ANSI file names in, success out; CreateDelegate throws
        /// if a named method has another signature.
        /// </summary>
        private delegate bool ShowEffect(sbyte* pJpgFileName1, sbyte* pJpgFileName2);
        /// <summary>
        /// Matches DoCheckRandomNumber, bound the same way.
        /// </summary>
        private delegate bool CheckRandomNumber(TLSStringList* pLSStrList, uint dwValue1, uint dwValue2);

        [Test]
        public void Saver_ShowsThePicturesOneAfterAnotherWithAnEffectAndEndsOnAKey()
        {
            this.MakePicture("pics/a.jpg", Color.Red, 320, 200);
            this.MakePicture("pics/sub/b.png", Color.Lime, 200, 320);
            File.WriteAllText(Path.Combine(this.m_Dir, "pics", "notes.txt"), "no picture");
            // The tree holds a picture in a subfolder and a text file, so only the two pictures
            // may show. OnlyEffect("Fade") adds the lines that leave Fade the only effect.
            this.WriteSettings(new[] { "Folder=" + Path.Combine(this.m_Dir, "pics"), "Interval=1", "RandomMode=0" }.Concat(OnlyEffect("Fade")).ToArray());
            List<string> aNames = new List<string>();
            List<Color> aColors = new List<Color>();
            List<long> aTimes = new List<long>();
            uint dwShowModus = 0;
            bool bNotRegistratedShown = false;
            Stopwatch aWatch = Stopwatch.StartNew();

            // Each new name is recorded once, with the centre colour, the time, the effect and the
            // label state. "Info" means no picture yet. After the second name, Space ends the
            // saver.
            int iResult = RunProgram(new[] { "/s" }, aForm =>
            {
                string pText = Field<Label>(aForm, "lblInfo").Text;
                if (pText != "Info" && (aNames.Count == 0 || aNames.Last() != pText))
                {
                    aNames.Add(pText);
                    aColors.Add(CenterColor(Field<PictureBox>(aForm, "pictureBox").Image));
                    aTimes.Add(aWatch.ElapsedMilliseconds);
                    dwShowModus = Field<uint>(aForm, "m_dwShowModus");
                    bNotRegistratedShown = Field<Label>(aForm, "lblNotRegistrated").Visible;
                }
                if (aNames.Count == 2)
                    Raise(aForm, "OnKeyDown", new KeyEventArgs(Keys.Space));
            });

            Assert.That(iResult, Is.EqualTo(0));
            Assert.That(aNames, Is.EqualTo(new[] { "a.jpg", "b.png" }));
            Assert.That(IsNear(aColors[0], Color.Red), aColors[0].ToString());
            Assert.That(IsNear(aColors[1], Color.Lime), aColors[1].ToString());
            // Interval=1 must leave at least a second between the pictures.
            Assert.That(aTimes[1] - aTimes[0], Is.GreaterThanOrEqualTo(1000));
            Assert.That(dwShowModus, Is.EqualTo(7U), "the fade, the one effect switched on");
            Assert.That(bNotRegistratedShown, Is.True, "the licence server refuses");
            // No form remains open after the saver has ended.
            Assert.That(Application.OpenForms.Count, Is.EqualTo(0));
        }

        [Test]
        public void Saver_WithNoPictureInTheFolders_SaysSo()
        {
            Directory.CreateDirectory(Path.Combine(this.m_Dir, "empty"));
            // An empty folder and a missing one, so no picture can be found.
            this.WriteSettings("Folder=" + Path.Combine(this.m_Dir, "empty"), "Folder=" + Path.Combine(this.m_Dir, "missing"));
            string pText = null;
            bool bReadingShown = true;

            RunProgram(new[] { "/s" }, aForm =>
            {
                // Nothing is read until timerScrSaver runs; by then the reading label must be
                // hidden.
                if (!Field<System.Windows.Forms.Timer>(aForm, "timerScrSaver").Enabled)
                    return;
                pText = Field<Label>(aForm, "lblInfo").Text;
                bReadingShown = Field<Label>(aForm, "lblReadingPictures").Visible;
                aForm.DoEndScrSaver();
            });

            Assert.That(pText, Is.EqualTo("No pictures found"));
            Assert.That(bReadingShown, Is.False);
        }

        [Test]
        public void Saver_EndsOnAMouseMoveOfMoreThanAFewPixelsOrAButton()
        {
            this.WriteSettings("Interval=60");
            List<bool> aOpenAfter = new List<bool>();
            // Moves from where the pointer is (X reports it when the window comes up): none, a few
            // pixels, then more, or a button.
            Size[] aMoves = { new Size(0, 0), new Size(4, -3), new Size(12, 0) };

            // First run, no button: the pointer moves by 0, by (4,-3), then by (12,0). Second run:
            // the pointer stays still and the left button is held on the third event.
            foreach (MouseButtons aLastButton in new[] { MouseButtons.None, MouseButtons.Left })
            {
                int iStep = 0;
                RunProgram(new[] { "/s" }, aForm =>
                {
                    PictureBox aPictureBox = Field<PictureBox>(aForm, "pictureBox");
                    Point aPoint = aPictureBox.PointToClient(Cursor.Position) + (aLastButton == MouseButtons.None ? aMoves[iStep] : Size.Empty);
                    // The button is set only on the third call.
                    MouseButtons aButton = iStep == 2 ? aLastButton : MouseButtons.None;
                    Raise(aPictureBox, "OnMouseMove", new MouseEventArgs(aButton, 0, aPoint.X, aPoint.Y, 0));
                    aOpenAfter.Add(!aForm.IsDisposed && aForm.Visible);
                    ++iStep;
                }, 10000);
            }

            // In each run the first two events keep the saver open and the third ends it: the
            // 12-pixel move in the first, the button in the second.
            Assert.That(aOpenAfter, Is.EqualTo(new[] { true, true, false, true, true, false }));
        }

        [Test]
        public void Start_PreviewReturnsAtOnceAndTheSaverSwitchIsReadInAnyCase()
        {
            this.WriteSettings("Interval=60");
            int iSaverWindows = 0;

            Stopwatch aWatch = Stopwatch.StartNew();
            // /p with a number returns 0 within five seconds and opens no saver window; the count
            // of 1 below comes from the upper-case -S run alone.
            Assert.That(RunProgram(new[] { "/p", "1234" }, aForm => ++iSaverWindows), Is.EqualTo(0));
            Assert.That(aWatch.ElapsedMilliseconds, Is.LessThan(5000));
            RunProgram(new[] { "-S" }, aForm =>
            {
                ++iSaverWindows;
                aForm.DoEndScrSaver();
            });

            Assert.That(iSaverWindows, Is.EqualTo(1));
        }

        [Test]
        public void Settings_AreReadWithTheirDefaultsForWhatTheFileLacks()
        {
            // A new app with no settings file yet holds the defaults: 10 seconds, 50 %, random on,
            // no folders, and szIniFile naming the test's settings file.
            TfenroVan* pfenroVan = Module1.LSCreateApp();
            Assert.That(pfenroVan->dwTimeInterval, Is.EqualTo(10U));
            Assert.That(pfenroVan->dwQuality, Is.EqualTo(50U));
            Assert.That(pfenroVan->bRandomMode, Is.EqualTo(1));
            Assert.That(NativeMethods.LSGetCount((TLSList*)pfenroVan->pFolderList), Is.EqualTo(0U));
            Assert.That(new string(pfenroVan->szIniFile), Is.EqualTo(this.SettingsFile));

            // The file has a section header and a folder line with spaces around its parts, which
            // LoadSettings trims to /p/two; Quality=0 is ignored in favour of 50.
            this.WriteSettings("[fenroVan]", "Folder=/p/one", "Folder = /p/two ", "Interval=30", "Quality=0", "RandomMode=0", "Zoom=0", "Blur=x");
            Module1.LoadSettings(pfenroVan, pfenroVan->szIniFile);

            Assert.That(NativeMethods.LSGetCount((TLSList*)pfenroVan->pFolderList), Is.EqualTo(2U));
            // Index 1 is the second folder; the list counts from 0.
            Assert.That(new string(Module1.LSGetString(pfenroVan->pFolderList, 1)), Is.EqualTo("/p/two"));
            Assert.That(pfenroVan->dwTimeInterval, Is.EqualTo(30U));
            Assert.That(pfenroVan->dwQuality, Is.EqualTo(50U), "0 % is no quality");
            Assert.That(pfenroVan->bRandomMode, Is.EqualTo(0));
            // Zoom=0 turns zoom off, while LSDoDemoPlus stays true.
            Assert.That(NativeMethods.LSDoDemoZoom(pfenroVan, false, true), Is.False);
            Assert.That(NativeMethods.LSDoDemoPlus(pfenroVan, false, true), Is.True);
            Module1.LSFreeApp(pfenroVan);
        }

        [Test]
        public void LSGetRGBINV_IsBlackAboveTheLuminanceThresholdElseWhite()
        {
            // The colour has red in its low byte. Grey 0xBB is 187, above the threshold 186, so
            // the inverse is black; 0xB9 is 185, so it is white.
            Assert.That(NativeMethods.LSGetRGBINV(0xBBBBBBU, 186), Is.EqualTo(0U), "grey 187");
            Assert.That(NativeMethods.LSGetRGBINV(0xB9B9B9U, 186), Is.EqualTo(0xFFFFFFU), "grey 185");
            Assert.That(NativeMethods.LSGetRGBINV(0x00FFFFU, 186), Is.EqualTo(0U), "yellow: red and green");
            Assert.That(NativeMethods.LSGetRGBINV(0xFFFF00U, 186), Is.EqualTo(0xFFFFFFU), "cyan: green and blue");
        }

        /// <summary>
        /// A saver window on the screen's top left corner, small so that the effects run fast, with
        /// the first picture on it.
        /// </summary>
        private frmScrSafer ShowSmallSaver(TfenroVan* pfenroVan)
        {
            // The window is shown first so that it loads its first picture.
            frmScrSafer aForm = new frmScrSafer(pfenroVan, 0);
            aForm.Show();
            // Fails the test if the first picture never replaces "Info".
            Assert.That(PumpUntil(() => Field<Label>(aForm, "lblInfo").Text != "Info"), Is.True);
            aForm.Bounds = new Rectangle(0, 0, 160, 120);
            // Pumps with a condition that never holds, so it runs to its full limit and the resize
            // is handled before an effect starts.
            PumpUntil(() => false, 100);
            return aForm;
        }

        private static bool IsDisposed(Image aImage)
        {
            try
            {
                // Width throws ArgumentException on a disposed GDI+ image; a width of 0 also
                // counts as gone.
                return aImage.Width == 0;
            }
            catch (ArgumentException)
            {
                return true;
            }
        }

        [Test]
        public void EveryEffect_EndsOnTheNewPicture_AndReleasesWhatItShowedBefore()
        {
            this.MakePicture("pics/a.png", Color.Red, 300, 200);
            string[] aFiles = { this.MakePicture("pics/b.jpg", Color.Lime, 300, 200), this.MakePicture("pics/c.png", Color.Blue, 200, 300) };
            Color[] aColors = { Color.Lime, Color.Blue };
            this.WriteSettings("Folder=" + Path.Combine(this.m_Dir, "pics"), "Interval=3600", "RandomMode=0");
            TfenroVan* pfenroVan = Module1.LSCreateApp();
            frmScrSafer aForm = this.ShowSmallSaver(pfenroVan);
            // Eight effects run one after another on the same window, each from the picture the
            // previous one left.
            string[] aEffects = { "ShowMoveImageOver", "ShowThisPicRotate", "ShowBackgroundImage", "ShowThisPicPaintOverImage", "ShowThisPicZoomImage", "ShowThisPicExpandImage", "ShowThisPicFadeImage", "ShowThisPicBlurImage" };
            List<string> aWrong = new List<string>(), aKept = new List<string>();
            PictureBox aPictureBox = Field<PictureBox>(aForm, "pictureBox");
            HashSet<Image> aShown = new HashSet<Image>();
            // Every image painted during an effect is collected, so the frames and the outgoing
            // picture can be checked afterwards.
            aPictureBox.Paint += (sender, e) => aShown.Add(aPictureBox.Image);

            for (int i = 0; i < aEffects.Length; ++i)
            {
                ShowEffect show = (ShowEffect)Delegate.CreateDelegate(typeof(ShowEffect), aForm, aEffects[i]);
                // i % 2 alternates between b.jpg and c.png, so each effect changes the colour from
                // the previous one.
                IntPtr pFile = Marshal.StringToHGlobalAnsi(aFiles[i % 2]);
                aShown.Clear();
                // The picture on show before the effect counts as shown and must be released too.
                aShown.Add(aPictureBox.Image);
                show((sbyte*)pFile, (sbyte*)pFile);
                Marshal.FreeHGlobal(pFile);
                Color aColor = CenterColor(aPictureBox.Image);
                if (!IsNear(aColor, aColors[i % 2]))
                    aWrong.Add(aEffects[i] + ": " + aColor);
                // The outgoing picture and the frames are gone once the new picture stands.
                if (aShown.Any(aImage => aImage != aPictureBox.Image && !IsDisposed(aImage)))
                    aKept.Add(aEffects[i]);
            }

            aForm.Close();
            Module1.LSFreeApp(pfenroVan);
            Assert.That(aWrong, Is.Empty);
            Assert.That(aKept, Is.Empty, "effects that left a picture or frame they showed undisposed");
        }

        [Test]
        public void Wall_WipesTheOldPictureAwayTwelvePixelsAFrame()
        {
            this.MakePicture("pics/a.png", Color.Red, 300, 200);
            string pFile = this.MakePicture("pics/b.png", Color.Blue, 300, 200);
            this.WriteSettings("Folder=" + Path.Combine(this.m_Dir, "pics"), "Interval=3600", "RandomMode=0");
            TfenroVan* pfenroVan = Module1.LSCreateApp();
            frmScrSafer aForm = this.ShowSmallSaver(pfenroVan);
            PictureBox aPictureBox = Field<PictureBox>(aForm, "pictureBox");
            // Wall mode 1 slides the old picture out to the right: where it starts is how far it went.
            List<int> aEdges = new List<int>();
            aPictureBox.Paint += (sender, e) =>
            {
                // Scans the middle row from the left for the first red pixel; a position is
                // recorded only when it differs from the last one.
                Bitmap aFrame = (Bitmap)aPictureBox.Image;
                int x = 0;
                while (x < aForm.ClientSize.Width && !IsNear(aFrame.GetPixel(x, aForm.ClientSize.Height / 2), Color.Red))
                    ++x;
                if (x < aForm.ClientSize.Width && (aEdges.Count == 0 || aEdges.Last() != x))
                    aEdges.Add(x);
            };

            IntPtr pName = Marshal.StringToHGlobalAnsi(pFile);
            ((ShowEffect)Delegate.CreateDelegate(typeof(ShowEffect), aForm, "ShowBackgroundImage"))((sbyte*)pName, (sbyte*)pName);
            Marshal.FreeHGlobal(pName);
            aForm.Close();
            Module1.LSFreeApp(pfenroVan);
            // Fourteen edges, 0, 12 … 156: the next, 168, is past the 160-pixel window.
            Assert.That(aEdges, Is.EqualTo(Enumerable.Range(0, 14).Select(i => 12 * i)), "the old picture's left edge, frame by frame");
        }

        [Test]
        public void GetShowModusActive_PicksOnlySwitchedOnEffects_AndAnyWhenAllAreOff()
        {
            TfenroVan* pfenroVan = Module1.LSCreateApp();
            frmScrSafer aForm = new frmScrSafer(pfenroVan, 0);
            for (int i = 0; i < 8; ++i)
                pfenroVan->bShowModus[i] = (byte)(i == 1 || i == 6 ? 1 : 0);
            HashSet<uint> aPicked = new HashSet<uint>();
            // 40 draws are enough to see both.
            for (int i = 0; i < 40; ++i)
                aPicked.Add(aForm.GetShowModusActive());
            Assert.That(aPicked, Is.EquivalentTo(new[] { 2U, 7U }));

            for (int i = 0; i < 8; ++i)
                pfenroVan->bShowModus[i] = 0;
            aPicked.Clear();
            // With every entry off, any of the modes 1 to 8 may come; 200 draws are enough to see
            // all eight.
            for (int i = 0; i < 200; ++i)
                aPicked.Add(aForm.GetShowModusActive());
            Assert.That(aPicked, Is.EquivalentTo(new[] { 1U, 2U, 3U, 4U, 5U, 6U, 7U, 8U }));
            aForm.Dispose();
            Module1.LSFreeApp(pfenroVan);
        }

        [Test]
        public void DoCheckRandomNumber_CountsARepeatOnlyInAListOfMoreThanTwo()
        {
            // A null app is enough for DoCheckRandomNumber.
            frmScrSafer aForm = new frmScrSafer(null, 0);
            TLSStringList* pList = Module1.LSCreateStringList();
            CheckRandomNumber check = (CheckRandomNumber)Delegate.CreateDelegate(typeof(CheckRandomNumber), aForm, "DoCheckRandomNumber");
            Func<uint, uint, bool> repeat = (dwValue1, dwValue2) => check(pList, dwValue1, dwValue2);
            Module1.LSAddString(pList, "a.jpg");
            Module1.LSAddString(pList, "b.jpg");
            // With two names a repeat is allowed; from three names the same value twice counts as
            // a repeat, and two different values do not.
            Assert.That(repeat(1, 1), Is.False);
            Module1.LSAddString(pList, "c.jpg");
            Assert.That(repeat(1, 1), Is.True);
            Assert.That(repeat(1, 2), Is.False);
            Module1.LSFreeStringList(pList);
            aForm.Dispose();
        }

        [Test]
        public void FixedSize_LetterboxesAWidePictureAndPillarboxesATallOne()
        {
            frmScrSafer aForm = new frmScrSafer(null, 0);
            using (Bitmap aWide = new Bitmap(200, 100))
            using (Bitmap aTall = new Bitmap(100, 200))
            {
                using (Graphics aGraphics = Graphics.FromImage(aWide))
                    aGraphics.Clear(Color.Red);
                using (Graphics aGraphics = Graphics.FromImage(aTall))
                    aGraphics.Clear(Color.Red);
                // FixedSize fits the picture into 100×100 and keeps its shape: 200×100 becomes
                // 100×50 with black bars above and below, and 100×200 becomes 50×100 with bars at
                // the left and right.
                Bitmap aWideFixed = (Bitmap)Call(aForm, "FixedSize", aWide, 100, 100);
                Bitmap aTallFixed = (Bitmap)Call(aForm, "FixedSize", aTall, 100, 100);

                Assert.That(aWideFixed.Size, Is.EqualTo(new Size(100, 100)));
                Assert.That(aWideFixed.GetPixel(50, 10).ToArgb(), Is.EqualTo(Color.Black.ToArgb()), "bar on top");
                Assert.That(aWideFixed.GetPixel(50, 50).ToArgb(), Is.EqualTo(Color.Red.ToArgb()));
                Assert.That(aWideFixed.GetPixel(50, 90).ToArgb(), Is.EqualTo(Color.Black.ToArgb()), "bar below");
                Assert.That(aTallFixed.GetPixel(10, 50).ToArgb(), Is.EqualTo(Color.Black.ToArgb()), "bar left");
                Assert.That(aTallFixed.GetPixel(50, 50).ToArgb(), Is.EqualTo(Color.Red.ToArgb()));
                Assert.That(aTallFixed.GetPixel(90, 50).ToArgb(), Is.EqualTo(Color.Black.ToArgb()), "bar right");
            }
            aForm.Dispose();
        }
    }
}
