using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ABYLSMARTLIB;

namespace fenroVan
{
    public partial class TfrmScrSafer
    {
        /** @brief names of the eight effects, in the order of frmScrSafer.GetShowModusActive */
        private static readonly string[] s_ShowModusNames = { "Move", "Rotate", "Wall", "Paint over", "Zoom", "Expand", "Fade", "Blur" };
        private static readonly string[] s_TimeIntervals = { "5 seconds", "10 seconds", "15 seconds", "30 seconds", "60 seconds" };
        private static readonly string[] s_Qualities = { "25 %", "50 %", "75 %", "100 %" };

        /** @brief the drop filter, registered while the dialog is open */
        private LSMessageFilter m_LSMessageFilter;

        /// <summary>
        /// The settings dialog on the app record, with its own owner, user-config and file records.
        /// </summary>
        public unsafe TfrmScrSafer(TfenroVan* pfenroVan)
        {
            this.m_pFENROVAN = pfenroVan;
            this.m_pLSOwner = (TLSOwner*)Module1.LSAlloc(sizeof(TLSOwner));
            this.m_pLSUserConfig = (TLSUserConfig*)Module1.LSAlloc(sizeof(TLSUserConfig));
            this.m_pLSUserConfig->dwFlags = 1;
            this.m_pLSFile = (TLSFile*)Module1.LSAlloc(sizeof(TLSFile));
            this.m_pProductID = Module1.LSStrDup(Module1.XLS_PRODUCT_ID);
            this.LSInitializeComponent();
        }

