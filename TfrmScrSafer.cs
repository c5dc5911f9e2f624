/*
 * Builds a settings window that has no control box and uses its toolbar as the title bar. The
 * window holds a folder list, an options list, and interval and quality pickers, and it passes
 * their events to native routines in Module1 through raw pointers to shared native records.
 * Changing the folder list or starting an update saves the lists to the INI file named in
 * m_pFENROVAN. Closing is deferred through tmrClose; FormClosed then runs OnClosedApp, which saves
 * settings, stops the notify thread and restores the owner handles that DoShowNormal replaced. The
 * methods here that call Module1 end with GC.KeepAlive(this), so the form stays reachable until
 * those calls return.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using ABYLSMARTLIB;
using System.Drawing;

namespace fenroVan
{
    public partial class TfrmScrSafer : System.Windows.Forms.Form
    {
        /// <summary>
        /// Creates and wires every control. ApplyResources looks up text, images and layout in the
        /// form's resource file under each control's name, so renaming a control breaks that
        /// lookup. Right-aligned toolbar items are laid out from the right edge in collection
        /// order, so btnClose sits outermost. The toolStrip and lblTitle share the MouseDown and
        /// MouseMove handlers that drag the window, and double-clicking either one goes to
        /// btnMaximize_Click. Layout stays suspended until the end, so the children are arranged
        /// only once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TfrmScrSafer));
            this.tmrStartUp = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlTop = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnFacebook = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTwitter = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNews = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbtnHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnSupport = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnDSGVO = new System.Windows.Forms.ToolStripMenuItem();
            this.tbsepChkUpdate = new System.Windows.Forms.ToolStripSeparator();
            this.tbbtnChkUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.btnMaximize = new System.Windows.Forms.ToolStripButton();
            this.btnMinimize = new System.Windows.Forms.ToolStripButton();
            this.tsSepSystem = new System.Windows.Forms.ToolStripSeparator();
            this.tbbtnRunAsAdmin = new System.Windows.Forms.ToolStripButton();
            this.tbbtnUpdate = new System.Windows.Forms.ToolStripButton();
            this.btnReg = new System.Windows.Forms.ToolStripButton();
            this.lblTitle = new System.Windows.Forms.ToolStripLabel();
            this.tbSepFunc2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRmv = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.imageListTools = new System.Windows.Forms.ImageList(this.components);
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlOptions = new System.Windows.Forms.Panel();
            this.lvOptions = new System.Windows.Forms.ListView();
            this.pnlLV = new System.Windows.Forms.Panel();
            this.lvFolders = new System.Windows.Forms.ListView();
            this.imgListFolders = new System.Windows.Forms.ImageList(this.components);
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.cmbQuality = new System.Windows.Forms.ComboBox();
            this.lblQuality = new System.Windows.Forms.Label();
            this.btnQuickhelp = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.chkRandomMode = new System.Windows.Forms.CheckBox();
            this.cmbTimeInterval = new System.Windows.Forms.ComboBox();
            this.lblTimeInterval = new System.Windows.Forms.Label();
            this.tmrClose = new System.Windows.Forms.Timer(this.components);
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.toolStripButtonWindowsSettings = new System.Windows.Forms.ToolStripButton();
            this.pnlTop.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlOptions.SuspendLayout();
            this.pnlLV.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // tmrStartUp
            // 
            this.tmrStartUp.Tick += new System.EventHandler(this.tmrStartUp_Tick);
            // 
            // pnlTop
            // 
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnlTop.Controls.Add(this.toolStrip);
            this.pnlTop.Name = "pnlTop";
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.toolStrip.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownMenu,
            this.btnClose,
            this.btnMaximize,
            this.btnMinimize,
            this.tsSepSystem,
            this.tbbtnRunAsAdmin,
            this.tbbtnUpdate,
            this.btnReg,
            this.lblTitle,
            this.tbSepFunc2,
            this.toolStripButtonRmv,
            this.toolStripButtonAdd,
            this.toolStripButtonWindowsSettings});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseDoubleClick);
            this.toolStrip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseDown);
            this.toolStrip.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseMove);
            // 
            // toolStripDropDownMenu
            // 
            this.toolStripDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.toolStripDropDownMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFacebook,
            this.btnTwitter,
            this.btnNews,
            this.toolStripSeparator12,
            this.tbbtnHelp,
            this.tbbtnSupport,
            this.tbbtnAbout,
            this.tbbtnDSGVO,
            this.tbsepChkUpdate,
            this.tbbtnChkUpdate});
            resources.ApplyResources(this.toolStripDropDownMenu, "toolStripDropDownMenu");
            this.toolStripDropDownMenu.Name = "toolStripDropDownMenu";
            // 
            // btnFacebook
            // 
            resources.ApplyResources(this.btnFacebook, "btnFacebook");
            this.btnFacebook.Name = "btnFacebook";
            this.btnFacebook.Click += new System.EventHandler(this.btnFacebook_Click);
            // 
            // btnTwitter
            // 
            resources.ApplyResources(this.btnTwitter, "btnTwitter");
            this.btnTwitter.Name = "btnTwitter";
            this.btnTwitter.Click += new System.EventHandler(this.btnTwitter_Click);
            // 
            // btnNews
            // 
            resources.ApplyResources(this.btnNews, "btnNews");
            this.btnNews.Name = "btnNews";
            this.btnNews.Click += new System.EventHandler(this.btnNews_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // tbbtnHelp
            // 
            resources.ApplyResources(this.tbbtnHelp, "tbbtnHelp");
            this.tbbtnHelp.Name = "tbbtnHelp";
            this.tbbtnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // tbbtnSupport
            // 
            resources.ApplyResources(this.tbbtnSupport, "tbbtnSupport");
            this.tbbtnSupport.Name = "tbbtnSupport";
            this.tbbtnSupport.Click += new System.EventHandler(this.tbbtnSupport_Click);
            // 
            // tbbtnAbout
            // 
            resources.ApplyResources(this.tbbtnAbout, "tbbtnAbout");
            this.tbbtnAbout.Name = "tbbtnAbout";
            this.tbbtnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // tbbtnDSGVO
            // 
            resources.ApplyResources(this.tbbtnDSGVO, "tbbtnDSGVO");
            this.tbbtnDSGVO.Name = "tbbtnDSGVO";
            this.tbbtnDSGVO.Click += new System.EventHandler(this.tbbtnDSGVO_Click);
            // 
            // tbsepChkUpdate
            // 
            this.tbsepChkUpdate.Name = "tbsepChkUpdate";
            resources.ApplyResources(this.tbsepChkUpdate, "tbsepChkUpdate");
            // 
            // tbbtnChkUpdate
            // 
            resources.ApplyResources(this.tbbtnChkUpdate, "tbbtnChkUpdate");
            this.tbbtnChkUpdate.Name = "tbbtnChkUpdate";
            this.tbbtnChkUpdate.Click += new System.EventHandler(this.btnChkUpdate_Click);
            // 
            // btnClose
            // 
            this.btnClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnClose.AutoToolTip = false;
            this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnMaximize
            // 
            this.btnMaximize.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnMaximize.AutoToolTip = false;
            this.btnMaximize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnMaximize, "btnMaximize");
            this.btnMaximize.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnMaximize.Name = "btnMaximize";
            this.btnMaximize.Click += new System.EventHandler(this.btnMaximize_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnMinimize.AutoToolTip = false;
            this.btnMinimize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnMinimize, "btnMinimize");
            this.btnMinimize.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // tsSepSystem
            // 
            this.tsSepSystem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.tsSepSystem, "tsSepSystem");
            this.tsSepSystem.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tsSepSystem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tsSepSystem.Name = "tsSepSystem";
            // 
            // tbbtnRunAsAdmin
            // 
            this.tbbtnRunAsAdmin.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tbbtnRunAsAdmin.BackColor = System.Drawing.Color.Transparent;
            this.tbbtnRunAsAdmin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbtnRunAsAdmin, "tbbtnRunAsAdmin");
            this.tbbtnRunAsAdmin.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.tbbtnRunAsAdmin.Name = "tbbtnRunAsAdmin";
            this.tbbtnRunAsAdmin.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.tbbtnRunAsAdmin.Click += new System.EventHandler(this.btnAdminCall_Click);
            // 
            // tbbtnUpdate
            // 
            this.tbbtnUpdate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tbbtnUpdate.BackColor = System.Drawing.Color.Transparent;
            this.tbbtnUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbtnUpdate, "tbbtnUpdate");
            this.tbbtnUpdate.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.tbbtnUpdate.Name = "tbbtnUpdate";
            this.tbbtnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnReg
            // 
            this.btnReg.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnReg.BackColor = System.Drawing.Color.Transparent;
            this.btnReg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnReg, "btnReg");
            this.btnReg.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.btnReg.Name = "btnReg";
            this.btnReg.Click += new System.EventHandler(this.btnReg_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblTitle.Name = "lblTitle";
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseMove);
            this.lblTitle.DoubleClick += new System.EventHandler(this.lblTitle_DoubleClick);
            this.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseDown);
            // 
            // tbSepFunc2
            // 
            this.tbSepFunc2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.tbSepFunc2, "tbSepFunc2");
            this.tbSepFunc2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tbSepFunc2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tbSepFunc2.Name = "tbSepFunc2";
            // 
            // toolStripButtonRmv
            // 
            this.toolStripButtonRmv.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonRmv.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRmv.ForeColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.toolStripButtonRmv, "toolStripButtonRmv");
            this.toolStripButtonRmv.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonRmv.Name = "toolStripButtonRmv";
            this.toolStripButtonRmv.Click += new System.EventHandler(this.toolStripButtonRmv_Click);
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAdd.ForeColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.toolStripButtonAdd, "toolStripButtonAdd");
            this.toolStripButtonAdd.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Click += new System.EventHandler(this.toolStripButtonAdd_Click);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // imageListTools
            // 
            this.imageListTools.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTools.ImageStream")));
            this.imageListTools.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTools.Images.SetKeyName(0, "ACTIVE.bmp");
            this.imageListTools.Images.SetKeyName(1, "INACTIVE.bmp");
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.pnlOptions);
            this.pnlMain.Controls.Add(this.pnlLV);
            this.pnlMain.Controls.Add(this.pnlInfo);
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlOptions
            // 
            this.pnlOptions.Controls.Add(this.lvOptions);
            resources.ApplyResources(this.pnlOptions, "pnlOptions");
            this.pnlOptions.Name = "pnlOptions";
            // 
            // lvOptions
            // 
            this.lvOptions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lvOptions, "lvOptions");
            this.lvOptions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvOptions.MultiSelect = false;
            this.lvOptions.Name = "lvOptions";
            this.lvOptions.UseCompatibleStateImageBehavior = false;
            this.lvOptions.View = System.Windows.Forms.View.Details;
            // 
            // pnlLV
            // 
            this.pnlLV.Controls.Add(this.lvFolders);
            resources.ApplyResources(this.pnlLV, "pnlLV");
            this.pnlLV.Name = "pnlLV";
            // 
            // lvFolders
            // 
            this.lvFolders.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lvFolders, "lvFolders");
            this.lvFolders.FullRowSelect = true;
            this.lvFolders.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvFolders.HideSelection = false;
            this.lvFolders.LargeImageList = this.imgListFolders;
            this.lvFolders.MultiSelect = false;
            this.lvFolders.Name = "lvFolders";
            this.lvFolders.SmallImageList = this.imgListFolders;
            this.lvFolders.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvFolders.TileSize = new System.Drawing.Size(192, 108);
            this.lvFolders.UseCompatibleStateImageBehavior = false;
            this.lvFolders.View = System.Windows.Forms.View.Details;
            this.lvFolders.DoubleClick += new System.EventHandler(this.lvFolders_DoubleClick);
            this.lvFolders.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvFolders_KeyUp);
            // 
            // imgListFolders
            // 
            this.imgListFolders.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListFolders.ImageStream")));
            this.imgListFolders.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListFolders.Images.SetKeyName(0, "Ordner_Folder.png");
            this.imgListFolders.Images.SetKeyName(1, "Ordner.png");
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.pnlInfo, "pnlInfo");
            this.pnlInfo.Controls.Add(this.cmbQuality);
            this.pnlInfo.Controls.Add(this.lblQuality);
            this.pnlInfo.Controls.Add(this.btnQuickhelp);
            this.pnlInfo.Controls.Add(this.btnPreview);
            this.pnlInfo.Controls.Add(this.chkRandomMode);
            this.pnlInfo.Controls.Add(this.cmbTimeInterval);
            this.pnlInfo.Controls.Add(this.lblTimeInterval);
            this.pnlInfo.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.pnlInfo.Name = "pnlInfo";
            // 
            // cmbQuality
            // 
            resources.ApplyResources(this.cmbQuality, "cmbQuality");
            this.cmbQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbQuality.FormattingEnabled = true;
            this.cmbQuality.Name = "cmbQuality";
            this.cmbQuality.SelectedIndexChanged += new System.EventHandler(this.cmbQuality_SelectedIndexChanged);
            // 
            // lblQuality
            // 
            resources.ApplyResources(this.lblQuality, "lblQuality");
            this.lblQuality.Name = "lblQuality";
            // 
            // btnQuickhelp
            // 
            resources.ApplyResources(this.btnQuickhelp, "btnQuickhelp");
            this.btnQuickhelp.Name = "btnQuickhelp";
            this.btnQuickhelp.UseVisualStyleBackColor = true;
            this.btnQuickhelp.Click += new System.EventHandler(this.btnQuickhelp_Click);
            // 
            // btnPreview
            // 
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // chkRandomMode
            // 
            resources.ApplyResources(this.chkRandomMode, "chkRandomMode");
            this.chkRandomMode.Checked = true;
            this.chkRandomMode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRandomMode.Name = "chkRandomMode";
            this.chkRandomMode.UseVisualStyleBackColor = true;
            this.chkRandomMode.CheckedChanged += new System.EventHandler(this.chkRandomMode_CheckedChanged);
            // 
            // cmbTimeInterval
            // 
            resources.ApplyResources(this.cmbTimeInterval, "cmbTimeInterval");
            this.cmbTimeInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimeInterval.FormattingEnabled = true;
            this.cmbTimeInterval.Name = "cmbTimeInterval";
            this.cmbTimeInterval.SelectedIndexChanged += new System.EventHandler(this.cmbTimeInterval_SelectedIndexChanged);
            // 
            // lblTimeInterval
            // 
            resources.ApplyResources(this.lblTimeInterval, "lblTimeInterval");
            this.lblTimeInterval.Name = "lblTimeInterval";
            // 
            // tmrClose
            // 
            this.tmrClose.Interval = 500;
            this.tmrClose.Tick += new System.EventHandler(this.tmrClose_Tick);
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.ShowNewFolderButton = false;
            // 
            // toolStripButtonWindowsSettings
            // 
            this.toolStripButtonWindowsSettings.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonWindowsSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonWindowsSettings.ForeColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.toolStripButtonWindowsSettings, "toolStripButtonWindowsSettings");
            this.toolStripButtonWindowsSettings.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonWindowsSettings.Name = "toolStripButtonWindowsSettings";
            this.toolStripButtonWindowsSettings.Click += new System.EventHandler(this.toolStripButtonWindowsSettings_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.pnlTop);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "TfrmScrSafer";
            this.Deactivate += new System.EventHandler(this.TfrmScrSafer_Deactivate);
            this.Load += new System.EventHandler(this.TfrmScrSafer_Load);
            this.Shown += new System.EventHandler(this.TfrmScrSafer_Shown);
            this.Activated += new System.EventHandler(this.TfrmScrSafer_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TfrmScrSafer_FormClosed);
            this.pnlTop.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlOptions.ResumeLayout(false);
            this.pnlLV.ResumeLayout(false);
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Shows the window and registers it as the owner's main window. In normal or maximized
        /// state it also writes this form's handle into handles of the native owner record. The
        /// old values are saved first so OnClosedApp can write them back.
        /// </summary>
        public unsafe bool DoShowNormal()
        {
            TLSOwner* pOwner = this.m_pLSOwner;
            // A show command of 1 is the Win32 normal-show value. Reading Handle creates the
            // native window if it does not exist yet.
            Module1.ShowWindow((HWND__*)this.Handle.ToPointer(), 1);
            Module1.SetMainWindow(pOwner, (HWND__*)this.Handle.ToPointer(), true);
            if (this.WindowState == FormWindowState.Normal || this.WindowState == FormWindowState.Maximized)
            {
                // The user config's bAltGauge gates the swap of hWndAltGauge and hWndAltGauge2.
                if (this.m_pLSUserConfig != null && this.m_pLSUserConfig->bAltGauge != 0)
                {
                    if (pOwner != null)
                    {
                        // Save the old handles before they are overwritten. OnClosedApp restores
                        // them from m_hWndOldAltGauge and m_hWndOldAltGauge2.
                        this.m_hWndOldAltGauge = pOwner->hWndAltGauge;
                        this.m_hWndOldAltGauge2 = pOwner->hWndAltGauge2;
                        this.m_bAltGaugeSaved = true;
                        pOwner->hWndAltGauge = (HWND__*)this.Handle.ToPointer();
                        // After this step both gauge handles in the owner record point at this
                        // form.
                        pOwner->hWndAltGauge2 = pOwner->hWndAltGauge;
                    }
                }
                if (pOwner != null)
                {
                    // Kept in m_hWndParent so OnClosedApp can restore hWndParent when the window
                    // closes.
                    this.m_hWndParent = pOwner->hWndParent;
                    this.m_bParentSaved = true;
                    pOwner->hWndParent = (HWND__*)this.Handle.ToPointer();
                }
            }
            // Keeps the form reachable until the native calls that received its raw handle have
            // returned.
            System.GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// On .NET Framework this attribute lets the catch below see corrupted-state exceptions
        /// such as access violations. Any failure returns false and leaves in place the controls
        /// that were created before the fault.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public bool LSInitializeComponent()
        {
            bool result = true;
            try
            {
                InitializeComponent();
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Saves the source picture as a JPEG at the target path. While the file is at or above
        /// iMaxFileSize, both sides shrink by a tenth (integer division), at least by one pixel,
        /// and the picture is saved again from the original image. Example: 1000x800 becomes
        /// 900x720, then 810x648. Returns true only when the target exists and is smaller than the
        /// limit. It returns false on a null or missing source or an empty target.
        /// </summary>
        public unsafe bool DoAutoConvert(sbyte* pSrcFile, sbyte* pTrgFile, int iMaxFileSize)
        {
            int Height;
            int Width;
            System.Drawing.Image objImage;
            bool fRet;
            System.Drawing.Bitmap bitmap;
            string filePath;
            System.Drawing.Bitmap objNewBitmap;
            if (pSrcFile != null && Module1.FileExists(this.m_pLSOwner, pSrcFile) && pTrgFile != null && *pTrgFile != 0)
            {
                string srcPath = new string(pSrcFile);
                // This load is outside the try, so an exception here reaches the caller with
                // nothing to release. The loaded Image keeps the source file locked until it is
                // disposed.
                objImage = System.Drawing.Image.FromFile(srcPath);
                try
                {
                    Width = objImage.Size.Width;
                    Height = objImage.Size.Height;
                    // The full-size copy is always written first, so even a small source is
                    // re-encoded as JPEG. The shrink loop runs only while that result is still too
                    // large.
                    objNewBitmap = new System.Drawing.Bitmap(objImage, Width, Height);
                    Module1.LSDeleteFile(this.m_pLSFile, pTrgFile, 0u, false);
                    filePath = new string(pTrgFile);
                    try
                    {
                        objNewBitmap.Save(filePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    finally
                    {
                        if (objNewBitmap != null)
                        {
                            objNewBitmap.Dispose();
                        }
                    }
                    if (Width > 0)
                    {
                        // The file size is re-read after each save. A negative iMaxFileSize
                        // converts to a very large ulong, so the loop never runs and the final
                        // check passes.
                        while (Height > 0 && Module1.LSGetFileSize(this.m_pLSFile, pTrgFile, 0) >= (ulong)iMaxFileSize)
                        {
                            // Width / -10 truncates toward zero, so each step removes a tenth of the
                            // current size, rounded down, and at least one pixel.
                            Width = Math.Min(Width / -10, -1) + Width;
                            // Trace for 5x3: 5 / -10 is 0, and Min(0, -1) is -1, so 5x3 becomes
                            // 4x2, then 3x1, then 2x0.
                            Height = Math.Min(Height / -10, -1) + Height;
                            if (Width <= 0)
                            {
                                break;
                            }
                            // When the height reaches zero before the width, nothing is saved. The
                            // loop ends at its next check, and the last file, still too large,
                            // makes the method return false.
                            if (Height > 0)
                            {
                                bitmap = new System.Drawing.Bitmap(objImage, Width, Height);
                                Module1.LSDeleteFile(this.m_pLSFile, pTrgFile, 0u, false);
                                filePath = new string(pTrgFile);
                                try
                                {
                                    bitmap.Save(filePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                                }
                                finally
                                {
                                    if (bitmap != null)
                                    {
                                        bitmap.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // The source image is only released after the loop because every pass reads
                    // from it, and also when a save fails, so the source file is not left locked.
                    if (objImage != null)
                    {
                        objImage.Dispose();
                    }
                }
                if (Module1.FileExists(this.m_pLSFile, pTrgFile))
                {
                    fRet = Module1.LSGetFileSize(this.m_pLSFile, pTrgFile, 0) < (ulong)iMaxFileSize;
                }
				else
				{
					fRet = false;
				}
			}
			else
			{
				fRet = false;
			}
			System.GC.KeepAlive(this);
			return fRet;
		}

		public unsafe bool OnFacebook()
		{
			bool fRet = Module1.OpenLink(this.m_pLSOwner, Module1.XLS_TXT_FACEBOOKLINK(this.m_pLSOwner), false);
			// Blocks the UI thread for 100 ms after the link is handed to OpenLink.
			Thread.Sleep(100);
			System.GC.KeepAlive(this);
			return fRet;
		}

		public unsafe bool OnTwitter()
		{
			bool fRet = Module1.OpenLink(this.m_pLSOwner, Module1.XLS_TXT_TWITTERLINK(this.m_pLSOwner), false);
			Thread.Sleep(100);
			System.GC.KeepAlive(this);
			return fRet;
		}

		public unsafe bool OnHomepage()
		{
			bool fRet = true;
			// The link opens only when bit 0 of the config's dwFlags is set. Otherwise the
			// method still reports success.
			if ((this.m_pLSUserConfig->dwFlags & 1) != 0)
			{
				fRet = Module1.OpenLink(this.m_pLSOwner, null, true);
			}
            System.GC.KeepAlive(this);
            return fRet;
        }

        public unsafe bool OnReg()
        {
            bool fRet = Module1.ShowRegistration(this.m_pLSOwner, null, true);
            // m_pFENROVAN is dereferenced without a check and must be set. After the registration
            // dialog, the toolbar buttons are refreshed to match the new admin and registration
            // state.
            this.tbbtnRunAsAdmin.Visible = this.m_pFENROVAN->bIsAdmin == 0 && Module1.CanCallAsAdmin(this.m_pLSOwner);
            this.btnReg.Visible = !Module1.XLS_IsRegOK(this.m_pLSOwner, this.m_pProductID, true);
            if (this.m_pLSOwner != null)
            {
                // The update-check menu item shows only when the owner allows checks and the
                // config enables them. Without an owner it is hidden.
                this.tbbtnChkUpdate.Visible = this.m_pLSOwner->bNoUpdateCheck == 0 && this.m_pFENROVAN->bCheckForUpdate != 0;
            }
            else
            {
                this.tbbtnChkUpdate.Visible = false;
            }
            this.tbbtnAbout.Visible = true;
            this.tbbtnHelp.Visible = true;
            this.tbbtnUpdate.Visible = true;
			System.GC.KeepAlive(this);
			return fRet;
		}

		public unsafe bool OnAbout()
		{
			bool fRet = Module1.ShowAbout(this.m_pLSOwner, null, Module1.XLS_TXT_BZN_ABYSCRSAVER(this.m_pLSOwner), false);
			System.GC.KeepAlive(this);
			return fRet;
		}

		public unsafe bool OnHelp()
		{
			bool fRet = Module1.OpenLink(this.m_pLSOwner, Module1.XLS_PROGRAM_INFO_URL(this.m_pLSOwner, 0), true);
			System.GC.KeepAlive(this);
			return fRet;
		}

		public unsafe bool OnUpdate()
		{
			// Writes the current folder list and options to the INI file before the update starts.
			Module1.SaveSettings(this.m_pFENROVAN, lvFolders, lvOptions, this.m_pFENROVAN->szIniFile, 0, false, false);
			bool fRet = DoLSUpdate();
			System.GC.KeepAlive(this);
			return fRet;
		}

		public bool OnCloseApp()
		{
			// Closing is deferred: tmrClose calls Close 500 ms later, after this click handler has
			// returned. This method always reports true.
			tmrClose.Start();
			return true;
		}

		public unsafe bool OnClosedApp()
		{
            // The close button stays disabled while shutdown runs. The progress values 30, 60 and
            // 100 mark the settings save, the notify-thread stop and the window-rect save.
            btnClose.Enabled = false;
            progressBar.Maximum = 100;
            progressBar.Minimum = 0;
            progressBar.Step = 10;
            progressBar.Value = 30;
            Module1.SaveSettings(this.m_pFENROVAN, lvFolders, lvOptions, this.m_pFENROVAN->szIniFile, 0, false, false);
			// The closing flags are set before the notify thread is shut down.
			this.m_pFENROVAN->bClosing = 1;
			TLSOwner* pOwner = this.m_pLSOwner;
			if (pOwner != null)
			{
				pOwner->bClosing = 1;
			}
			// Passes the address of the stored thread id, so the routine can read it and write
			// back to it.
			Module1.DoCloseLSNotifyThread(pOwner, &this.m_pFENROVAN->dwNotifyThreadID);
			progressBar.Value = 60;
			APMSaveWindowRect();
			progressBar.Value = progressBar.Maximum;
			if (pOwner != null)
			{
				pOwner->bRunning = 0;
			}
			// Only the handles that DoShowNormal actually saved are restored, as shown by the two
			// flags.
			if (pOwner != null && this.m_bAltGaugeSaved)
			{
				pOwner->hWndAltGauge = this.m_hWndOldAltGauge;
			}
			if (pOwner != null && this.m_bParentSaved)
			{
				pOwner->hWndParent = this.m_hWndParent;
			}
			// hWndAltGauge2 comes last: on 64 bits it overlaps hWndParent and hWndAltGauge.
			if (pOwner != null && this.m_bAltGaugeSaved)
			{
				pOwner->hWndAltGauge2 = this.m_hWndOldAltGauge2;
			}
            btnClose.Enabled = true;
            System.GC.KeepAlive(this);
			return true;
		}

		public unsafe bool OnRmvFolder()
		{
			bool fRet;
			// lvFolders has MultiSelect off, so the user can select only one item at a time. fRet
			// follows the last item seen, and settings are saved only when it is true.
			if (lvFolders.SelectedItems != null && lvFolders.SelectedItems.Count > 0)
			{
				fRet = true;
				foreach (ListViewItem item in lvFolders.SelectedItems)
				{
					if (item != null)
					{
						fRet = true;
						item.Remove();
					}
					else
					{
						fRet = false;
					}
				}
				if (fRet)
				{
					Module1.SaveSettings(this.m_pFENROVAN, lvFolders, lvOptions, this.m_pFENROVAN->szIniFile, 0, false, false);
				}
			}
			else
			{
				fRet = false;
			}
			System.GC.KeepAlive(this);
			return fRet;
		}

		/// <summary>
		/// Opens the selected folder from its TFENROVAN tag. Items with no tag or an invalid entry
		/// give false. The result is that of the last selected item.
		/// </summary>
		public unsafe bool OnOpenFolder()
		{
			bool fRet;
			TFENROVAN pFolderEx = null;
			if (lvFolders.SelectedItems != null && lvFolders.SelectedItems.Count > 0)
			{
				fRet = true;
				foreach (ListViewItem item in lvFolders.SelectedItems)
				{
					if (item != null)
					{
						// A null Tag yields null, and a Tag of another type throws
						// InvalidCastException. When the item is null, pFolderEx keeps the value
						// from the previous iteration.
						pFolderEx = (TFENROVAN)item.Tag;
					}
					if (pFolderEx != null && pFolderEx.bValid)
					{
						fRet = Module1.OpenFolder(this.m_pFENROVAN, pFolderEx.pFileName);
					}
					else
					{
						fRet = false;
					}
				}
			}
			else
			{
				fRet = false;
			}
			System.GC.KeepAlive(this);
			return fRet;
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// OnMsgApp sees each message first. Returning true swallows the message, and base
			// handling is skipped for it.
			if (!OnMsgApp(m))
			{
				base.WndProc(ref m);
			}
		}

		public unsafe bool OnDropFiles(TLSStringList* pLSDropFiles)
		{
			// Dropped files take the same path as the Add button, which passes null instead of a
			// list.
			return OnAddFolder(pLSDropFiles);
		}

		private void tmrStartUp_Tick(object sender, System.EventArgs e)
		{
			OnStartUpTimer();
		}

		private void TfrmScrSafer_Shown(object sender, System.EventArgs e)
		{
			OnShowApp();
		}

		private void btnFacebook_Click(object sender, System.EventArgs e)
		{
			OnFacebook();
		}

		private void btnTwitter_Click(object sender, System.EventArgs e)
		{
			OnTwitter();
		}

		private void linkHomepage_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			OnHomepage();
		}

		private void btnReg_Click(object sender, System.EventArgs e)
		{
			OnReg();
		}

		private void btnAbout_Click(object sender, System.EventArgs e)
		{
			OnAbout();
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			OnHelp();
		}

		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			OnUpdate();
		}

		private void toolStripButtonClose_Click(object sender, System.EventArgs e)
		{
			OnCloseApp();
		}

		private void TfrmScrSafer_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Runs the shutdown work once the form has closed, whatever started the close.
			OnClosedApp();
		}

		private void linkHomepage_Click(object sender, System.EventArgs e)
		{
			OnHomepage();
		}

		private unsafe void toolStripButtonAdd_Click(object sender, System.EventArgs e)
		{
			// No dropped list here, so OnAddFolder receives null.
			OnAddFolder(null);
		}

		private void toolStripButtonRmv_Click(object sender, System.EventArgs e)
		{
			OnRmvFolder();
		}

		private unsafe void toolStripButtonWindowsSettings_Click(object sender, System.EventArgs e)
		{
			Module1.OpenWindowsScreenSaverSettings(this.m_pLSOwner);
			System.GC.KeepAlive(this);
		}

		private void lvFolders_DoubleClick(object sender, System.EventArgs e)
		{
			OnOpenFolder();
		}

		private void lvFolders_KeyUp(object sender, KeyEventArgs e)
		{
			// Delete removes the selection, and Handled stops further processing of the key.
			if (e.KeyCode == Keys.Delete)
			{
				OnRmvFolder();
				e.Handled = true;
			}
		}

		private void tmrClose_Tick(object sender, System.EventArgs e)
		{
			// Stopping the timer first keeps it from ticking again while Close runs.
			tmrClose.Stop();
			Close();
		}

		private unsafe void btnChkUpdate_Click(object sender, System.EventArgs e)
		{
			Module1.CheckForUpdate(this.m_pFENROVAN, true);
			System.GC.KeepAlive(this);
		}

		private unsafe void tbbtnSupport_Click(object sender, System.EventArgs e)
		{
			Module1.OpenLink(this.m_pLSOwner, Module1.XLS_MAIL_Support(this.m_pLSOwner, 0), false);
			System.GC.KeepAlive(this);
		}

		private unsafe void btnNews_Click(object sender, System.EventArgs e)
		{
			Module1.OpenLink(this.m_pLSOwner, Module1.XLS_TXT_NEWSLETTERLINK(this.m_pLSOwner), false);
			Thread.Sleep(100);
			System.GC.KeepAlive(this);
		}

		private void lblTitle_DoubleClick(object sender, EventArgs e)
		{
			btnMaximize_Click(this, e);
		}

		private void toolStrip_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			btnMaximize_Click(this, e);
		}

		private void toolStrip_MouseDown(object sender, MouseEventArgs e)
		{
			if (e != null && e.Button == MouseButtons.Left)
			{
				// Stores the grab point in the sender's coordinates. MouseMove uses it as the
				// reference while the left button is held.
				this.m_LocPoint = e.Location;
				this.m_bLocPointValid = true;
			}
		}

		private void toolStrip_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.m_bLocPointValid && (e != null && e.Button == MouseButtons.Left))
			{
				// The new Left equals the old Left plus (e.X - grab X). Example: grab at 50,
				// cursor now at 60, so the window moves 10 pixels right. The strip moves with the
				// window, so the next offset is again measured from the grab point.
				int offsetX = this.Left - this.m_LocPoint.X;
				this.Left = e.Location.X + offsetX;
				int offsetY = this.Top - this.m_LocPoint.Y;
				this.Top = e.Location.Y + offsetY;
			}
		}

		private void btnMinimize_Click(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Minimized;
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			toolStripButtonClose_Click(sender, e);
		}

		private void TfrmScrSafer_Deactivate(object sender, EventArgs e)
		{
			// Clears the drag state, so a move event after focus loss does not make the window
			// jump.
			this.m_bLocPointValid = false;
		}

		private void cmbTimeInterval_SelectedIndexChanged(object sender, EventArgs e)
		{
			unsafe
			{
				// Makes an unmanaged ANSI copy of the selected item's text for the native call and
				// frees it afterwards. SelectedIndex must point at an existing item.
				sbyte* pszAnsi = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(cmbTimeInterval.Items[cmbTimeInterval.SelectedIndex].ToString());
				if (pszAnsi != null)
				{
					Module1.SetTimeInterval(this.m_pFENROVAN, pszAnsi);
				}
				System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)pszAnsi);
			}
			System.GC.KeepAlive(this);
		}

		private void cmbQuality_SelectedIndexChanged(object sender, EventArgs e)
		{
			unsafe
			{
				sbyte* pszAnsi = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(cmbQuality.Items[cmbQuality.SelectedIndex].ToString());
				if (pszAnsi != null)
				{
					// atol reads the leading digits only: an item text of "85 %" gives 85, and
					// text with no leading digits gives 0.
					Module1.SetQuality(this.m_pFENROVAN, true, (uint)Module1.atol(pszAnsi));
				}
				System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)pszAnsi);
			}
			System.GC.KeepAlive(this);
		}

		private void TfrmScrSafer_Load(object sender, EventArgs e)
		{
			// Applies the paint styles in Load, on top of DoubleBuffered, which
			// InitializeComponent already sets.
			this.SetStyle(ControlStyles.UserPaint
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}

		private void btnPreview_Click(object sender, EventArgs e)
		{
			DoPreview();
		}

		private void btnQuickhelp_Click(object sender, EventArgs e)
		{
			DoQuickhelp();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// DestroyForm runs first, and the finally makes sure base disposal still runs if
				// DestroyForm throws.
				try
				{
					DestroyForm();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				// On the finalizer path DestroyForm is skipped, and only the base class cleans up.
				base.Dispose(false);
			}
		}

		/// <summary>
		/// Public, so code outside this class can start it. Its tick calls OnStartUpTimer, and
		/// InitializeComponent sets no Interval, so the default of 100 ms applies.
		/// </summary>
		public System.Windows.Forms.Timer tmrStartUp;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.ImageList imageListTools;
        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.Timer tmrClose;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownMenu;
        private System.Windows.Forms.ToolStripMenuItem btnFacebook;
        private System.Windows.Forms.ToolStripMenuItem btnTwitter;
        private System.Windows.Forms.ToolStripMenuItem btnNews;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem tbbtnHelp;
        private System.Windows.Forms.ToolStripMenuItem tbbtnSupport;
        private System.Windows.Forms.ToolStripMenuItem tbbtnAbout;
        private System.Windows.Forms.ToolStripSeparator tbsepChkUpdate;
        private System.Windows.Forms.ToolStripMenuItem tbbtnChkUpdate;
        private System.Windows.Forms.ToolStripButton btnClose;
        private System.Windows.Forms.ToolStripButton btnMaximize;
        private System.Windows.Forms.ToolStripButton btnMinimize;
        private System.Windows.Forms.ToolStripSeparator tsSepSystem;
        private System.Windows.Forms.ToolStripButton tbbtnRunAsAdmin;
        private System.Windows.Forms.ToolStripButton tbbtnUpdate;
        private System.Windows.Forms.ToolStripButton btnReg;
        private System.Windows.Forms.ToolStripLabel lblTitle;
        private System.Windows.Forms.ToolStripSeparator tbSepFunc2;
        private System.Windows.Forms.ToolStripButton toolStripButtonRmv;
        private System.Windows.Forms.ToolStripButton toolStripButtonAdd;
        private System.Windows.Forms.ToolStripMenuItem tbbtnDSGVO;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.ImageList imgListFolders;
        private System.Windows.Forms.Label lblTimeInterval;
        private System.Windows.Forms.ComboBox cmbTimeInterval;
        private System.Windows.Forms.CheckBox chkRandomMode;
        private System.Windows.Forms.Panel pnlLV;
        private System.Windows.Forms.ListView lvFolders;
        private System.Windows.Forms.Panel pnlOptions;
        private System.Windows.Forms.ListView lvOptions;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Button btnQuickhelp;
        private System.Windows.Forms.ComboBox cmbQuality;
        private System.Windows.Forms.Label lblQuality;
        private System.Windows.Forms.ToolStripButton toolStripButtonWindowsSettings;
        private System.Windows.Forms.Panel pnlMain;

        /// <summary>
        /// Native records shared with Module1.
        /// </summary>
        public unsafe TfenroVan* m_pFENROVAN;
        public unsafe TLSDragFiles* m_pLSDragFiles;
        public unsafe TLSStringList* m_pLSDragList;
        public unsafe sbyte* m_pProductID;
        public unsafe sbyte* m_pUsrNam;
        /// <summary>
        /// The owner's gauge handles as they were before DoShowNormal replaced them. They are valid
        /// only while m_bAltGaugeSaved is true.
        /// </summary>
        public unsafe HWND__* m_hWndOldAltGauge;
        public unsafe HWND__* m_hWndOldAltGauge2;
        /// <summary>
        /// The owner's parent handle as it was before DoShowNormal replaced it. OnClosedApp writes
        /// it back.
        /// </summary>
        public unsafe HWND__* m_hWndParent;
        public unsafe TLSUserConfig* m_pLSUserConfig;
        public unsafe TLSErrHandler* m_pLSErrHandler;
        /// <summary>
        /// Checked for null before direct field access in DoShowNormal, OnReg and OnClosedApp.
        /// Elsewhere it is passed straight to Module1.
        /// </summary>
        public unsafe TLSOwner* m_pLSOwner;
        public unsafe TLSSkin* m_pLSSkin;
        public unsafe TLSFile* m_pLSFile;
        public unsafe tag_TLSLngFil* m_pSelFiles;
        public  uint m_dwSelFiles;
        public  bool m_bCallAsAdminInt;
        /** @brief DoShowNormal saved the owner's handles that OnClosedApp writes back */
        public  bool m_bAltGaugeSaved;
        /// <summary>
        /// Set by DoShowNormal once it has saved m_hWndParent. OnClosedApp restores the parent only
        /// when this is set.
        /// </summary>
        public  bool m_bParentSaved;
        public  bool m_bOnMsgUpdate;
        /// <summary>
        /// Set on a left-button MouseDown and cleared on Deactivate. Toolbar dragging is active
        /// only while it is true.
        /// </summary>
        public  bool m_bLocPointValid;
        /// <summary>
        /// Position where the drag began, relative to the control that received MouseDown.
        /// </summary>
        public  System.Drawing.Point m_LocPoint;
        public  System.Windows.Forms.FormBorderStyle m_FormBorderStyle;
    }
}
