using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace fenroVan
{
    public partial class frmScrSafer
    {
        /// <summary>
        /// The saver window for screen iScreenNumber, showing the pictures of the settings in the
        /// app record.
        /// </summary>
        public unsafe frmScrSafer(TfenroVan* pfenroVan, int iScreenNumber)
        {
            this.m_pfenroVan = pfenroVan;
            this.m_ScreenNumber = iScreenNumber;
            this.LSInitializeComponent();
        }

        /// <summary>
        /// Covers the screen and starts every effect at its first mode.
        /// </summary>
        private unsafe void ScreenSaverForm_Load(object sender, EventArgs e)
        {
            this.Bounds = Screen.AllScreens[this.m_ScreenNumber].Bounds;
            this.m_dwMoveMode = 1U;
            this.m_dwWallBackgroundMode = 1U;
            this.m_dwRotateMode = 1U;
            this.m_dwZoomMode = 1U;
            this.m_dwExpandMode = 1U;
            this.m_dwPaintOverMode = 1U;
            this.m_dwPaintBlurMode = 1U;
            this.m_dwMovingQuality = this.m_pfenroVan->dwQuality;
            this.m_RedLineWidth = 3f;
            this.m_dwDefaultTime = (int)this.m_pfenroVan->dwTimeInterval * 1000;
            this.m_bFirstPic = true;
            this.m_hWnd = (HWND__*)this.Handle.ToPointer();
            this.SetWindows10Style(this.m_hWnd);
            this.m_bTrialOK = Module1.XLS_IsRegOK((TLSOwner*)null, (sbyte*)null, true);
            this.lblNotRegistrated.Visible = !this.m_bTrialOK;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reads the pictures of every folder of the settings and its subfolders, then starts the
        /// show.
        /// </summary>
        private unsafe void frmScrSafer_Shown(object sender, EventArgs e)
        {
            this.lblReadingPictures.Visible = true;
            this.lblReadingPictures.Update();
            this.m_pLSImagePictureList = Module1.LSCreateStringList();
            TLSStringList* pFolders = this.m_pfenroVan->pFolderList;
            int iMaxLen = 0;
            for (uint i = 0; i < NativeMethods.LSGetCount((TLSList*)pFolders); ++i)
            {
                string pFolder = new string(Module1.LSGetString(pFolders, i));
                if (!Directory.Exists(pFolder))
                    continue;
                string[] aFiles = Directory.GetFiles(pFolder, "*", SearchOption.AllDirectories);
                Array.Sort(aFiles, StringComparer.Ordinal);
                foreach (string pFile in aFiles)
                {
                    switch (Path.GetExtension(pFile).ToLowerInvariant())
                    {
                        case ".jpg":
                        case ".jpeg":
                        case ".png":
                        case ".bmp":
                            Module1.LSAddString(this.m_pLSImagePictureList, pFile);
                            iMaxLen = Math.Max(iMaxLen, Encoding.Default.GetByteCount(pFile));
                            break;
                    }
                }
            }
            this.m_pCurPicFile = (sbyte*)Module1.LSAlloc(iMaxLen + 1);
            this.lblReadingPictures.Visible = false;
            if (NativeMethods.LSGetCount((TLSList*)this.m_pLSImagePictureList) == 0U)
                this.lblInfo.Text = "No pictures found";
            this.timerScrSaver.Start();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// When the interval is up, shows the next picture: the first one straight, each later one
        /// through an effect of the settings.
        /// </summary>
        private unsafe void OnScrSaverTimer()
        {
            uint dwCount = NativeMethods.LSGetCount((TLSList*)this.m_pLSImagePictureList);
            // Effects pump messages, so ticks arrive while one runs.
            if (this.m_bOnEffect || this.m_bCancelAction || dwCount == 0U)
                return;
            if (!this.m_bFirstPic && Environment.TickCount - this.m_dwTimeOut < this.m_dwDefaultTime)
                return;
            this.m_bOnEffect = true;
            try
            {
                this.m_dwLastPicNumber = this.m_dwThisPicNumber;
                if (this.m_pfenroVan->bRandomMode != 0)
                {
                    do
                        this.m_dwThisPicNumber = (uint)NativeMethods.FLS_GetRandom((int)dwCount - 1, false);
                    while (this.DoCheckRandomNumber(this.m_pLSImagePictureList, this.m_dwThisPicNumber, this.m_dwLastPicNumber));
                }
                else if (!this.m_bFirstPic)
                    this.m_dwThisPicNumber = (this.m_dwThisPicNumber + 1U) % dwCount;
                sbyte* pFile = Module1.LSGetString(this.m_pLSImagePictureList, this.m_dwThisPicNumber);
                if (this.m_bFirstPic)
                {
                    using (Image aImage = Image.FromFile(new string(pFile)))
                        this.pictureBox.Image = this.FixedSize(aImage, this.Width, this.Height);
                    this.m_bFirstPic = false;
                }
                else
                {
                    // Every effect takes the outgoing picture from pictureBox.Image, so the new
                    // picture goes in as both names.
                    this.m_dwShowModus = this.GetShowModusActive();
                    switch (this.m_dwShowModus)
                    {
                        case 1U:
                            this.ShowMoveImageOver(pFile, pFile);
                            break;
                        case 2U:
                            this.ShowThisPicRotate(pFile, pFile);
                            break;
                        case 3U:
                            this.ShowBackgroundImage(pFile, pFile);
                            break;
                        case 4U:
                            this.ShowThisPicPaintOverImage(pFile, pFile);
                            break;
                        case 5U:
                            this.ShowThisPicZoomImage(pFile, pFile);
                            break;
                        case 6U:
                            this.ShowThisPicExpandImage(pFile, pFile);
                            break;
                        case 7U:
                            this.ShowThisPicFadeImage(pFile, pFile);
                            break;
                        default:
                            this.ShowThisPicBlurImage(pFile, pFile);
                            break;
                    }
                }
                if (!this.m_bCancelAction)
                {
                    this.lblInfo.Text = Path.GetFileName(new string(pFile));
                    this.SetInfoTextContrastColor();
                    this.ShowFadeInfoImage(this.pictureBox.Image);
                }
                this.m_dwTimeOut = Environment.TickCount;
            }
            finally
            {
                this.m_bOnEffect = false;
            }
            // An end that came while the effect ran closes the window now.
            if (this.m_bCancelAction)
                this.Close();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The first mouse event records where the mouse is; a later move of more than a few
        /// pixels, or a button, ends the saver.
        /// </summary>
        private void OnMouseEvent(object sender, MouseEventArgs e)
        {
            if (!this.m_bInitMousePoint)
            {
                this.m_MouseXY = e.Location;
                this.m_bInitMousePoint = true;
                return;
            }
            Point mouseXY = (Point)this.m_MouseXY;
            if (e.Button != MouseButtons.None || Math.Abs(e.X - mouseXY.X) > 5 || Math.Abs(e.Y - mouseXY.Y) > 5)
                this.DoEndScrSaver();
        }

        private void ScreenSaverForm_KeyDown(object sender, KeyEventArgs e)
        {
            this.DoEndScrSaver();
        }

        /// <summary>
        /// Ends the saver: the running effect is cancelled and the window closes, at once or, while
        /// an effect still runs, as soon as it returns.
        /// </summary>
        public void DoEndScrSaver()
        {
            this.m_bCancelAction = true;
            if (!this.DoWait4EffectEnd())
                this.Close();
        }

        private unsafe void ReleaseResources()
        {
            Module1.LSFreeStringList(this.m_pLSImagePictureList);
            this.m_pLSImagePictureList = null;
            Module1.LSFreeStringList(this.m_pLSImagePictureLast);
            this.m_pLSImagePictureLast = null;
            Module1.LSFreeStringList(this.m_pLSImagePictureFav1);
            this.m_pLSImagePictureFav1 = null;
            Module1.LSFreeStringList(this.m_pLSImagePictureFav1Shown);
            this.m_pLSImagePictureFav1Shown = null;
            Module1.LSFree(this.m_pCurPicFile);
            this.m_pCurPicFile = null;
            GC.KeepAlive(this);
        }
    }
}
