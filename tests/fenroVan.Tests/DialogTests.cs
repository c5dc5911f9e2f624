/*
 * Tests drive the settings dialog TfrmScrSafer through RunDialog, which takes command-line
 * arguments and a chain of steps: Do actions, Click on named controls, Until conditions, Post
 * calls and message-box answers, applied to the dialog in the order given. Each test reads private
 * controls by their field names, copies what it needs into locals inside the steps, and asserts
 * only after RunDialog has returned. State shared with the code under test travels through the
 * settings file written by WriteSettings, the shell calls listed in ShellRequests, the version set
 * by OfferVersion, and the native structure reached through m_pFENROVAN.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NUnit.Framework;

namespace fenroVan.Tests
{
    /// <summary>
    /// The settings dialog (/c and no argument): each of its functions through the dialog as the
    /// start makes it, then the rules they rest on.
    /// </summary>
    [TestFixture]
    public unsafe class DialogTests : TestSupport
    {
        /// <summary>
        /// Dialog-specific alias for Field, so every control lookup names the dialog and the
        /// control's field name, and the type argument states what that control is.
        /// </summary>
        private static T Control<T>(TfrmScrSafer aDialog, string pName)
        {
            return Field<T>(aDialog, pName);
        }

        private string Folder(string pName)
        {
            // Every folder goes under m_Dir; CreateDirectory does nothing for a folder that
            // already exists, so asking twice for the same name is harmless.
            string pPath = Path.Combine(this.m_Dir, pName);
            Directory.CreateDirectory(pPath);
            return pPath;
        }

        [Test]
        public void Open_ShowsTheSettingsOfTheFileAndStartsTheNotifyThread()
        {
            string pFolder = this.Folder("pics");
            // One folder exists and one does not, so the list must show both an accepted entry and
            // a rejected one.
            string pMissing = Path.Combine(this.m_Dir, "missing");
            // Interval, quality and random mode are set away from their defaults (10, 50 and on),
            // so the shown values prove that the file was read.
            this.WriteSettings("Folder=" + pFolder, "Folder=" + pMissing, "Interval=30", "Quality=25", "RandomMode=0", "Zoom=0");
            List<string> aFolders = new List<string>();
            bool[] aEffects = null;
            string pInterval = null, pQuality = null;
            bool bRandom = true, bRegVisible = false;
            uint dwNotifyThread = 0;

            // The first Until holds the reads back until all eight effect rows are filled in; the
            // last waits for the notify thread's id, which appears in the native structure only
            // once that thread is running.
            int iResult = RunDialog(new[] { "/c:1234" },
                Until(d => Control<ListView>(d, "lvOptions").Items.Count == 8),
                Do(d =>
                {
                    // Each row becomes path, image index and the bValid flag of its TFENROVAN tag,
                    // so index 0 pairs with the valid folder and index 1 with the missing one.
                    foreach (ListViewItem aItem in Control<ListView>(d, "lvFolders").Items)
                        aFolders.Add(aItem.Text + " " + aItem.ImageIndex + " " + ((TFENROVAN)aItem.Tag).bValid);
                    aEffects = Control<ListView>(d, "lvOptions").Items.Cast<ListViewItem>().Select(i => i.Checked).ToArray();
                    pInterval = Control<ComboBox>(d, "cmbTimeInterval").Text;
                    pQuality = Control<ComboBox>(d, "cmbQuality").Text;
                    bRandom = Control<CheckBox>(d, "chkRandomMode").Checked;
                    bRegVisible = Control<ToolStripButton>(d, "btnReg").Visible;
                }),
                Until(d => (dwNotifyThread = d.m_pFENROVAN->dwNotifyThreadID) != 0U));

            Assert.That(iResult, Is.EqualTo(0));
            // EquivalentTo ignores row order, so only the set of rows is checked.
            Assert.That(aFolders, Is.EquivalentTo(new[] { pFolder + " 0 True", pMissing + " 1 False" }));
            // Zoom=0 switches off the fifth row; every effect the file does not name stays on.
            Assert.That(aEffects, Is.EqualTo(new[] { true, true, true, true, false, true, true, true }));
            // Interval=30 is shown as "30 seconds" and Quality=25 as "25 %".
            Assert.That(pInterval, Is.EqualTo("30 seconds"));
            Assert.That(pQuality, Is.EqualTo("25 %"));
            Assert.That(bRandom, Is.False);
            Assert.That(bRegVisible, Is.True, "not registered");
            Assert.That(dwNotifyThread, Is.Not.EqualTo(0U));
        }

        [Test]
        public void AddFolders_ByTheButtonAndByADropOfSeveral_AreSaved()
        {
            string pPicked = this.Folder("picked");
            // Two folders and a picture file are dropped together; only the folders become rows,
            // so the list grows from one row to three, not to four.
            string[] aDropped = { this.Folder("dropped1"), this.Folder("dropped2"), this.MakePicture("a.png", Color.Red, 10, 10) };
            FolderBrowserDialog aBrowser = null;

            // SelectedPath is set before Add is clicked so that the browser's OK returns the
            // picked folder; the Until on DialogForm waits for the browser window before OK is
            // pressed.
            RunDialog(new[] { "/c" },
                Do(d => (aBrowser = Control<FolderBrowserDialog>(d, "folderBrowserDialog")).SelectedPath = pPicked),
                Click("toolStripButtonAdd"),
                Until(d => OpenWindow("DialogForm") != null),
                Do(d => Field<Button>(aBrowser, "okButton").PerformClick()),
                Until(d => Control<ListView>(d, "lvFolders").Items.Count == 1),
                Do(d => Shell.DropFiles(d.Handle, aDropped)),
                Until(d => Control<ListView>(d, "lvFolders").Items.Count == 3));

            // Read after the dialog has closed, so all three folders must be on disk by then.
            string[] aSaved = File.ReadAllLines(this.SettingsFile).Where(l => l.StartsWith("Folder=")).ToArray();
            Assert.That(aSaved, Is.EquivalentTo(new[] { "Folder=" + pPicked, "Folder=" + aDropped[0], "Folder=" + aDropped[1] }));
        }

        [Test]
        public void RemoveAndOpenFolders()
        {
            string[] aFolders = { this.Folder("a"), this.Folder("b"), this.Folder("c") };
            this.WriteSettings(aFolders.Select(f => "Folder=" + f).ToArray());
            // Reads the folder list from the dialog again at each step.
            Func<TfrmScrSafer, ListView> lvFolders = d => Control<ListView>(d, "lvFolders");

            // With no argument the dialog opens as with /c. The double-click opens row a; the
            // remove button then takes a, which leaves b as the first row for the Delete key.
            RunDialog(new string[0],
                Do(d => lvFolders(d).Items[0].Selected = true),
                Do(d => Raise(lvFolders(d), "OnDoubleClick", EventArgs.Empty)),
                Click("toolStripButtonRmv"),
                Until(d => lvFolders(d).Items.Count == 2),
                Do(d => lvFolders(d).Items[0].Selected = true),
                Do(d => Raise(lvFolders(d), "OnKeyUp", new KeyEventArgs(Keys.Delete))));

            // Only the double-click reaches the shell; removing rows asks nothing of it.
            Assert.That(this.ShellRequests, Is.EqualTo(new[] { "ShellExecute open " + aFolders[0] }));
            // Both removals are saved, leaving c alone.
            Assert.That(File.ReadAllLines(this.SettingsFile).Where(l => l.StartsWith("Folder=")), Is.EqualTo(new[] { "Folder=" + aFolders[2] }));
        }

        [Test]
        public void Options_ChosenInTheDialog_AreWhatTheSaverUses()
        {
            this.MakePicture("pics/a.png", Color.Red, 40, 30);
            this.WriteSettings("Folder=" + Path.Combine(this.m_Dir, "pics"));

            // Interval index 0 must come out as 5000 ms and quality index 3 as 100, as the saver
            // run below reads them back; only the Fade row stays checked.
            RunDialog(new[] { "/c" },
                Do(d => Control<ComboBox>(d, "cmbTimeInterval").SelectedIndex = 0),
                Do(d => Control<ComboBox>(d, "cmbQuality").SelectedIndex = 3),
                Do(d => Control<CheckBox>(d, "chkRandomMode").Checked = false),
                Do(d =>
                {
                    foreach (ListViewItem aItem in Control<ListView>(d, "lvOptions").Items)
                        aItem.Checked = aItem.Text == "Fade";
                }));
            int iDefaultTime = 0;
            uint dwQuality = 0U, dwShowModus = 0U;
            // A separate run in saver mode reads the saved file, which is the only path by which
            // the dialog's choices reach the saver.
            RunProgram(new[] { "/s" }, aForm =>
            {
                iDefaultTime = Field<int>(aForm, "m_dwDefaultTime");
                dwQuality = Field<uint>(aForm, "m_dwMovingQuality");
                // With Fade the only effect switched on, GetShowModusActive must return 7.
                dwShowModus = aForm.GetShowModusActive();
                // Ends the saver from inside the callback once the values have been read.
                aForm.DoEndScrSaver();
            });

            // m_dwDefaultTime is in milliseconds: 5 seconds gives 5000.
            Assert.That(iDefaultTime, Is.EqualTo(5000));
            Assert.That(dwQuality, Is.EqualTo(100U));
            Assert.That(dwShowModus, Is.EqualTo(7U));
            Assert.That(File.ReadAllLines(this.SettingsFile), Does.Contain("RandomMode=0"));
        }

        [Test]
        public void Preview_ShowsTheSaverOverTheDialogsScreenUntilAKey()
        {
            this.MakePicture("pics/a.png", Color.Red, 40, 30);
            // Interval=60 keeps the saver on its first picture while the test looks at it.
            this.WriteSettings("Folder=" + Path.Combine(this.m_Dir, "pics"), "Interval=60");
            Rectangle aBounds = Rectangle.Empty;
            string pName = null;
            bool bDialogOpen = false;

            // Both conditions are needed: lblInfo reads "Info" until the first picture is loaded.
            RunDialog(new[] { "/c" },
                Click("btnPreview"),
                Until(d => OpenWindow("frmScrSafer") != null && Field<Label>(OpenWindow("frmScrSafer"), "lblInfo").Text == "a.png"),
                Do(d =>
                {
                    Form aSaver = OpenWindow("frmScrSafer");
                    aBounds = aSaver.Bounds;
                    pName = Field<Label>(aSaver, "lblInfo").Text;
                    // Any key ends the preview; A stands for an ordinary key.
                    Raise(aSaver, "OnKeyDown", new KeyEventArgs(Keys.A));
                }),
                Until(d => OpenWindow("frmScrSafer") == null),
                Do(d => bDialogOpen = d.Visible));

            // The preview covers the whole primary screen.
            Assert.That(aBounds, Is.EqualTo(Screen.PrimaryScreen.Bounds));
            Assert.That(pName, Is.EqualTo("a.png"));
            // The dialog stays open once the preview has ended.
            Assert.That(bDialogOpen, Is.True);
        }

        [Test]
        public void Quickhelp_ShowsAShortHelp()
        {
            List<string> aTexts = new List<string>();
            // The help must come as a single box; Single fails on none or on more than one.
            RunDialog(new[] { "/c" }, Click("btnQuickhelp"), AnswerMessageBox(aTexts));
            Assert.That(aTexts.Single(), Does.Contain("Add").And.Contains("Preview"));
        }

        [Test]
        public void Window_MaximizesRestoresDragsAndClosesWhereItWasLeft()
        {
            // Without a window manager (Xvfb) a window is neither maximized nor minimized, and
            // Mono reports no maximized state: the border tells. The drag is on the strip's free
            // part, off its title.
            List<FormBorderStyle> aBorders = new List<FormBorderStyle>();
            // Builds a mouse event with one click and no wheel movement at client point x, y.
            Func<int, int, MouseButtons, MouseEventArgs> mouse = (x, y, b) => new MouseEventArgs(b, 1, x, y, 0);
            Point aDragged = Point.Empty;
            bool bHeld = false;

            // Maximize gives the border None, and the double-click on the strip restores
            // SizableToolWindow. The press at (300,10) and the move to (320,15) drag by (20,5),
            // from (100,50) to (120,55). After OnActivated the move to (340,15) must leave the
            // window where it was.
            RunDialog(new[] { "/c" },
                Do(d => d.Location = new Point(100, 50)),
                Click("btnMaximize"),
                Do(d => aBorders.Add(d.FormBorderStyle)),
                Do(d => Raise(Control<ToolStrip>(d, "toolStrip"), "OnMouseDoubleClick", mouse(5, 5, MouseButtons.Left))),
                Do(d => aBorders.Add(d.FormBorderStyle)),
                Do(d => d.Location = new Point(100, 50)),
                Do(d => Raise(Control<ToolStrip>(d, "toolStrip"), "OnMouseDown", mouse(300, 10, MouseButtons.Left))),
                Do(d => Raise(Control<ToolStrip>(d, "toolStrip"), "OnMouseMove", mouse(320, 15, MouseButtons.Left))),
                Do(d => aDragged = d.Location),
                Do(d => Raise(d, "OnActivated", EventArgs.Empty)),
                Do(d => Raise(Control<ToolStrip>(d, "toolStrip"), "OnMouseMove", mouse(340, 15, MouseButtons.Left))),
                Do(d => bHeld = d.Location == aDragged),
                Click("btnClose"));
            // A second run reads the bounds saved when btnClose ended the first; the location must
            // be the dragged one.
            Rectangle aReopened = Rectangle.Empty;
            RunDialog(new[] { "/c" }, Do(d => aReopened = d.Bounds));

            Assert.That(aBorders, Is.EqualTo(new[] { FormBorderStyle.None, FormBorderStyle.SizableToolWindow }));
            Assert.That(aDragged, Is.EqualTo(new Point(120, 55)));
            Assert.That(bHeld, Is.True, "activating the window ends the drag");
            Assert.That(aReopened.Location, Is.EqualTo(aDragged));
        }

        [Test]
        public void Links_GoThroughTheShell()
        {
            // Six toolbar buttons and OnHomepage each ask the shell to open a link; the Until
            // waits for all seven requests.
            RunDialog(new string[0],
                Click("btnFacebook"), Click("btnTwitter"), Click("btnNews"), Click("tbbtnHelp"),
                Click("tbbtnSupport"), Click("tbbtnDSGVO"), Post(d => d.OnHomepage()),
                Until(d => this.ShellRequests.Length == 7));

            // The order of the requests is checked as well as their targets.
            Assert.That(this.ShellRequests, Is.EqualTo(new[]
            {
                "ShellExecute open https://www.facebook.com/",
                "ShellExecute open https://twitter.com/",
                "ShellExecute open https://www.example.com/news/",
                "ShellExecute open https://www.example.com/help/",
                "ShellExecute open mailto:support@example.com",
                "ShellExecute open https://www.example.com/privacy/",
                "ShellExecute open https://www.example.com/",
            }));
        }

        [Test]
        public void About_ShowsTheTitleAndTheVersion()
        {
            List<string> aTexts = new List<string>();
            RunDialog(new[] { "/c" }, Click("tbbtnAbout"), AnswerMessageBox(aTexts));
            // Checked against the assembly's own version, so the text follows whatever version the
            // test build carries.
            Assert.That(aTexts.Single(), Does.Contain("fenroVan picture screen saver").And.Contains(typeof(Program).Assembly.GetName().Version.ToString()));
        }

        [Test]
        public void Register_TheLicenceServerRefusesTheNameAndKey()
        {
            List<string> aTexts = new List<string>();
            bool? bRegistered = null;
            bool bRegVisible = false;

            // OnReg goes through Post and returns only after the Registration form and the refusal
            // box have closed; the Until on bRegistered.HasValue waits for that return.
            RunDialog(new[] { "/c" },
                Post(d => bRegistered = d.OnReg()),
                Until(d => OpenWindow("Form") != null && OpenWindow("Form").Text == "Registration"),
                Do(d =>
                {
                    Form aRegistration = OpenWindow("Form");
                    // The first text box takes the name and the second the key, in the order the
                    // form holds them.
                    TextBox[] aBoxes = aRegistration.Controls.OfType<TextBox>().ToArray();
                    aBoxes[0].Text = "A User";
                    aBoxes[1].Text = "1234-5678";
                    aRegistration.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }),
                AnswerMessageBox(aTexts),
                Until(d => bRegistered.HasValue),
                Do(d => bRegVisible = Control<ToolStripButton>(d, "btnReg").Visible));

            // The refusal comes back as one box, the registration returns false, and the register
            // button stays.
            Assert.That(aTexts.Single(), Does.Contain("refused"));
            Assert.That(bRegistered, Is.False);
            Assert.That(bRegVisible, Is.True);
        }

        [Test]
        public void WindowsScreenSaverSettings_AreAskedOfTheShell()
        {
            // The Windows settings button asks the shell to open the system's screen saver
            // settings.
            RunDialog(new[] { "/c" }, Click("toolStripButtonWindowsSettings"), Until(d => this.ShellRequests.Length == 1));
            Assert.That(this.ShellRequests, Is.EqualTo(new[] { "ShellExecute open control desk.cpl,,@screensaver" }));
        }

        [Test]
        public void CheckForUpdate_SaysWhetherTheOfferedVersionIsNewer()
        {
            List<string> aTexts = new List<string>();
            RunDialog(new[] { "/c" },
                Do(d => this.OfferVersion("99.0")), Click("tbbtnChkUpdate"), AnswerMessageBox(aTexts),
                Do(d => this.OfferVersion("1.0.0.0")), Click("tbbtnChkUpdate"), AnswerMessageBox(aTexts),
                Do(d => d.m_pFENROVAN->bCheckForUpdate = 0), Click("tbbtnChkUpdate"));

            Assert.That(aTexts[0], Does.Contain("99.0 is available"));
            Assert.That(aTexts[1], Does.Contain("is the newest version"));
            Assert.That(aTexts.Count, Is.EqualTo(2), "no check while update checks are not allowed");
        }

        [Test]
        public void Update_OpensTheDownloadPageOnlyWhenANewerVersionIsOfferedAndWanted()
        {
            List<string> aTexts = new List<string>();
            // The notify thread must be running first. With no newer version the button reports up
            // to date; with 99.0 offered it asks, No does nothing and Yes opens the download page,
            // the one shell request.
            RunDialog(new[] { "/c" },
                Until(d => d.m_pFENROVAN->dwNotifyThreadID != 0U),
                Click("tbbtnUpdate"), AnswerMessageBox(aTexts),
                Do(d => this.OfferVersion("99.0")),
                Click("tbbtnUpdate"), AnswerMessageBox(aTexts, DialogResult.No),
                Click("tbbtnUpdate"), AnswerMessageBox(aTexts, DialogResult.Yes),
                Until(d => this.ShellRequests.Length == 1));

            Assert.That(aTexts[0], Does.Contain("up to date"));
            Assert.That(aTexts[1], Does.Contain("newer version"));
            Assert.That(this.ShellRequests, Is.EqualTo(new[] { "ShellExecute open https://www.example.com/download/" }));
        }

        [Test]
        public void NotifyThread_TellsTheDialogOfANewerVersion_OnceAtATime()
        {
            // The version is offered before the dialog opens, so the notify thread raises the
            // first box by itself.
            this.OfferVersion("99.0");
            List<string> aTexts = new List<string>();
            bool bOtherTaken = true;
            int iBoxes = 0;
            System.Diagnostics.Stopwatch aWatch = new System.Diagnostics.Stopwatch();

            RunDialog(new[] { "/c" },
                Until(d => OpenWindow("MessageBoxForm") != null),
                Do(d => NativeMethods.PostMessage((HWND__*)d.Handle, (uint)Module1.WM_LSNOTIFY_UPDATE, IntPtr.Zero, IntPtr.Zero)),
                Do(d => aWatch.Start()),
                Until(d => aWatch.ElapsedMilliseconds > 500),
                Do(d => iBoxes = Application.OpenForms.Cast<Form>().Count(f => f.GetType().Name == "MessageBoxForm")),
                Do(d => bOtherTaken = d.OnMsgApp(Message.Create(d.Handle, 0x0400, IntPtr.Zero, IntPtr.Zero))),
                AnswerMessageBox(aTexts, DialogResult.No));

            Assert.That(aTexts.Single(), Does.Contain("newer version"));
            Assert.That(iBoxes, Is.EqualTo(1), "the second message while the first is asked starts no second update");
            Assert.That(bOtherTaken, Is.False, "other messages go on to the window");
            // Answering No leaves the shell untouched.
            Assert.That(this.ShellRequests, Is.Empty);
        }

        [Test]
        public void RunAsAdmin_StartsTheDialogAgainWithRunasAndCloses()
        {
            // The dialog is kept so that its state can be checked after it has closed and been
            // disposed.
            TfrmScrSafer aDialog = null;
            bool bVisible = false;
            byte bElevated = 0;
            // The click goes through Post; the dialog starts itself again elevated through the
            // shell and closes, which ends RunDialog.
            RunDialog(new[] { "/c" },
                Do(d =>
                {
                    aDialog = d;
                    bVisible = Control<ToolStripButton>(d, "tbbtnRunAsAdmin").Visible;
                    bElevated = d.m_pFENROVAN->bIsAdmin;
                }),
                Post(d => Raise(Control<ToolStripButton>(d, "tbbtnRunAsAdmin"), "OnClick", EventArgs.Empty)));

            // The button shows only while the process is not elevated.
            Assert.That(bVisible, Is.EqualTo(bElevated == 0));
            // The new start carries runas, the assembly's own path and /c.
            Assert.That(this.ShellRequests, Is.EqualTo(new[] { "ShellExecute runas " + typeof(Program).Assembly.Location + " /c" }));
            // m_bCallAsAdminInt marks that the dialog closed for the elevated start.
            Assert.That(aDialog.m_bCallAsAdminInt, Is.True);
            Assert.That(aDialog.IsDisposed, Is.True);
        }

        [Test]
        public void DoAutoConvert_ShrinksBelowTheLimit_AndRefusesAMissingSource()
        {
            // Random noise in every pixel compresses badly, so the 600×400 picture must lose size
            // to get under 40000 bytes; seed 1 makes it the same on every run.
            string pSource = Path.Combine(this.m_Dir, "big.png");
            using (Bitmap aBitmap = new Bitmap(600, 400))
            {
                Random aRandom = new Random(1);
                for (int y = 0; y < 400; ++y)
                    for (int x = 0; x < 600; ++x)
                        aBitmap.SetPixel(x, y, Color.FromArgb(aRandom.Next(256), aRandom.Next(256), aRandom.Next(256)));
                aBitmap.Save(pSource, ImageFormat.Png);
            }
            string pTarget = Path.Combine(this.m_Dir, "small.jpg");
            bool bShrunk = false, bMissing = true;
            bool? bTooSmall = null;

            RunDialog(new[] { "/c" }, Do(d =>
            {
                // DoAutoConvert takes ANSI paths as sbyte pointers, so each path is copied into
                // unmanaged memory.
                IntPtr pSrc = Marshal.StringToHGlobalAnsi(pSource), pTrg = Marshal.StringToHGlobalAnsi(pTarget), pNone = Marshal.StringToHGlobalAnsi(pSource + ".none");
                bShrunk = d.DoAutoConvert((sbyte*)pSrc, (sbyte*)pTrg, 40000);
                // A source that does not exist gives false.
                bMissing = d.DoAutoConvert((sbyte*)pNone, (sbyte*)pTrg, 40000);
                // A limit below the smallest JPEG: the sides shrink to nothing and the call ends.
                IntPtr pTiny = Marshal.StringToHGlobalAnsi(Path.Combine(this.m_Dir, "tiny.jpg"));
                // bTooSmall stays null if the 30-second wait runs out, so a hang fails the assert
                // below instead of stopping the run.
                System.Threading.Tasks.Task<bool> aTooSmall = System.Threading.Tasks.Task.Run(() => d.DoAutoConvert((sbyte*)pSrc, (sbyte*)pTiny, 100));
                if (aTooSmall.Wait(30000))
                    bTooSmall = aTooSmall.Result;
            }));

            Assert.That(bShrunk, Is.True);
            // The result must be under the limit and narrower than the source.
            Assert.That(new FileInfo(pTarget).Length, Is.LessThan(40000));
            using (Image aImage = Image.FromFile(pTarget))
                Assert.That(aImage.Width, Is.LessThan(600));
            Assert.That(bMissing, Is.False);
            Assert.That(bTooSmall, Is.False, "a limit that no JPEG meets ends in false, not in a hang");
        }
    }
}
