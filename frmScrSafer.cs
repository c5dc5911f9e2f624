using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace fenroVan
{
    public partial class frmScrSafer : Form
    {
        private PictureBox pictureBox;
        private Label lblNotRegistrated;
        private Timer timerScrSaver;
        private Label lblReadingPictures;
        private Label lblInfo;
        private IContainer components;
        private ValueType m_MouseXY;
        private int m_ScreenNumber;
        private int m_iLastPicIdx;
        private int m_opacity;
        /** @brief TRUE - cancel actions
        */
        private bool m_bCancelAction;
        private bool m_bInitMousePoint;
        private bool m_bFirstPic;
        private bool m_bOnEffect;
        private int m_dwTimeOut;
        private int m_dwDefaultTime;
        private bool m_bTrialOK;
        private uint m_dwInfoCount;
        private uint m_dwFav1Left;
        private uint m_dwShowOption;
        /** @brief pciture index of the current picture
        */
        private uint m_dwThisPicNumber;
        /** @brief pciture index of the last picture
        */
        private uint m_dwLastPicNumber;
        /** @brief Current \"Pictures\" picture file name
        */
        private unsafe sbyte* m_pCurPicFile;
        private unsafe TfenroVan* m_pfenroVan;
        private unsafe TLSStringList* m_pLSImagePictureList;
        private unsafe TLSStringList* m_pLSImagePictureLast;
        private unsafe TLSStringList* m_pLSImagePictureFav1;
        private unsafe TLSStringList* m_pLSImagePictureFav1Shown;
        private bool m_bPause;
        private bool m_bScrollMode;
        private bool m_bCanClose;
        private unsafe HWND__* m_hWnd;
        private bool m_bWin10StyleActive;
        private uint m_dwShowModus;
        private uint m_dwWallBackgroundMode;
        private uint m_dwMoveMode;
        private uint m_dwRotateMode;
        private uint m_dwExpandMode;
        /** @brief 0 = none 1 = top to bottom, 2= bottom to top
        */
        private uint m_dwPaintOverMode;
        private uint m_dwPaintBlurMode;
        /** @brief 0 = none 1 = zoom in, 2 = zoom out 
        */
        private uint m_dwZoomMode;
        private uint m_dwMovingQuality;
        private float m_RedLineWidth;

        private void InitializeComponent()
        {
            Container container1 = new Container();
            this.components = container1;
            this.timerScrSaver = new Timer(container1);
            this.pictureBox = new PictureBox();
            this.lblNotRegistrated = new Label();
            this.lblReadingPictures = new Label();
            this.lblInfo = new Label();
            ((ISupportInitialize)this.pictureBox).BeginInit();
            this.SuspendLayout();
            // 
            // timerScrSaver
            // 
            this.timerScrSaver.Interval = 10;
            this.timerScrSaver.Tick += new EventHandler(this.timerScrSaver_Tick);
            // 
            // pictureBox
            // 
            this.pictureBox.BackColor = Color.Transparent;
            this.pictureBox.Dock = DockStyle.Fill;
            this.pictureBox.Location = new Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(308, 134);
            this.pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            this.pictureBox.MouseMove += new MouseEventHandler(this.frmScrSafer_MouseDown);
            this.pictureBox.MouseDown += new MouseEventHandler(this.frmScrSafer_MouseDown);
            // 
            // lblNotRegistrated
            // 
            this.lblNotRegistrated.Anchor = AnchorStyles.None;
            this.lblNotRegistrated.AutoSize = true;
            this.lblNotRegistrated.BackColor = Color.Transparent;
            this.lblNotRegistrated.FlatStyle = FlatStyle.Flat;
            this.lblNotRegistrated.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.lblNotRegistrated.ForeColor = Color.Red;
            this.lblNotRegistrated.Location = new Point(0, 90);
            this.lblNotRegistrated.Name = "lblNotRegistrated";
            this.lblNotRegistrated.Size = new Size(188, 31);
            this.lblNotRegistrated.TabIndex = 1;
            this.lblNotRegistrated.Text = "not registrated";
            // 
            // lblReadingPictures
            // 
            this.lblReadingPictures.Anchor = AnchorStyles.None;
            this.lblReadingPictures.AutoSize = true;
            this.lblReadingPictures.BackColor = Color.Transparent;
            this.lblReadingPictures.FlatStyle = FlatStyle.Flat;
            this.lblReadingPictures.Font = new Font("Microsoft Sans Serif", 13.8f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.lblReadingPictures.ForeColor = SystemColors.Highlight;
            this.lblReadingPictures.Location = new Point(0, 60);
            this.lblReadingPictures.Name = "lblReadingPictures";
            this.lblReadingPictures.Size = new Size(270, 24);
            this.lblReadingPictures.TabIndex = 2;
            this.lblReadingPictures.Text = "Reading pictures, please wait...";
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.BackColor = Color.Transparent;
            this.lblInfo.FlatStyle = FlatStyle.Flat;
            this.lblInfo.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.lblInfo.ForeColor = Color.LightSalmon;
            this.lblInfo.Location = new Point(0, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(51, 25);
            this.lblInfo.TabIndex = 3;
            this.lblInfo.Text = "Info";
            // 
            // frmScrSafer
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Black;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.ClientSize = new Size(308, 134);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblReadingPictures);
            this.Controls.Add(this.lblNotRegistrated);
            this.Controls.Add(this.pictureBox);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmScrSafer";
            this.Load += new EventHandler(this.frmScrSafer_Load);
            this.Shown += new EventHandler(this.frmScrSafer_Shown);
            this.MouseDown += new MouseEventHandler(this.frmScrSafer_MouseDown);
            this.MouseMove += new MouseEventHandler(this.frmScrSafer_MouseDown);
            this.KeyDown += new KeyEventHandler(this.frmScrSafer_KeyDown);
            ((ISupportInitialize)this.pictureBox).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams aTestCreateParams = base.CreateParams;
                return aTestCreateParams;
            }
        }

        /// <summary>
        /// Scales the form bounds by the display scaling factor, captures the screen under lblInfo
        /// and sets the label colour from the pixel there. If the factor for hwnd is below 1.0 the
        /// system-wide factor is used.
        /// </summary>
        public unsafe void SetWindows10Style(HWND__* hwnd)
        {
            double aTestdouble = NativeMethods.LSGetWindowsScalingFactorEX(hwnd);
            if (aTestdouble < 1.0)
                aTestdouble = NativeMethods.LSGetWindowsScalingFactorEX((HWND__*)null);
            Size aTestSize = this.Size;
            int width1 = aTestSize.Width;
            aTestSize = this.Size;
            int height1 = aTestSize.Height;
            Point location = this.Location;
            int x1 = location.X;
            location = this.Location;
            int y1 = location.Y;
            int aTestInt1 = (int)((double)width1 * aTestdouble);
            int aTestInt2 = (int)((double)height1 * aTestdouble);
            int aTestInt3 = (int)((double)x1 * aTestdouble);
            int aTestInt4 = (int)((double)y1 * aTestdouble);
            HDC__* aTestHDC1 = NativeMethods.GetDC(hwnd);
            // When GetDC fails nothing is changed and the method returns.
            if ((void*)aTestHDC1 != null)
            {
                HDC__* aTestHDC2 = NativeMethods.CreateCompatibleDC(aTestHDC1);
                HBITMAP__* aTestHBITMAP1 = NativeMethods.CreateCompatibleBitmap(aTestHDC1, aTestInt1, aTestInt2);
                // Both the memory DC and the bitmap must exist before the style is applied.
                if ((void*)aTestHDC2 != null && (void*)aTestHBITMAP1 != null)
                {
                    if (!this.m_bWin10StyleActive)
                        this.m_bWin10StyleActive = true;
                    this.Text = "";
                    if (this.ControlBox)
                        this.ControlBox = false;
                    this.MaximizeBox = false;
                    this.MinimizeBox = false;
                    IntPtr handle = this.lblInfo.Handle;
                    HDC__* hdcDest = NativeMethods.GetDC((HWND__*)handle.ToPointer());
                    // The compatible DC is deleted straight away; the copy goes into the label's
                    // own DC.
                    NativeMethods.DeleteDC(aTestHDC2);
                    Size size1 = this.lblInfo.Size;
                    int height2 = size1.Height;
                    size1 = this.lblInfo.Size;
                    int width2 = size1.Width;
                    HBITMAP__* aTestHBITMAP2 = NativeMethods.CreateCompatibleBitmap(aTestHDC1, width2, height2);
                    NativeMethods.SelectObject(hdcDest, (void*)aTestHBITMAP2);
                    Point aTestPoint = this.lblInfo.Location;
                    int y2 = aTestPoint.Y;
                    Point location1 = this.lblInfo.Location;
                    int x2 = location1.X;
                    Size size2 = this.lblInfo.Size;
                    int width3 = size2.Width;
                    size2 = this.lblInfo.Size;
                    int height3 = size2.Height;
                    // Copies the screen area under lblInfo from the window DC into the label DC;
                    // 13369376 is SRCCOPY.
                    NativeMethods.BitBlt(hdcDest, 0, 0, width3, height3, aTestHDC1, x2 + aTestInt3, y2 + aTestInt4, 13369376U);
                    // Samples the pixel at (10,10) and turns it into a contrasting colour with
                    // LSGetRGBINV at threshold 186.
                    uint aTestuint1 = NativeMethods.GetPixel(hdcDest, 10, 10);
                    uint aRGBREV = NativeMethods.LSGetRGBINV(aTestuint1, 186);
                    Color aTestColor2 = ColorTranslator.FromWin32((int)aRGBREV);
                    if ((void*)aTestHBITMAP2 != null)
                        NativeMethods.DeleteObject((void*)aTestHBITMAP2);
                    if ((void*)hdcDest != null)
                        NativeMethods.ReleaseDC((HWND__*)handle.ToPointer(), hdcDest);
                    this.lblInfo.ForeColor = aTestColor2;
                    NativeMethods.DeleteObject((void*)aTestHBITMAP1);
                    NativeMethods.ReleaseDC(hwnd, aTestHDC1);
                    GC.KeepAlive(this);
                    return;
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Copies the picture box into a bitmap selected into a memory DC, samples point (10,10)
        /// of it and derives the info-text colour from it with LSGetRGBINV at threshold 186.
        /// </summary>
        public unsafe void SetInfoTextContrastColor()
        {
            IntPtr handle = this.pictureBox.Handle;
            HDC__* aTestHDC2 = NativeMethods.GetDC((HWND__*)handle.ToPointer());
            if ((void*)aTestHDC2 != null)
            {
                HDC__* aTestHDC1 = NativeMethods.CreateCompatibleDC(aTestHDC2);
                if ((void*)aTestHDC1 != null)
                {
                    Size size1 = this.pictureBox.Size;
                    int height = size1.Height;
                    size1 = this.pictureBox.Size;
                    int width = size1.Width;
                    HBITMAP__* aTestHBITMAP = NativeMethods.CreateCompatibleBitmap(aTestHDC2, width, height);
                    NativeMethods.SelectObject(aTestHDC1, (void*)aTestHBITMAP);
                    // The new bitmap gets a copy of the picture box contents; 13369376 is SRCCOPY.
                    NativeMethods.BitBlt(aTestHDC1, 0, 0, width, height, aTestHDC2, 0, 0, 13369376U);
                    uint aTestuint1 = NativeMethods.GetPixel(aTestHDC1, 10, 10);
                    uint aRGBREV = NativeMethods.LSGetRGBINV(aTestuint1, 186);
                    Color aTestColor2 = ColorTranslator.FromWin32((int)aRGBREV);
                    NativeMethods.DeleteDC(aTestHDC1);
                    NativeMethods.DeleteObject((void*)aTestHBITMAP);
                    this.lblInfo.ForeColor = aTestColor2;
                    NativeMethods.ReleaseDC((HWND__*)handle.ToPointer(), aTestHDC2);
                    GC.KeepAlive(this);
                    return;
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Draws random effect numbers until the matching LSDoDemo* call returns true, then returns
        /// that number (1..8).
        /// </summary>
        public unsafe uint GetShowModusActive()
        {
            int num = 0;
            bool flag;
            do
            {
                num = NativeMethods.FLS_GetRandom(9, true);
                // Numbers below 1 become 1 and numbers above 16 become 8. Values 9..16 reach the
                // default case, set flag false and make the loop draw again.
                if (num <= 0)
                    num = 1;
                else if (num > 16)
                    num = 8;
                switch (num)
                {
                    case 1:
                        flag = NativeMethods.LSDoDemoMove(this.m_pfenroVan, false, true);
                        break;
                    case 2:
                        flag = NativeMethods.LSDoDemoRot(this.m_pfenroVan, false, true);
                        break;
                    case 3:
                        flag = NativeMethods.LSDoDemoRot2(this.m_pfenroVan, false, true);
                        break;
                    case 4:
                        flag = NativeMethods.LSDoDemoPaint(this.m_pfenroVan, false, true);
                        break;
                    case 5:
                        flag = NativeMethods.LSDoDemoZoom(this.m_pfenroVan, false, true);
                        break;
                    case 6:
                        flag = NativeMethods.LSDoDemoExpand(this.m_pfenroVan, false, true);
                        break;
                    case 7:
                        flag = NativeMethods.LSDoDemoFade(this.m_pfenroVan, false, true);
                        break;
                    case 8:
                        flag = NativeMethods.LSDoDemoPlus(this.m_pfenroVan, false, true);
                        break;
                    default:
                        flag = false;
                        break;
                }
                // Messages are pumped on every try so the loop cannot block the UI while it keeps
                // drawing.
                Application.DoEvents();
                IntPtr aTestIntPtr = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            }
            while (!flag);
            GC.KeepAlive(this);
            return (uint)num;
        }

        /// <summary>
        /// Draws one frame of a slide. Odd directions (flag1) slide both images together; even
        /// directions slide only image2 over image1. Directions 1-4 move right, 5-8 left, 9-12 down
        /// and 13-16 up. With a buffer the frame goes into bgIn and null is returned; without one a
        /// new bitmap is returned.
        /// </summary>
        public unsafe Bitmap MoveImageOver(BufferedGraphics bgIn, Image image1, Image image2, float pos, uint dwDirection, [MarshalAs(UnmanagedType.U1)] bool bRevert, [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
        {
            RectangleF aTestRectangleF1 = this.ClientRectangle;
            float height1 = aTestRectangleF1.Height;
            float width = aTestRectangleF1.Width;
            if (bgIn != null)
            {
                bool flag1 = false;
                switch ((int)dwDirection - 1)
                {
                    case 0:
                    case 2:
                    case 4:
                    case 6:
                    case 8:
                    case 10:
                    case 12:
                    case 14:
                        flag1 = true;
                        break;
                }
                switch ((int)dwDirection - 1)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        if (!bRevert)
                        {
                            // Positions within 12 px of the end snap to the edge, so the last
                            // 12-px step lands exactly on it. For example, width 1920 and pos 1910
                            // give pos = 1920.
                            if ((double)width - (double)pos < 12.0)
                                pos = width;
                            break;
                        }
                        if ((double)pos <= 12.0)
                            pos = 0.0f;
                        break;
                    default:
                        if (!bRevert)
                        {
                            if ((double)height1 - (double)pos < 12.0)
                                pos = height1;
                            break;
                        }
                        if ((double)pos <= 12.0)
                            pos = 0.0f;
                        break;
                }
                RectangleF aTestRectangleF2 = this.ClientRectangle;
                // When only image2 moves, image1 is first drawn full-size as the still background.
                if (!flag1)
                    bgIn.Graphics.DrawImage(image1, aTestRectangleF2);
                switch ((int)dwDirection - 1)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        if (flag1)
                        {
                            bgIn.Graphics.DrawImage(image1, pos - width, 0.0f, width, height1);
                            bgIn.Graphics.DrawImage(image2, pos, 0.0f, width, height1);
                            break;
                        }
                        bgIn.Graphics.DrawImage(image2, pos, 0.0f, width, height1);
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        if (flag1)
                        {
                            bgIn.Graphics.DrawImage(image1, pos, 0.0f, width, height1);
                            bgIn.Graphics.DrawImage(image2, pos - width, 0.0f, width, height1);
                            break;
                        }
                        bgIn.Graphics.DrawImage(image2, pos - width, 0.0f, width, height1);
                        break;
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                        if (flag1)
                        {
                            bgIn.Graphics.DrawImage(image1, 0.0f, pos - height1, width, height1);
                            bgIn.Graphics.DrawImage(image2, 0.0f, pos, width, height1);
                            break;
                        }
                        bgIn.Graphics.DrawImage(image2, 0.0f, pos, width, height1);
                        break;
                    default:
                        if (flag1)
                        {
                            // Directions 13-16 swap the image order compared with the other
                            // groups.
                            bgIn.Graphics.DrawImage(image2, 0.0f, pos - height1, width, height1);
                            bgIn.Graphics.DrawImage(image1, 0.0f, pos, width, height1);
                        }
                        else
                            bgIn.Graphics.DrawImage(image2, 0.0f, pos - height1, width, height1);
                        break;
                }
                Application.DoEvents();
                IntPtr aTestIntPtr = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                GC.KeepAlive(this);
                return null;
            }
            else
            {
                Bitmap aTestBitmap2 = new Bitmap(image1.Width, image1.Height);
                aTestBitmap2.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
                Graphics aTestGraphics = Graphics.FromImage(aTestBitmap2);
                if (aTestGraphics != null)
                {
                    bool flag2 = false;
                    switch ((int)dwDirection - 1)
                    {
                        case 0:
                        case 2:
                        case 4:
                        case 6:
                        case 8:
                        case 10:
                        case 12:
                        case 14:
                            flag2 = true;
                            break;
                    }
                    switch ((int)dwDirection - 1)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            if (!bRevert)
                            {
                                if ((double)width - (double)pos < 12.0)
                                    pos = width;
                                break;
                            }
                            if ((double)pos <= 12.0)
                                pos = 0.0f;
                            break;
                        default:
                            if (!bRevert)
                            {
                                if ((double)height1 - (double)pos < 12.0)
                                    pos = height1;
                                break;
                            }
                            if ((double)pos <= 12.0)
                                pos = 0.0f;
                            break;
                    }
                    RectangleF aTestRectangleF2 = this.ClientRectangle;
                    if (!flag2)
                        aTestGraphics.DrawImage(image1, aTestRectangleF2);
                    // The red line is drawn only in the bitmap path and marks the seam between the
                    // sliding images.
                    Pen aTestPen = new Pen(Color.Red, this.m_RedLineWidth);
                    switch ((int)dwDirection - 1)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            if (flag2)
                            {
                                aTestGraphics.DrawImage(image1, pos - width, 0.0f, width, height1);
                                aTestGraphics.DrawImage(image2, pos, 0.0f, width, height1);
                                // For direction 3 the line sits to the right of the seam; for the
                                // other odd directions it sits to the left.
                                if (dwDirection == 3U)
                                {
                                    float aTestfloat1 = this.m_RedLineWidth + pos;
                                    aTestGraphics.DrawLine(aTestPen, aTestfloat1, 0.0f, aTestfloat1, height1);
                                    break;
                                }
                                float aTestfloat2 = pos - this.m_RedLineWidth;
                                aTestGraphics.DrawLine(aTestPen, aTestfloat2, 0.0f, aTestfloat2, height1);
                                break;
                            }
                            aTestGraphics.DrawImage(image2, pos, 0.0f, width, height1);
                            break;
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            if (flag2)
                            {
                                aTestGraphics.DrawImage(image1, pos, 0.0f, width, height1);
                                aTestGraphics.DrawImage(image2, pos - width, 0.0f, width, height1);
                                if (dwDirection == 7U)
                                {
                                    float aTestfloat1 = this.m_RedLineWidth + pos;
                                    aTestGraphics.DrawLine(aTestPen, aTestfloat1, 0.0f, aTestfloat1, height1);
                                    break;
                                }
                                float aTestfloat2 = pos - this.m_RedLineWidth;
                                aTestGraphics.DrawLine(aTestPen, aTestfloat2, 0.0f, aTestfloat2, height1);
                                break;
                            }
                            aTestGraphics.DrawImage(image2, pos - width, 0.0f, width, height1);
                            break;
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                            if (flag2)
                            {
                                aTestGraphics.DrawImage(image1, 0.0f, pos - height1, width, height1);
                                aTestGraphics.DrawImage(image2, 0.0f, pos, width, height1);
                                if (dwDirection == 11U)
                                {
                                    float aTestfloat1 = this.m_RedLineWidth + pos;
                                    aTestGraphics.DrawLine(aTestPen, 0.0f, aTestfloat1, width, aTestfloat1);
                                    break;
                                }
                                float aTestfloat2 = pos - this.m_RedLineWidth;
                                aTestGraphics.DrawLine(aTestPen, 0.0f, aTestfloat2, width, aTestfloat2);
                                break;
                            }
                            aTestGraphics.DrawImage(image2, 0.0f, pos, width, height1);
                            break;
                        default:
                            if (flag2)
                            {
                                aTestGraphics.DrawImage(image2, 0.0f, pos - height1, width, height1);
                                aTestGraphics.DrawImage(image1, 0.0f, pos, width, height1);
                                if (dwDirection == 15U)
                                {
                                    float height2 = this.m_RedLineWidth;
                                    // For direction 15 the line is offset twice the pen width
                                    // below the seam.
                                    float aTestfloat = pos + height2 + height2;
                                    aTestGraphics.DrawLine(aTestPen, 0.0f, aTestfloat, width, aTestfloat);
                                }
                                else
                                {
                                    float aTestfloat = pos - this.m_RedLineWidth;
                                    aTestGraphics.DrawLine(aTestPen, 0.0f, aTestfloat, width, aTestfloat);
                                }
                            }
                            else
                                aTestGraphics.DrawImage(image2, 0.0f, pos - height1, width, height1);
                            break;
                    }
                    // The pen and the Graphics are disposed here; the returned bitmap is owned by
                    // the caller.
                    if (aTestPen != null)
                        aTestPen.Dispose();
                    aTestGraphics.Dispose();
                }
                Application.DoEvents();
                IntPtr aTestIntPtr = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                GC.KeepAlive(this);
                return aTestBitmap2;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowMoveImageOver(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            // Reduced frame size, m_dwMovingQuality percent of the form. For example, 1920 at 50
            // gives 960.
            int aTestint1 = (int)((uint)(this.Width * (int)this.m_dwMovingQuality) / 100U);
            int aTestint2 = (int)((uint)(this.Height * (int)this.m_dwMovingQuality) / 100U);
            uint moveMode = this.m_dwMoveMode;
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            this.FixedSize(imageOrg1, this.Width, this.Height).Dispose();
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
            Image aTestImage2 = this.FixedSize(imageOrg2, this.Width, this.Height);
            imageOrg2.Dispose();
            Image aTestImage3 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage4 = this.FixedSize(aTestImage3, aTestint1, aTestint2);
            aTestImage3.Dispose();
            Image aTestImage5 = Image.FromFile(new string(pJpgFileName2));
            Image aTestImage6 = this.FixedSize(aTestImage5, aTestint1, aTestint2);
            aTestImage5.Dispose();
            // If a picture is already shown it becomes the outgoing image instead of the freshly
            // loaded first file.
            if (this.pictureBox.Image != null)
            {
                aTestImage4.Dispose();
                aTestImage4 = this.pictureBox.Image;
            }
            Image aTestImage7 = this.FixedSize(aTestImage4, aTestint1, aTestint2);
            bool aTestbool1 = false;
            Rectangle aTestRectangle = this.ClientRectangle;
            float width = aTestRectangle.Width;
            float height1 = aTestRectangle.Height;
            float aTestfloat1;
            Image aTestImage8 = aTestImage2;
            Image imageFrom;
            Image imageTo;
            // Copies the new file name with its terminating zero into m_pCurPicFile, which must be
            // large enough for it.
            sbyte* m1 = this.m_pCurPicFile;
            if ((void*)m1 != null)
            {
                sbyte* file2 = pJpgFileName2;
                sbyte num1;
                do
                {
                    num1 = *file2;
                    *m1 = num1;
                    ++file2;
                    ++m1;
                }
                while ((int)num1 != 0);
            }
            // Modes in pairs choose the axis and which image is outgoing; aTestbool1 picks the
            // countdown loop.
            switch ((int)moveMode - 1)
            {
                case 0:
                case 1:
                    aTestbool1 = true;
                    aTestfloat1 = width;
                    imageFrom = aTestImage7;
                    imageTo = aTestImage6;
                    break;
                case 2:
                case 3:
                    aTestfloat1 = width;
                    imageFrom = aTestImage6;
                    imageTo = aTestImage7;
                    break;
                case 4:
                case 5:
                    aTestbool1 = true;
                    aTestfloat1 = width;
                    imageFrom = aTestImage6;
                    imageTo = aTestImage7;
                    break;
                case 6:
                case 7:
                    aTestfloat1 = width;
                    imageFrom = aTestImage7;
                    imageTo = aTestImage6;
                    break;
                case 8:
                case 9:
                    aTestbool1 = true;
                    aTestfloat1 = height1;
                    imageFrom = aTestImage7;
                    imageTo = aTestImage6;
                    break;
                case 10:
                case 11:
                    aTestfloat1 = height1;
                    imageFrom = aTestImage6;
                    imageTo = aTestImage7;
                    break;
                case 12:
                case 13:
                    aTestbool1 = true;
                    aTestfloat1 = height1;
                    imageFrom = aTestImage6;
                    imageTo = aTestImage7;
                    break;
                default:
                    aTestfloat1 = height1;
                    imageFrom = aTestImage7;
                    imageTo = aTestImage6;
                    break;
            }
            Bitmap aTestBitmap1 = new Bitmap((int)width, (int)height1);
            aTestBitmap1.SetResolution(imageFrom.HorizontalResolution, imageFrom.VerticalResolution);
            Graphics aTestGraphics1 = Graphics.FromImage(aTestBitmap1);
            BufferedGraphicsContext aTestBufferedGraphicsContext = new BufferedGraphicsContext();
            BufferedGraphics bgIn = aTestBufferedGraphicsContext.Allocate(aTestGraphics1, aTestRectangle);
            bgIn.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            bgIn.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            bgIn.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            if (aTestbool1)
            {
                bool bFirstCall = true;
                float pos = aTestfloat1;
                // The countdown runs pos from the full extent down to 0 in steps of 12 px and
                // stops early when the action is cancelled.
                for (; (double)pos >= 0.0; pos -= 12f)
                {
                    if (!this.m_bCancelAction)
                    {
                        Image aTestImage9 = this.MoveImageOver(bgIn, imageFrom, imageTo, pos, moveMode, aTestbool1, bFirstCall);
                        bFirstCall = false;
                        if (bgIn != null)
                        {
                            // After each frame the buffer is rendered into aTestBitmap1, which is
                            // shown as the picture box image.
                            bgIn.Render(aTestGraphics1);
                            aTestImage9 = aTestBitmap1;
                        }
                        this.pictureBox.Image = aTestImage9;
                        Application.DoEvents();
                        IntPtr aTestIntPtr = this.Handle;
                        NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                        NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                    }
                    else
                        break;
                }
            }
            else
            {
                bool bFirstCall = true;
                float pos = 0.0f;
                double num = (double)aTestfloat1;
                if (0.0 <= num)
                {
                    while (!this.m_bCancelAction)
                    {
                        Image aTestImage9 = this.MoveImageOver(bgIn, imageFrom, imageTo, pos, moveMode, false, bFirstCall);
                        bFirstCall = false;
                        if (bgIn != null)
                        {
                            bgIn.Render(aTestGraphics1);
                            aTestImage9 = aTestBitmap1;
                        }
                        this.pictureBox.Image = aTestImage9;
                        Application.DoEvents();
                        IntPtr aTestIntPtr = this.Handle;
                        NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                        NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                        pos += 12f;
                        if ((double)pos > num)
                            break;
                    }
                }
            }
            // The move mode goes round 1..16, so successive calls use the next slide direction.
            ++this.m_dwMoveMode;
            if (this.m_dwMoveMode > 16U)
                this.m_dwMoveMode = 1U;
            // The full-size new picture is shown last, replacing the reduced animation frame.
            if (aTestImage8 != null)
                this.pictureBox.Image = aTestImage8;
            Application.DoEvents();
            IntPtr aTestIntPtr1 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            if (aTestBufferedGraphicsContext != null)
                aTestBufferedGraphicsContext.Dispose();
            // The frame, the reduced copies and the outgoing picture are no longer shown.
            aTestGraphics1.Dispose();
            aTestBitmap1.Dispose();
            aTestImage4.Dispose();
            aTestImage6.Dispose();
            aTestImage7.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        public unsafe Bitmap WallBackgroundImage(
          BufferedGraphics bgIn,
          Image image1,
          Image image2,
          float pos,
          [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
        {
            if (bgIn != null)
            {
                Rectangle clientRectangle2 = this.ClientRectangle;
                RectangleF aTestRectangleF = clientRectangle2;
                float height2 = (float)clientRectangle2.Height;
                float width = (float)clientRectangle2.Width;
                if (bFirstCall)
                    bgIn.Graphics.DrawImage(image1, aTestRectangleF);
                // Modes 1 and 2 slide image2 in across and down; modes 3 and 4 draw it shrinking
                // by pos. Any other value is reset to 1 and drawn like mode 4.
                switch ((int)this.m_dwWallBackgroundMode - 1)
                {
                    case 0:
                        bgIn.Graphics.DrawImage(image2, pos, 0.0f, width, height2);
                        break;
                    case 1:
                        bgIn.Graphics.DrawImage(image2, 0.0f, pos, width, height2);
                        break;
                    case 2:
                        bgIn.Graphics.DrawImage(image2, 0.0f, 0.0f, width - pos, height2);
                        break;
                    case 3:
                        bgIn.Graphics.DrawImage(image2, 0.0f, 0.0f, width, height2 - pos);
                        break;
                    default:
                        this.m_dwWallBackgroundMode = 1U;
                        bgIn.Graphics.DrawImage(image2, 0.0f, 0.0f, width, height2 - pos);
                        break;
                }
                Application.DoEvents();
                IntPtr aTestIntPtr = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                GC.KeepAlive(this);
                return null;
            }
            else
            {
                Rectangle clientRectangle1 = this.ClientRectangle;
                float height3 = (float)clientRectangle1.Height;
                float width1 = (float)clientRectangle1.Width;
                Bitmap aTestBitmap2 = new Bitmap(image1.Width, image1.Height);
                aTestBitmap2.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
                Graphics aTestGraphics = Graphics.FromImage(aTestBitmap2);
                if (aTestGraphics != null)
                {
                    RectangleF clientRectangleF = clientRectangle1;
                    if (bFirstCall)
                        aTestGraphics.DrawImage(image1, clientRectangleF);
                    // The path without a buffer always slides horizontally, whatever the mode.
                    aTestGraphics.DrawImage(image2, pos, 0.0f, width1, height3);
                }
                Application.DoEvents();
                IntPtr aTestIntPtr = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                GC.KeepAlive(this);
                return aTestBitmap2;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowBackgroundImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
            Image aTestImage2 = this.FixedSize(imageOrg2, this.Width, this.Height);
            imageOrg2.Dispose();
            if (this.pictureBox.Image == null)
                this.pictureBox.Image = aTestImage1;
            Image image = this.pictureBox.Image;
            Bitmap aTestBitmap1 = new Bitmap(image.Width, image.Height);
            aTestBitmap1.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics aTestGraphics = Graphics.FromImage(aTestBitmap1);
            BufferedGraphicsContext aTestBufferedGraphicsContext = new BufferedGraphicsContext();
            BufferedGraphics bgIn = aTestBufferedGraphicsContext.Allocate(aTestGraphics, clientRectangle);
            bgIn.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            bgIn.Graphics.InterpolationMode = InterpolationMode.Low;
            bgIn.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            switch (this.m_dwWallBackgroundMode)
            {
                case 3U:
                case 4U:
                    bgIn.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    break;
                default:
                    bgIn.Graphics.InterpolationMode = InterpolationMode.Low;
                    break;
            }
            float aTestfloat2 = 0.0f;
            // pos runs 0..width+10 in steps of 12, so the last frame is fully past the edge.
            while ((double)aTestfloat2 <= (double)(float)(image.Width + 10))
            {
                if (!this.m_bCancelAction)
                {
                    // The picture shown before the wipe is passed as the moving one, so the old
                    // picture wipes away over the new one.
                    Image aTestImage3 = this.WallBackgroundImage(bgIn, aTestImage2, image, aTestfloat2, true);
                    if (bgIn != null)
                    {
                        bgIn.Render(aTestGraphics);
                        aTestImage3 = aTestBitmap1;
                    }
                    this.pictureBox.Image = aTestImage3;
                    Application.DoEvents();
                    IntPtr aTestIntPtr = this.Handle;
                    NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                    aTestfloat2 += 12f;
                }
                else
                    break;
            }

            this.pictureBox.Image = aTestImage2;
            Application.DoEvents();
            IntPtr aTestIntPtr1 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            // The wall mode goes round 1..4.
            uint aTestuint1 = this.m_dwWallBackgroundMode + 1U;
            this.m_dwWallBackgroundMode = aTestuint1;
            if (aTestuint1 > 4U)
                this.m_dwWallBackgroundMode = 1U;
            if (aTestBufferedGraphicsContext != null)
                aTestBufferedGraphicsContext.Dispose();
            // The frame, the first file's copy and the outgoing picture are no longer shown.
            aTestGraphics.Dispose();
            aTestBitmap1.Dispose();
            aTestImage1.Dispose();
            image.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        public unsafe Bitmap RotateImage(
          BufferedGraphics bgIn,
          Image image1,
          Image image2,
          float X,
          float Y,
          float angle,
          float radius,
          [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            int width1 = clientRectangle.Width;
            int height1 = clientRectangle.Height;
            if (bgIn != null)
            {
                // Rotates around (X,Y): move the origin there, rotate, then move it back.
                bgIn.Graphics.TranslateTransform(X, Y);
                bgIn.Graphics.RotateTransform(angle);
                bgIn.Graphics.TranslateTransform(-X, -Y);
                bgIn.Graphics.DrawImage(image1, clientRectangle);
                return null;
            }
            float width2 = (float)width1;
            float height2 = (float)height1;
            Bitmap aTestBitmap1 = new Bitmap((int)width2, (int)height2);
            aTestBitmap1.SetResolution(image1.HorizontalResolution, image1.VerticalResolution);
            Graphics aTestGraphics = Graphics.FromImage(aTestBitmap1);
            BufferedGraphicsContext aTestBufferedGraphicsContext = new BufferedGraphicsContext();
            BufferedGraphics aTestbgOut2 = aTestBufferedGraphicsContext.Allocate(aTestGraphics, clientRectangle);
            aTestbgOut2.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            bool aTestbool1 = false;
            bool bAppendRotation = false;
            switch ((int)this.m_dwRotateMode - 1)
            {
                case 4:
                case 5:
                case 6:
                case 7:
                    aTestbool1 = true;
                    aTestbgOut2.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    break;
                case 8:
                    bAppendRotation = true;
                    aTestbool1 = false;
                    aTestbgOut2.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    break;
                default:
                    aTestbool1 = false;
                    aTestbgOut2.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    break;
            }
            aTestbgOut2.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            RectangleF aTestRectangleF = clientRectangle;
            if (aTestbool1 && bFirstCall)
                aTestbgOut2.Graphics.DrawImage(image2, aTestRectangleF);
            aTestbgOut2.Graphics.TranslateTransform(X, Y);
            double aTestdouble1;
            if (bAppendRotation)
            {
                aTestbgOut2.Graphics.RotateTransform(angle, MatrixOrder.Append);
            }
            else
            {
                aTestbgOut2.Graphics.RotateTransform(angle);
            }
            aTestbgOut2.Graphics.TranslateTransform(-X, -Y);
            if ((double)radius == 0.0)
            {
                aTestbgOut2.Graphics.DrawImage(image1, clientRectangle);
            }
            else
            {
                // With a radius, image1 is drawn centred in a box radius high and radius*X/Y wide.
                // With X and Y at the screen centre this keeps the screen aspect ratio.
                float aTestfloat = X / Y;
                aTestdouble1 = (double)aTestfloat * (double)radius;
                double num1 = aTestdouble1 * 0.5;
                double num2 = (double)radius * 0.5;
                aTestbgOut2.Graphics.DrawImage(image1, (float)((double)X - aTestdouble1 + num1), (float)((double)Y - (double)radius + num2), (float)aTestdouble1, radius);
            }
            aTestbgOut2.Render(aTestGraphics);
            // Only the bitmap is handed back; the buffer it was drawn with goes now.
            aTestbgOut2.Dispose();
            aTestBufferedGraphicsContext.Dispose();
            aTestGraphics.Dispose();
            Application.DoEvents();
            IntPtr aTestIntPtr = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            GC.KeepAlive(this);
            return aTestBitmap1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowThisPicRotate(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            int aTestint1 = (int)((uint)(this.Width * (int)this.m_dwMovingQuality) / 100U);
            int aTestint2 = (int)((uint)(this.Height * (int)this.m_dwMovingQuality) / 100U);
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
            Image aTestImage2 = this.FixedSize(imageOrg2, this.Width, this.Height);
            imageOrg2.Dispose();
            Image imageOrg3 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage3 = this.FixedSize(imageOrg3, aTestint1, aTestint2);
            imageOrg3.Dispose();
            Image imageOrg4 = Image.FromFile(new string(pJpgFileName2));
            Image aTestImage4 = this.FixedSize(imageOrg4, aTestint1, aTestint2);
            imageOrg4.Dispose();
            Rectangle clientRectangle = this.ClientRectangle;
            float width1 = (float)clientRectangle.Width;
            float height1 = (float)clientRectangle.Height;
            Bitmap aTestBitmap1 = new Bitmap((int)width1, (int)height1);
            aTestBitmap1.SetResolution(aTestImage3.HorizontalResolution, aTestImage3.VerticalResolution);
            Graphics aTestGraphics1 = Graphics.FromImage(aTestBitmap1);
            BufferedGraphicsContext aTestBufferedGraphicsContext = new BufferedGraphicsContext();
            BufferedGraphics aTestbgOut = aTestBufferedGraphicsContext.Allocate(aTestGraphics1, clientRectangle);
            aTestbgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            aTestbgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            aTestbgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            Image image1;
            if (this.pictureBox.Image != null)
                image1 = this.pictureBox.Image;
            else
                image1 = aTestImage4;
            Image aTestImage5 = this.FixedSize(image1, aTestint1, aTestint2);
            BufferedGraphics bgIn = null;
            switch (this.m_dwRotateMode)
            {
                case 1U:
                case 5U:
                case 9U:
                    // Modes 1, 5 and 9 turn 0..360 in steps of 12 degrees.
                    for (float angle = 0.0f; !this.m_bCancelAction && (double)angle <= 360.0; angle += 12f)
                    {
                        Image aTestImage6;
                        // Mode 9 swaps images at 180 degrees, so the new picture appears for the
                        // second half turn.
                        if (this.m_dwRotateMode == 9U)
                            aTestImage6 = angle > 180.0 ? this.RotateImage(bgIn, aTestImage4, aTestImage5, width1 * 0.5f, height1 * 0.5f, angle, 0.0f, true) : this.RotateImage(bgIn, aTestImage5, aTestImage3, width1 * 0.5f, height1 * 0.5f, angle, 0.0f, true);
                        else
                            aTestImage6 = this.RotateImage(bgIn, aTestImage3, aTestImage5, width1 * 0.5f, height1 * 0.5f, angle, 0.0f, true);
                        if (bgIn != null)
                        {
                            bgIn.Render(aTestGraphics1);
                            aTestImage6 = aTestBitmap1;
                        }
                        this.ReplaceShownImage(aTestImage6);
                        Application.DoEvents();
                        IntPtr aTestIntPtr = this.Handle;
                        NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                        NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                    }
                    break;
            }
            uint aTestuint1 = this.m_dwRotateMode;
            if (aTestuint1 == 2U || aTestuint1 == 6U)
            {
                float angle = 360f;
                while (!this.m_bCancelAction)
                {
                    Image aTestImage6 = this.RotateImage(bgIn, aTestImage3, aTestImage5, width1 * 0.5f, height1 * 0.5f, angle, 0.0f, true);
                    if (bgIn != null)
                    {
                        bgIn.Render(aTestGraphics1);
                        aTestImage6 = aTestBitmap1;
                    }
                    this.ReplaceShownImage(aTestImage6);
                    Application.DoEvents();
                    IntPtr aTestIntPtr = this.Handle;
                    NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                    angle -= 12f;
                    if ((double)angle < 0.0)
                        break;
                }
            }
            uint aTestuint2 = this.m_dwRotateMode;
            if (aTestuint2 == 3U || aTestuint2 == 7U)
            {
                float radius = 0.0f;
                float angle2 = 0.0f;
                while (!this.m_bCancelAction)
                {
                    // Each frame the radius grows by height/120, so it reaches full height after
                    // 120 frames, capped at the height.
                    radius += (float)((double)clientRectangle.Height / 120.0);
                    if ((double)radius > (double)clientRectangle.Height)
                        radius = (float)clientRectangle.Height;
                    Image aTestImage6 = this.RotateImage(bgIn, aTestImage3, aTestImage5, (float)clientRectangle.Width * 0.5f, (float)clientRectangle.Height * 0.5f, angle2, radius, true);
                    if (bgIn != null)
                    {
                        bgIn.Render(aTestGraphics1);
                        aTestImage6 = aTestBitmap1;
                    }
                    this.ReplaceShownImage(aTestImage6);
                    Application.DoEvents();
                    IntPtr aTestIntPtr = this.Handle;
                    NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                    angle2 += 3f;
                    if ((double)angle2 > 360.0)
                        break;
                }
            }
            uint aTestuint3 = this.m_dwRotateMode;
            if (aTestuint3 == 4U || aTestuint3 == 8U)
            {
                float angle1 = (float)clientRectangle.Width * 0.5f;
                float angle2 = (float)clientRectangle.Height * 0.5f;
                float radius = 0.0f;
                float angle3 = 360f;
                while (!this.m_bCancelAction)
                {
                    // Modes 4 and 8 do not cap the radius; 120 frames at 3 degrees each gives a
                    // radius of about the full height.
                    radius += (float)((double)clientRectangle.Height / 120.0);
                    Image aTestImage6 = this.RotateImage(bgIn, aTestImage3, aTestImage5, angle1, angle2, angle3, radius, true);
                    if (bgIn != null)
                    {
                        bgIn.Render(aTestGraphics1);
                        aTestImage6 = aTestBitmap1;
                    }
                    this.ReplaceShownImage(aTestImage6);
                    Application.DoEvents();
                    IntPtr aTestIntPtr = this.Handle;
                    NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                    angle3 -= 3f;
                    if ((double)angle3 < 0.0)
                        break;
                }
            }
            // Only mode 9 ends on the second file; the other modes end on the first.
            if (this.m_dwRotateMode == 9U)
            {
                this.ReplaceShownImage(aTestImage2);
                aTestImage1.Dispose();
                sbyte* m2 = this.m_pCurPicFile;
                if ((void*)m2 != null)
                {
                    sbyte* jpgFileName = pJpgFileName2;
                    sbyte num1;
                    do
                    {
                        num1 = *jpgFileName;
                        *m2 = num1;
                        ++jpgFileName;
                        ++m2;
                    }
                    while ((int)num1 != 0);
                }
            }
            else
            {
                this.ReplaceShownImage(aTestImage1);
                aTestImage2.Dispose();
                sbyte* m1 = this.m_pCurPicFile;
                if ((void*)m1 != null)
                {
                    sbyte* jpgFileName = pJpgFileName1;
                    sbyte num1;
                    do
                    {
                        num1 = *jpgFileName;
                        *m1 = num1;
                        ++jpgFileName;
                        ++m1;
                    }
                    while ((int)num1 != 0);
                }
            }

            Application.DoEvents();
            IntPtr aTestIntPtr1 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            // The rotate mode goes round 1..9.
            uint aTestuint4 = this.m_dwRotateMode + 1U;
            this.m_dwRotateMode = aTestuint4;
            if (aTestuint4 > 9U)
                this.m_dwRotateMode = 1U;
            if (aTestBufferedGraphicsContext != null)
                aTestBufferedGraphicsContext.Dispose();
            // The unused frame and the copies are no longer needed; ReplaceShownImage took the
            // outgoing picture and the frames.
            aTestGraphics1.Dispose();
            aTestBitmap1.Dispose();
            aTestImage3.Dispose();
            aTestImage4.Dispose();
            aTestImage5.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        public unsafe Bitmap ZoomImageIn(
          BufferedGraphics bgIn,
          Image image1,
          Image image2,
          float X,
          float Y,
          [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
        {
            Rectangle aTestRectangle = this.ClientRectangle;
            float width = aTestRectangle.Width;
            float height;
            height = aTestRectangle.Height;
            if (bgIn != null)
            {
                RectangleF aTestRectangleF = aTestRectangle;
                if (bFirstCall)
                    bgIn.Graphics.DrawImage(image2, aTestRectangleF);
                float aTestfloat1 = X * 0.5f;
                float aTestfloat2 = Y * 0.5f;
                // image1 is inset by X/2 and Y/2 on each side. For example, X = 960 on a 1920
                // width gives a 960-wide image centred at 480.
                bgIn.Graphics.DrawImage(image1, aTestfloat1, aTestfloat2, width - X, height - Y);
                Application.DoEvents();
                IntPtr aTestIntPtr = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                GC.KeepAlive(this);
                return null;
            }
            Bitmap aTestBitmap = new Bitmap(image1.Width, image1.Height);
            aTestBitmap.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
            Graphics aTestGraphics = Graphics.FromImage(aTestBitmap);
            if (aTestGraphics != null)
            {
                RectangleF aTestRectangleF = aTestRectangle;
                if (bFirstCall)
                    aTestGraphics.DrawImage(image2, aTestRectangleF);
                float aTestfloat1 = X * 0.5f;
                float aTestfloat2 = Y * 0.5f;
                aTestGraphics.DrawImage(image1, aTestfloat1, aTestfloat2, width - X, height - Y);
            }
            Application.DoEvents();
            IntPtr aTestIntPtr1 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            GC.KeepAlive(this);
            return aTestBitmap;
        }

        public unsafe Bitmap ZoomImageOut(
          BufferedGraphics bgIn,
          Image image1,
          Image image2,
          float X,
          float Y,
          [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
        {
            Rectangle aTestRectangle = this.ClientRectangle;
            float width = aTestRectangle.Width;
            float height;
            height = aTestRectangle.Height;
            if (bgIn != null)
            {
                RectangleF aTestRectangleF = aTestRectangle;
                // Zoom-out redraws the background on every buffered frame, unlike zoom-in.
                bgIn.Graphics.DrawImage(image2, aTestRectangleF);
                float aTestfloat1 = X * 0.5f;
                float aTestfloat2 = Y * 0.5f;
                bgIn.Graphics.DrawImage(image1, aTestfloat1, aTestfloat2, width - X, height - Y);
                Application.DoEvents();
                IntPtr aTestIntPtr = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                GC.KeepAlive(this);
                return null;
            }
            Bitmap aTestBitmap = new Bitmap(image1.Width, image1.Height);
            aTestBitmap.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
            Graphics aTestGraphics = Graphics.FromImage(aTestBitmap);
            if (aTestGraphics != null)
            {
                RectangleF aTestRectangleF = aTestRectangle;
                if (bFirstCall)
                    aTestGraphics.DrawImage(image2, aTestRectangleF);
                float aTestfloat1 = X * 0.5f;
                float aTestfloat2 = Y * 0.5f;
                aTestGraphics.DrawImage(image1, aTestfloat1, aTestfloat2, width - X, height - Y);
            }
            Application.DoEvents();
            IntPtr aTestIntPtr1 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            GC.KeepAlive(this);
            return aTestBitmap;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowThisPicZoomImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
            Image aTestImage2 = this.FixedSize(imageOrg2, this.Width, this.Height);
            imageOrg2.Dispose();
            Image image1;
            if (this.pictureBox.Image != null)
                image1 = this.pictureBox.Image;
            else
                image1 = aTestImage2;
            Rectangle clientRectangle = this.ClientRectangle;
            float aTestfloat = (float)clientRectangle.Width;
            float y = (float)clientRectangle.Height;
            float aTestdivideFloat = (float)((double)aTestfloat / (double)y);
            Bitmap aTestBitmap1 = new Bitmap(aTestImage1.Width, aTestImage1.Height);
            aTestBitmap1.SetResolution(aTestImage1.HorizontalResolution, aTestImage1.VerticalResolution);
            Graphics aTestGraphics1 = Graphics.FromImage(aTestBitmap1);
            BufferedGraphicsContext aTestBufferedGraphicsContext = new BufferedGraphicsContext();
            BufferedGraphics aTestbgOut = aTestBufferedGraphicsContext.Allocate(aTestGraphics1, clientRectangle);
            aTestbgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            aTestbgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            aTestbgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            bool bFirstCall = true;
            switch (this.m_dwZoomMode)
            {
                case 1U:
                    Image image2;
                    sbyte* m2 = this.m_pCurPicFile;
                    if ((void*)m2 != null)
                    {
                        sbyte* jpgFileName = pJpgFileName1;
                        sbyte num1;
                        do
                        {
                            num1 = *jpgFileName;
                            *m2 = num1;
                            ++jpgFileName;
                            ++m2;
                        }
                        while ((int)num1 != 0);
                    }
                    float y1 = y;
                    if ((double)y >= 0.0)
                    {
                        while (!this.m_bCancelAction)
                        {
                            Image aTestImage3 = this.ZoomImageIn(aTestbgOut, aTestImage1, image1, aTestfloat, y1, bFirstCall);
                            bFirstCall = false;
                            if (aTestbgOut != null)
                            {
                                aTestbgOut.Render(aTestGraphics1);
                                aTestImage3 = aTestBitmap1;
                            }
                            image2 = aTestImage3;
                            this.pictureBox.Image = image2;
                            // X shrinks by 12*width/height per frame while Y shrinks by 12,
                            // keeping the inset in screen proportion.
                            aTestfloat = (float)((double)aTestfloat - ((double)aTestdivideFloat * 12.0));
                            Application.DoEvents();
                            IntPtr aTestIntPtr = this.Handle;
                            NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                            y1 -= 12f;
                            if ((double)y1 < 0.0)
                                break;
                        }
                    }
                    break;
                case 2U:
                    Image image3;
                    sbyte* m4 = this.m_pCurPicFile;
                    if ((void*)m4 != null)
                    {
                        sbyte* jpgFileName = pJpgFileName2;
                        sbyte num1;
                        do
                        {
                            num1 = *jpgFileName;
                            *m4 = num1;
                            ++jpgFileName;
                            ++m4;
                        }
                        while ((int)num1 != 0);
                    }
                    float angle1 = 0.0f;
                    float angle2 = 0.0f;
                    double num = (double)y;
                    if (0.0 <= num)
                    {
                        while (!this.m_bCancelAction)
                        {
                            Image aTestImage3 = this.ZoomImageOut(aTestbgOut, image1, aTestImage1, angle1, angle2, bFirstCall);
                            bFirstCall = false;
                            if (aTestbgOut != null)
                            {
                                aTestbgOut.Render(aTestGraphics1);
                                aTestImage3 = aTestBitmap1;
                            }
                            image3 = aTestImage3;
                            this.pictureBox.Image = image3;
                            // X grows by the same proportion as Y, so the old image shrinks
                            // evenly.
                            angle1 = (float)((double)aTestdivideFloat * 12.0 + (double)angle1);
                            Application.DoEvents();
                            IntPtr aTestIntPtr = this.Handle;
                            NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                            angle2 += 12f;
                            if ((double)angle2 > num)
                                break;
                        }
                    }
                    break;
            }
            this.pictureBox.Image = aTestImage1;
            Application.DoEvents();
            IntPtr aTestIntPtr1 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            uint aTestuint1 = this.m_dwZoomMode + 1U;
            this.m_dwZoomMode = aTestuint1;
            // The zoom mode alternates between 1 and 2.
            if (aTestuint1 > 2U)
                this.m_dwZoomMode = 1U;
            if (aTestBufferedGraphicsContext != null)
                aTestBufferedGraphicsContext.Dispose();
            // The frame, the second file's copy and the outgoing picture are no longer shown.
            aTestGraphics1.Dispose();
            aTestBitmap1.Dispose();
            aTestImage2.Dispose();
            image1.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        public unsafe Bitmap ExpandImage(
          BufferedGraphics bgIn,
          Image image1,
          Image image2,
          float X,
          float Y,
          [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
        {
            Rectangle aTestRectangle = this.ClientRectangle;
            float width = (float)aTestRectangle.Width;
            float height;
            height = (float)aTestRectangle.Height;
            bool flag = false;
            // Even modes first draw image2 as a full background on the first call.
            switch ((int)this.m_dwExpandMode - 2)
            {
                case 0:
                case 2:
                case 4:
                case 6:
                case 8:
                case 10:
                case 12:
                case 14:
                case 16:
                    flag = true;
                    break;
            }
            if (bgIn != null)
            {
                RectangleF aTestRectangleF = aTestRectangle;
                if (flag && bFirstCall)
                    bgIn.Graphics.DrawImage(image2, aTestRectangleF);
                float aTestfloat1 = X * 0.5f;
                float aTestfloat2 = Y * 0.5f;
                switch ((int)this.m_dwExpandMode - 1)
                {
                    case 0:
                    case 1:
                        bgIn.Graphics.DrawImage(image1, aTestfloat1, 0.0f, width - X, height);
                        break;
                    case 2:
                    case 3:
                        bgIn.Graphics.DrawImage(image1, 0.0f, aTestfloat2, width, height - Y);
                        break;
                    case 4:
                    case 5:
                        bgIn.Graphics.DrawImage(image1, aTestfloat1, aTestfloat2, width - X, height);
                        break;
                    case 6:
                    case 7:
                        bgIn.Graphics.DrawImage(image1, 0.0f, 0.0f, width, height - Y);
                        break;
                    case 8:
                    case 9:
                        bgIn.Graphics.DrawImage(image1, aTestfloat1, 0.0f, width, height - Y);
                        break;
                    case 10:
                    case 11:
                        // Modes 11-18 grow a strip of width X or height Y from an edge. The bitmap
                        // path handles only modes 1-10 and uses the default for the rest.
                        bgIn.Graphics.DrawImage(image1, 0.0f, 0.0f, X, height);
                        break;
                    case 12:
                    case 13:
                        bgIn.Graphics.DrawImage(image1, width - X, 0.0f, X, height);
                        break;
                    case 14:
                    case 15:
                        bgIn.Graphics.DrawImage(image1, 0.0f, height - Y, width, Y);
                        break;
                    case 16:
                    case 17:
                        bgIn.Graphics.DrawImage(image1, 0.0f, 0.0f, width, Y);
                        break;
                    default:
                        bgIn.Graphics.DrawImage(image1, aTestfloat1, 0.0f, width - X, height);
                        break;
                }
                Application.DoEvents();
                IntPtr aTestIntPtr1 = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                GC.KeepAlive(this);
                return null;
            }
            Bitmap aTestBitmap1 = new Bitmap(image1.Width, image1.Height);
            aTestBitmap1.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
            Graphics aTestGraphics = Graphics.FromImage(aTestBitmap1);
            if (aTestGraphics != null)
            {
                RectangleF aTestRectangleF = aTestRectangle;
                if (flag && bFirstCall)
                    aTestGraphics.DrawImage(image2, aTestRectangleF);
                float aTestfloat1 = X * 0.5f;
                float aTestfloat2 = Y * 0.5f;
                switch ((int)this.m_dwExpandMode - 1)
                {
                    case 0:
                    case 1:
                        aTestGraphics.DrawImage(image1, aTestfloat1, 0.0f, width - X, height);
                        break;
                    case 2:
                    case 3:
                        aTestGraphics.DrawImage(image1, 0.0f, aTestfloat2, width, height - Y);
                        break;
                    case 4:
                    case 5:
                        aTestGraphics.DrawImage(image1, aTestfloat1, aTestfloat2, width - X, height);
                        break;
                    case 6:
                    case 7:
                        aTestGraphics.DrawImage(image1, 0.0f, 0.0f, width, height - Y);
                        break;
                    case 8:
                    case 9:
                        aTestGraphics.DrawImage(image1, aTestfloat1, 0.0f, width, height - Y);
                        break;
                    default:
                        aTestGraphics.DrawImage(image1, aTestfloat1, 0.0f, width - X, height);
                        break;
                }
            }
            Application.DoEvents();
            IntPtr aTestIntPtr2 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr2.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            GC.KeepAlive(this);
            return aTestBitmap1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowThisPicExpandImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            int aTestint1 = (int)((uint)(this.Width * (int)this.m_dwMovingQuality) / 100U);
            int aTestint2 = (int)((uint)(this.Height * (int)this.m_dwMovingQuality) / 100U);
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage2 = this.FixedSize(imageOrg2, aTestint1, aTestint2);
            imageOrg2.Dispose();
            Image imageOrg3 = Image.FromFile(new string(pJpgFileName2));
            Image aTestImage3 = this.FixedSize(imageOrg3, aTestint1, aTestint2);
            imageOrg3.Dispose();
            Image image;
            if (this.pictureBox.Image != null)
                image = this.pictureBox.Image;
            else
                image = aTestImage3;
            Image aTestImage4 = this.FixedSize(image, aTestint1, aTestint2);
            Rectangle clientRectangle = this.ClientRectangle;
            float width1 = (float)clientRectangle.Width;
            float height1 = (float)clientRectangle.Height;
            float aTestfloat1 = width1;
            double num = (double)height1;
            float aTestfloat2 = (float)((double)width1 / num);
            float aTestdivideFloat = aTestfloat2;
            Bitmap aTestBitmap1 = new Bitmap((int)width1, (int)height1);
            aTestBitmap1.SetResolution(aTestImage2.HorizontalResolution, aTestImage2.VerticalResolution);
            Graphics aTestGraphics1 = Graphics.FromImage(aTestBitmap1);
            BufferedGraphicsContext aTestBufferedGraphicsContext = new BufferedGraphicsContext();
            BufferedGraphics aTestbgOut = aTestBufferedGraphicsContext.Allocate(aTestGraphics1, clientRectangle);
            aTestbgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            aTestbgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            aTestbgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            bool bFirstCall;
            switch ((int)this.m_dwExpandMode - 1)
            {
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                    sbyte* m2 = this.m_pCurPicFile;
                    if ((void*)m2 != null)
                    {
                        sbyte* jpgFileName = pJpgFileName1;
                        sbyte num1;
                        do
                        {
                            num1 = *jpgFileName;
                            *m2 = num1;
                            ++jpgFileName;
                            ++m2;
                        }
                        while ((int)num1 != 0);
                    }
                    bFirstCall = true;
                    float angle1 = 0.0f;
                    float angle2 = 0.0f;
                    double dHeight = (double)height1;
                    if (0.0 <= dHeight)
                    {
                        do
                        {
                            if (this.m_bCancelAction)
                                break;
                            Image aTestImage5 = this.ExpandImage(aTestbgOut, aTestImage2, aTestImage4, angle1, angle2, bFirstCall);
                            bFirstCall = false;
                            if (aTestbgOut != null)
                            {
                                aTestbgOut.Render(aTestGraphics1);
                                aTestImage5 = aTestBitmap1;
                            }
                            this.pictureBox.Image = aTestImage5;
                            angle1 = (float)((double)aTestdivideFloat * 12.0 + (double)angle1);
                            // Values near the end snap to the full size so the final frame covers
                            // the screen.
                            if ((double)angle2 > (double)height1 - 12.0)
                                angle2 = height1;
                            if ((double)angle1 > (double)width1 - 12.0)
                                angle1 = width1;
                            if ((double)angle1 >= (double)width1)
                                break;
                            Application.DoEvents();
                            IntPtr aTestIntPtr = this.Handle;
                            NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                            angle2 += 12f;
                        }
                        while ((double)angle2 <= dHeight);
                    }
                    break;
                default:
                    bFirstCall = true;
                    sbyte* m1 = this.m_pCurPicFile;
                    if ((void*)m1 != null)
                    {
                        sbyte* jpgFileName = pJpgFileName1;
                        sbyte num1;
                        do
                        {
                            num1 = *jpgFileName;
                            *m1 = num1;
                            ++jpgFileName;
                            ++m1;
                        }
                        while ((int)num1 != 0);
                    }
                    float angle3 = height1;
                    if ((double)height1 >= 0.0)
                    {
                        while (!this.m_bCancelAction)
                        {
                            Image aTestImage5 = this.ExpandImage(aTestbgOut, aTestImage2, aTestImage4, aTestfloat1, angle3, bFirstCall);
                            bFirstCall = false;
                            if (aTestbgOut != null)
                            {
                                aTestbgOut.Render(aTestGraphics1);
                                aTestImage5 = aTestBitmap1;
                            }
                            this.pictureBox.Image = aTestImage5;
                            aTestfloat1 = (float)((double)aTestfloat1 - (double)aTestdivideFloat * 12.0);
                            if ((double)angle3 < 12.0)
                                angle3 = 0.0f;
                            // The shrink stops once the inset falls below 12 px.
                            if ((double)aTestfloat1 < 12.0 || (double)aTestfloat1 <= 0.0)
                                break;
                            Application.DoEvents();
                            IntPtr aTestIntPtr = this.Handle;
                            NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                            angle3 -= 12f;
                            if ((double)angle3 < 0.0)
                                break;
                        }
                    }
                    break;
            }
            this.pictureBox.Image = aTestImage1;
            Application.DoEvents();
            IntPtr aTestIntPtr1 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            uint aTestuint1 = this.m_dwExpandMode + 1U;
            this.m_dwExpandMode = aTestuint1;
            // The expand mode goes round 1..18.
            if (aTestuint1 > 18U)
                this.m_dwExpandMode = 1U;
            if (aTestBufferedGraphicsContext != null)
                aTestBufferedGraphicsContext.Dispose();
            // The frame, the reduced copies and the outgoing picture are no longer shown.
            aTestGraphics1.Dispose();
            aTestBitmap1.Dispose();
            aTestImage2.Dispose();
            aTestImage3.Dispose();
            aTestImage4.Dispose();
            image.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        public unsafe Bitmap FadeImage(
          BufferedGraphics bgIn,
          Bitmap fadeBmpIn,
          Image image1,
          Image image2,
          float fade,
          [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
        {
            Rectangle aTestRectangle = this.ClientRectangle;
            float width = (float)aTestRectangle.Width;
            float height;
            height = (float)aTestRectangle.Height;
            if (bgIn != null)
            {
                ColorMatrix fadeMatrix = new ColorMatrix(new float[][]
                {
                  new float[5]{ 1f, 0.0f, 0.0f, 0.0f, 0.0f },
                  new float[5]{ 0.0f, 1f, 0.0f, 0.0f, 0.0f },
                  new float[5]{ 0.0f, 0.0f, 1f, 0.0f, 0.0f },
                  new float[5]{ 0.0f, 0.0f, 0.0f, fade, 0.0f },
                  new float[5]{ 0.0f, 0.0f, 0.0f, 0.0f, 1f }
                });
                ImageAttributes fadeAttributes = new ImageAttributes();
                fadeAttributes.SetColorMatrix(fadeMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                if (bFirstCall)
                    bgIn.Graphics.DrawImage(image1, 0, 0, (int)width, (int)height);
                Rectangle aTestRectangle1 = new Rectangle(0, 0, (int)width, (int)height);
                bgIn.Graphics.DrawImage(image2, aTestRectangle1, 0.0f, 0.0f, width, height, GraphicsUnit.Pixel, fadeAttributes);
                if (fadeAttributes != null)
                    fadeAttributes.Dispose();
                Application.DoEvents();
                IntPtr aTestIntPtr = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                GC.KeepAlive(this);
                return fadeBmpIn;
            }
            // The path without a buffer starts from a copy of image1, so image1 itself is never
            // drawn into.
            Bitmap aTestBitmap = new Bitmap(image1);
            Graphics aTestGraphics1 = Graphics.FromImage(aTestBitmap);
            ColorMatrix aTestcolorMatrix1 = new ColorMatrix();
            aTestcolorMatrix1.Matrix00 = 1f;
            aTestcolorMatrix1.Matrix01 = 0.0f;
            aTestcolorMatrix1.Matrix02 = 0.0f;
            aTestcolorMatrix1.Matrix03 = 0.0f;
            aTestcolorMatrix1.Matrix04 = 0.0f;
            aTestcolorMatrix1.Matrix10 = 0.0f;
            aTestcolorMatrix1.Matrix11 = 1f;
            aTestcolorMatrix1.Matrix12 = 0.0f;
            aTestcolorMatrix1.Matrix13 = 0.0f;
            aTestcolorMatrix1.Matrix14 = 0.0f;
            aTestcolorMatrix1.Matrix20 = 0.0f;
            aTestcolorMatrix1.Matrix21 = 0.0f;
            aTestcolorMatrix1.Matrix22 = 1f;
            aTestcolorMatrix1.Matrix23 = 0.0f;
            aTestcolorMatrix1.Matrix24 = 0.0f;
            aTestcolorMatrix1.Matrix30 = 0.0f;
            aTestcolorMatrix1.Matrix31 = 0.0f;
            aTestcolorMatrix1.Matrix32 = 0.0f;
            // Matrix33 is the alpha scale, the same rule as fadeMatrix in the buffered path.
            aTestcolorMatrix1.Matrix33 = fade;
            aTestcolorMatrix1.Matrix34 = 0.0f;
            aTestcolorMatrix1.Matrix40 = 0.0f;
            aTestcolorMatrix1.Matrix41 = 0.0f;
            aTestcolorMatrix1.Matrix42 = 0.0f;
            aTestcolorMatrix1.Matrix43 = 0.0f;
            aTestcolorMatrix1.Matrix44 = 1f;
            ImageAttributes aTestImageAttributes = new ImageAttributes();
            aTestImageAttributes.SetColorMatrix(aTestcolorMatrix1, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            if (bFirstCall)
            {
                Rectangle rectblur = new Rectangle(0, 0, (int)width, (int)height);
                aTestGraphics1.DrawImage(image2, rectblur, 0.0f, 0.0f, width, height, GraphicsUnit.Pixel, aTestImageAttributes);
            }
            Rectangle rectangle = new Rectangle(0, 0, (int)width, (int)height);
            // This draws aTestBitmap onto its own Graphics with the faded alpha, so the copy is
            // blended over itself.
            aTestGraphics1.DrawImage(aTestBitmap, rectangle, 0.0f, 0.0f, width, height, GraphicsUnit.Pixel, aTestImageAttributes);
            if (aTestImageAttributes != null)
                aTestImageAttributes.Dispose();
            Application.DoEvents();
            IntPtr aTestIntPtr1 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            GC.KeepAlive(this);
            return aTestBitmap;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowThisPicFadeImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            Rectangle aTestRectangle = this.ClientRectangle;
            int width = aTestRectangle.Width;
            int num = aTestRectangle.Height;
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage2 = this.FixedSize(imageOrg2, width, num);
            imageOrg2.Dispose();
            Image imageOrg3 = Image.FromFile(new string(pJpgFileName2));
            this.FixedSize(imageOrg3, width, num).Dispose();
            imageOrg3.Dispose();
            Image image;
            if (this.pictureBox.Image != null)
                image = this.pictureBox.Image;
            else
                image = aTestImage2;
            Image aTestImage4 = this.FixedSize(image, width, num);
            Bitmap aTestBitmap1 = new Bitmap(aTestRectangle.Width, aTestRectangle.Height);
            aTestBitmap1.SetResolution(aTestImage2.HorizontalResolution, aTestImage2.VerticalResolution);
            Graphics aTestGraphics = Graphics.FromImage(aTestBitmap1);
            BufferedGraphicsContext aTestBufferedGraphicsContext = new BufferedGraphicsContext();
            BufferedGraphics aTestbgOut = aTestBufferedGraphicsContext.Allocate(aTestGraphics, aTestRectangle);
            aTestbgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            aTestbgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            aTestbgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            bool bFirstCall = true;
            sbyte* m2 = this.m_pCurPicFile;
            if ((void*)m2 != null)
            {
                sbyte* jpgFileName = pJpgFileName1;
                sbyte num1;
                do
                {
                    num1 = *jpgFileName;
                    *m2 = num1;
                    ++jpgFileName;
                    ++m2;
                }
                while ((int)num1 != 0);
            }
            // fade runs from 0 upward in steps of 0.025 and the loop stops once it passes 1.0.
            // That gives 41 frames, the last at about fade = 1.0, where image2 is fully opaque.
            float fade = 0.0f;
            while (!this.m_bCancelAction)
            {
                // FadeImage is given the scaled current image as image1 (background) and the new
                // picture as image2 (faded in). bFirstCall makes the background get drawn into the
                // buffer only once.
                Image image1 = this.FadeImage(aTestbgOut, aTestBitmap1, aTestImage4, aTestImage2, fade, bFirstCall);
                bFirstCall = false;
                if (aTestbgOut != null)
                {
                    aTestbgOut.Render(aTestGraphics);
                    image1 = aTestBitmap1;
                }
                this.pictureBox.Image = image1;
                // Update forces a repaint now, so each alpha step is shown and frames are not
                // merged before the next one is drawn.
                this.pictureBox.Update();
                Application.DoEvents();
                IntPtr aTestIntPtr = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                // The fade is the same for every call: this method never changes a mode field,
                // unlike the other effects.
                fade += 0.025f;
                if ((double)fade > 1.0)
                    break;
            }
            this.pictureBox.Image = aTestImage1;
            Application.DoEvents();
            IntPtr aTestIntPtr1 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            if (aTestBufferedGraphicsContext != null)
                aTestBufferedGraphicsContext.Dispose();
            // The frame, the copies and the outgoing picture are no longer shown.
            aTestGraphics.Dispose();
            aTestBitmap1.Dispose();
            aTestImage2.Dispose();
            aTestImage4.Dispose();
            image.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        public unsafe Bitmap PaintOverImage(
          Image image1,
          Image image2,
          int step)
        {
            // Both inputs are copied, so the caller's images are never locked or changed.
            Bitmap aTestBitmap2 = new Bitmap(image1);
            Bitmap aTestBitmap1 = new Bitmap(image2);
            int width1 = aTestBitmap2.Width;
            int height1 = aTestBitmap2.Height;
            int width2 = aTestBitmap1.Width;
            int height2 = aTestBitmap1.Height;
            Rectangle aTestRectangle1 = new Rectangle(0, 0, width1, height1);
            BitmapData aTestBitmapData1 = aTestBitmap2.LockBits(aTestRectangle1, ImageLockMode.ReadOnly, aTestBitmap2.PixelFormat);
            Rectangle aTestRectangle2 = new Rectangle(0, 0, width2, height2);
            // The destination is locked write-only over a copy of image2, so rows not copied keep
            // image2's pixels.
            BitmapData aTestBitmapData2 = aTestBitmap1.LockBits(aTestRectangle2, ImageLockMode.WriteOnly, aTestBitmap1.PixelFormat);
            IntPtr aTestIntPtr1 = aTestBitmapData1.Scan0;
            long aTestInt64 = aTestIntPtr1.ToInt64();
            IntPtr aTestIntPtr2 = aTestBitmapData2.Scan0;
            long num = aTestIntPtr2.ToInt64();
            int stride = aTestBitmapData1.Stride;
            int aTestint1 = aTestBitmapData2.Stride;
            // Stride can be negative for bottom-up bitmaps; the absolute value is the byte count
            // of one row buffer.
            int count = Math.Abs(aTestBitmapData1.Stride);
            try
            {
                byte[] aTestbyteArray = new byte[count];
                switch ((int)this.m_dwPaintOverMode - 1)
                {
                    case 0:
                    case 1:
                        for (int index1 = 0; index1 < step && !this.m_bCancelAction; ++index1)
                        {
                            // Row index1 of the source is copied whole into row index1 of the
                            // destination. Both bitmaps come from FixedSize with the same size, so
                            // their formats and strides match.
                            IntPtr aTestIntPtr3 = new IntPtr(index1 * stride + aTestInt64);
                            Marshal.Copy(aTestIntPtr3, aTestbyteArray, 0, count);
                            IntPtr aTestIntPtr4 = new IntPtr(index1 * aTestint1 + num);
                            Marshal.Copy(aTestbyteArray, 0, aTestIntPtr4, count);
                            Application.DoEvents();
                            IntPtr aTestIntPtr5 = this.Handle;
                            NativeMethods.PeekMessage((HWND__*)aTestIntPtr5.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                        }
                        break;
                    default:
                        // Both branches copy rows 0 to step-1 from the top. The direction comes
                        // from the caller swapping the two images, not from this loop.
                        for (int index2 = 0; index2 < step && !this.m_bCancelAction; ++index2)
                        {
                            IntPtr aTestIntPtr3 = new IntPtr(index2 * stride + aTestInt64);
                            Marshal.Copy(aTestIntPtr3, aTestbyteArray, 0, count);
                            IntPtr aTestIntPtr4 = new IntPtr(index2 * aTestint1 + num);
                            Marshal.Copy(aTestbyteArray, 0, aTestIntPtr4, count);
                            Application.DoEvents();
                            IntPtr aTestIntPtr5 = this.Handle;
                            NativeMethods.PeekMessage((HWND__*)aTestIntPtr5.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                        }
                        break;
                }
            }
            finally
            {
                // The unlocks are in finally so the bitmaps are released even when a copy throws.
                aTestBitmap2.UnlockBits(aTestBitmapData1);
                aTestBitmap1.UnlockBits(aTestBitmapData2);
                // Only the copy of image2 is handed back.
                aTestBitmap2.Dispose();
            }
            Application.DoEvents();
            IntPtr aTestIntPtr = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            GC.KeepAlive(this);
            return aTestBitmap1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowThisPicPaintOverImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            int width = this.Width;
            int height = this.Height;
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage2 = this.FixedSize(imageOrg2, width, height);
            imageOrg2.Dispose();
            Image imageOrg3 = Image.FromFile(new string(pJpgFileName2));
            Image aTestImage3 = this.FixedSize(imageOrg3, width, height);
            imageOrg3.Dispose();
            Image image;
            if (this.pictureBox.Image != null)
                image = this.pictureBox.Image;
            else
                image = aTestImage3;
            Image aTestImage4 = this.FixedSize(image, width, height);
            sbyte* m2 = this.m_pCurPicFile;
            if ((void*)m2 != null)
            {
                sbyte* jpgFileName = pJpgFileName1;
                sbyte num1;
                do
                {
                    num1 = *jpgFileName;
                    *m2 = num1;
                    ++jpgFileName;
                    ++m2;
                }
                while ((int)num1 != 0);
            }
            switch ((int)this.m_dwPaintOverMode - 1)
            {
                case 0:
                    int step1 = 0;
                    if (0 < aTestImage2.Height)
                    {
                        do
                        {
                            if (this.m_bCancelAction)
                                break;
                            int iClamp = step1;
                            if (iClamp < 0)
                                iClamp = 0;
                            step1 = iClamp;
                            // step is clamped to Height-1, so PaintOverImage never reads a row
                            // past the bitmap.
                            if (step1 >= aTestImage2.Height - 1)
                                step1 = aTestImage2.Height - 1;
                            // In mode 1 the rows 0..step1 come from the new picture over the old
                            // one, so the new picture grows down from the top in 12-row steps.
                            Image aTestImage5 = this.PaintOverImage(aTestImage2, aTestImage4, step1);
                            this.ReplaceShownImage(aTestImage5);
                            this.pictureBox.Update();
                            step1 += 12;
                        }
                        while (step1 < aTestImage2.Height);
                    }
                    break;
                case 1:
                    int step2 = aTestImage2.Height - 1;
                    if (step2 >= 0)
                    {
                        do
                        {
                            if (this.m_bCancelAction)
                                break;
                            int iClamp = step2;
                            if (iClamp < 0)
                                iClamp = 0;
                            step2 = iClamp;
                            if (step2 >= aTestImage2.Height - 1)
                                step2 = aTestImage2.Height - 1;
                            // In mode 2 the images are swapped and step counts down: rows 0..step2
                            // stay old, and the new picture shows from the bottom upward.
                            Image aTestImage5 = this.PaintOverImage(aTestImage4, aTestImage2, step2);
                            this.ReplaceShownImage(aTestImage5);
                            this.pictureBox.Update();
                            step2 -= 12;
                        }
                        while (step2 >= 0);
                    }
                    break;
                case 2:
                    int step3 = 0;
                    if (0 < aTestImage2.Width)
                    {
                        do
                        {
                            if (this.m_bCancelAction)
                                break;
                            int iClamp = step3;
                            if (iClamp < 0)
                                iClamp = 0;
                            step3 = iClamp;
                            if (step3 >= aTestImage2.Width - 1)
                                step3 = aTestImage2.Width - 1;
                            // Cases 2 and default also step by width, but PaintOverImage copies
                            // rows. They are only reached if the mode can be 3 or more, and the
                            // wrap below keeps it in 1..2.
                            Image aTestImage5 = this.PaintOverImage(aTestImage2, aTestImage4, step3);
                            this.ReplaceShownImage(aTestImage5);
                            this.pictureBox.Update();
                            step3 += 12;
                        }
                        while (step3 < aTestImage2.Width);
                    }
                    break;
                default:
                    int step = aTestImage2.Width - 1;
                    if (step >= 0)
                    {
                        while (!this.m_bCancelAction)
                        {
                            int iClamp = step;
                            if (iClamp < 0)
                                iClamp = 0;
                            step = iClamp;
                            if (step >= aTestImage2.Width - 1)
                                step = aTestImage2.Width - 1;
                            Image aTestImage5 = this.PaintOverImage(aTestImage4, aTestImage2, step);
                            this.ReplaceShownImage(aTestImage5);
                            this.pictureBox.Update();
                            step -= 12;
                            if (step < 0)
                                break;
                        }
                    }
                    break;
            }
            this.ReplaceShownImage(aTestImage1);
            Application.DoEvents();
            IntPtr aTestIntPtr = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            // The copies are no longer needed; ReplaceShownImage took the outgoing picture and the
            // frames.
            aTestImage2.Dispose();
            aTestImage3.Dispose();
            aTestImage4.Dispose();
            uint aTestuint1 = this.m_dwPaintOverMode + 1U;
            this.m_dwPaintOverMode = aTestuint1;
            // The mode alternates between 1 and 2 on each call.
            if (aTestuint1 > 2U)
                this.m_dwPaintOverMode = 1U;
            GC.KeepAlive(this);
            return true;
        }

        public unsafe Bitmap ShowBlur(Image image1, Image image2, int blurSize)
        {
            Bitmap aTestBitmap = new Bitmap(image1);
            Bitmap aTestBitmap1 = new Bitmap(image1.Width, image1.Height);
            Graphics aTestGraphics = Graphics.FromImage(aTestBitmap1);
            Rectangle rect = new Rectangle(0, 0, aTestBitmap.Width, aTestBitmap.Height);
            aTestGraphics.DrawImage(aTestBitmap, rect);
            // Edge pixels are skipped because each sample reads its four neighbours; the border
            // keeps image1's pixels, drawn into the output first.
            for (int x = 1; x < aTestBitmap.Width - 1 && !this.m_bCancelAction; ++x)
            {
                for (int y = 1; y < aTestBitmap.Height - 1 && !this.m_bCancelAction; ++y)
                {
                    Color pixel1 = aTestBitmap.GetPixel(x, y);
                    Color pixel2 = aTestBitmap.GetPixel(x - 1, y);
                    Color pixel3 = aTestBitmap.GetPixel(x + 1, y);
                    int aTestint1 = y - 1;
                    Color pixel4 = aTestBitmap.GetPixel(x, aTestint1);
                    Color pixel5 = aTestBitmap.GetPixel(x, y + 1);
                    Color pixel6 = aTestBitmap.GetPixel(x - 1, y);
                    Color pixel7 = aTestBitmap.GetPixel(x + 1, y);
                    Color pixel8 = aTestBitmap.GetPixel(x, aTestint1);
                    Color pixel9 = aTestBitmap.GetPixel(x, y + 1);
                    Color pixel10 = aTestBitmap.GetPixel(x - 1, y);
                    Color pixel11 = aTestBitmap.GetPixel(x + 1, y);
                    Color pixel12 = aTestBitmap.GetPixel(x, aTestint1);
                    Color pixel13 = aTestBitmap.GetPixel(x, y + 1);
                    int aTestint2 = (int)pixel5.B + (int)pixel4.B + (int)pixel3.B + (int)pixel2.B;
                    int aTestint3 = (int)pixel9.G + (int)pixel8.G + (int)pixel7.G + (int)pixel6.G;
                    int num1 = (int)pixel13.R + (int)pixel12.R + (int)pixel11.R + (int)pixel10.R;
                    // Each channel is the mean of the centre and its left, right, upper and lower
                    // neighbours, which is a 5-point box blur. For example, R values 100, 90, 110,
                    // 80 and 120 give 500 / 5 = 100.
                    Color color = Color.FromArgb(((int)pixel1.R + num1) / 5, ((int)pixel1.G + aTestint3) / 5, ((int)pixel1.B + aTestint2) / 5);
                    aTestBitmap1.SetPixel(x, y, color);
                    // Pumping messages for every pixel keeps input, and with it m_bCancelAction,
                    // responsive during this slow GetPixel/SetPixel pass.
                    Application.DoEvents();
                    IntPtr aTestIntPtr1 = this.Handle;
                    NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                }
                Application.DoEvents();
                IntPtr aTestIntPtr = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            }
            Rectangle rectangle = new Rectangle(0, 0, aTestBitmap.Width, aTestBitmap.Height);
            aTestGraphics.DrawImage(aTestBitmap1, rectangle);
            // Only the blurred bitmap is handed back.
            aTestGraphics.Dispose();
            aTestBitmap.Dispose();
            Application.DoEvents();
            IntPtr aTestIntPtr2 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr2.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            GC.KeepAlive(this);
            return aTestBitmap1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowThisPicBlurImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            int width = this.Width;
            int height1 = this.Height;
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage2 = this.FixedSize(imageOrg2, width, height1);
            imageOrg2.Dispose();
            Image imageOrg3 = Image.FromFile(new string(pJpgFileName2));
            Image aTestImage3 = this.FixedSize(imageOrg3, width, height1);
            imageOrg3.Dispose();
            Image image;
            if (this.pictureBox.Image != null)
                image = this.pictureBox.Image;
            else
                image = aTestImage3;
            Image aTestImage4 = this.FixedSize(image, width, height1);
            sbyte* m2 = this.m_pCurPicFile;
            if ((void*)m2 != null)
            {
                sbyte* jpgFileName = pJpgFileName1;
                sbyte num1;
                do
                {
                    num1 = *jpgFileName;
                    *m2 = num1;
                    ++jpgFileName;
                    ++m2;
                }
                while ((int)num1 != 0);
            }
            // blurSize and the second image are passed in, but ShowBlur blurs only the first one.
            this.ReplaceShownImage(this.ShowBlur(aTestImage2, aTestImage4, 10));
            this.pictureBox.Update();
            this.Invalidate();
            Application.DoEvents();
            IntPtr aTestIntPtr1 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            this.ReplaceShownImage(aTestImage1);
            Application.DoEvents();
            IntPtr aTestIntPtr2 = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr2.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            // The copies are no longer needed; ReplaceShownImage took the outgoing picture and the
            // frames.
            aTestImage2.Dispose();
            aTestImage3.Dispose();
            aTestImage4.Dispose();
            uint aTestuint1 = this.m_dwPaintBlurMode + 1U;
            this.m_dwPaintBlurMode = aTestuint1;
            // The blur mode is always reset to 1.
            if (aTestuint1 > 1U)
                this.m_dwPaintBlurMode = 1U;
            GC.KeepAlive(this);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowFadeInfoImage(Image pImage)
        {
            if (pImage != null)
            {
                Rectangle displayRectangle = this.lblInfo.DisplayRectangle;
                Rectangle clientRectangle = this.ClientRectangle;
                Bitmap imageOrg = new Bitmap(pImage, displayRectangle.Width, displayRectangle.Height);
                Bitmap aTestBitmap1 = new Bitmap(displayRectangle.Width, displayRectangle.Height);
                Bitmap aTestBitmap2 = new Bitmap(displayRectangle.Width, displayRectangle.Height);
                aTestBitmap1.SetResolution(pImage.HorizontalResolution, pImage.VerticalResolution);
                Graphics aTestGraphicsOrg = Graphics.FromImage(imageOrg);
                SolidBrush aTestSolidBrush = new SolidBrush(Color.FromArgb(255, 255, 255));
                // FillRectangle paints imageOrg white, but imageOrg is not used afterwards.
                aTestGraphicsOrg.FillRectangle(aTestSolidBrush, displayRectangle);
                this.lblInfo.BackgroundImage = aTestBitmap2;
                Application.DoEvents();
                IntPtr aTestIntPtr1 = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr1.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                Graphics aTestGraphics = Graphics.FromImage(aTestBitmap1);
                BufferedGraphicsContext aTestBufferedGraphicsContext = new BufferedGraphicsContext();
                BufferedGraphics aTestbgOut = aTestBufferedGraphicsContext.Allocate(aTestGraphics, clientRectangle);
                aTestbgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
                aTestbgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                aTestbgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
                // The blank bitmap is the background and pImage is drawn over it at half alpha
                // into the buffer. The buffer is then rendered into aTestBitmap1, which FadeImage
                // hands back.
                Bitmap bitmap = this.FadeImage(aTestbgOut, aTestBitmap1, aTestBitmap2, pImage, 0.5f, true);
                aTestbgOut.Render(aTestGraphics);
                this.lblInfo.BackgroundImage = bitmap;
                Application.DoEvents();
                IntPtr aTestIntPtr2 = this.Handle;
                NativeMethods.PeekMessage((HWND__*)aTestIntPtr2.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                if (aTestBufferedGraphicsContext != null)
                    aTestBufferedGraphicsContext.Dispose();
                if (aTestSolidBrush != null)
                    aTestSolidBrush.Dispose();
                GC.KeepAlive(this);
                return true;
            }
            GC.KeepAlive(this);
            return false;
        }

        public unsafe Bitmap TestImage(Image image1, Image image2, float X, float Y, float angle)
        {
            Bitmap aTestBitmap1 = new Bitmap(image1);
            Bitmap aTestBitmap2 = new Bitmap(image2);
            Rectangle aTestRectangle1 = new Rectangle(0, 0, aTestBitmap1.Width, aTestBitmap1.Height);
            BitmapData aTestBitmapData1 = aTestBitmap1.LockBits(aTestRectangle1, ImageLockMode.ReadOnly, aTestBitmap1.PixelFormat);
            Rectangle aTestRectangle2 = new Rectangle(0, 0, aTestBitmap2.Width, aTestBitmap2.Height);
            BitmapData aTestBitmapData2 = aTestBitmap2.LockBits(aTestRectangle2, ImageLockMode.WriteOnly, aTestBitmap2.PixelFormat);
            IntPtr aTestIntPtr1 = aTestBitmapData1.Scan0;
            long aTestInt64 = aTestIntPtr1.ToInt64();
            IntPtr aTestIntPtr2 = aTestBitmapData2.Scan0;
            long num = aTestIntPtr2.ToInt64();
            int stride = aTestBitmapData1.Stride;
            int aTestint1 = aTestBitmapData2.Stride;
            int count = Math.Abs(aTestBitmapData1.Stride);
            try
            {
                byte[] aTestbyteArray = new byte[count];
                // angle here is used as a row count: rows 0..angle-1 of image1 are copied over
                // image2. X and Y are not read.
                for (int index = 0; (float)index < angle && !this.m_bCancelAction; ++index)
                {
                    IntPtr aTestIntPtr3 = new IntPtr(index * stride + aTestInt64);
                    Marshal.Copy(aTestIntPtr3, aTestbyteArray, 0, count);
                    IntPtr aTestIntPtr4 = new IntPtr(index * aTestint1 + num);
                    Marshal.Copy(aTestbyteArray, 0, aTestIntPtr4, count);
                }
            }
            finally
            {
                aTestBitmap1.UnlockBits(aTestBitmapData1);
                aTestBitmap2.UnlockBits(aTestBitmapData2);
            }
            Application.DoEvents();
            IntPtr aTestIntPtr = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            GC.KeepAlive(this);
            return aTestBitmap2;
        }

        public unsafe Bitmap TestOneImage(
          Image image,
          float X,
          float Y,
          float angle)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            Bitmap aTestBitmap = new Bitmap(image.Width, image.Height);
            aTestBitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics aTestGraphics = Graphics.FromImage(aTestBitmap);
            BufferedGraphics aTestbgOut = new BufferedGraphicsContext().Allocate(aTestGraphics, clientRectangle);
            aTestbgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            aTestbgOut.Graphics.InterpolationMode = InterpolationMode.Low;
            aTestbgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            aTestbgOut.Graphics.TranslateTransform(X, Y);
            aTestbgOut.Graphics.RotateTransform(angle);
            aTestbgOut.Graphics.TranslateTransform(-X, -Y);
            aTestbgOut.Graphics.DrawImage(image, 0, 0);
            aTestbgOut.Render(aTestGraphics);
            aTestbgOut.Graphics.ResetTransform();
            Application.DoEvents();
            IntPtr aTestIntPtr = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            GC.KeepAlive(this);
            return aTestBitmap;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowThisPicTestOneImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image aTestImage1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
            this.FixedSize(imageOrg2, this.Width, this.Height);
            Image image;
            if (this.pictureBox.Image != null)
                image = this.pictureBox.Image;
            else
                image = aTestImage1;
            int angle = 0;
            if (0 < aTestImage1.Height)
            {
                while (!this.m_bCancelAction)
                {
                    this.pictureBox.Image = this.TestImage(aTestImage1, image, (float)(aTestImage1.Width / 2), (float)(aTestImage1.Height / 2), (float)angle);
                    this.pictureBox.Update();
                    angle += 12;
                    // The loop stops once the row count reaches the image height, in steps of 12
                    // rows.
                    if (angle >= aTestImage1.Height)
                        break;
                }
            }
            this.pictureBox.Image = aTestImage1;
            Application.DoEvents();
            IntPtr aTestIntPtr = this.Handle;
            NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
            // Pauses one second on the final picture before returning.
            NativeMethods.Sleep(1000U);
            GC.KeepAlive(this);
            return true;
        }

        [HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool LSInitializeComponent()
        {
            bool flag = true;
            try
            {
                this.InitializeComponent();
            }
            catch
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Shows aImage in the picture box and disposes the frame or picture shown before it, which
        /// the effects that show a new bitmap every frame no longer need.
        /// </summary>
        private void ReplaceShownImage(Image aImage)
        {
            Image aShown = this.pictureBox.Image;
            this.pictureBox.Image = aImage;
            if (aShown != null && aShown != aImage)
                aShown.Dispose();
        }

        /// <summary>
        /// Dynamic resizing from 16:9, 4:3 photos, portraits to fit pc display
        /// </summary>
        private Image FixedSize(Image imgPhoto, int Width, int Height)
        {
            Graphics grPhoto;
            Bitmap bmPhoto;
            float newSize;
            int intWidth;
            int intHeight;
            int destX;
            int destY;
            int sourceWidth;
            int sourceHeight;
            sourceWidth = imgPhoto.Width;
            sourceHeight = imgPhoto.Height;
            destX = 0;
            destY = 0;
            float num1 = Width;
            float num2 = (float)sourceWidth;
            float aTestdivideFloat = (float)((double)num1 / (double)num2);
            float num3 = (float)Height;
            float num4 = (float)sourceHeight;
            float aTestdivideFloatRec = (float)((double)num3 / (double)num4);
            if ((double)aTestdivideFloatRec < (double)aTestdivideFloat)
            {
                newSize = aTestdivideFloatRec;
                // The height ratio is the smaller one, so the picture fills the height and is
                // centred across. For example, a 1000x1000 photo on 1920x1080 gives scale 1.08, a
                // drawn width of 1080 and destX = (1920 - 1080) / 2 = 420.
                destX = Convert.ToInt16((float)(((double)num1 - (double)num2 * (double)aTestdivideFloatRec) * 0.5));
            }
            else
            {
                newSize = aTestdivideFloat;
                // The width ratio is the smaller one or equal, so the picture fills the width and
                // is centred vertically. For example, a 4000x3000 photo on 1920x1080 gives scale
                // 0.48 and a drawn height of 1440. destY = (1080 - 1440) / 2 = -180, so the
                // overflow is cropped equally at top and bottom.
                destY = Convert.ToInt16((float)(((double)num3 - (double)num4 * (double)aTestdivideFloat) * 0.5));
            }
            intWidth = (int)((double)num2 * (double)newSize);
            intHeight = (int)((double)num4 * (double)newSize);
            // The result is always exactly Width x Height in 32-bit RGB, whatever the source size,
            // so every effect can treat frames as full-screen images. Mono draws no 24-bit image
            // into a double-buffered control, so the frames are not 24-bit.
            bmPhoto = new Bitmap(Width, Height, PixelFormat.Format32bppRgb);
            // Mono's libgdiplus reports 0 dpi for a new bitmap and for a JPEG without density
            // units, where GDI+ reports 96, and SetResolution refuses 0.
            if (imgPhoto.HorizontalResolution > 0f && imgPhoto.VerticalResolution > 0f)
                bmPhoto.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);
            else
                bmPhoto.SetResolution(96f, 96f);
            grPhoto = Graphics.FromImage(bmPhoto);

            // Clearing to black fills the bars left beside or above a picture whose aspect ratio
            // differs from the target.
            grPhoto.Clear(Color.Black);
            grPhoto.InterpolationMode = InterpolationMode.HighQualityBicubic;

            Rectangle to = new Rectangle(0, 0, sourceWidth, sourceHeight);
            Rectangle from = new Rectangle(destX, destY, intWidth, intHeight);
            // The names are swapped in meaning: "from" is the destination rectangle and "to" is
            // the whole source.
            grPhoto.DrawImage(imgPhoto, from, to, GraphicsUnit.Pixel);
            grPhoto.Dispose();
            return bmPhoto;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool DoWait4EffectEnd()
        {
            // Waits, pumping messages, until the effect ends or the action is cancelled. Returns
            // true if an effect is still running.
            if (this.m_bOnEffect)
            {
                while (!this.m_bCancelAction)
                {
                    Application.DoEvents();
                    IntPtr aTestIntPtr = this.Handle;
                    NativeMethods.PeekMessage((HWND__*)aTestIntPtr.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage((HWND__*)null, 0U, 0U);
                    if (!this.m_bOnEffect)
                        break;
                }
            }
            GC.KeepAlive(this);
            return this.m_bOnEffect;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool DoCheckRandomNumber(
          TLSStringList* pLSStrList,
          uint dwValue1,
          uint dwValue2)
        {
            bool result;
            // A list with 2 or fewer entries never counts as a repeat, so short lists can show the
            // same picture again. A null list falls through to the plain compare.
            if ((void*)pLSStrList != null && NativeMethods.LSGetCount((TLSList*)pLSStrList) <= 2U)
                result = false;
            else
                result = dwValue1 == dwValue2;
            GC.KeepAlive(this);
            return result;
        }

        private void frmScrSafer_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseEvent(sender, e);
        }

        private void frmScrSafer_KeyDown(object sender, KeyEventArgs e)
        {
            this.ScreenSaverForm_KeyDown(sender, e);
        }

        private void frmScrSafer_Load(object sender, EventArgs e)
        {
            this.ScreenSaverForm_Load(sender, e);
        }

        private void timerScrSaver_Tick(object sender, EventArgs e)
        {
            // Ticks arrive every 10 ms but are ignored while the form is hidden.
            if (!this.Visible)
                return;
            this.OnScrSaverTimer();
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Resources are released before the base dispose; finally makes sure the base
                    // still runs if the release throws.
                    this.ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }
    }
}
