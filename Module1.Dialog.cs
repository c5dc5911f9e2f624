using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ABYLSMARTLIB;

namespace fenroVan
{
    /// <summary>
    /// The native core's calls that the settings dialog (TfrmScrSafer) and its drop filter make.
    /// </summary>
    public static unsafe partial class Module1
    {
        /** @brief the notify thread's message to the dialog: a newer version is offered (WM_APP + 1) */
        public const int WM_LSNOTIFY_UPDATE = 0x8001;

        /** @brief product id that the licence server is asked for */
        public const string XLS_PRODUCT_ID = "fenroVan";

        /** @brief home address of the program's own pages */
        private const string XLS_HOME_URL = "https://www.example.com/";

        /** @brief paths of the program's own pages under the home address: 0 help, 1 download,
            2 privacy */
        private static readonly string[] s_ProgramPages = { "help/", "download/", "privacy/" };

        private static readonly Dictionary<string, IntPtr> s_Texts = new Dictionary<string, IntPtr>();
        private static readonly Dictionary<uint, Thread> s_NotifyThreads = new Dictionary<uint, Thread>();

        /// <summary>
        /// A text of the table as a lasting ANSI string.
        /// </summary>
        private static sbyte* XLS_Text(string pText)
        {
            IntPtr p;
            lock (s_Texts)
            {
                if (!s_Texts.TryGetValue(pText, out p))
                {
                    p = (IntPtr)LSStrDup(pText);
                    s_Texts.Add(pText, p);
                }
            }
            return (sbyte*)p;
        }

        public static sbyte* XLS_TXT_FACEBOOKLINK(TLSOwner* pOwner) { return XLS_Text("https://www.facebook.com/"); }
        public static sbyte* XLS_TXT_TWITTERLINK(TLSOwner* pOwner) { return XLS_Text("https://twitter.com/"); }
        public static sbyte* XLS_TXT_NEWSLETTERLINK(TLSOwner* pOwner) { return XLS_Text(XLS_HOME_URL + "news/"); }
        public static sbyte* XLS_TXT_BZN_ABYSCRSAVER(TLSOwner* pOwner) { return XLS_Text("fenroVan picture screen saver"); }
        public static sbyte* XLS_PROGRAM_INFO_URL(TLSOwner* pOwner, int iPage) { return XLS_Text(XLS_HOME_URL + s_ProgramPages[iPage]); }
        public static sbyte* XLS_MAIL_Support(TLSOwner* pOwner, int iIndex) { return XLS_Text("mailto:support@example.com"); }

        /// <summary>
        /// Shows (any nCmdShow but 0) or hides (0) a window of the program.
        /// </summary>
        public static bool ShowWindow(HWND__* hWnd, int nCmdShow)
        {
            Control aControl = Control.FromHandle((IntPtr)hWnd);
            if (aControl == null)
                return false;
            aControl.Visible = nCmdShow != 0;
            return true;
        }

        /// <summary>
        /// Makes hWnd the owner's main window, the one the notify thread tells of updates, and
        /// marks the owner running.
        /// </summary>
        public static bool SetMainWindow(TLSOwner* pOwner, HWND__* hWnd, bool bRunning)
        {
            if (pOwner == null)
                return false;
            pOwner->hWndMain = hWnd;
            pOwner->bRunning = (byte)(bRunning ? 1 : 0);
            return true;
        }

        public static bool FileExists(TLSOwner* pOwner, sbyte* pFileName)
        {
            return pFileName != null && File.Exists(new string(pFileName));
        }

        public static bool FileExists(TLSFile* pLSFile, sbyte* pFileName)
        {
            return pFileName != null && File.Exists(new string(pFileName));
        }

        public static bool LSDeleteFile(TLSFile* pLSFile, sbyte* pFileName, uint dwFlags, bool bToRecycleBin)
        {
            if (!FileExists(pLSFile, pFileName))
                return false;
            File.Delete(new string(pFileName));
            return true;
        }

        /// <summary>
        /// The file's size in bytes; 0 for a missing file.
        /// </summary>
        public static ulong LSGetFileSize(TLSFile* pLSFile, sbyte* pFileName, int iFlags)
        {
            return FileExists(pLSFile, pFileName) ? (ulong)new FileInfo(new string(pFileName)).Length : 0UL;
        }

