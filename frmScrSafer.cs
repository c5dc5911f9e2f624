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
        /// <summary>
        /// Docked to fill the form and centring its image; every effect shows its frames here, and
        /// the image it holds when an effect starts is the picture the effect moves away from. Its
        /// MouseMove and MouseDown both go to frmScrSafer_MouseDown, so moving the mouse over the
        /// picture is handled exactly like a click.
        /// </summary>
        private PictureBox pictureBox;
        private Label lblNotRegistrated;
        /// <summary>
        /// Ticks every 10 ms; timerScrSaver_Tick ignores a tick while the form is hidden and
        /// otherwise calls OnScrSaverTimer.
        /// </summary>
        private Timer timerScrSaver;
        private Label lblReadingPictures;
        /// <summary>
        /// Sits at the top-left over the picture box. SetWindows10Style and
        /// SetInfoTextContrastColor recompute its ForeColor from screen pixels, and
        /// ShowFadeInfoImage replaces its BackgroundImage with a half-faded picture.
        /// </summary>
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
        /// <summary>
        /// DoWait4EffectEnd keeps pumping messages for as long as this stays true and
        /// m_bCancelAction stays false, and then returns its value.
        /// </summary>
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
        /// <summary>
        /// Passed unchanged as the first argument to each LSDoDemo native call in
        /// GetShowModusActive.
        /// </summary>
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
        /// <summary>
        /// Wipe variant read by WallBackgroundImage: 1 shifts the moving picture right, 2 shifts it
        /// down, 3 squeezes its width, 4 squeezes its height. ShowBackgroundImage adds one after
        /// each wipe and wraps anything past 4 back to 1.
        /// </summary>
        private uint m_dwWallBackgroundMode;
        /// <summary>
        /// Slide variant handed to MoveImageOver as dwDirection; ShowMoveImageOver also derives the
        /// axis, the count direction and which picture is image1 from it, then adds one and wraps
        /// past 16 to 1.
        /// </summary>
        private uint m_dwMoveMode;
        /// <summary>
        /// Rotation variant read by both RotateImage and ShowThisPicRotate; ShowThisPicRotate adds
        /// one after each run and wraps past 9 to 1, so it cycles through 1 to 9.
        /// </summary>
        private uint m_dwRotateMode;
        /// <summary>
        /// Expand variant 1 to 18. Values 1 to 10 pass an inset that shrinks every frame, 11 to 18
        /// pass a size that grows, and even values also draw the outgoing picture as a background
        /// on the first frame. ShowThisPicExpandImage wraps it past 18 to 1.
        /// </summary>
        private uint m_dwExpandMode;
        /** @brief 0 = none 1 = top to bottom, 2= bottom to top
        */
        private uint m_dwPaintOverMode;
        /// <summary>
        /// ShowThisPicBlurImage adds one and resets anything above 1 back to 1, so after the first
        /// blur it always holds 1.
        /// </summary>
        private uint m_dwPaintBlurMode;
        /** @brief 0 = none 1 = zoom in, 2 = zoom out 
        */
        private uint m_dwZoomMode;
        /// <summary>
        /// Percentage of the form size used for the reduced copies that the slide, rotate and
        /// expand effects animate: 50 on a 1920 x 1080 form gives 960 x 540 images, which are
        /// stretched back over the client area when each frame is drawn, so lower values trade
        /// sharpness for speed.
        /// </summary>
        private uint m_dwMovingQuality;
        /// <summary>
        /// Pen width of the red seam line MoveImageOver draws between two sliding pictures when it
        /// has no buffer, and also the distance that line is offset from pos.
        /// </summary>
        private float m_RedLineWidth;

        /// <summary>
        /// Builds the controls: a 10 ms timer, the fill-docked picture box and three transparent
        /// labels on a black, borderless, double-buffered form. The labels are added to Controls
        /// before the picture box, which puts them in front of it in the z-order. Mouse movement
        /// and clicks on both the form and the picture box, and key presses on the form, all go to
        /// the forwarding handlers at the end of this class. LSInitializeComponent wraps this call
        /// and turns any exception into a false result.
        /// </summary>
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
        /// <summary>
        /// Returns the base window parameters unchanged, so this override adds no window style of
        /// its own.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                return base.CreateParams;
            }
        }

        /// <summary>
        /// Strips the caption, control box and caption buttons from the form and colours lblInfo to
        /// contrast with what the window DC shows behind it. Form position and size are multiplied
        /// by the display scaling factor before they are used against the window DC. The form is
        /// only changed when GetDC, CreateCompatibleDC and CreateCompatibleBitmap all return
        /// non-null handles; otherwise the method returns with no visible effect.
        /// </summary>
        public unsafe void SetWindows10Style(HWND__* hwnd)
        {
            double dScalingFactor = NativeMethods.LSGetWindowsScalingFactorEX(hwnd);
            // A factor below 1.0 for hwnd is discarded and the value returned for a null window is
            // used in its place, so the scaling below is never computed with a factor under the
            // one the null call gives.
            if (dScalingFactor < 1.0)
                dScalingFactor = NativeMethods.LSGetWindowsScalingFactorEX(null);
            int width1 = this.Size.Width;
            int height1 = this.Size.Height;
            int x1 = this.Location.X;
            int y1 = this.Location.Y;
            // Example: factor 1.25 and a form at (100, 40) sized 800 x 600 give iScaledX 125,
            // iScaledY 50 and a 1000 x 750 bitmap. The casts truncate, so 1.25 x 101 = 126.25
            // becomes 126.
            int iScaledWidth = (int)((double)width1 * dScalingFactor);
            int iScaledHeight = (int)((double)height1 * dScalingFactor);
            int iScaledX = (int)((double)x1 * dScalingFactor);
            int iScaledY = (int)((double)y1 * dScalingFactor);
            HDC__* hdcWindow = NativeMethods.GetDC(hwnd);
            if (hdcWindow != null)
            {
                HDC__* hdcMem = NativeMethods.CreateCompatibleDC(hdcWindow);
                HBITMAP__* hbmWindow = NativeMethods.CreateCompatibleBitmap(hdcWindow, iScaledWidth, iScaledHeight);
                // When either handle is null this branch is skipped and nothing on the form is
                // changed.
                if (hdcMem != null && hbmWindow != null)
                {
                    if (!this.m_bWin10StyleActive)
                        this.m_bWin10StyleActive = true;
                    // With empty text and no control box, maximize box or minimize box, the form
                    // has nothing left to show in a caption area.
                    this.Text = "";
                    if (this.ControlBox)
                        this.ControlBox = false;
                    this.MaximizeBox = false;
                    this.MinimizeBox = false;
                    // The label's window handle is read once and used both to get and to release
                    // its DC, so GetDC and ReleaseDC are matched on the same window.
                    IntPtr handle = this.lblInfo.Handle;
                    HDC__* hdcLabel = NativeMethods.GetDC((HWND__*)handle.ToPointer());
                    NativeMethods.DeleteDC(hdcMem);
                    int height2 = this.lblInfo.Size.Height;
                    int width2 = this.lblInfo.Size.Width;
                    HBITMAP__* hbmLabel = NativeMethods.CreateCompatibleBitmap(hdcWindow, width2, height2);
                    NativeMethods.SelectObject(hdcLabel, (void*)hbmLabel);
                    int y2 = this.lblInfo.Location.Y;
                    int x2 = this.lblInfo.Location.X;
                    int width3 = this.lblInfo.Size.Width;
                    int height3 = this.lblInfo.Size.Height;
                    // Copies a block the size of the label from the window DC, starting at the
                    // label's location plus the scaled form offset, into the label's DC. The last
                    // argument is the SRCCOPY raster operation, as in SetInfoTextContrastColor.
                    NativeMethods.BitBlt(hdcLabel, 0, 0, width3, height3, hdcWindow, x2 + iScaledX, y2 + iScaledY, 13369376U);
                    // Only the pixel at (10, 10) of the label DC is sampled; LSGetRGBINV derives
                    // the new colour from it with 186 passed unchanged as its second argument, and
                    // ColorTranslator turns the Win32 value into a Color.
                    uint dwPixel = NativeMethods.GetPixel(hdcLabel, 10, 10);
                    uint aRGBREV = NativeMethods.LSGetRGBINV(dwPixel, 186);
                    Color colorContrast = ColorTranslator.FromWin32((int)aRGBREV);
                    // The label bitmap and DC are freed before ForeColor is set; the window bitmap
                    // and the window DC are freed afterwards.
                    if (hbmLabel != null)
                        NativeMethods.DeleteObject((void*)hbmLabel);
                    if (hdcLabel != null)
                        NativeMethods.ReleaseDC((HWND__*)handle.ToPointer(), hdcLabel);
                    this.lblInfo.ForeColor = colorContrast;
                    NativeMethods.DeleteObject((void*)hbmWindow);
                    NativeMethods.ReleaseDC(hwnd, hdcWindow);
                    // GC.KeepAlive keeps the form reachable up to this point while raw window and
                    // DC pointers taken from its handles are in use; most methods in this class
                    // end every return path with the same call.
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
            // Reads from the picture box's DC; if GetDC returns null nothing is changed and
            // lblInfo keeps its current colour.
            HDC__* hdcPicture = NativeMethods.GetDC((HWND__*)handle.ToPointer());
            if (hdcPicture != null)
            {
                HDC__* hdcMem = NativeMethods.CreateCompatibleDC(hdcPicture);
                if (hdcMem != null)
                {
                    int height = this.pictureBox.Size.Height;
                    int width = this.pictureBox.Size.Width;
                    HBITMAP__* hbmCopy = NativeMethods.CreateCompatibleBitmap(hdcPicture, width, height);
                    NativeMethods.SelectObject(hdcMem, (void*)hbmCopy);
                    // The new bitmap gets a copy of the picture box contents; 13369376 is SRCCOPY.
                    NativeMethods.BitBlt(hdcMem, 0, 0, width, height, hdcPicture, 0, 0, 13369376U);
                    // The colour depends on this single pixel, ten pixels in from the top-left
                    // corner; a picture that differs strongly elsewhere still gets the colour
                    // chosen for this one point.
                    uint dwPixel = NativeMethods.GetPixel(hdcMem, 10, 10);
                    uint aRGBREV = NativeMethods.LSGetRGBINV(dwPixel, 186);
                    Color colorContrast = ColorTranslator.FromWin32((int)aRGBREV);
                    // The memory DC is deleted before the bitmap that was selected into it, and
                    // the picture box DC is released with the same handle used to obtain it.
                    NativeMethods.DeleteDC(hdcMem);
                    NativeMethods.DeleteObject((void*)hbmCopy);
                    this.lblInfo.ForeColor = colorContrast;
                    NativeMethods.ReleaseDC((HWND__*)handle.ToPointer(), hdcPicture);
                    GC.KeepAlive(this);
                    return;
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Draws random effect numbers and passes each one to the matching LSDoDemo native call
        /// with m_pfenroVan, false and true, repeating until one of those calls returns true.
        /// Because only cases 1 to 8 can return true, the result is always a number from 1 to 8.
        /// The loop runs until a call accepts a number, pumping messages between attempts.
        /// </summary>
        public unsafe uint GetShowModusActive()
        {
            int iModus = 0;
            bool bModusOn;
            do
            {
                // FLS_GetRandom is asked with 9 and true; whatever range it returns, the clamping
                // below maps it to a value the switch can handle.
                iModus = NativeMethods.FLS_GetRandom(9, true);
                // Numbers below 1 become 1 and numbers above 16 become 8. Values 9..16 reach the
                // default case, set bModusOn false and make the loop draw again.
                if (iModus <= 0)
                    iModus = 1;
                else if (iModus > 16)
                    iModus = 8;
                // Each case calls a different LSDoDemo function, and its bool result alone decides
                // whether the drawn number is kept.
                switch (iModus)
                {
                    case 1:
                        bModusOn = NativeMethods.LSDoDemoMove(this.m_pfenroVan, false, true);
                        break;
                    case 2:
                        bModusOn = NativeMethods.LSDoDemoRot(this.m_pfenroVan, false, true);
                        break;
                    case 3:
                        bModusOn = NativeMethods.LSDoDemoRot2(this.m_pfenroVan, false, true);
                        break;
                    case 4:
                        bModusOn = NativeMethods.LSDoDemoPaint(this.m_pfenroVan, false, true);
                        break;
                    case 5:
                        bModusOn = NativeMethods.LSDoDemoZoom(this.m_pfenroVan, false, true);
                        break;
                    case 6:
                        bModusOn = NativeMethods.LSDoDemoExpand(this.m_pfenroVan, false, true);
                        break;
                    case 7:
                        bModusOn = NativeMethods.LSDoDemoFade(this.m_pfenroVan, false, true);
                        break;
                    case 8:
                        bModusOn = NativeMethods.LSDoDemoPlus(this.m_pfenroVan, false, true);
                        break;
                    default:
                        bModusOn = false;
                        break;
                }
                // Application.DoEvents processes pending Windows Forms messages and the two
                // PeekMessage calls, one for this window's handle and one with null, look at the
                // remaining queue, so the form keeps responding to input while the loop runs; the
                // same three calls follow every frame in the effect methods below.
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
            }
            while (!bModusOn);
            GC.KeepAlive(this);
            // Example: a draw of 3 is kept only if LSDoDemoRot2 returns true; otherwise the loop
            // draws again.
            return (uint)iModus;
        }

        /// <summary>
        /// Draws one frame of a slide. Odd directions (bBothSlide) slide both images together; even
        /// directions slide only image2 over image1. Directions 1-4 move right, 5-8 left, 9-12 down
        /// and 13-16 up. With a buffer the frame goes into bgIn and null is returned; without one a
        /// new bitmap is returned.
        /// </summary>
        public unsafe Bitmap MoveImageOver(BufferedGraphics bgIn, Image image1, Image image2, float pos, uint dwDirection, bool bRevert, bool bFirstCall)
        {
            // Frame geometry comes from the form's client area, not from the images, so images of
            // any size are stretched to it when drawn.
            RectangleF clientRectangleF = this.ClientRectangle;
            float height1 = clientRectangleF.Height;
            float width = clientRectangleF.Width;
            if (bgIn != null)
            {
                bool bBothSlide = false;
                // dwDirection minus one is the switch value, so direction 1 is case 0 and the even
                // cases 0 to 14 are directions 1, 3, ..., 15. Direction 0 gives -1 and directions
                // above 16 give cases outside every list, so they fall to the default, vertical
                // branches below.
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
                        bBothSlide = true;
                        break;
                }
                // Snaps pos onto the edge once it is within 12 pixels, so the last frame lands
                // exactly on the edge even when the extent is not a multiple of 12. Example with
                // width 1920: counting up, pos 1910 leaves 10 < 12 and becomes 1920; counting down
                // (bRevert true), pos 8 becomes 0.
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
                RectangleF backgroundRectangle = this.ClientRectangle;
                // When only image2 moves, image1 is first drawn fixed over the whole client area
                // so the part image2 has not yet covered still shows it; when both move, the two
                // images cover the area between them and no background is drawn.
                if (!bBothSlide)
                    bgIn.Graphics.DrawImage(image1, backgroundRectangle);
                switch ((int)dwDirection - 1)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        if (bBothSlide)
                        {
                            // Both images slide together one width apart. Example: width 1920 and
                            // pos 500 put image1 from x -1420 to 500 and image2 from 500 to 2420,
                            // so image1's right edge touches image2's left edge at pos.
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
                        if (bBothSlide)
                        {
                            // Here the order is reversed: image1 starts at pos and image2 sits one
                            // width to its left, so the seam is still at pos but image2 is the
                            // left-hand picture.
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
                        if (bBothSlide)
                        {
                            bgIn.Graphics.DrawImage(image1, 0.0f, pos - height1, width, height1);
                            bgIn.Graphics.DrawImage(image2, 0.0f, pos, width, height1);
                            break;
                        }
                        bgIn.Graphics.DrawImage(image2, 0.0f, pos, width, height1);
                        break;
                    default:
                        if (bBothSlide)
                        {
                            // In the default, vertical group image2 is placed one height above pos
                            // and image1 starts at pos, the reverse of the 9 to 12 group where
                            // image1 is on top.
                            bgIn.Graphics.DrawImage(image2, 0.0f, pos - height1, width, height1);
                            bgIn.Graphics.DrawImage(image1, 0.0f, pos, width, height1);
                        }
                        else
                            bgIn.Graphics.DrawImage(image2, 0.0f, pos - height1, width, height1);
                        break;
                }
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
                GC.KeepAlive(this);
                // Null tells the caller that the frame is in bgIn; ShowMoveImageOver then renders
                // the buffer into its own bitmap.
                return null;
            }
            else
            {
                // Without a buffer a new bitmap of image1's pixel size and image2's DPI is filled.
                // The same snapping and layout rules as above apply, and in the two-image cases a
                // red seam line is drawn as well.
                Bitmap bitmapFrame = new Bitmap(image1.Width, image1.Height);
                bitmapFrame.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
                Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
                if (graphicsFrame != null)
                {
                    bool bBothSlide = false;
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
                            bBothSlide = true;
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
                    RectangleF backgroundRectangle = this.ClientRectangle;
                    if (!bBothSlide)
                        graphicsFrame.DrawImage(image1, backgroundRectangle);
                    // The pen is created for every call, even when no seam line is drawn, and
                    // disposed after the switch.
                    Pen penSeam = new Pen(Color.Red, this.m_RedLineWidth);
                    switch ((int)dwDirection - 1)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            if (bBothSlide)
                            {
                                graphicsFrame.DrawImage(image1, pos - width, 0.0f, width, height1);
                                graphicsFrame.DrawImage(image2, pos, 0.0f, width, height1);
                                // Directions 3, 7 and 11 put the seam line one pen width past pos
                                // and the other two-image directions one pen width before it.
                                // Example with m_RedLineWidth 4 and pos 500: direction 3 draws at
                                // x 504, direction 1 at x 496.
                                if (dwDirection == 3U)
                                {
                                    float linePosAfter = this.m_RedLineWidth + pos;
                                    graphicsFrame.DrawLine(penSeam, linePosAfter, 0.0f, linePosAfter, height1);
                                    break;
                                }
                                float linePosBefore = pos - this.m_RedLineWidth;
                                graphicsFrame.DrawLine(penSeam, linePosBefore, 0.0f, linePosBefore, height1);
                                break;
                            }
                            graphicsFrame.DrawImage(image2, pos, 0.0f, width, height1);
                            break;
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            if (bBothSlide)
                            {
                                graphicsFrame.DrawImage(image1, pos, 0.0f, width, height1);
                                graphicsFrame.DrawImage(image2, pos - width, 0.0f, width, height1);
                                if (dwDirection == 7U)
                                {
                                    float linePosAfter = this.m_RedLineWidth + pos;
                                    graphicsFrame.DrawLine(penSeam, linePosAfter, 0.0f, linePosAfter, height1);
                                    break;
                                }
                                float linePosBefore = pos - this.m_RedLineWidth;
                                graphicsFrame.DrawLine(penSeam, linePosBefore, 0.0f, linePosBefore, height1);
                                break;
                            }
                            graphicsFrame.DrawImage(image2, pos - width, 0.0f, width, height1);
                            break;
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                            if (bBothSlide)
                            {
                                graphicsFrame.DrawImage(image1, 0.0f, pos - height1, width, height1);
                                graphicsFrame.DrawImage(image2, 0.0f, pos, width, height1);
                                if (dwDirection == 11U)
                                {
                                    float linePosAfter = this.m_RedLineWidth + pos;
                                    graphicsFrame.DrawLine(penSeam, 0.0f, linePosAfter, width, linePosAfter);
                                    break;
                                }
                                float linePosBefore = pos - this.m_RedLineWidth;
                                graphicsFrame.DrawLine(penSeam, 0.0f, linePosBefore, width, linePosBefore);
                                break;
                            }
                            graphicsFrame.DrawImage(image2, 0.0f, pos, width, height1);
                            break;
                        default:
                            if (bBothSlide)
                            {
                                graphicsFrame.DrawImage(image2, 0.0f, pos - height1, width, height1);
                                graphicsFrame.DrawImage(image1, 0.0f, pos, width, height1);
                                if (dwDirection == 15U)
                                {
                                    float lineWidth = this.m_RedLineWidth;
                                    // Direction 15 offsets the line by twice the pen width: width
                                    // 4 and pos 300 give a horizontal line at y 308.
                                    float linePos = pos + lineWidth + lineWidth;
                                    graphicsFrame.DrawLine(penSeam, 0.0f, linePos, width, linePos);
                                }
                                else
                                {
                                    float linePos = pos - this.m_RedLineWidth;
                                    graphicsFrame.DrawLine(penSeam, 0.0f, linePos, width, linePos);
                                }
                            }
                            else
                                graphicsFrame.DrawImage(image2, 0.0f, pos - height1, width, height1);
                            break;
                    }
                    // The pen and the Graphics are disposed here; the returned bitmap is owned by
                    // the caller.
                    if (penSeam != null)
                        penSeam.Dispose();
                    graphicsFrame.Dispose();
                }
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
                GC.KeepAlive(this);
                return bitmapFrame;
            }
        }

        /// <summary>
        /// Slides from the picture currently shown (or from file 1 when nothing is shown) to file 2
        /// at reduced size, moving 12 pixels per frame, then shows file 2 at full size and steps
        /// m_dwMoveMode. Frames are drawn by MoveImageOver into a buffer over bitmapFrame, which is
        /// rendered into after each call and stays assigned to the picture box until the loop ends.
        /// It returns true in every case, including when m_bCancelAction cuts the slide short.
        /// </summary>
        public unsafe bool ShowMoveImageOver(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            // The reduced size is the form size times m_dwMovingQuality percent, computed in
            // unsigned arithmetic: width 1920 at 75 gives 1920 x 75 = 144000, divided by 100 is
            // 1440.
            int iSmallWidth = (int)((uint)(this.Width * (int)this.m_dwMovingQuality) / 100U);
            int iSmallHeight = (int)((uint)(this.Height * (int)this.m_dwMovingQuality) / 100U);
            uint moveMode = this.m_dwMoveMode;
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            this.FixedSize(imageOrg1, this.Width, this.Height).Dispose();
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
            // imageFull2 is the full-size copy of file 2 that is shown once the slide has
            // finished.
            Image imageFull2 = this.FixedSize(imageOrg2, this.Width, this.Height);
            imageOrg2.Dispose();
            Image imageFile1 = Image.FromFile(new string(pJpgFileName1));
            Image imageOld = this.FixedSize(imageFile1, iSmallWidth, iSmallHeight);
            imageFile1.Dispose();
            Image imageFile2 = Image.FromFile(new string(pJpgFileName2));
            Image imageSmall2 = this.FixedSize(imageFile2, iSmallWidth, iSmallHeight);
            imageFile2.Dispose();
            // When a picture is already shown, the reduced copy of file 1 is disposed and the
            // shown picture takes its place, so the slide starts from what is on screen and not
            // from file 1.
            if (this.pictureBox.Image != null)
            {
                imageOld.Dispose();
                imageOld = this.pictureBox.Image;
            }
            Image imageSmallOld = this.FixedSize(imageOld, iSmallWidth, iSmallHeight);
            bool bCountDown = false;
            Rectangle clientRectangle = this.ClientRectangle;
            float width = clientRectangle.Width;
            float height1 = clientRectangle.Height;
            float extent;
            Image imageFrom;
            Image imageTo;
            // Copies the name of file 2 byte by byte, including its terminating zero, into
            // m_pCurPicFile; this is skipped when that pointer is null.
            sbyte* pDest = this.m_pCurPicFile;
            if (pDest != null)
            {
                sbyte* jpgFileName = pJpgFileName2;
                sbyte cChar;
                do
                {
                    cChar = *jpgFileName;
                    *pDest = cChar;
                    ++jpgFileName;
                    ++pDest;
                }
                while (cChar != 0);
            }
            // Modes in pairs choose the axis and which image is outgoing; bCountDown picks the
            // countdown loop.
            switch ((int)moveMode - 1)
            {
                // Example: mode 1 counts down across the width with the outgoing picture as image1
                // and file 2 as image2; mode 3 counts up across the width with the two swapped.
                // Modes 9 to 16 do the same on the height, and mode 0 or values above 16 land in
                // the default with modes 15 and 16.
                case 0:
                case 1:
                    bCountDown = true;
                    extent = width;
                    imageFrom = imageSmallOld;
                    imageTo = imageSmall2;
                    break;
                case 2:
                case 3:
                    extent = width;
                    imageFrom = imageSmall2;
                    imageTo = imageSmallOld;
                    break;
                case 4:
                case 5:
                    bCountDown = true;
                    extent = width;
                    imageFrom = imageSmall2;
                    imageTo = imageSmallOld;
                    break;
                case 6:
                case 7:
                    extent = width;
                    imageFrom = imageSmallOld;
                    imageTo = imageSmall2;
                    break;
                case 8:
                case 9:
                    bCountDown = true;
                    extent = height1;
                    imageFrom = imageSmallOld;
                    imageTo = imageSmall2;
                    break;
                case 10:
                case 11:
                    extent = height1;
                    imageFrom = imageSmall2;
                    imageTo = imageSmallOld;
                    break;
                case 12:
                case 13:
                    bCountDown = true;
                    extent = height1;
                    imageFrom = imageSmall2;
                    imageTo = imageSmallOld;
                    break;
                default:
                    extent = height1;
                    imageFrom = imageSmallOld;
                    imageTo = imageSmall2;
                    break;
            }
            // The frame bitmap has the client size and the DPI of the outgoing image; the buffer
            // is allocated on its Graphics, and speed-oriented smoothing, interpolation and
            // pixel-offset settings are set on the buffer.
            Bitmap bitmapFrame = new Bitmap((int)width, (int)height1);
            bitmapFrame.SetResolution(imageFrom.HorizontalResolution, imageFrom.VerticalResolution);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            BufferedGraphicsContext bgContext = new BufferedGraphicsContext();
            BufferedGraphics bgIn = bgContext.Allocate(graphicsFrame, clientRectangle);
            bgIn.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            bgIn.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            bgIn.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            // Counting down, pos steps from the extent to 0 by 12. Example with extent 1000: 1000,
            // 988, ..., 16, 4, and 4 is snapped to 0 by MoveImageOver, so the final frame ends
            // exactly on the edge; the next value, -8, ends the loop.
            if (bCountDown)
            {
                bool bFirstCall = true;
                float pos = extent;
                for (; (double)pos >= 0.0; pos -= 12f)
                {
                    if (!this.m_bCancelAction)
                    {
                        // bCountDown is passed as bRevert, so the snap goes toward 0, matching the
                        // direction of this loop.
                        Image imageFrame = this.MoveImageOver(bgIn, imageFrom, imageTo, pos, moveMode, bCountDown, bFirstCall);
                        bFirstCall = false;
                        if (bgIn != null)
                        {
                            // After each frame the buffer is rendered into bitmapFrame, which is
                            // shown as the picture box image.
                            bgIn.Render(graphicsFrame);
                            imageFrame = bitmapFrame;
                        }
                        // The same bitmapFrame object is assigned every frame; because it is the
                        // same object, the picture box only redraws it with its new contents.
                        this.pictureBox.Image = imageFrame;
                        Application.DoEvents();
                        NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                        NativeMethods.PeekMessage(null, 0U, 0U);
                    }
                    else
                        break;
                }
            }
            else
            {
                // Counting up, pos steps from 0 by 12 and the loop stops after a value above the
                // extent. Example with extent 1000: 0, 12, ..., 996, and 996 is snapped to 1000,
                // then 1008 ends the loop.
                bool bFirstCall = true;
                float pos = 0.0f;
                double num = (double)extent;
                if (0.0 <= num)
                {
                    while (!this.m_bCancelAction)
                    {
                        Image imageFrame = this.MoveImageOver(bgIn, imageFrom, imageTo, pos, moveMode, false, bFirstCall);
                        bFirstCall = false;
                        if (bgIn != null)
                        {
                            bgIn.Render(graphicsFrame);
                            imageFrame = bitmapFrame;
                        }
                        this.pictureBox.Image = imageFrame;
                        Application.DoEvents();
                        NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                        NativeMethods.PeekMessage(null, 0U, 0U);
                        pos += 12f;
                        if ((double)pos > num)
                            break;
                    }
                }
            }
            // Steps the slide variant for the next call and wraps 17 to 1.
            ++this.m_dwMoveMode;
            if (this.m_dwMoveMode > 16U)
                this.m_dwMoveMode = 1U;
            // Showing imageFull2 replaces bitmapFrame in the picture box before bitmapFrame is
            // disposed below.
            if (imageFull2 != null)
                this.pictureBox.Image = imageFull2;
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            if (bgContext != null)
                bgContext.Dispose();
            // The frame, the reduced copies and the outgoing picture are no longer shown.
            graphicsFrame.Dispose();
            bitmapFrame.Dispose();
            imageOld.Dispose();
            imageSmall2.Dispose();
            imageSmallOld.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Draws one wipe frame: image1 is drawn as the background on the first call, then image2
        /// is shifted or squeezed by pos according to m_dwWallBackgroundMode. With a buffer the
        /// frame stays in bgIn and null is returned; without one a new bitmap is returned that the
        /// caller owns.
        /// </summary>
        public unsafe Bitmap WallBackgroundImage(
          BufferedGraphics bgIn,
          Image image1,
          Image image2,
          float pos,
          bool bFirstCall)
        {
            if (bgIn != null)
            {
                Rectangle clientRectangle2 = this.ClientRectangle;
                RectangleF clientRectangleF = clientRectangle2;
                float height2 = clientRectangle2.Height;
                float width = clientRectangle2.Width;
                if (bFirstCall)
                    bgIn.Graphics.DrawImage(image1, clientRectangleF);
                // Example with client 1920 x 1080 and pos 600: mode 1 draws image2 shifted to x
                // 600, mode 2 shifted to y 600, mode 3 scaled into 1320 x 1080 at the left edge
                // and mode 4 scaled into 1920 x 480 at the top edge.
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
                        // Any value outside 1 to 4 is reset to 1 for later calls, but this frame
                        // is still drawn as in mode 4.
                        this.m_dwWallBackgroundMode = 1U;
                        bgIn.Graphics.DrawImage(image2, 0.0f, 0.0f, width, height2 - pos);
                        break;
                }
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
                GC.KeepAlive(this);
                return null;
            }
            else
            {
                // The bitmap path ignores the mode and always shifts image2 to the right by pos.
                Rectangle clientRectangle1 = this.ClientRectangle;
                float height3 = clientRectangle1.Height;
                float width1 = clientRectangle1.Width;
                Bitmap bitmapFrame = new Bitmap(image1.Width, image1.Height);
                bitmapFrame.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
                Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
                if (graphicsFrame != null)
                {
                    RectangleF clientRectangleF = clientRectangle1;
                    if (bFirstCall)
                        graphicsFrame.DrawImage(image1, clientRectangleF);
                    graphicsFrame.DrawImage(image2, pos, 0.0f, width1, height3);
                }
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
                GC.KeepAlive(this);
                return bitmapFrame;
            }
        }

        /// <summary>
        /// Wipes the picture currently shown away over the full-size file 2, 12 pixels per frame,
        /// through WallBackgroundImage, then shows file 2 and steps m_dwWallBackgroundMode through
        /// 1 to 4. It returns true whether or not the wipe was cancelled.
        /// </summary>
        public unsafe bool ShowBackgroundImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image imageFull1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
            Image imageFull2 = this.FixedSize(imageOrg2, this.Width, this.Height);
            imageOrg2.Dispose();
            // When nothing is shown yet, the full-size file 1 is shown first, so the wipe always
            // has an outgoing picture.
            if (this.pictureBox.Image == null)
                this.pictureBox.Image = imageFull1;
            Image image = this.pictureBox.Image;
            // The frame bitmap has the size and DPI of the shown picture, not of the client area.
            Bitmap bitmapFrame = new Bitmap(image.Width, image.Height);
            bitmapFrame.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            BufferedGraphicsContext bgContext = new BufferedGraphicsContext();
            BufferedGraphics bgIn = bgContext.Allocate(graphicsFrame, clientRectangle);
            bgIn.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            bgIn.Graphics.InterpolationMode = InterpolationMode.Low;
            bgIn.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            // Squeezing modes 3 and 4 use nearest-neighbour interpolation; the shifting modes use
            // low-quality interpolation.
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
            float pos = 0.0f;
            // The wipe runs until pos passes the shown picture's width plus 10. Example: width
            // 1920 gives pos 0, 12, ..., 1920, then 1932 > 1930 ends the loop, for 161 frames.
            while ((double)pos <= (double)(float)(image.Width + 10))
            {
                if (!this.m_bCancelAction)
                {
                    // The picture shown before the wipe is passed as the moving one, so the old
                    // picture wipes away over the new one.
                    Image imageFrame = this.WallBackgroundImage(bgIn, imageFull2, image, pos, true);
                    if (bgIn != null)
                    {
                        // bFirstCall is passed as true on every frame, so imageFull2 is redrawn as
                        // the full background each time and nothing of the previous frame remains
                        // under the moving picture.
                        bgIn.Render(graphicsFrame);
                        imageFrame = bitmapFrame;
                    }
                    this.pictureBox.Image = imageFrame;
                    Application.DoEvents();
                    NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage(null, 0U, 0U);
                    pos += 12f;
                }
                else
                    break;
            }

            // The final full-size picture replaces the wipe frame before the frame bitmap is
            // disposed.
            this.pictureBox.Image = imageFull2;
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            // Steps the wipe variant for the next call, wrapping 5 to 1.
            uint dwNextMode = this.m_dwWallBackgroundMode + 1U;
            this.m_dwWallBackgroundMode = dwNextMode;
            if (dwNextMode > 4U)
                this.m_dwWallBackgroundMode = 1U;
            if (bgContext != null)
                bgContext.Dispose();
            // The frame, the first file's copy and the outgoing picture are no longer shown.
            graphicsFrame.Dispose();
            bitmapFrame.Dispose();
            imageFull1.Dispose();
            image.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Draws image1 rotated by angle degrees around (X, Y). With a buffer it rotates the
        /// buffer's own Graphics, draws and returns null; without one it builds a new client-sized
        /// bitmap with its own buffer for this single frame and returns it for the caller to own.
        /// </summary>
        public unsafe Bitmap RotateImage(
          BufferedGraphics bgIn,
          Image image1,
          Image image2,
          float X,
          float Y,
          float angle,
          float radius,
          bool bFirstCall)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            int width1 = clientRectangle.Width;
            int height1 = clientRectangle.Height;
            // The rotation is built as translate to (X, Y), rotate, translate back, so the image
            // turns around that point instead of the top-left corner.
            if (bgIn != null)
            {
                bgIn.Graphics.TranslateTransform(X, Y);
                bgIn.Graphics.RotateTransform(angle);
                bgIn.Graphics.TranslateTransform(-X, -Y);
                bgIn.Graphics.DrawImage(image1, clientRectangle);
                return null;
            }
            float width2 = width1;
            float height2 = height1;
            Bitmap bitmapFrame = new Bitmap((int)width2, (int)height2);
            bitmapFrame.SetResolution(image1.HorizontalResolution, image1.VerticalResolution);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            BufferedGraphicsContext bgContext = new BufferedGraphicsContext();
            BufferedGraphics bgOut = bgContext.Allocate(graphicsFrame, clientRectangle);
            bgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            bool bDrawBackground = false;
            bool bAppendRotation = false;
            // Modes 5 to 8 draw image2 over the client area as a background on the first call;
            // mode 9 appends the rotation after the existing transform; every other mode uses the
            // default order and no background. All modes use nearest-neighbour interpolation.
            switch ((int)this.m_dwRotateMode - 1)
            {
                case 4:
                case 5:
                case 6:
                case 7:
                    bDrawBackground = true;
                    bgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    break;
                case 8:
                    bAppendRotation = true;
                    bDrawBackground = false;
                    bgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    break;
                default:
                    bDrawBackground = false;
                    bgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    break;
            }
            bgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            RectangleF clientRectangleF = clientRectangle;
            if (bDrawBackground && bFirstCall)
                bgOut.Graphics.DrawImage(image2, clientRectangleF);
            bgOut.Graphics.TranslateTransform(X, Y);
            double boxWidth;
            if (bAppendRotation)
            {
                bgOut.Graphics.RotateTransform(angle, MatrixOrder.Append);
            }
            else
            {
                bgOut.Graphics.RotateTransform(angle);
            }
            bgOut.Graphics.TranslateTransform(-X, -Y);
            // A radius of 0 draws image1 over the full client area; any other radius draws it into
            // a box radius high and (X / Y) x radius wide centred on (X, Y).
            if ((double)radius == 0.0)
            {
                bgOut.Graphics.DrawImage(image1, clientRectangle);
            }
            else
            {
                // Example: X 960, Y 540 and radius 300 give an aspect of 1.78, a box about 533 x
                // 300, and a top-left corner at about (693, 390), which centres the box on (960,
                // 540).
                float aspectRatio = X / Y;
                boxWidth = (double)aspectRatio * (double)radius;
                double halfBoxWidth = boxWidth * 0.5;
                double halfRadius = (double)radius * 0.5;
                bgOut.Graphics.DrawImage(image1, (float)((double)X - boxWidth + halfBoxWidth), (float)((double)Y - (double)radius + halfRadius), (float)boxWidth, radius);
            }
            // The buffer is rendered into the bitmap before the buffer, its context and the
            // Graphics are disposed.
            bgOut.Render(graphicsFrame);
            // Only the bitmap is handed back; the buffer it was drawn with goes now.
            bgOut.Dispose();
            bgContext.Dispose();
            graphicsFrame.Dispose();
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            GC.KeepAlive(this);
            return bitmapFrame;
        }

        /// <summary>
        /// Runs one of nine rotation variants from the shown picture (or reduced file 2 when
        /// nothing is shown) using reduced copies of both files, then shows one of the full-size
        /// pictures and steps m_dwRotateMode through 1 to 9. Variant 9 ends on file 2 and every
        /// other variant on file 1. It returns true whether or not the run was cancelled.
        /// </summary>
        public unsafe bool ShowThisPicRotate(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            int iSmallWidth = (int)((uint)(this.Width * (int)this.m_dwMovingQuality) / 100U);
            int iSmallHeight = (int)((uint)(this.Height * (int)this.m_dwMovingQuality) / 100U);
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image imageFull1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
            Image imageFull2 = this.FixedSize(imageOrg2, this.Width, this.Height);
            imageOrg2.Dispose();
            Image imageOrg3 = Image.FromFile(new string(pJpgFileName1));
            Image imageSmall1 = this.FixedSize(imageOrg3, iSmallWidth, iSmallHeight);
            imageOrg3.Dispose();
            Image imageOrg4 = Image.FromFile(new string(pJpgFileName2));
            Image imageSmall2 = this.FixedSize(imageOrg4, iSmallWidth, iSmallHeight);
            imageOrg4.Dispose();
            Rectangle clientRectangle = this.ClientRectangle;
            float width1 = clientRectangle.Width;
            float height1 = clientRectangle.Height;
            Bitmap bitmapFrame = new Bitmap((int)width1, (int)height1);
            bitmapFrame.SetResolution(imageSmall1.HorizontalResolution, imageSmall1.VerticalResolution);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            BufferedGraphicsContext bgContext = new BufferedGraphicsContext();
            BufferedGraphics bgOut = bgContext.Allocate(graphicsFrame, clientRectangle);
            bgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            bgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            bgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            Image image1;
            if (this.pictureBox.Image != null)
                image1 = this.pictureBox.Image;
            else
                image1 = imageSmall2;
            Image imageSmallOld = this.FixedSize(image1, iSmallWidth, iSmallHeight);
            // bgIn stays null, so RotateImage always takes its bitmap path and returns a fresh
            // frame; ReplaceShownImage then disposes the frame shown before it.
            BufferedGraphics bgIn = null;
            switch (this.m_dwRotateMode)
            {
                case 1U:
                case 5U:
                case 9U:
                    // Modes 1, 5 and 9 turn from 0 to 360 degrees in 12-degree steps, 31 frames in
                    // all.
                    for (float angle = 0.0f; !this.m_bCancelAction && (double)angle <= 360.0; angle += 12f)
                    {
                        Image imageFrame;
                        // In mode 9 the outgoing picture turns for the first half, and from 192
                        // degrees on the reduced file 2 turns instead, so the picture changes
                        // halfway round.
                        if (this.m_dwRotateMode == 9U)
                            imageFrame = angle > 180.0 ? this.RotateImage(bgIn, imageSmall2, imageSmallOld, width1 * 0.5f, height1 * 0.5f, angle, 0.0f, true) : this.RotateImage(bgIn, imageSmallOld, imageSmall1, width1 * 0.5f, height1 * 0.5f, angle, 0.0f, true);
                        else
                            imageFrame = this.RotateImage(bgIn, imageSmall1, imageSmallOld, width1 * 0.5f, height1 * 0.5f, angle, 0.0f, true);
                        if (bgIn != null)
                        {
                            bgIn.Render(graphicsFrame);
                            imageFrame = bitmapFrame;
                        }
                        this.ReplaceShownImage(imageFrame);
                        Application.DoEvents();
                        NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                        NativeMethods.PeekMessage(null, 0U, 0U);
                    }
                    break;
            }
            // Modes 2 and 6 turn the reduced file 1 back from 360 to 0 degrees in 12-degree steps.
            if (this.m_dwRotateMode == 2U || this.m_dwRotateMode == 6U)
            {
                float angle = 360f;
                while (!this.m_bCancelAction)
                {
                    Image imageFrame = this.RotateImage(bgIn, imageSmall1, imageSmallOld, width1 * 0.5f, height1 * 0.5f, angle, 0.0f, true);
                    if (bgIn != null)
                    {
                        bgIn.Render(graphicsFrame);
                        imageFrame = bitmapFrame;
                    }
                    this.ReplaceShownImage(imageFrame);
                    Application.DoEvents();
                    NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage(null, 0U, 0U);
                    angle -= 12f;
                    if ((double)angle < 0.0)
                        break;
                }
            }
            if (this.m_dwRotateMode == 3U || this.m_dwRotateMode == 7U)
            {
                float radius = 0.0f;
                float angle2 = 0.0f;
                while (!this.m_bCancelAction)
                {
                    // The box grows by a 120th of the client height per frame and is capped at the
                    // full height. Example: height 1080 adds 9 pixels per frame, while the angle
                    // steps by 3 from 0 to 360, for 121 frames.
                    radius += (float)((double)clientRectangle.Height / 120.0);
                    if ((double)radius > (double)clientRectangle.Height)
                        radius = clientRectangle.Height;
                    Image imageFrame = this.RotateImage(bgIn, imageSmall1, imageSmallOld, (float)clientRectangle.Width * 0.5f, (float)clientRectangle.Height * 0.5f, angle2, radius, true);
                    if (bgIn != null)
                    {
                        bgIn.Render(graphicsFrame);
                        imageFrame = bitmapFrame;
                    }
                    this.ReplaceShownImage(imageFrame);
                    Application.DoEvents();
                    NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage(null, 0U, 0U);
                    angle2 += 3f;
                    if ((double)angle2 > 360.0)
                        break;
                }
            }
            // Modes 4 and 8 turn backwards from 360 to 0 in 3-degree steps while the box grows by
            // a 120th of the height each frame, with no cap on the radius.
            if (this.m_dwRotateMode == 4U || this.m_dwRotateMode == 8U)
            {
                float centerX = (float)clientRectangle.Width * 0.5f;
                float centerY = (float)clientRectangle.Height * 0.5f;
                float radius = 0.0f;
                float angle = 360f;
                while (!this.m_bCancelAction)
                {
                    radius += (float)((double)clientRectangle.Height / 120.0);
                    Image imageFrame = this.RotateImage(bgIn, imageSmall1, imageSmallOld, centerX, centerY, angle, radius, true);
                    if (bgIn != null)
                    {
                        bgIn.Render(graphicsFrame);
                        imageFrame = bitmapFrame;
                    }
                    this.ReplaceShownImage(imageFrame);
                    Application.DoEvents();
                    NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage(null, 0U, 0U);
                    angle -= 3f;
                    if ((double)angle < 0.0)
                        break;
                }
            }
            // Mode 9 finishes on the full file 2 and records its name; all other modes finish on
            // the full file 1 and record that name. The unused full-size copy is disposed in each
            // branch.
            if (this.m_dwRotateMode == 9U)
            {
                this.ReplaceShownImage(imageFull2);
                imageFull1.Dispose();
                sbyte* pDest = this.m_pCurPicFile;
                if (pDest != null)
                {
                    sbyte* jpgFileName = pJpgFileName2;
                    sbyte cChar;
                    do
                    {
                        cChar = *jpgFileName;
                        *pDest = cChar;
                        ++jpgFileName;
                        ++pDest;
                    }
                    while (cChar != 0);
                }
            }
            else
            {
                this.ReplaceShownImage(imageFull1);
                imageFull2.Dispose();
                sbyte* pDest = this.m_pCurPicFile;
                if (pDest != null)
                {
                    sbyte* jpgFileName = pJpgFileName1;
                    sbyte cChar;
                    do
                    {
                        cChar = *jpgFileName;
                        *pDest = cChar;
                        ++jpgFileName;
                        ++pDest;
                    }
                    while (cChar != 0);
                }
            }

            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            // Steps the rotation variant for the next call, wrapping 10 to 1.
            uint dwNextMode = this.m_dwRotateMode + 1U;
            this.m_dwRotateMode = dwNextMode;
            if (dwNextMode > 9U)
                this.m_dwRotateMode = 1U;
            if (bgContext != null)
                bgContext.Dispose();
            // The unused frame and the copies are no longer needed; ReplaceShownImage took the
            // outgoing picture and the frames.
            graphicsFrame.Dispose();
            bitmapFrame.Dispose();
            imageSmall1.Dispose();
            imageSmall2.Dispose();
            imageSmallOld.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Draws image1 shrunk by X horizontally and Y vertically and centred, over image2 which is
        /// drawn as the full background only on the first call. With a buffer the frame stays in
        /// bgIn and null is returned; otherwise a new bitmap is returned.
        /// </summary>
        public unsafe Bitmap ZoomImageIn(
          BufferedGraphics bgIn,
          Image image1,
          Image image2,
          float X,
          float Y,
          bool bFirstCall)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            float width = clientRectangle.Width;
            float height;
            height = clientRectangle.Height;
            if (bgIn != null)
            {
                RectangleF clientRectangleF = clientRectangle;
                if (bFirstCall)
                    bgIn.Graphics.DrawImage(image2, clientRectangleF);
                // X and Y are the total amounts removed, so half of each is the inset on each
                // side. Example: client 1920 x 1080 with X 960 and Y 540 draws image1 at (480,
                // 270), 960 x 540.
                float insetLeft = X * 0.5f;
                float insetTop = Y * 0.5f;
                bgIn.Graphics.DrawImage(image1, insetLeft, insetTop, width - X, height - Y);
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
                GC.KeepAlive(this);
                return null;
            }
            Bitmap bitmapFrame = new Bitmap(image1.Width, image1.Height);
            bitmapFrame.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            if (graphicsFrame != null)
            {
                RectangleF clientRectangleF = clientRectangle;
                if (bFirstCall)
                    graphicsFrame.DrawImage(image2, clientRectangleF);
                float insetLeft = X * 0.5f;
                float insetTop = Y * 0.5f;
                graphicsFrame.DrawImage(image1, insetLeft, insetTop, width - X, height - Y);
            }
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            GC.KeepAlive(this);
            return bitmapFrame;
        }

        /// <summary>
        /// Same geometry as ZoomImageIn, but with a buffer image2 is redrawn as the full background
        /// on every call, so the shrinking picture leaves no trace of earlier, larger frames.
        /// </summary>
        public unsafe Bitmap ZoomImageOut(
          BufferedGraphics bgIn,
          Image image1,
          Image image2,
          float X,
          float Y,
          bool bFirstCall)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            float width = clientRectangle.Width;
            float height;
            height = clientRectangle.Height;
            if (bgIn != null)
            {
                RectangleF clientRectangleF = clientRectangle;
                bgIn.Graphics.DrawImage(image2, clientRectangleF);
                float insetLeft = X * 0.5f;
                float insetTop = Y * 0.5f;
                bgIn.Graphics.DrawImage(image1, insetLeft, insetTop, width - X, height - Y);
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
                GC.KeepAlive(this);
                return null;
            }
            Bitmap bitmapFrame = new Bitmap(image1.Width, image1.Height);
            bitmapFrame.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            if (graphicsFrame != null)
            {
                RectangleF clientRectangleF = clientRectangle;
                if (bFirstCall)
                    graphicsFrame.DrawImage(image2, clientRectangleF);
                float insetLeft = X * 0.5f;
                float insetTop = Y * 0.5f;
                graphicsFrame.DrawImage(image1, insetLeft, insetTop, width - X, height - Y);
            }
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            GC.KeepAlive(this);
            return bitmapFrame;
        }

        /// <summary>
        /// Zooms between the shown picture (or full file 2 when nothing is shown) and full file 1
        /// in 12-pixel vertical steps, with the horizontal step scaled by the client aspect ratio,
        /// then shows full file 1 and steps m_dwZoomMode between 1 and 2. It returns true whether
        /// or not the zoom was cancelled.
        /// </summary>
        public unsafe bool ShowThisPicZoomImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image imageFull1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
            Image imageFull2 = this.FixedSize(imageOrg2, this.Width, this.Height);
            imageOrg2.Dispose();
            Image image1;
            if (this.pictureBox.Image != null)
                image1 = this.pictureBox.Image;
            else
                image1 = imageFull2;
            Rectangle clientRectangle = this.ClientRectangle;
            float shrinkX = clientRectangle.Width;
            float height = clientRectangle.Height;
            // The aspect ratio keeps both insets in proportion. Example: 1920 x 1080 gives 1.78,
            // so each frame changes the horizontal inset by about 21.3 pixels while the vertical
            // one changes by 12.
            float aspectRatio = (float)((double)shrinkX / (double)height);
            Bitmap bitmapFrame = new Bitmap(imageFull1.Width, imageFull1.Height);
            bitmapFrame.SetResolution(imageFull1.HorizontalResolution, imageFull1.VerticalResolution);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            BufferedGraphicsContext bgContext = new BufferedGraphicsContext();
            BufferedGraphics bgOut = bgContext.Allocate(graphicsFrame, clientRectangle);
            bgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            bgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            bgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            bool bFirstCall = true;
            switch (this.m_dwZoomMode)
            {
                // Mode 1 records file 1's name and grows file 1 out of the centre: the insets
                // start at the full client size, so the first frame shows it 0 x 0, and shrink
                // toward 0. With height 1080 that is 91 frames, from 1080 down to 0.
                case 1U:
                    Image image2;
                    sbyte* pDest1 = this.m_pCurPicFile;
                    if (pDest1 != null)
                    {
                        sbyte* jpgFileName = pJpgFileName1;
                        sbyte cChar;
                        do
                        {
                            cChar = *jpgFileName;
                            *pDest1 = cChar;
                            ++jpgFileName;
                            ++pDest1;
                        }
                        while (cChar != 0);
                    }
                    float shrinkY = height;
                    if ((double)height >= 0.0)
                    {
                        while (!this.m_bCancelAction)
                        {
                            // Only the first call draws the outgoing picture as background; later
                            // frames draw the growing picture over what the buffer already holds.
                            Image imageFrame = this.ZoomImageIn(bgOut, imageFull1, image1, shrinkX, shrinkY, bFirstCall);
                            bFirstCall = false;
                            if (bgOut != null)
                            {
                                bgOut.Render(graphicsFrame);
                                imageFrame = bitmapFrame;
                            }
                            image2 = imageFrame;
                            this.pictureBox.Image = image2;
                            shrinkX = (float)((double)shrinkX - ((double)aspectRatio * 12.0));
                            Application.DoEvents();
                            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage(null, 0U, 0U);
                            shrinkY -= 12f;
                            if ((double)shrinkY < 0.0)
                                break;
                        }
                    }
                    break;
                // Mode 2 records file 2's name and shrinks the outgoing picture into the centre
                // over a full file 1 background, the insets growing from 0 until the vertical one
                // passes the client height.
                case 2U:
                    Image image3;
                    sbyte* pDest2 = this.m_pCurPicFile;
                    if (pDest2 != null)
                    {
                        sbyte* jpgFileName = pJpgFileName2;
                        sbyte cChar;
                        do
                        {
                            cChar = *jpgFileName;
                            *pDest2 = cChar;
                            ++jpgFileName;
                            ++pDest2;
                        }
                        while (cChar != 0);
                    }
                    float growX = 0.0f;
                    float growY = 0.0f;
                    double num = (double)height;
                    if (0.0 <= num)
                    {
                        while (!this.m_bCancelAction)
                        {
                            Image imageFrame = this.ZoomImageOut(bgOut, image1, imageFull1, growX, growY, bFirstCall);
                            bFirstCall = false;
                            if (bgOut != null)
                            {
                                bgOut.Render(graphicsFrame);
                                imageFrame = bitmapFrame;
                            }
                            image3 = imageFrame;
                            this.pictureBox.Image = image3;
                            growX = (float)((double)aspectRatio * 12.0 + (double)growX);
                            Application.DoEvents();
                            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage(null, 0U, 0U);
                            growY += 12f;
                            if ((double)growY > num)
                                break;
                        }
                    }
                    break;
            }
            // Whichever mode ran, full file 1 is the picture left on screen.
            this.pictureBox.Image = imageFull1;
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            // Steps the zoom variant for the next call, wrapping 3 to 1.
            uint dwNextMode = this.m_dwZoomMode + 1U;
            this.m_dwZoomMode = dwNextMode;
            if (dwNextMode > 2U)
                this.m_dwZoomMode = 1U;
            if (bgContext != null)
                bgContext.Dispose();
            // The frame, the second file's copy and the outgoing picture are no longer shown.
            graphicsFrame.Dispose();
            bitmapFrame.Dispose();
            imageFull2.Dispose();
            image1.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Draws image1 stretched into a rectangle chosen by m_dwExpandMode and sized by X and Y,
        /// over image2, which is drawn as a background on the first call for even modes. With a
        /// buffer the frame stays in bgIn and null is returned; otherwise a new bitmap is returned.
        /// </summary>
        public unsafe Bitmap ExpandImage(
          BufferedGraphics bgIn,
          Image image1,
          Image image2,
          float X,
          float Y,
          bool bFirstCall)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            float width = clientRectangle.Width;
            float height;
            height = clientRectangle.Height;
            bool bDrawBackground = false;
            // The switch value is the mode minus two, so the even cases 0 to 16 are modes 2, 4,
            // ..., 18, the variants that draw a background.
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
                    bDrawBackground = true;
                    break;
            }
            if (bgIn != null)
            {
                RectangleF clientRectangleF = clientRectangle;
                if (bDrawBackground && bFirstCall)
                    bgIn.Graphics.DrawImage(image2, clientRectangleF);
                float insetLeft = X * 0.5f;
                float insetTop = Y * 0.5f;
                // Example with client 1920 x 1080, X 480 and Y 270: modes 1 and 2 draw image1 at x
                // 240, 1440 wide and full height; modes 11 and 12 at x 0, 480 wide; modes 13 and
                // 14 at x 1440, 480 wide; modes 15 and 16 as a 270-high strip at y 810; modes 17
                // and 18 as a 270-high strip at the top.
                switch ((int)this.m_dwExpandMode - 1)
                {
                    case 0:
                    case 1:
                        bgIn.Graphics.DrawImage(image1, insetLeft, 0.0f, width - X, height);
                        break;
                    case 2:
                    case 3:
                        bgIn.Graphics.DrawImage(image1, 0.0f, insetTop, width, height - Y);
                        break;
                    case 4:
                    case 5:
                        bgIn.Graphics.DrawImage(image1, insetLeft, insetTop, width - X, height);
                        break;
                    case 6:
                    case 7:
                        bgIn.Graphics.DrawImage(image1, 0.0f, 0.0f, width, height - Y);
                        break;
                    case 8:
                    case 9:
                        bgIn.Graphics.DrawImage(image1, insetLeft, 0.0f, width, height - Y);
                        break;
                    case 10:
                    case 11:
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
                        bgIn.Graphics.DrawImage(image1, insetLeft, 0.0f, width - X, height);
                        break;
                }
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
                GC.KeepAlive(this);
                return null;
            }
            // The bitmap path handles modes 1 to 10 and uses the mode 1 layout for every other
            // value.
            Bitmap bitmapFrame = new Bitmap(image1.Width, image1.Height);
            bitmapFrame.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            if (graphicsFrame != null)
            {
                RectangleF clientRectangleF = clientRectangle;
                if (bDrawBackground && bFirstCall)
                    graphicsFrame.DrawImage(image2, clientRectangleF);
                float insetLeft = X * 0.5f;
                float insetTop = Y * 0.5f;
                switch ((int)this.m_dwExpandMode - 1)
                {
                    case 0:
                    case 1:
                        graphicsFrame.DrawImage(image1, insetLeft, 0.0f, width - X, height);
                        break;
                    case 2:
                    case 3:
                        graphicsFrame.DrawImage(image1, 0.0f, insetTop, width, height - Y);
                        break;
                    case 4:
                    case 5:
                        graphicsFrame.DrawImage(image1, insetLeft, insetTop, width - X, height);
                        break;
                    case 6:
                    case 7:
                        graphicsFrame.DrawImage(image1, 0.0f, 0.0f, width, height - Y);
                        break;
                    case 8:
                    case 9:
                        graphicsFrame.DrawImage(image1, insetLeft, 0.0f, width, height - Y);
                        break;
                    default:
                        graphicsFrame.DrawImage(image1, insetLeft, 0.0f, width - X, height);
                        break;
                }
            }
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            GC.KeepAlive(this);
            return bitmapFrame;
        }

        /// <summary>
        /// Expands the reduced file 1 over the reduced shown picture (or reduced file 2 when
        /// nothing is shown) in one of 18 variants, then shows full file 1 and steps m_dwExpandMode
        /// through 1 to 18. Every variant records file 1's name in m_pCurPicFile. It returns true
        /// whether or not the run was cancelled.
        /// </summary>
        public unsafe bool ShowThisPicExpandImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            int iSmallWidth = (int)((uint)(this.Width * (int)this.m_dwMovingQuality) / 100U);
            int iSmallHeight = (int)((uint)(this.Height * (int)this.m_dwMovingQuality) / 100U);
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image imageFull1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName1));
            Image imageSmall1 = this.FixedSize(imageOrg2, iSmallWidth, iSmallHeight);
            imageOrg2.Dispose();
            Image imageOrg3 = Image.FromFile(new string(pJpgFileName2));
            Image imageSmall2 = this.FixedSize(imageOrg3, iSmallWidth, iSmallHeight);
            imageOrg3.Dispose();
            Image image;
            if (this.pictureBox.Image != null)
                image = this.pictureBox.Image;
            else
                image = imageSmall2;
            Image imageSmallOld = this.FixedSize(image, iSmallWidth, iSmallHeight);
            Rectangle clientRectangle = this.ClientRectangle;
            float width1 = clientRectangle.Width;
            float height1 = clientRectangle.Height;
            float shrinkX = width1;
            double num = (double)height1;
            float aspectRatio = (float)((double)width1 / num);
            Bitmap bitmapFrame = new Bitmap((int)width1, (int)height1);
            bitmapFrame.SetResolution(imageSmall1.HorizontalResolution, imageSmall1.VerticalResolution);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            BufferedGraphicsContext bgContext = new BufferedGraphicsContext();
            BufferedGraphics bgOut = bgContext.Allocate(graphicsFrame, clientRectangle);
            bgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            bgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            bgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            bool bFirstCall;
            // Cases 10 to 17 are modes 11 to 18, which grow a strip from an edge, starting from a
            // size of 0.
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
                    sbyte* pDest1 = this.m_pCurPicFile;
                    if (pDest1 != null)
                    {
                        sbyte* jpgFileName = pJpgFileName1;
                        sbyte cChar;
                        do
                        {
                            cChar = *jpgFileName;
                            *pDest1 = cChar;
                            ++jpgFileName;
                            ++pDest1;
                        }
                        while (cChar != 0);
                    }
                    bFirstCall = true;
                    float growX = 0.0f;
                    float growY = 0.0f;
                    double dHeight = (double)height1;
                    if (0.0 <= dHeight)
                    {
                        do
                        {
                            if (this.m_bCancelAction)
                                break;
                            // growX and growY are passed as the strip's width and height; the
                            // first call draws the background in even modes.
                            Image imageFrame = this.ExpandImage(bgOut, imageSmall1, imageSmallOld, growX, growY, bFirstCall);
                            bFirstCall = false;
                            if (bgOut != null)
                            {
                                bgOut.Render(graphicsFrame);
                                imageFrame = bitmapFrame;
                            }
                            this.pictureBox.Image = imageFrame;
                            growX = (float)((double)aspectRatio * 12.0 + (double)growX);
                            // Within 12 pixels of the full size each value is snapped to it, and
                            // once growX reaches the full width the loop ends without pumping
                            // messages. Example: 1920 x 1080 adds about 21.3 per frame, so roughly
                            // 90 frames are drawn.
                            if ((double)growY > (double)height1 - 12.0)
                                growY = height1;
                            if ((double)growX > (double)width1 - 12.0)
                                growX = width1;
                            if ((double)growX >= (double)width1)
                                break;
                            Application.DoEvents();
                            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage(null, 0U, 0U);
                            growY += 12f;
                        }
                        while ((double)growY <= dHeight);
                    }
                    break;
                // Modes 1 to 10 and any other value start from the full client size as the inset,
                // which makes file 1 appear at size 0, and reduce the inset frame by frame so the
                // picture grows.
                default:
                    bFirstCall = true;
                    sbyte* pDest2 = this.m_pCurPicFile;
                    if (pDest2 != null)
                    {
                        sbyte* jpgFileName = pJpgFileName1;
                        sbyte cChar;
                        do
                        {
                            cChar = *jpgFileName;
                            *pDest2 = cChar;
                            ++jpgFileName;
                            ++pDest2;
                        }
                        while (cChar != 0);
                    }
                    float shrinkY = height1;
                    if ((double)height1 >= 0.0)
                    {
                        while (!this.m_bCancelAction)
                        {
                            Image imageFrame = this.ExpandImage(bgOut, imageSmall1, imageSmallOld, shrinkX, shrinkY, bFirstCall);
                            bFirstCall = false;
                            if (bgOut != null)
                            {
                                bgOut.Render(graphicsFrame);
                                imageFrame = bitmapFrame;
                            }
                            this.pictureBox.Image = imageFrame;
                            shrinkX = (float)((double)shrinkX - (double)aspectRatio * 12.0);
                            if ((double)shrinkY < 12.0)
                                shrinkY = 0.0f;
                            // The loop ends once the horizontal inset falls below 12, so the last
                            // few pixels are covered by the full-size picture shown afterwards
                            // rather than by a frame.
                            if ((double)shrinkX < 12.0 || (double)shrinkX <= 0.0)
                                break;
                            Application.DoEvents();
                            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage(null, 0U, 0U);
                            shrinkY -= 12f;
                            if ((double)shrinkY < 0.0)
                                break;
                        }
                    }
                    break;
            }
            this.pictureBox.Image = imageFull1;
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            // Steps the expand variant for the next call, wrapping 19 to 1.
            uint dwNextMode = this.m_dwExpandMode + 1U;
            this.m_dwExpandMode = dwNextMode;
            if (dwNextMode > 18U)
                this.m_dwExpandMode = 1U;
            if (bgContext != null)
                bgContext.Dispose();
            // The frame, the reduced copies and the outgoing picture are no longer shown.
            graphicsFrame.Dispose();
            bitmapFrame.Dispose();
            imageSmall1.Dispose();
            imageSmall2.Dispose();
            imageSmallOld.Dispose();
            image.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Blends image2 with alpha scaled by fade over what is already drawn. With a buffer,
        /// image1 is drawn opaque on the first call only and fadeBmpIn is returned unchanged for
        /// the caller to render into. Without one, a new bitmap copied from image1 is returned.
        /// </summary>
        public unsafe Bitmap FadeImage(
          BufferedGraphics bgIn,
          Bitmap fadeBmpIn,
          Image image1,
          Image image2,
          float fade,
          bool bFirstCall)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            float width = clientRectangle.Width;
            float height;
            height = clientRectangle.Height;
            if (bgIn != null)
            {
                // Identity colour matrix except row 3, column 3, which multiplies each source
                // pixel's alpha by fade: 0.5 turns alpha 255 into about 128, so image2 is mixed
                // half and half with what the buffer already holds.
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
                // Later calls draw only image2, over the accumulated result of the earlier frames,
                // because the buffer is not cleared between calls.
                if (bFirstCall)
                    bgIn.Graphics.DrawImage(image1, 0, 0, (int)width, (int)height);
                Rectangle destRectangle = new Rectangle(0, 0, (int)width, (int)height);
                bgIn.Graphics.DrawImage(image2, destRectangle, 0.0f, 0.0f, width, height, GraphicsUnit.Pixel, fadeAttributes);
                if (fadeAttributes != null)
                    fadeAttributes.Dispose();
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
                GC.KeepAlive(this);
                // The buffer is rendered into fadeBmpIn by the caller, which is why the bitmap
                // passed in is handed straight back.
                return fadeBmpIn;
            }
            Bitmap bitmapFrame = new Bitmap(image1);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            ColorMatrix colorMatrix = new ColorMatrix();
            colorMatrix.Matrix00 = 1f;
            colorMatrix.Matrix01 = 0.0f;
            colorMatrix.Matrix02 = 0.0f;
            colorMatrix.Matrix03 = 0.0f;
            colorMatrix.Matrix04 = 0.0f;
            colorMatrix.Matrix10 = 0.0f;
            colorMatrix.Matrix11 = 1f;
            colorMatrix.Matrix12 = 0.0f;
            colorMatrix.Matrix13 = 0.0f;
            colorMatrix.Matrix14 = 0.0f;
            colorMatrix.Matrix20 = 0.0f;
            colorMatrix.Matrix21 = 0.0f;
            colorMatrix.Matrix22 = 1f;
            colorMatrix.Matrix23 = 0.0f;
            colorMatrix.Matrix24 = 0.0f;
            colorMatrix.Matrix30 = 0.0f;
            colorMatrix.Matrix31 = 0.0f;
            colorMatrix.Matrix32 = 0.0f;
            colorMatrix.Matrix33 = fade;
            colorMatrix.Matrix34 = 0.0f;
            colorMatrix.Matrix40 = 0.0f;
            colorMatrix.Matrix41 = 0.0f;
            colorMatrix.Matrix42 = 0.0f;
            colorMatrix.Matrix43 = 0.0f;
            colorMatrix.Matrix44 = 1f;
            ImageAttributes imageAttributes = new ImageAttributes();
            imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            if (bFirstCall)
            {
                Rectangle rectImage2 = new Rectangle(0, 0, (int)width, (int)height);
                graphicsFrame.DrawImage(image2, rectImage2, 0.0f, 0.0f, width, height, GraphicsUnit.Pixel, imageAttributes);
            }
            Rectangle rectangle = new Rectangle(0, 0, (int)width, (int)height);
            // This draws bitmapFrame onto its own Graphics with the faded alpha, so the copy is
            // blended over itself.
            graphicsFrame.DrawImage(bitmapFrame, rectangle, 0.0f, 0.0f, width, height, GraphicsUnit.Pixel, imageAttributes);
            if (imageAttributes != null)
                imageAttributes.Dispose();
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            GC.KeepAlive(this);
            return bitmapFrame;
        }

        /// <summary>
        /// Fades the shown picture (or file 1 when nothing is shown) into file 1 at client size
        /// through FadeImage, then shows full file 1. It records file 1's name and, unlike the
        /// other effects, steps no mode field. It returns true whether or not the fade was
        /// cancelled.
        /// </summary>
        public unsafe bool ShowThisPicFadeImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            int width = clientRectangle.Width;
            int height = clientRectangle.Height;
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image imageFull1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName1));
            // The copies used for fading have the client size, not the reduced size used by the
            // slide and rotate effects.
            Image imageSmall1 = this.FixedSize(imageOrg2, width, height);
            imageOrg2.Dispose();
            Image imageOrg3 = Image.FromFile(new string(pJpgFileName2));
            this.FixedSize(imageOrg3, width, height).Dispose();
            imageOrg3.Dispose();
            Image image;
            if (this.pictureBox.Image != null)
                image = this.pictureBox.Image;
            else
                image = imageSmall1;
            Image imageSmallOld = this.FixedSize(image, width, height);
            Bitmap bitmapFrame = new Bitmap(clientRectangle.Width, clientRectangle.Height);
            bitmapFrame.SetResolution(imageSmall1.HorizontalResolution, imageSmall1.VerticalResolution);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            BufferedGraphicsContext bgContext = new BufferedGraphicsContext();
            BufferedGraphics bgOut = bgContext.Allocate(graphicsFrame, clientRectangle);
            bgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            bgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            bgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            bool bFirstCall = true;
            sbyte* pDest = this.m_pCurPicFile;
            if (pDest != null)
            {
                sbyte* jpgFileName = pJpgFileName1;
                sbyte cChar;
                do
                {
                    cChar = *jpgFileName;
                    *pDest = cChar;
                    ++jpgFileName;
                    ++pDest;
                }
                while (cChar != 0);
            }
            // fade steps by 0.025 from 0 and the loop ends after a value above 1, about 41 frames;
            // whether the last step lands just below or above 1 depends on float rounding.
            float fade = 0.0f;
            while (!this.m_bCancelAction)
            {
                // Because every frame blends file 1 again over the previous result, the old
                // picture fades faster than fade alone suggests. Example: after the frames with
                // fade 0.025 and 0.05 the old picture keeps only 0.975 x 0.95, about 92.6 %, of
                // its weight.
                Image imageFrame = this.FadeImage(bgOut, bitmapFrame, imageSmallOld, imageSmall1, fade, bFirstCall);
                bFirstCall = false;
                if (bgOut != null)
                {
                    bgOut.Render(graphicsFrame);
                    imageFrame = bitmapFrame;
                }
                this.pictureBox.Image = imageFrame;
                // Update repaints the picture box at once instead of waiting for the next paint
                // message.
                this.pictureBox.Update();
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
                fade += 0.025f;
                if ((double)fade > 1.0)
                    break;
            }
            this.pictureBox.Image = imageFull1;
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            if (bgContext != null)
                bgContext.Dispose();
            // The frame, the copies and the outgoing picture are no longer shown.
            graphicsFrame.Dispose();
            bitmapFrame.Dispose();
            imageSmall1.Dispose();
            imageSmallOld.Dispose();
            image.Dispose();
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Returns a copy of image2 whose first step rows are replaced by the same rows from a copy
        /// of image1; the copy of image1 is read through a read-only lock and the copy of image2 is
        /// written through a write-only lock, one row at a time through a managed buffer. Only the
        /// returned bitmap survives the call.
        /// </summary>
        public unsafe Bitmap PaintOverImage(
          Image image1,
          Image image2,
          int step)
        {
            Bitmap bitmapResult = new Bitmap(image1);
            Bitmap bitmapSource = new Bitmap(image2);
            int width1 = bitmapResult.Width;
            int height1 = bitmapResult.Height;
            int width2 = bitmapSource.Width;
            int height2 = bitmapSource.Height;
            Rectangle rectSource = new Rectangle(0, 0, width1, height1);
            BitmapData dataSource = bitmapResult.LockBits(rectSource, ImageLockMode.ReadOnly, bitmapResult.PixelFormat);
            Rectangle rectResult = new Rectangle(0, 0, width2, height2);
            BitmapData dataResult = bitmapSource.LockBits(rectResult, ImageLockMode.WriteOnly, bitmapSource.PixelFormat);
            IntPtr ptrSource = dataSource.Scan0;
            long addrSource = ptrSource.ToInt64();
            IntPtr ptrResult = dataResult.Scan0;
            long addrResult = ptrResult.ToInt64();
            int strideSource = dataSource.Stride;
            int strideResult = dataResult.Stride;
            // count is one row of the image1 copy in bytes, and rows are addressed as Scan0 plus
            // row times stride. In ShowThisPicPaintOverImage both images come from FixedSize with
            // the same size and 32-bit format, so both strides match: a 1920-wide row is 7680
            // bytes, and step 24 copies rows 0 to 23.
            int count = Math.Abs(dataSource.Stride);
            try
            {
                byte[] rowBuffer = new byte[count];
                // Both branches copy rows the same way; the mode only changes which images and
                // step ShowThisPicPaintOverImage passes in.
                switch ((int)this.m_dwPaintOverMode - 1)
                {
                    case 0:
                    case 1:
                        for (int index1 = 0; index1 < step && !this.m_bCancelAction; ++index1)
                        {
                            IntPtr ptrRowSource = new IntPtr(index1 * strideSource + addrSource);
                            Marshal.Copy(ptrRowSource, rowBuffer, 0, count);
                            IntPtr ptrRowResult = new IntPtr(index1 * strideResult + addrResult);
                            Marshal.Copy(rowBuffer, 0, ptrRowResult, count);
                            // Messages are pumped after every row, so m_bCancelAction can stop a
                            // frame part way through its rows.
                            Application.DoEvents();
                            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage(null, 0U, 0U);
                        }
                        break;
                    default:
                        for (int index2 = 0; index2 < step && !this.m_bCancelAction; ++index2)
                        {
                            IntPtr ptrRowSource = new IntPtr(index2 * strideSource + addrSource);
                            Marshal.Copy(ptrRowSource, rowBuffer, 0, count);
                            IntPtr ptrRowResult = new IntPtr(index2 * strideResult + addrResult);
                            Marshal.Copy(rowBuffer, 0, ptrRowResult, count);
                            Application.DoEvents();
                            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                            NativeMethods.PeekMessage(null, 0U, 0U);
                        }
                        break;
                }
            }
            finally
            {
                // The locks are released in finally, so both bitmaps are unlocked even if a row
                // copy throws.
                bitmapResult.UnlockBits(dataSource);
                bitmapSource.UnlockBits(dataResult);
                // Only the copy of image2 is handed back.
                bitmapResult.Dispose();
            }
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            GC.KeepAlive(this);
            return bitmapSource;
        }

        /// <summary>
        /// Paints file 1 over the shown picture (or over file 2 when nothing is shown) row band by
        /// row band, 12 rows per frame at form size, then shows full file 1 and steps
        /// m_dwPaintOverMode between 1 and 2. It records file 1's name and returns true whether or
        /// not the run was cancelled.
        /// </summary>
        public unsafe bool ShowThisPicPaintOverImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            int width = this.Width;
            int height = this.Height;
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image imageFull1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName1));
            Image imageSmall1 = this.FixedSize(imageOrg2, width, height);
            imageOrg2.Dispose();
            Image imageOrg3 = Image.FromFile(new string(pJpgFileName2));
            Image imageSmall2 = this.FixedSize(imageOrg3, width, height);
            imageOrg3.Dispose();
            Image image;
            if (this.pictureBox.Image != null)
                image = this.pictureBox.Image;
            else
                image = imageSmall2;
            Image imageSmallOld = this.FixedSize(image, width, height);
            sbyte* pDest = this.m_pCurPicFile;
            if (pDest != null)
            {
                sbyte* jpgFileName = pJpgFileName1;
                sbyte cChar;
                do
                {
                    cChar = *jpgFileName;
                    *pDest = cChar;
                    ++jpgFileName;
                    ++pDest;
                }
                while (cChar != 0);
            }
            // Mode 1 passes file 1 as the source, so it covers the old picture from the top.
            // Example: height 1080 gives steps 0, 12, ..., 1068, so the last frame has 1068 new
            // rows and the final full-size picture supplies the rest.
            switch ((int)this.m_dwPaintOverMode - 1)
            {
                case 0:
                    int step1 = 0;
                    if (0 < imageSmall1.Height)
                    {
                        do
                        {
                            if (this.m_bCancelAction)
                                break;
                            // Each step is clamped to the range 0 to height minus 1 before it is
                            // used as a row count.
                            int iClamp = step1;
                            if (iClamp < 0)
                                iClamp = 0;
                            step1 = iClamp;
                            if (step1 >= imageSmall1.Height - 1)
                                step1 = imageSmall1.Height - 1;
                            // Each frame is a new bitmap; ReplaceShownImage shows it and disposes
                            // the frame shown before it.
                            Image imageFrame = this.PaintOverImage(imageSmall1, imageSmallOld, step1);
                            this.ReplaceShownImage(imageFrame);
                            this.pictureBox.Update();
                            step1 += 12;
                        }
                        while (step1 < imageSmall1.Height);
                    }
                    break;
                case 1:
                    // Mode 2 passes the old picture as the source with a count that falls from
                    // height minus 1, so fewer old rows remain at the top each frame and the new
                    // picture appears from the bottom up. With height 1080 the counts are 1079,
                    // 1067, ..., 11.
                    int step2 = imageSmall1.Height - 1;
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
                            if (step2 >= imageSmall1.Height - 1)
                                step2 = imageSmall1.Height - 1;
                            Image imageFrame = this.PaintOverImage(imageSmallOld, imageSmall1, step2);
                            this.ReplaceShownImage(imageFrame);
                            this.pictureBox.Update();
                            step2 -= 12;
                        }
                        while (step2 >= 0);
                    }
                    break;
                // This case and the default bound their count by the image width instead of the
                // height, counting up and down respectively.
                case 2:
                    int step3 = 0;
                    if (0 < imageSmall1.Width)
                    {
                        do
                        {
                            if (this.m_bCancelAction)
                                break;
                            int iClamp = step3;
                            if (iClamp < 0)
                                iClamp = 0;
                            step3 = iClamp;
                            if (step3 >= imageSmall1.Width - 1)
                                step3 = imageSmall1.Width - 1;
                            Image imageFrame = this.PaintOverImage(imageSmall1, imageSmallOld, step3);
                            this.ReplaceShownImage(imageFrame);
                            this.pictureBox.Update();
                            step3 += 12;
                        }
                        while (step3 < imageSmall1.Width);
                    }
                    break;
                default:
                    int step = imageSmall1.Width - 1;
                    if (step >= 0)
                    {
                        while (!this.m_bCancelAction)
                        {
                            int iClamp = step;
                            if (iClamp < 0)
                                iClamp = 0;
                            step = iClamp;
                            if (step >= imageSmall1.Width - 1)
                                step = imageSmall1.Width - 1;
                            Image imageFrame = this.PaintOverImage(imageSmallOld, imageSmall1, step);
                            this.ReplaceShownImage(imageFrame);
                            this.pictureBox.Update();
                            step -= 12;
                            if (step < 0)
                                break;
                        }
                    }
                    break;
            }
            // The final full-size picture replaces the last frame, and ReplaceShownImage disposes
            // that frame.
            this.ReplaceShownImage(imageFull1);
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            // The copies are no longer needed; ReplaceShownImage took the outgoing picture and the
            // frames.
            imageSmall1.Dispose();
            imageSmall2.Dispose();
            imageSmallOld.Dispose();
            // Steps the paint variant for the next call, wrapping 3 to 1.
            uint dwNextMode = this.m_dwPaintOverMode + 1U;
            this.m_dwPaintOverMode = dwNextMode;
            if (dwNextMode > 2U)
                this.m_dwPaintOverMode = 1U;
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Returns a new bitmap in which each inner pixel of image1 is the average of itself and
        /// its four direct neighbours, channel by channel. image2 and blurSize are not read here.
        /// </summary>
        public unsafe Bitmap ShowBlur(Image image1, Image image2, int blurSize)
        {
            Bitmap bitmapSource = new Bitmap(image1);
            Bitmap bitmapBlur = new Bitmap(image1.Width, image1.Height);
            Graphics graphicsBlur = Graphics.FromImage(bitmapBlur);
            Rectangle rect = new Rectangle(0, 0, bitmapSource.Width, bitmapSource.Height);
            graphicsBlur.DrawImage(bitmapSource, rect);
            // The loops start at 1 and stop one short of each edge, so the outer ring of pixels
            // keeps the copy drawn onto the blur bitmap beforehand.
            for (int x = 1; x < bitmapSource.Width - 1 && !this.m_bCancelAction; ++x)
            {
                for (int y = 1; y < bitmapSource.Height - 1 && !this.m_bCancelAction; ++y)
                {
                    Color pixel1 = bitmapSource.GetPixel(x, y);
                    Color pixel2 = bitmapSource.GetPixel(x - 1, y);
                    Color pixel3 = bitmapSource.GetPixel(x + 1, y);
                    int yAbove = y - 1;
                    Color pixel4 = bitmapSource.GetPixel(x, yAbove);
                    Color pixel5 = bitmapSource.GetPixel(x, y + 1);
                    Color pixel6 = bitmapSource.GetPixel(x - 1, y);
                    Color pixel7 = bitmapSource.GetPixel(x + 1, y);
                    Color pixel8 = bitmapSource.GetPixel(x, yAbove);
                    Color pixel9 = bitmapSource.GetPixel(x, y + 1);
                    Color pixel10 = bitmapSource.GetPixel(x - 1, y);
                    Color pixel11 = bitmapSource.GetPixel(x + 1, y);
                    Color pixel12 = bitmapSource.GetPixel(x, yAbove);
                    Color pixel13 = bitmapSource.GetPixel(x, y + 1);
                    // Each channel sums the left, right, upper and lower neighbours, and the
                    // centre is added in the division by five. Example: red values 100 in the
                    // centre and 120, 80, 90 and 110 around it give 500 / 5 = 100.
                    int sumB = (int)pixel5.B + (int)pixel4.B + (int)pixel3.B + (int)pixel2.B;
                    int sumG = (int)pixel9.G + (int)pixel8.G + (int)pixel7.G + (int)pixel6.G;
                    int sumR = (int)pixel13.R + (int)pixel12.R + (int)pixel11.R + (int)pixel10.R;
                    Color color = Color.FromArgb(((int)pixel1.R + sumR) / 5, ((int)pixel1.G + sumG) / 5, ((int)pixel1.B + sumB) / 5);
                    bitmapBlur.SetPixel(x, y, color);
                    // Messages are pumped after every pixel, so a cancel can stop the blur
                    // mid-image, leaving the rest of the copy unblurred.
                    Application.DoEvents();
                    NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage(null, 0U, 0U);
                }
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
            }
            Rectangle rectangle = new Rectangle(0, 0, bitmapSource.Width, bitmapSource.Height);
            graphicsBlur.DrawImage(bitmapBlur, rectangle);
            // Only the blurred bitmap is handed back.
            graphicsBlur.Dispose();
            bitmapSource.Dispose();
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            GC.KeepAlive(this);
            return bitmapBlur;
        }

        /// <summary>
        /// Shows a blurred copy of file 1 at form size, then the full-size file 1, records file 1's
        /// name and resets m_dwPaintBlurMode. It returns true in every case.
        /// </summary>
        public unsafe bool ShowThisPicBlurImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            int width = this.Width;
            int height1 = this.Height;
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image imageFull1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            imageOrg1.Dispose();
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName1));
            Image imageSmall1 = this.FixedSize(imageOrg2, width, height1);
            imageOrg2.Dispose();
            Image imageOrg3 = Image.FromFile(new string(pJpgFileName2));
            Image imageSmall2 = this.FixedSize(imageOrg3, width, height1);
            imageOrg3.Dispose();
            Image image;
            if (this.pictureBox.Image != null)
                image = this.pictureBox.Image;
            else
                image = imageSmall2;
            Image imageSmallOld = this.FixedSize(image, width, height1);
            sbyte* pDest = this.m_pCurPicFile;
            if (pDest != null)
            {
                sbyte* jpgFileName = pJpgFileName1;
                sbyte cChar;
                do
                {
                    cChar = *jpgFileName;
                    *pDest = cChar;
                    ++jpgFileName;
                    ++pDest;
                }
                while (cChar != 0);
            }
            // ShowBlur's result is shown through ReplaceShownImage, which disposes the picture
            // shown before it.
            this.ReplaceShownImage(this.ShowBlur(imageSmall1, imageSmallOld, 10));
            this.pictureBox.Update();
            this.Invalidate();
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            this.ReplaceShownImage(imageFull1);
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            // The copies are no longer needed; ReplaceShownImage took the outgoing picture and the
            // frames.
            imageSmall1.Dispose();
            imageSmall2.Dispose();
            imageSmallOld.Dispose();
            uint dwNextMode = this.m_dwPaintBlurMode + 1U;
            this.m_dwPaintBlurMode = dwNextMode;
            if (dwNextMode > 1U)
                this.m_dwPaintBlurMode = 1U;
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Gives lblInfo a background made of pImage drawn at half alpha over a blank bitmap of the
        /// label's display size. It returns false and changes nothing when pImage is null.
        /// </summary>
        public unsafe bool ShowFadeInfoImage(Image pImage)
        {
            if (pImage != null)
            {
                Rectangle displayRectangle = this.lblInfo.DisplayRectangle;
                Rectangle clientRectangle = this.ClientRectangle;
                Bitmap imageOrg = new Bitmap(pImage, displayRectangle.Width, displayRectangle.Height);
                Bitmap bitmapFrame = new Bitmap(displayRectangle.Width, displayRectangle.Height);
                Bitmap bitmapBlank = new Bitmap(displayRectangle.Width, displayRectangle.Height);
                bitmapFrame.SetResolution(pImage.HorizontalResolution, pImage.VerticalResolution);
                Graphics graphicsOrg = Graphics.FromImage(imageOrg);
                SolidBrush brushWhite = new SolidBrush(Color.FromArgb(255, 255, 255));
                graphicsOrg.FillRectangle(brushWhite, displayRectangle);
                // The blank bitmap is assigned and the queue pumped first, so the label shows an
                // empty background while the faded one is prepared.
                this.lblInfo.BackgroundImage = bitmapBlank;
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
                Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
                BufferedGraphicsContext bgContext = new BufferedGraphicsContext();
                BufferedGraphics bgOut = bgContext.Allocate(graphicsFrame, clientRectangle);
                bgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
                bgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                bgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
                // The blank bitmap is the background and pImage is drawn over it at half alpha
                // into the buffer. The buffer is then rendered into bitmapFrame, which FadeImage
                // hands back.
                Bitmap bitmap = this.FadeImage(bgOut, bitmapFrame, bitmapBlank, pImage, 0.5f, true);
                bgOut.Render(graphicsFrame);
                // The label keeps the bitmap FadeImage returned, which is bitmapFrame with the
                // buffer rendered into it.
                this.lblInfo.BackgroundImage = bitmap;
                Application.DoEvents();
                NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                NativeMethods.PeekMessage(null, 0U, 0U);
                if (bgContext != null)
                    bgContext.Dispose();
                if (brushWhite != null)
                    brushWhite.Dispose();
                GC.KeepAlive(this);
                return true;
            }
            GC.KeepAlive(this);
            return false;
        }

        /// <summary>
        /// Returns a copy of image2 whose first rows, as many as angle rounds up to, are replaced
        /// by the same rows of a copy of image1, using the same row-copy scheme as PaintOverImage.
        /// Example: angle 24 copies rows 0 to 23.
        /// </summary>
        public unsafe Bitmap TestImage(Image image1, Image image2, float X, float Y, float angle)
        {
            Bitmap bitmapSource = new Bitmap(image1);
            Bitmap bitmapResult = new Bitmap(image2);
            Rectangle rectSource = new Rectangle(0, 0, bitmapSource.Width, bitmapSource.Height);
            BitmapData dataSource = bitmapSource.LockBits(rectSource, ImageLockMode.ReadOnly, bitmapSource.PixelFormat);
            Rectangle rectResult = new Rectangle(0, 0, bitmapResult.Width, bitmapResult.Height);
            BitmapData dataResult = bitmapResult.LockBits(rectResult, ImageLockMode.WriteOnly, bitmapResult.PixelFormat);
            IntPtr ptrSource = dataSource.Scan0;
            long addrSource = ptrSource.ToInt64();
            IntPtr ptrResult = dataResult.Scan0;
            long addrResult = ptrResult.ToInt64();
            int strideSource = dataSource.Stride;
            int strideResult = dataResult.Stride;
            int count = Math.Abs(dataSource.Stride);
            try
            {
                byte[] rowBuffer = new byte[count];
                for (int index = 0; (float)index < angle && !this.m_bCancelAction; ++index)
                {
                    IntPtr ptrRowSource = new IntPtr(index * strideSource + addrSource);
                    Marshal.Copy(ptrRowSource, rowBuffer, 0, count);
                    IntPtr ptrRowResult = new IntPtr(index * strideResult + addrResult);
                    Marshal.Copy(rowBuffer, 0, ptrRowResult, count);
                }
            }
            finally
            {
                bitmapSource.UnlockBits(dataSource);
                bitmapResult.UnlockBits(dataResult);
            }
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            GC.KeepAlive(this);
            return bitmapResult;
        }

        /// <summary>
        /// Draws image at its origin into a new bitmap of its size, rotated by angle degrees around
        /// (X, Y) through a buffer, and returns that bitmap.
        /// </summary>
        public unsafe Bitmap TestOneImage(
          Image image,
          float X,
          float Y,
          float angle)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            Bitmap bitmapFrame = new Bitmap(image.Width, image.Height);
            bitmapFrame.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics graphicsFrame = Graphics.FromImage(bitmapFrame);
            BufferedGraphics bgOut = new BufferedGraphicsContext().Allocate(graphicsFrame, clientRectangle);
            bgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            bgOut.Graphics.InterpolationMode = InterpolationMode.Low;
            bgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            bgOut.Graphics.TranslateTransform(X, Y);
            bgOut.Graphics.RotateTransform(angle);
            bgOut.Graphics.TranslateTransform(-X, -Y);
            bgOut.Graphics.DrawImage(image, 0, 0);
            bgOut.Render(graphicsFrame);
            bgOut.Graphics.ResetTransform();
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            GC.KeepAlive(this);
            return bitmapFrame;
        }

        /// <summary>
        /// Reveals file 1 over the shown picture (or over itself when nothing is shown) 12 rows per
        /// frame through TestImage until the full image height is reached, then shows full file 1
        /// and waits one second. It returns true in every case.
        /// </summary>
        public unsafe bool ShowThisPicTestOneImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
        {
            Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
            Image imageFull1 = this.FixedSize(imageOrg1, this.Width, this.Height);
            Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
            this.FixedSize(imageOrg2, this.Width, this.Height);
            Image image;
            if (this.pictureBox.Image != null)
                image = this.pictureBox.Image;
            else
                image = imageFull1;
            int angle = 0;
            if (0 < imageFull1.Height)
            {
                // The count starts at 0 and grows by 12, so with height 1080 the frames copy 0,
                // 12, ..., 1068 rows.
                while (!this.m_bCancelAction)
                {
                    this.pictureBox.Image = this.TestImage(imageFull1, image, (float)(imageFull1.Width / 2), (float)(imageFull1.Height / 2), (float)angle);
                    this.pictureBox.Update();
                    angle += 12;
                    if (angle >= imageFull1.Height)
                        break;
                }
            }
            this.pictureBox.Image = imageFull1;
            Application.DoEvents();
            NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
            NativeMethods.PeekMessage(null, 0U, 0U);
            NativeMethods.Sleep(1000U);
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Runs InitializeComponent and returns false instead of letting any exception escape.
        /// HandleProcessCorruptedStateExceptions lets this catch, on .NET Framework, also receive
        /// corrupted-state exceptions such as access violations.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool LSInitializeComponent()
        {
            bool result = true;
            try
            {
                this.InitializeComponent();
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Shows aImage in the picture box and disposes the frame or picture shown before it, which
        /// the effects that show a new bitmap every frame no longer need.
        /// </summary>
        private void ReplaceShownImage(Image aImage)
        {
            // The old image is read before the new one is assigned, so it can be disposed once the
            // picture box no longer uses it.
            Image aShown = this.pictureBox.Image;
            this.pictureBox.Image = aImage;
            // The identity check keeps the call from disposing an image that is being shown again,
            // as when the same bitmap is passed twice in a row.
            if (aShown != null && aShown != aImage)
                aShown.Dispose();
        }

        /// <summary>
        /// Dynamic resizing from 16:9, 4:3 photos, portraits to fit pc display
        /// </summary>
        private Image FixedSize(Image imgPhoto, int Width, int Height)
        {
            // Scales the photo by the smaller of the two size ratios so it fits entirely and
            // centres it, leaving black bars on the other axis. Example: 4000 x 3000 into 1920 x
            // 1080 gives ratios 0.48 and 0.36, so scale 0.36, a 1440 x 1080 image and destX (1920
            // - 1440) / 2 = 240. The caller keeps ownership of imgPhoto and owns the returned
            // bitmap.
            Graphics grPhoto;
            Bitmap bmPhoto;
            float scale;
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
            float targetWidth = Width;
            float srcWidth = sourceWidth;
            float ratioWidth = (float)((double)targetWidth / (double)srcWidth);
            float targetHeight = Height;
            float srcHeight = sourceHeight;
            float ratioHeight = (float)((double)targetHeight / (double)srcHeight);
            if ((double)ratioHeight < (double)ratioWidth)
            {
                scale = ratioHeight;
                // Convert.ToInt16 rounds the offset to the nearest whole number and throws
                // OverflowException if it leaves the Int16 range.
                destX = Convert.ToInt16((float)(((double)targetWidth - (double)srcWidth * (double)ratioHeight) * 0.5));
            }
            else
            {
                scale = ratioWidth;
                destY = Convert.ToInt16((float)(((double)targetHeight - (double)srcHeight * (double)ratioWidth) * 0.5));
            }
            // Truncating casts: a 3000 x 4000 portrait into 1920 x 1080 gives scale 0.27, a width
            // of 810 and destX 555.
            intWidth = (int)((double)srcWidth * (double)scale);
            intHeight = (int)((double)srcHeight * (double)scale);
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

            // The black fill is what shows in the bars beside or above and below the scaled photo.
            grPhoto.Clear(Color.Black);
            grPhoto.InterpolationMode = InterpolationMode.HighQualityBicubic;

            Rectangle srcRect = new Rectangle(0, 0, sourceWidth, sourceHeight);
            Rectangle destRect = new Rectangle(destX, destY, intWidth, intHeight);
            grPhoto.DrawImage(imgPhoto, destRect, srcRect, GraphicsUnit.Pixel);
            grPhoto.Dispose();
            return bmPhoto;
        }

        /// <summary>
        /// Pumps messages while m_bOnEffect is true and returns its value when the loop ends: false
        /// once it has been cleared, true when m_bCancelAction ended the wait first.
        /// </summary>
        private unsafe bool DoWait4EffectEnd()
        {
            if (this.m_bOnEffect)
            {
                while (!this.m_bCancelAction)
                {
                    Application.DoEvents();
                    NativeMethods.PeekMessage((HWND__*)this.Handle.ToPointer(), 0U, 0U);
                    NativeMethods.PeekMessage(null, 0U, 0U);
                    if (!this.m_bOnEffect)
                        break;
                }
            }
            GC.KeepAlive(this);
            return this.m_bOnEffect;
        }

        /// <summary>
        /// With a list of two or fewer entries the answer is always false; otherwise, and also for
        /// a null list, it is whether the two values are equal. Example: 5 and 5 with a count of 2
        /// give false, with a count of 10 give true.
        /// </summary>
        private unsafe bool DoCheckRandomNumber(
          TLSStringList* pLSStrList,
          uint dwValue1,
          uint dwValue2)
        {
            bool result;
            if (pLSStrList != null && NativeMethods.LSGetCount((TLSList*)pLSStrList) <= 2U)
                result = false;
            else
                result = dwValue1 == dwValue2;
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Receives both mouse moves and clicks from the form and the picture box and forwards them
        /// unchanged to OnMouseEvent.
        /// </summary>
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

        /// <summary>
        /// Ticks arriving while the form is hidden are dropped.
        /// </summary>
        private void timerScrSaver_Tick(object sender, EventArgs e)
        {
            if (!this.Visible)
                return;
            this.OnScrSaverTimer();
        }

        /// <summary>
        /// When disposing, ReleaseResources runs first, and base.Dispose(true) is in finally so the
        /// form's own cleanup still runs if that call throws. Finalizer calls go straight to
        /// base.Dispose(false).
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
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