        /// <summary>
        /// Removes the drop filter and frees what the constructor and the designer made.
        /// </summary>
        private unsafe void DestroyForm()
        {
            if (this.components != null)
                this.components.Dispose();
            if (this.m_LSMessageFilter != null)
            {
                Application.RemoveMessageFilter(this.m_LSMessageFilter);
                this.m_LSMessageFilter.Dispose();
                this.m_LSMessageFilter = null;
            }
            Module1.LSFreeOwner(this.m_pLSOwner);
            this.m_pLSOwner = null;
            Module1.LSFree(this.m_pLSUserConfig);
            this.m_pLSUserConfig = null;
            Module1.LSFree(this.m_pLSFile);
            this.m_pLSFile = null;
            Module1.LSFree(this.m_pProductID);
            this.m_pProductID = null;
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Shows the dialog where it was left, with the settings of the app record, and starts.
        /// </summary>
        public unsafe bool OnShowApp()
        {
            TfenroVan* pScrSafer = this.m_pFENROVAN;
            this.DoShowNormal();
            if (pScrSafer->iWndWidth > 0)
                this.Bounds = new Rectangle(pScrSafer->iWndLeft, pScrSafer->iWndTop, pScrSafer->iWndWidth, pScrSafer->iWndHeight);
            this.lvFolders.Columns.Add("Folder", this.lvFolders.ClientSize.Width - 4);
            TLSStringList* pFolders = pScrSafer->pFolderList;
            for (uint i = 0; i < NativeMethods.LSGetCount((TLSList*)pFolders); ++i)
                this.AddFolderItem(new string(Module1.LSGetString(pFolders, i)));
            this.lvOptions.CheckBoxes = true;
            this.lvOptions.Columns.Add("Effect", this.lvOptions.ClientSize.Width - 4);
            for (int i = 0; i < s_ShowModusNames.Length; ++i)
                this.lvOptions.Items.Add(s_ShowModusNames[i]).Checked = pScrSafer->bShowModus[i] != 0;
            this.cmbTimeInterval.Items.AddRange(s_TimeIntervals);
            this.cmbTimeInterval.SelectedIndex = Math.Max(0, Array.IndexOf(s_TimeIntervals, pScrSafer->dwTimeInterval + " seconds"));
            this.cmbQuality.Items.AddRange(s_Qualities);
            this.cmbQuality.SelectedIndex = Math.Max(0, Array.IndexOf(s_Qualities, pScrSafer->dwQuality + " %"));
            this.chkRandomMode.Checked = pScrSafer->bRandomMode != 0;
            this.tbbtnRunAsAdmin.Visible = pScrSafer->bIsAdmin == 0 && Module1.CanCallAsAdmin(this.m_pLSOwner);
            this.btnReg.Visible = !Module1.XLS_IsRegOK(this.m_pLSOwner, this.m_pProductID, true);
            this.tbbtnChkUpdate.Visible = this.m_pLSOwner->bNoUpdateCheck == 0 && pScrSafer->bCheckForUpdate != 0;
            this.m_LSMessageFilter = new LSMessageFilter(this);
            Application.AddMessageFilter(this.m_LSMessageFilter);
            this.tmrStartUp.Start();
            System.GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// A folder item: image 0 for a folder that exists, 1 for one that doesn't.
        /// </summary>
        private void AddFolderItem(string pFolder)
        {
            bool bValid = Directory.Exists(pFolder);
            this.lvFolders.Items.Add(new ListViewItem(pFolder, bValid ? 0 : 1) { Tag = new TFENROVAN { bValid = bValid, pFileName = pFolder } });
        }

        public unsafe bool OnStartUpTimer()
        {
            this.tmrStartUp.Stop();
            bool fRet = Module1.StartLSNotifyThread(this.m_pLSOwner, this.m_pFENROVAN, &this.m_pFENROVAN->dwNotifyThreadID);
            System.GC.KeepAlive(this);
            return fRet;
        }

        /// <summary>
        /// Adds the folders of the list, or with none the folder the user picks, and saves the
        /// settings. Returns whether a folder was added.
        /// </summary>
        public unsafe bool OnAddFolder(TLSStringList* pLSFolders)
        {
            int iCount = this.lvFolders.Items.Count;
            if (pLSFolders == null)
            {
                if (this.folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                    this.AddFolderItem(this.folderBrowserDialog.SelectedPath);
            }
            else
            {
                for (uint i = 0; i < NativeMethods.LSGetCount((TLSList*)pLSFolders); ++i)
                {
                    string pFolder = new string(Module1.LSGetString(pLSFolders, i));
                    if (Directory.Exists(pFolder))
                        this.AddFolderItem(pFolder);
                }
            }
            bool fRet = this.lvFolders.Items.Count > iCount;
            if (fRet)
            {
                Module1.SaveSettings(this.m_pFENROVAN, lvFolders, lvOptions, this.m_pFENROVAN->szIniFile, 0, false, false);
            }
            System.GC.KeepAlive(this);
            return fRet;
        }

        /// <summary>
        /// Takes the notify thread's message: runs DoLSUpdate, one at a time. Returns true for that
        /// message, false for every other.
        /// </summary>
        public bool OnMsgApp(Message m)
        {
            if (m.Msg != Module1.WM_LSNOTIFY_UPDATE)
                return false;
            if (!this.m_bOnMsgUpdate)
            {
                this.m_bOnMsgUpdate = true;
                try
                {
                    this.DoLSUpdate();
                }
                finally
                {
                    this.m_bOnMsgUpdate = false;
                }
            }
            return true;
        }

        /// <summary>
        /// With a newer version offered, asks and opens the download page; else says the program
        /// is up to date.
        /// </summary>
        public unsafe bool DoLSUpdate()
        {
            bool fRet = false;
            if (Module1.CheckForUpdate(this.m_pFENROVAN, false))
            {
                if (MessageBox.Show(this, "A newer version is available. Open the download page?", "Update", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    fRet = Module1.OpenLink(this.m_pLSOwner, Module1.XLS_PROGRAM_INFO_URL(this.m_pLSOwner, 1), true);
            }
            else
                MessageBox.Show(this, "This version is up to date.", "Update");
            System.GC.KeepAlive(this);
            return fRet;
        }

        /// <summary>
        /// Saves the settings and shows the saver over the dialog's screen until it ends.
        /// </summary>
        public unsafe bool DoPreview()
        {
            TfenroVan* pScrSafer = this.m_pFENROVAN;
            Module1.SaveSettings(pScrSafer, lvFolders, lvOptions, pScrSafer->szIniFile, 0, false, false);
            Rectangle aScreen = Screen.FromControl(this).Bounds;
            int iScreen = Array.FindIndex(Screen.AllScreens, s => s.Bounds == aScreen);
            using (frmScrSafer aScrSafer = new frmScrSafer(pScrSafer, Math.Max(0, iScreen)))
                aScrSafer.ShowDialog(this);
            System.GC.KeepAlive(this);
            return true;
        }

        public bool DoQuickhelp()
        {
            MessageBox.Show(this,
                "Add the folders of your pictures with Add, or drop them onto this window; Remove or the Delete key takes the selected one away, a double-click opens it." + Environment.NewLine +
                "Tick the effects to use and choose how long each picture stays, the quality of the effects and whether the pictures come in random order." + Environment.NewLine +
                "Preview shows the screen saver; a key or the mouse ends it.",
                "Quick help");
            return true;
        }

        /// <summary>
        /// Keeps the dialog's place and size, as it is when not maximized, in the settings.
        /// </summary>
        public unsafe bool APMSaveWindowRect()
        {
            TfenroVan* pScrSafer = this.m_pFENROVAN;
            Rectangle aRect = this.WindowState == FormWindowState.Normal ? this.Bounds : this.RestoreBounds;
            pScrSafer->iWndLeft = aRect.Left;
            pScrSafer->iWndTop = aRect.Top;
            pScrSafer->iWndWidth = aRect.Width;
            pScrSafer->iWndHeight = aRect.Height;
            bool fRet = Module1.SaveSettings(pScrSafer, lvFolders, lvOptions, pScrSafer->szIniFile, 0, false, false);
            System.GC.KeepAlive(this);
            return fRet;
        }

        /// <summary>
        /// Maximizes without border, or restores with the border it had. The missing border tells
        /// which, as Mono does not report a maximized window's state.
        /// </summary>
        private void btnMaximize_Click(object sender, EventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.None)
            {
                this.WindowState = FormWindowState.Normal;
                this.FormBorderStyle = this.m_FormBorderStyle;
            }
            else
            {
                this.m_FormBorderStyle = this.FormBorderStyle;
                this.FormBorderStyle = FormBorderStyle.None;
                this.WindowState = FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// Starts the program again as administrator, on its settings, and closes this one.
        /// </summary>
        private void btnAdminCall_Click(object sender, EventArgs e)
        {
            Shell.ShellExecute("runas", typeof(TfrmScrSafer).Assembly.Location, "/c");
            this.m_bCallAsAdminInt = true;
            this.Close();
        }

        private unsafe void tbbtnDSGVO_Click(object sender, EventArgs e)
        {
            Module1.OpenLink(this.m_pLSOwner, Module1.XLS_PROGRAM_INFO_URL(this.m_pLSOwner, 2), true);
            System.GC.KeepAlive(this);
        }

        private unsafe void chkRandomMode_CheckedChanged(object sender, EventArgs e)
        {
            this.m_pFENROVAN->bRandomMode = (byte)(this.chkRandomMode.Checked ? 1 : 0);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Clears the grab point, as Deactivate does.
        /// </summary>
        private void TfrmScrSafer_Activated(object sender, EventArgs e)
        {
            this.m_bLocPointValid = false;
        }
    }
}