        /// <summary>
        /// Opens an address through the shell; with none, the home address.
        /// </summary>
        public static bool OpenLink(TLSOwner* pOwner, sbyte* pLink, bool bProgramPage)
        {
            return Shell.ShellExecute("open", pLink == null ? XLS_HOME_URL : new string(pLink), null);
        }

        public static bool OpenFolder(TfenroVan* pfenroVan, string pFolder)
        {
            return Shell.ShellExecute("open", pFolder, null);
        }

        /// <summary>
        /// Runs the Control Panel's screen saver page.
        /// </summary>
        public static bool OpenWindowsScreenSaverSettings(TLSOwner* pOwner)
        {
            return Shell.ShellExecute("open", "control", "desk.cpl,,@screensaver");
        }

        /// <summary>
        /// The product's title and the program's version in a message box.
        /// </summary>
        public static bool ShowAbout(TLSOwner* pOwner, HWND__* hWndParent, sbyte* pTitle, bool bSilent)
        {
            MessageBox.Show(new string(pTitle) + Environment.NewLine + "Version " + typeof(Module1).Assembly.GetName().Version, "About");
            return true;
        }

        /// <summary>
        /// A small dialog takes a name and a key and asks the licence server for them. Returns
        /// whether the server took the registration.
        /// </summary>
        public static bool ShowRegistration(TLSOwner* pOwner, HWND__* hWndParent, bool bShowResult)
        {
            using (Form aForm = new Form())
            {
                TextBox aName = new TextBox { Location = new Point(80, 12), Width = 220 };
                TextBox aKey = new TextBox { Location = new Point(80, 42), Width = 220 };
                Button aOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(144, 76) };
                Button aCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(225, 76) };
                aForm.Text = "Registration";
                aForm.ClientSize = new Size(316, 112);
                aForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                aForm.StartPosition = FormStartPosition.CenterParent;
                aForm.AcceptButton = aOK;
                aForm.CancelButton = aCancel;
                aForm.Controls.AddRange(new Control[] { new Label { Text = "Name:", Location = new Point(12, 15), AutoSize = true }, aName,
                    new Label { Text = "Key:", Location = new Point(12, 45), AutoSize = true }, aKey, aOK, aCancel });
                if (aForm.ShowDialog() != DialogResult.OK)
                    return false;
                bool bRet = LicenceServer.IsRegistered(XLS_PRODUCT_ID, aName.Text, aKey.Text);
                if (bShowResult)
                    MessageBox.Show(bRet ? "Thank you for registering." : "The licence server refused this name and key.", "Registration");
                return bRet;
            }
        }

        /// <summary>
        /// Whether the program can be started again as administrator: the shell (stubs/Shell.cs)
        /// takes the "runas" verb.
        /// </summary>
        public static bool CanCallAsAdmin(TLSOwner* pOwner)
        {
            return true;
        }

        /// <summary>
        /// Asks the update server for the newest version and returns whether it is newer than the
        /// program's own; with bShowResult it says which in a message box. Nothing is asked while
        /// update checks are not allowed.
        /// </summary>
        public static bool CheckForUpdate(TfenroVan* pfenroVan, bool bShowResult)
        {
            if (pfenroVan->bCheckForUpdate == 0)
                return false;
            Version aOwn = typeof(Module1).Assembly.GetName().Version;
            Version aNewest = UpdateServer.GetNewestVersion();
            bool bNewer = aNewest != null && aNewest > aOwn;
            if (bShowResult)
                MessageBox.Show(bNewer ? "Version " + aNewest + " is available; this is version " + aOwn + "." : "Version " + aOwn + " is the newest version.", "Check for update");
            return bNewer;
        }

        /// <summary>
        /// Starts the notify thread: it checks once, without a word, for a newer version and, when
        /// one is offered, posts WM_LSNOTIFY_UPDATE to the owner's main window. Its id goes to
        /// *pThreadID.
        /// </summary>
        public static bool StartLSNotifyThread(TLSOwner* pOwner, TfenroVan* pfenroVan, uint* pThreadID)
        {
            IntPtr hWnd = (IntPtr)pOwner->hWndMain;
            Thread aThread = new Thread(() =>
            {
                if (CheckForUpdate(pfenroVan, false))
                    NativeMethods.PostMessage((HWND__*)hWnd, (uint)WM_LSNOTIFY_UPDATE, IntPtr.Zero, IntPtr.Zero);
            });
            aThread.IsBackground = true;
            lock (s_NotifyThreads)
                s_NotifyThreads[(uint)aThread.ManagedThreadId] = aThread;
            *pThreadID = (uint)aThread.ManagedThreadId;
            aThread.Start();
            return true;
        }

        /// <summary>
        /// Waits for the notify thread to end, and clears its id.
        /// </summary>
        public static bool DoCloseLSNotifyThread(TLSOwner* pOwner, uint* pThreadID)
        {
            Thread aThread;
            lock (s_NotifyThreads)
            {
                if (!s_NotifyThreads.TryGetValue(*pThreadID, out aThread))
                    return false;
                s_NotifyThreads.Remove(*pThreadID);
            }
            *pThreadID = 0U;
            return aThread.Join(5000);
        }

        /// <summary>
        /// Takes the folders of lvFolders, the effect switches of lvOptions' check boxes and the
        /// record's interval, quality and random mode into the app record and writes them, with
        /// the dialog's place, to the settings file in the format LoadSettings reads.
        /// </summary>
        public static bool SaveSettings(TfenroVan* pfenroVan, ListView lvFolders, ListView lvOptions, sbyte* pIniFile, int iFlags, bool b1, bool b2)
        {
            LSFreeStringList(pfenroVan->pFolderList);
            pfenroVan->pFolderList = LSCreateStringList();
            List<string> aLines = new List<string>();
            foreach (ListViewItem aItem in lvFolders.Items)
            {
                string pFolder = ((TFENROVAN)aItem.Tag).pFileName;
                LSAddString(pfenroVan->pFolderList, pFolder);
                aLines.Add("Folder=" + pFolder);
            }
            for (int i = 0; i < ShowModusKeys.Length && i < lvOptions.Items.Count; ++i)
                pfenroVan->bShowModus[i] = (byte)(lvOptions.Items[i].Checked ? 1 : 0);
            aLines.Add("Interval=" + pfenroVan->dwTimeInterval);
            aLines.Add("Quality=" + pfenroVan->dwQuality);
            aLines.Add("RandomMode=" + pfenroVan->bRandomMode);
            for (int i = 0; i < ShowModusKeys.Length; ++i)
                aLines.Add(ShowModusKeys[i] + "=" + pfenroVan->bShowModus[i]);
            if (pfenroVan->iWndWidth > 0)
                aLines.Add("WindowRect=" + pfenroVan->iWndLeft + "," + pfenroVan->iWndTop + "," + pfenroVan->iWndWidth + "," + pfenroVan->iWndHeight);
            string pPath = new string(pIniFile);
            Directory.CreateDirectory(Path.GetDirectoryName(pPath));
            File.WriteAllLines(pPath, aLines.ToArray());
            return true;
        }

        /// <summary>
        /// The interval from the number at the start of the text, in seconds.
        /// </summary>
        public static bool SetTimeInterval(TfenroVan* pfenroVan, sbyte* pText)
        {
            int iSeconds = atol(pText);
            if (iSeconds <= 0)
                return false;
            pfenroVan->dwTimeInterval = (uint)iSeconds;
            return true;
        }

        public static bool SetQuality(TfenroVan* pfenroVan, bool bSet, uint dwPercent)
        {
            if (dwPercent == 0U || dwPercent > 100U)
                return false;
            pfenroVan->dwQuality = dwPercent;
            return true;
        }

        /// <summary>
        /// The C library's atol: the number at the start of the text, after blanks and a sign.
        /// </summary>
        public static int atol(sbyte* pText)
        {
            while (*pText == ' ' || *pText == '\t')
                ++pText;
            int iSign = *pText == '-' ? -1 : 1;
            if (*pText == '-' || *pText == '+')
                ++pText;
            int iValue = 0;
            for (; *pText >= '0' && *pText <= '9'; ++pText)
                iValue = iValue * 10 + (*pText - '0');
            return iSign * iValue;
        }

        /// <summary>
        /// Frees an owner record.
        /// </summary>
        public static void LSFreeOwner(TLSOwner* pOwner)
        {
            LSFree(pOwner);
        }
    }
}
