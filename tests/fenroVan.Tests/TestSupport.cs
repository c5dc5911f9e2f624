using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

[assembly: Apartment(ApartmentState.STA)]

namespace fenroVan.Tests
{
    /// <summary>
    /// A settings folder of its own for every test (XDG_CONFIG_HOME, which Mono's ApplicationData
    /// follows), pictures made on the spot, and the program run as a user starts it.
    /// </summary>
    public abstract class TestSupport
    {
        protected string m_Dir;

        [SetUp]
        public void CreateDir()
        {
            this.m_Dir = Path.Combine(Path.GetTempPath(), "fenroVan.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.m_Dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(this.m_Dir, "config"));
            Environment.SetEnvironmentVariable("FENROVAN_SHELL_LOG", Path.Combine(this.m_Dir, "shell.log"));
            Environment.SetEnvironmentVariable("FENROVAN_UPDATE_FILE", Path.Combine(this.m_Dir, "newest.txt"));
        }

        /// <summary>The requests the shell stand-in got.</summary>
        protected string[] ShellRequests
        {
            get
            {
                string pLog = Path.Combine(this.m_Dir, "shell.log");
                return File.Exists(pLog) ? File.ReadAllLines(pLog) : new string[0];
            }
        }

        /// <summary>The newest version that the update server stand-in offers.</summary>
        protected void OfferVersion(string pVersion)
        {
            File.WriteAllText(Path.Combine(this.m_Dir, "newest.txt"), pVersion);
        }

        [TearDown]
        public void DeleteDir()
        {
            foreach (Form aForm in Application.OpenForms.Cast<Form>().ToArray())
                aForm.Dispose();
            try { Directory.Delete(this.m_Dir, true); } catch (IOException) { }
        }

        protected string SettingsFile
        {
            get { return Path.Combine(this.m_Dir, "config", "fenroVan", "fenroVan.ini"); }
        }

        protected void WriteSettings(params string[] aLines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(this.SettingsFile));
            File.WriteAllLines(this.SettingsFile, aLines);
        }

        /// <summary>Settings that switch on the one effect named, all others off.</summary>
        protected static string[] OnlyEffect(string pKey)
        {
            return Module1.ShowModusKeys.Select(k => k + "=" + (k == pKey ? "1" : "0")).ToArray();
        }

        protected string MakePicture(string pName, Color aColor, int iWidth, int iHeight)
        {
            string pPath = Path.Combine(this.m_Dir, pName);
            Directory.CreateDirectory(Path.GetDirectoryName(pPath));
            using (Bitmap aBitmap = new Bitmap(iWidth, iHeight))
            {
                using (Graphics aGraphics = Graphics.FromImage(aBitmap))
                    aGraphics.Clear(aColor);
                aBitmap.Save(pPath, pPath.EndsWith(".jpg") ? ImageFormat.Jpeg : ImageFormat.Png);
            }
            return pPath;
        }

        protected static T Field<T>(object aObject, string pName)
        {
            return (T)aObject.GetType().GetField(pName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aObject);
        }

        protected static object Call(object aObject, string pName, params object[] aArgs)
        {
            return aObject.GetType().GetMethod(pName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(aObject, aArgs);
        }

        /// <summary>Raises a control's or item's protected On... event method, as a real event does.</summary>
        protected static void Raise(object aControl, string pOnEvent, EventArgs e)
        {
            aControl.GetType().GetMethod(pOnEvent, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(aControl, new object[] { e });
        }

        protected static Color CenterColor(Image aImage)
        {
            using (Bitmap aBitmap = new Bitmap(aImage))
                return aBitmap.GetPixel(aBitmap.Width / 2, aBitmap.Height / 2);
        }

        /// <summary>Whether the colour is near the expected one (JPEG shifts colours a little).</summary>
        protected static bool IsNear(Color aColor, Color aExpected)
        {
            return Math.Abs(aColor.R - aExpected.R) < 40 && Math.Abs(aColor.G - aExpected.G) < 40 && Math.Abs(aColor.B - aExpected.B) < 40;
        }

        /// <summary>
        /// Runs the program's start with args, calling onTick every 20 ms with the open saver window;
        /// a saver still open after iTimeoutMs is ended.
        /// </summary>
        protected static int RunProgram(string[] args, Action<frmScrSafer> onTick, int iTimeoutMs = 60000)
        {
            Stopwatch aWatch = Stopwatch.StartNew();
            using (System.Windows.Forms.Timer aTimer = new System.Windows.Forms.Timer { Interval = 20 })
            {
                aTimer.Tick += (sender, e) =>
                {
                    frmScrSafer aForm = Application.OpenForms.OfType<frmScrSafer>().FirstOrDefault();
                    if (aForm == null || !aForm.Visible)
                        return;
                    if (aWatch.ElapsedMilliseconds > iTimeoutMs)
                        aForm.DoEndScrSaver();
                    else
                        onTick(aForm);
                };
                aTimer.Start();
                return Program.Main(args);
            }
        }

        /// <summary>
        /// Runs the program's start with args while the steps drive the settings dialog, one after
        /// another, from a timer (so that modal windows they open run as they do for a user): a
        /// step returns true when it is done. After the last step, or after a minute, the dialog
        /// is closed.
        /// </summary>
        protected static int RunDialog(string[] args, params Func<TfrmScrSafer, bool>[] aSteps)
        {
            Stopwatch aWatch = Stopwatch.StartNew();
            int iStep = 0;
            bool bBusy = false;
            using (System.Windows.Forms.Timer aTimer = new System.Windows.Forms.Timer { Interval = 20 })
            {
                aTimer.Tick += (sender, e) =>
                {
                    TfrmScrSafer aDialog = Application.OpenForms.OfType<TfrmScrSafer>().FirstOrDefault();
                    if (aDialog == null || !aDialog.Visible || bBusy)
                        return;
                    bBusy = true;
                    try
                    {
                        if (aWatch.ElapsedMilliseconds > 60000)
                        {
                            foreach (Form aForm in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                                aForm.DialogResult = DialogResult.Cancel;
                            aDialog.Close();
                        }
                        else if (iStep < aSteps.Length)
                        {
                            if (aSteps[iStep](aDialog))
                                ++iStep;
                        }
                        else if (iStep++ == aSteps.Length)
                            aDialog.BeginInvoke((Action)aDialog.Close);
                    }
                    finally
                    {
                        bBusy = false;
                    }
                };
                aTimer.Start();
                int iResult = Program.Main(args);
                Assert.That(iStep, Is.GreaterThanOrEqualTo(aSteps.Length), "the steps did not all run");
                return iResult;
            }
        }

        /// <summary>A step that does something at once.</summary>
        protected static Func<TfrmScrSafer, bool> Do(Action<TfrmScrSafer> action)
        {
            return aDialog => { action(aDialog); return true; };
        }

        /// <summary>
        /// A step that lets the dialog's message loop do something, as a click does: what opens
        /// a modal window does not hold up the next steps.
        /// </summary>
        protected static Func<TfrmScrSafer, bool> Post(Action<TfrmScrSafer> action)
        {
            return aDialog => { aDialog.BeginInvoke(action, aDialog); return true; };
        }

        protected static Func<TfrmScrSafer, bool> Until(Func<TfrmScrSafer, bool> condition)
        {
            return condition;
        }

        protected static Func<TfrmScrSafer, bool> Click(string pItem)
        {
            return Post(aDialog =>
            {
                object aItem = aDialog.GetType().GetField(pItem, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aDialog);
                if (aItem is ToolStripItem)
                    ((ToolStripItem)aItem).PerformClick();
                else
                    ((Button)aItem).PerformClick();
            });
        }

        /// <summary>An open modal window of the given type name, or null.</summary>
        protected static Form OpenWindow(string pTypeName)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == pTypeName && f.Visible);
        }

        /// <summary>
        /// A step that waits for a message box, adds its text to aTexts and answers it.
        /// </summary>
        protected static Func<TfrmScrSafer, bool> AnswerMessageBox(List<string> aTexts, DialogResult aAnswer = DialogResult.OK)
        {
            return aDialog =>
            {
                Form aBox = OpenWindow("MessageBoxForm");
                if (aBox == null)
                    return false;
                aTexts.Add(Field<string>(aBox, "msgbox_text"));
                aBox.DialogResult = aAnswer;
                return true;
            };
        }

        /// <summary>Pumps messages until the condition holds or iTimeoutMs pass.</summary>
        protected static bool PumpUntil(Func<bool> condition, int iTimeoutMs = 20000)
        {
            Stopwatch aWatch = Stopwatch.StartNew();
            while (!condition())
            {
                if (aWatch.ElapsedMilliseconds > iTimeoutMs)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }
    }
}
