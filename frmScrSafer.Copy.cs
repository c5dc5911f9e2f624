using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace fenroVan;

public partial class frmScrSafer : Form {
	private PictureBox pictureBox;
	private Label lblNotRegistrated;
	private System.Windows.Forms.Timer timerScrSaver;
	private Label lblReadingPictures;
	private Label lblInfo;
	private IContainer components;
	private ValueType m_MouseXY;
	private int m_ScreenNumber;
	private int m_iLastPicIdx;
	private int m_opacity;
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
	private uint m_dwThisPicNumber;
	private uint m_dwLastPicNumber;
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
	private uint m_dwPaintOverMode;
	private uint m_dwPaintBlurMode;
	private uint m_dwZoomMode;
	private uint m_dwMovingQuality;
	private float m_RedLineWidth;

	/// <summary>
	/// Resources are released before the base Dispose, and the finally makes sure the base call
	/// still runs if the release throws.
	/// </summary>
	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose(bool disposing) {
		if (disposing) {
			try {
				ReleaseResources();
			}
			finally {
				base.Dispose(true);
			}
		}
		else {
			base.Dispose(false);
		}
	}

	private void InitializeComponent() {
		components = new Container();
		timerScrSaver = new System.Windows.Forms.Timer(components);
		pictureBox = new PictureBox();
		lblNotRegistrated = new Label();
		lblReadingPictures = new Label();
		lblInfo = new Label();
		((ISupportInitialize)pictureBox).BeginInit();
		SuspendLayout();
		timerScrSaver.Interval = 10;
		timerScrSaver.Tick += new EventHandler(timerScrSaver_Tick);
		pictureBox.BackColor = Color.Transparent;
		pictureBox.Dock = DockStyle.Fill;
		pictureBox.Location = new Point(0, 0);
		pictureBox.Name = "pictureBox";
		pictureBox.Size = new Size(308, 134);
		pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
		pictureBox.TabIndex = 0;
		pictureBox.TabStop = false;
		pictureBox.MouseMove += new MouseEventHandler(frmScrSafer_MouseDown);
		pictureBox.MouseDown += new MouseEventHandler(frmScrSafer_MouseDown);
		lblNotRegistrated.Anchor = AnchorStyles.None;
		lblNotRegistrated.AutoSize = true;
		lblNotRegistrated.BackColor = Color.Transparent;
		lblNotRegistrated.FlatStyle = FlatStyle.Flat;
		lblNotRegistrated.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		lblNotRegistrated.ForeColor = Color.Red;
		lblNotRegistrated.Location = new Point(0, 90);
		lblNotRegistrated.Name = "lblNotRegistrated";
		lblNotRegistrated.Size = new Size(188, 31);
		lblNotRegistrated.TabIndex = 1;
		lblNotRegistrated.Text = "not registrated";
		lblReadingPictures.Anchor = AnchorStyles.None;
		lblReadingPictures.AutoSize = true;
		lblReadingPictures.BackColor = Color.Transparent;
		lblReadingPictures.FlatStyle = FlatStyle.Flat;
		lblReadingPictures.Font = new Font("Microsoft Sans Serif", 13.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
		lblReadingPictures.ForeColor = SystemColors.Highlight;
		lblReadingPictures.Location = new Point(0, 60);
		lblReadingPictures.Name = "lblReadingPictures";
		lblReadingPictures.Size = new Size(270, 24);
		lblReadingPictures.TabIndex = 2;
		lblReadingPictures.Text = "Reading pictures, please wait...";
		lblInfo.AutoSize = true;
		lblInfo.BackColor = Color.Transparent;
		lblInfo.FlatStyle = FlatStyle.Flat;
		lblInfo.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
		lblInfo.ForeColor = Color.LightSalmon;
		lblInfo.Location = new Point(0, 0);
		lblInfo.Name = "lblInfo";
		lblInfo.Size = new Size(51, 25);
		lblInfo.TabIndex = 3;
		lblInfo.Text = "Info";
		AutoScaleMode = AutoScaleMode.None;
		((Form)this).BackColor = Color.Black;
		BackgroundImageLayout = ImageLayout.Center;
		ClientSize = new Size(308, 134);
		Controls.Add(lblInfo);
		Controls.Add(lblReadingPictures);
		Controls.Add(lblNotRegistrated);
		Controls.Add(pictureBox);
		DoubleBuffered = true;
		FormBorderStyle = FormBorderStyle.None;
		Name = "frmScrSafer";
		Load += new EventHandler(frmScrSafer_Load);
		Shown += new EventHandler(frmScrSafer_Shown);
		MouseDown += new MouseEventHandler(frmScrSafer_MouseDown);
		MouseMove += new MouseEventHandler(frmScrSafer_MouseDown);
		KeyDown += new KeyEventHandler(frmScrSafer_KeyDown);
		((ISupportInitialize)pictureBox).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}

	protected override CreateParams CreateParams
	{
		get {
			return base.CreateParams;
		}
	}

	/// <summary>
	/// Scales the form's size and position by the DPI factor, since the GDI calls work in device
	/// pixels while the form reports logical ones. A scale below 1 for the window falls back to the
	/// system-wide value.
	/// </summary>
	public unsafe void SetWindows10Style(HWND__* hwnd)
	{
		int width = Size.Width;
		var size = Size;
		int height = size.Height;
		var location = Location;
		int x = location.X;
		location = Location;
		int y = location.Y;
		var dScalingFactor = NativeMethods.GetDpiScale(hwnd);
		if (dScalingFactor < 1.0) {
			dScalingFactor = NativeMethods.GetDpiScale(null);
		}
		width = (int)((double)width * dScalingFactor);
		height = (int)((double)height * dScalingFactor);
		x = (int)((double)x * dScalingFactor);
		y = (int)((double)y * dScalingFactor);
		var hdcWindow = NativeMethods.GetDC(hwnd);
		if (hdcWindow != null) {
			var hdcMem = NativeMethods.CreateCompatibleDC(hdcWindow);
			var hbmWindow = NativeMethods.CreateCompatibleBitmap(hdcWindow, width, height);
			if (hdcMem != null && hbmWindow != null) {
				if (!m_bWin10StyleActive) {
					m_bWin10StyleActive = true;
				}
				((Form)this).Text = "";
				if (ControlBox) {
					ControlBox = false;
				}
				MaximizeBox = false;
				MinimizeBox = false;
				var hdcLabel = NativeMethods.GetDC((HWND__*)lblInfo.Handle.ToPointer());
				NativeMethods.DeleteDC(hdcMem);
				var hbmLabel = NativeMethods.CreateCompatibleBitmap(hdcWindow, lblInfo.Size.Width, lblInfo.Size.Height);
				NativeMethods.SelectObject(hdcLabel, (void*)hbmLabel);
				var labelLocation = lblInfo.Location;
				var labelSize = lblInfo.Size;
				NativeMethods.BitBlt(hdcLabel, 0, 0, labelSize.Width, labelSize.Height, hdcWindow, labelLocation.X + x, labelLocation.Y + y, 13369376u);
				var dwPixel = NativeMethods.GetPixel(hdcLabel, 10, 10);
				var aRGBREV = NativeMethods.GetContrastColor(dwPixel, 186);
				var colorContrast = ColorTranslator.FromWin32((int)aRGBREV);
				if (hbmLabel != null) {
					NativeMethods.DeleteObject((void*)hbmLabel);
				}
				if (hdcLabel != null) {
					NativeMethods.ReleaseDC((HWND__*)lblInfo.Handle.ToPointer(), hdcLabel);
				}
				lblInfo.ForeColor = colorContrast;
				NativeMethods.DeleteObject((void*)hbmWindow);
				NativeMethods.ReleaseDC(hwnd, hdcWindow);
			}
		}
	}

	/// <summary>
	/// Copies the picture box into a memory bitmap, samples the pixel at (10,10) and picks a
	/// contrasting colour for the info text using a threshold of 186.
	/// </summary>
	public unsafe void SetInfoTextContrastColor()
	{
		var hdcPicture = NativeMethods.GetDC((HWND__*)pictureBox.Handle.ToPointer());
		if (hdcPicture != null) {
			var hdcMem = NativeMethods.CreateCompatibleDC(hdcPicture);
			if (hdcMem != null) {
				var hbmCopy = NativeMethods.CreateCompatibleBitmap(hdcPicture, pictureBox.Size.Width, pictureBox.Size.Height);
				NativeMethods.SelectObject(hdcMem, (void*)hbmCopy);
				NativeMethods.BitBlt(hdcMem, 0, 0, pictureBox.Size.Width, pictureBox.Size.Height, hdcPicture, 0, 0, 13369376u);
				var dwPixel = NativeMethods.GetPixel(hdcMem, 10, 10);
				var aRGBREV = NativeMethods.GetContrastColor(dwPixel, 186);
				var colorContrast = ColorTranslator.FromWin32((int)aRGBREV);
				NativeMethods.DeleteDC(hdcMem);
				NativeMethods.DeleteObject((void*)hbmCopy);
				lblInfo.ForeColor = colorContrast;
				NativeMethods.ReleaseDC((HWND__*)pictureBox.Handle.ToPointer(), hdcPicture);
			}
		}
	}

	/// <summary>
	/// Keeps drawing random show modes until one of the native mode checks accepts it. Values of 0
	/// or less become 1, and values above 16 become 8.
	/// </summary>
	public unsafe uint GetShowModusActive()
	{
		int iModus;
		bool bModusOn;
		do {
			iModus = NativeMethods.FLS_GetRandom(9, true);
			if (iModus <= 0) {
				iModus = 1;
			}
			else if (iModus > 16) {
				iModus = 8;
			}

			switch (iModus) {
			case 1:
				bModusOn = NativeMethods.FLS_ShowModus_Scratch(m_pfenroVan, false, true);
				break;
			case 2:
				bModusOn = NativeMethods.FLS_ShowModus_SqueezeWater(m_pfenroVan, false, true);
				break;
			case 3:
				bModusOn = NativeMethods.FLS_ShowModus_RemoveSide(m_pfenroVan, false, true);
				break;
			case 4:
				bModusOn = NativeMethods.FLS_ShowModus_SplitScreen(m_pfenroVan, false, true);
				break;
			case 5:
				bModusOn = NativeMethods.FLS_ShowModus_Roll(m_pfenroVan, false, true);
				break;
			case 6:
				bModusOn = NativeMethods.FLS_ShowModus_SqueezeVert(m_pfenroVan, false, true);
				break;
			case 7:
				bModusOn = NativeMethods.FLS_ShowModus_Flag(m_pfenroVan, false, true);
				break;
			case 8:
				bModusOn = NativeMethods.FLS_ShowModus_OpenEyeClose(m_pfenroVan, false, true);
				break;
			default:
				bModusOn = false;
				break;
			}
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
		} while (!bModusOn);
		return (uint)iModus;
	}

	/// <summary>
	/// Blocks while an effect runs, pumping messages, until the effect ends or a cancel comes.
	/// Returns true only when cancelled with the effect still running.
	/// </summary>
	private unsafe bool DoWait4EffectEnd()
	{
		if (m_bOnEffect) {
			while (!m_bCancelAction) {
				Application.DoEvents();
				NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
				NativeMethods.ProcessMessages(null, 0u, 0u);
				if (!m_bOnEffect) {
					break;
				}
			}
		}
		return m_bOnEffect;
	}

	[HandleProcessCorruptedStateExceptions]
	public bool LSInitializeComponent()
	{
		var result = true;
		try {
			InitializeComponent();
		}
		catch {
			result = false;
		}
		return result;
	}

	/// <summary>
	/// With a list of two or fewer entries, a repeated number is not treated as a match, since
	/// there is no other choice to pick.
	/// </summary>
	private unsafe bool DoCheckRandomNumber(TLSStringList* pLSStrList, uint dwValue1, uint dwValue2)
	{
		bool result;
		if (pLSStrList != null && NativeMethods.GetListCount((TLSList*)pLSStrList) <= 2u) {
			result = false;
		}
		else {
			result = dwValue1 == dwValue2;
		}
		return result;
	}

	private void frmScrSafer_MouseDown(object sender, MouseEventArgs e)
	{
		OnMouseEvent(sender, e);
	}

	private void frmScrSafer_KeyDown(object sender, KeyEventArgs e)
	{
		ScreenSaverForm_KeyDown(sender, e);
	}

	private void frmScrSafer_Load(object sender, EventArgs e)
	{
		ScreenSaverForm_Load(sender, e);
	}

	/// <summary>
	/// Ticks from a hidden form are ignored, so no effect work starts before the form is shown or
	/// after it is hidden.
	/// </summary>
	private void timerScrSaver_Tick(object sender, EventArgs e)
	{
		if (Visible) {
			OnScrSaverTimer();
		}
	}

	/// <summary>
	/// Slides image2 over image1 for one frame. pos is the leading edge in client pixels,
	/// dwDirection 1-4 and 5-8 move horizontally, 9-12 and 13-16 vertically, and odd directions
	/// also push image1 out and, on the bitmap path, draw a red edge line. With bgIn set, it draws
	/// into that buffer and returns null; otherwise it returns a new bitmap the caller must
	/// dispose.
	/// </summary>
	public unsafe Bitmap MoveImageOver(BufferedGraphics bgIn, Image image1, Image image2, float pos, uint dwDirection, bool bRevert, bool bFirstCall)
	{
		var bounds = ClientRectangle;
		float width = bounds.Width;
		float height = bounds.Height;
		if (bgIn != null) {
			// Odd directions draw both pictures side by side, so the full-screen image1 background
			// is skipped for them.
			var bBothSlide = false;
			switch (dwDirection) {
				case 1u:
				case 3u:
				case 5u:
				case 7u:
				case 9u:
				case 11u:
				case 13u:
				case 15u:
					bBothSlide = true;
					break;
			}
			switch (dwDirection) {
				case 1u:
				case 2u:
				case 3u:
				case 4u:
				case 5u:
				case 6u:
				case 7u:
				case 8u:
					// Snap to the end when fewer than 12 pixels are left, because callers step pos
					// by 12 and would otherwise stop one short frame before the edge. Example:
					// width 1920, pos 1910 gives a gap of 10, so pos becomes 1920.
					if (bRevert) {
						if (pos <= 12f) {
							pos = 0f;
						}
					}
					else if ((double)width - (double)pos < 12.0) {
						pos = width;
					}

					break;
				default:
					if (bRevert) {
						if (pos <= 12f) {
							pos = 0f;
						}
					}
					else if ((double)height - (double)pos < 12.0) {
						pos = height;
					}

					break;
			}
			RectangleF backgroundRectangle = bounds;
			if (!bBothSlide) {
				bgIn.Graphics.DrawImage(image1, backgroundRectangle);
			}
			switch (dwDirection) {
				case 1u:
				case 2u:
				case 3u:
				case 4u:
					if (bBothSlide) {
						bgIn.Graphics.DrawImage(image1, (float)((double)pos - (double)width), 0f, width, height);
						bgIn.Graphics.DrawImage(image2, pos, 0f, width, height);
					}
					else {
						bgIn.Graphics.DrawImage(image2, pos, 0f, width, height);
					}

					break;
				case 5u:
				case 6u:
				case 7u:
				case 8u:
					if (bBothSlide) {
						bgIn.Graphics.DrawImage(image1, pos, 0f, width, height);
						bgIn.Graphics.DrawImage(image2, (float)((double)pos - (double)width), 0f, width, height);
					}
					else {
						bgIn.Graphics.DrawImage(image2, (float)((double)pos - (double)width), 0f, width, height);
					}

					break;
				case 9u:
				case 10u:
				case 11u:
				case 12u:
					if (bBothSlide) {
						bgIn.Graphics.DrawImage(image1, 0f, (float)((double)pos - (double)height), width, height);
						bgIn.Graphics.DrawImage(image2, 0f, pos, width, height);
					}
					else {
						bgIn.Graphics.DrawImage(image2, 0f, pos, width, height);
					}

					break;
				default:
					if (bBothSlide) {
						bgIn.Graphics.DrawImage(image2, 0f, (float)((double)pos - (double)height), width, height);
						bgIn.Graphics.DrawImage(image1, 0f, pos, width, height);
					}
					else {
						bgIn.Graphics.DrawImage(image2, 0f, (float)((double)pos - (double)height), width, height);
					}

					break;
			}
			// Pumps messages after every frame so key and mouse input, which set m_bCancelAction,
			// still gets handled during long effect loops.
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
			return null;
		}
		var bitmapFrame = new Bitmap(image1.Width, image1.Height);
		bitmapFrame.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
		var graphicsFrame = Graphics.FromImage(bitmapFrame);
		if (graphicsFrame != null) {
			var bBothSlide = false;
			switch (dwDirection) {
				case 1u:
				case 3u:
				case 5u:
				case 7u:
				case 9u:
				case 11u:
				case 13u:
				case 15u:
					bBothSlide = true;
					break;
			}
			switch (dwDirection) {
				case 1u:
				case 2u:
				case 3u:
				case 4u:
				case 5u:
				case 6u:
				case 7u:
				case 8u:
					if (bRevert) {
						if (pos <= 12f) {
							pos = 0f;
						}
					}
					else if ((double)width - (double)pos < 12.0) {
						pos = width;
					}

					break;
				default:
					if (bRevert) {
						if (pos <= 12f) {
							pos = 0f;
						}
					}
					else if ((double)height - (double)pos < 12.0) {
						pos = height;
					}

					break;
			}
			RectangleF backgroundRectangle = bounds;
			if (!bBothSlide) {
				graphicsFrame.DrawImage(image1, backgroundRectangle);
			}
			var penSeam = new Pen(Color.Red, m_RedLineWidth);
			switch (dwDirection) {
				case 1u:
				case 2u:
				case 3u:
				case 4u:
					if (bBothSlide) {
						graphicsFrame.DrawImage(image1, (float)((double)pos - (double)width), 0f, width, height);
						graphicsFrame.DrawImage(image2, pos, 0f, width, height);
						// Direction 3 puts the red line ahead of the edge by one line width; the
						// other odd directions put it behind the edge.
						if (dwDirection == 3) {
							var linePosAfter = (float)((double)m_RedLineWidth + (double)pos);
							graphicsFrame.DrawLine(penSeam, linePosAfter, 0f, linePosAfter, height);
						}
						else {
							var linePosBefore = (float)((double)pos - (double)m_RedLineWidth);
							graphicsFrame.DrawLine(penSeam, linePosBefore, 0f, linePosBefore, height);
						}
					}
					else {
						graphicsFrame.DrawImage(image2, pos, 0f, width, height);
					}

					break;
				case 5u:
				case 6u:
				case 7u:
				case 8u:
					if (bBothSlide) {
						graphicsFrame.DrawImage(image1, pos, 0f, width, height);
						graphicsFrame.DrawImage(image2, (float)((double)pos - (double)width), 0f, width, height);
						if (dwDirection == 7) {
							var linePosAfter = (float)((double)m_RedLineWidth + (double)pos);
							graphicsFrame.DrawLine(penSeam, linePosAfter, 0f, linePosAfter, height);
						}
						else {
							var linePosBefore = (float)((double)pos - (double)m_RedLineWidth);
							graphicsFrame.DrawLine(penSeam, linePosBefore, 0f, linePosBefore, height);
						}
					}
					else {
						graphicsFrame.DrawImage(image2, (float)((double)pos - (double)width), 0f, width, height);
					}

					break;
				case 9u:
				case 10u:
				case 11u:
				case 12u:
					if (bBothSlide) {
						graphicsFrame.DrawImage(image1, 0f, (float)((double)pos - (double)height), width, height);
						graphicsFrame.DrawImage(image2, 0f, pos, width, height);
						if (dwDirection == 11) {
							var linePosAfter = (float)((double)m_RedLineWidth + (double)pos);
							graphicsFrame.DrawLine(penSeam, 0f, linePosAfter, width, linePosAfter);
						}
						else {
							var linePosBefore = (float)((double)pos - (double)m_RedLineWidth);
							graphicsFrame.DrawLine(penSeam, 0f, linePosBefore, width, linePosBefore);
						}
					}
					else {
						graphicsFrame.DrawImage(image2, 0f, pos, width, height);
					}

					break;
				default:
					if (bBothSlide) {
						graphicsFrame.DrawImage(image2, 0f, (float)((double)pos - (double)height), width, height);
						graphicsFrame.DrawImage(image1, 0f, pos, width, height);
						if (dwDirection == 15) {
							var lineWidth = m_RedLineWidth;
							// For direction 15 the line width is added twice, so this line sits
							// two widths past pos, not one as in directions 3, 7 and 11.
							var linePos = (float)((double)lineWidth + (double)pos + (double)lineWidth);
							graphicsFrame.DrawLine(penSeam, 0f, linePos, width, linePos);
						}
						else {
							var linePosBefore = (float)((double)pos - (double)m_RedLineWidth);
							graphicsFrame.DrawLine(penSeam, 0f, linePosBefore, width, linePosBefore);
						}
					}
					else {
						graphicsFrame.DrawImage(image2, 0f, (float)((double)pos - (double)height), width, height);
					}

					break;
			}
			penSeam?.Dispose();
			graphicsFrame.Dispose();
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmapFrame;
	}

	/// <summary>
	/// Wall reveal frame. m_dwWallBackgroundMode 1 and 2 slide image2 in along x or y; 3 and 4
	/// shrink it as pos grows. Any other value is reset to 1, but this frame is still drawn the
	/// mode-4 way.
	/// </summary>
	public unsafe Bitmap WallBackgroundImage(BufferedGraphics bgIn, Image image1, Image image2, float pos, bool bFirstCall)
	{
		if (bgIn != null) {
			var bounds2 = ClientRectangle;
			RectangleF rect2 = bounds2;
			float width2 = bounds2.Width;
			float height2 = bounds2.Height;
			// Only the first frame lays down image1; later frames draw over what the buffer
			// already holds.
			if (bFirstCall) {
				bgIn.Graphics.DrawImage(image1, rect2);
			}
			switch (m_dwWallBackgroundMode) {
				case 1u:
					bgIn.Graphics.DrawImage(image2, pos, 0f, width2, height2);
					break;
				case 2u:
					bgIn.Graphics.DrawImage(image2, 0f, pos, width2, height2);
					break;
				case 3u:
					bgIn.Graphics.DrawImage(image2, 0f, 0f, (float)((double)width2 - (double)pos), height2);
					break;
				case 4u:
					bgIn.Graphics.DrawImage(image2, 0f, 0f, width2, (float)((double)height2 - (double)pos));
					break;
				default:
					m_dwWallBackgroundMode = 1u;
					bgIn.Graphics.DrawImage(image2, 0f, 0f, width2, (float)((double)height2 - (double)pos));
					break;
			}
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
			return null;
		}
		var bounds = ClientRectangle;
		float width = bounds.Width;
		float height = bounds.Height;
		var bitmapFrame = new Bitmap(image1.Width, image1.Height);
		bitmapFrame.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
		var graphicsFrame = Graphics.FromImage(bitmapFrame);
		if (graphicsFrame != null) {
			RectangleF rect = bounds;
			if (bFirstCall) {
				graphicsFrame.DrawImage(image1, rect);
			}
			graphicsFrame.DrawImage(image2, pos, 0f, width, height);
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmapFrame;
	}

	/// <summary>
	/// Runs the full wall transition between two files in steps of 12 pixels until the width plus
	/// 10 is passed or a cancel comes, then shows the second picture and moves on to the next wall
	/// mode, 1 to 4 and round again.
	/// </summary>
	public unsafe bool ShowBackgroundImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
	{
		var bounds = ClientRectangle;
		Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
		var imageFull1 = FixedSize(imageOrg1, Width, Height);
		imageOrg1.Dispose();
		Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
		var imageFull2 = FixedSize(imageOrg2, Width, Height);
		imageOrg2.Dispose();
		if (pictureBox.Image == null) {
			pictureBox.Image = imageFull1;
		}
		var image = pictureBox.Image;
		var bitmapFrame = new Bitmap(image.Width, image.Height);
		bitmapFrame.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		var graphicsFrame = Graphics.FromImage(bitmapFrame);
		var bgContext = new BufferedGraphicsContext();
		var bgOut = bgContext.Allocate(graphicsFrame, bounds);
		bgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
		bgOut.Graphics.InterpolationMode = InterpolationMode.Low;
		bgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
		switch (m_dwWallBackgroundMode) {
			case 3u:
			case 4u:
				// The shrinking modes 3 and 4 rescale every frame, so nearest-neighbour is used to
				// keep each step cheap.
				bgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
				break;
			default:
				bgOut.Graphics.InterpolationMode = InterpolationMode.Low;
				break;
		}
		var pos = 0f;
		if (0.0 <= (float)(image.Width + 10)) {
			while (!m_bCancelAction) {
				// The argument order is imageFull2 first, then the picture shown before the wall. With a
				// buffer the returned value is null, so the rendered bitmap is what gets shown.
				Image imageFrame = WallBackgroundImage(bgOut, imageFull2, image, pos, true);
				if (bgOut != null) {
					bgOut.Render(graphicsFrame);
					imageFrame = bitmapFrame;
				}
				pictureBox.Image = imageFrame;
				Application.DoEvents();
				NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
				NativeMethods.ProcessMessages(null, 0u, 0u);
				pos += 12f;
				if (!((double)pos <= (double)(float)(image.Width + 10))) {
					break;
				}
			}
		}
		pictureBox.Image = imageFull2;
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		// Stepping the mode here makes the next call use a different wall direction; past 4 it
		// wraps back to 1.
		var dwNextMode = m_dwWallBackgroundMode + 1;
		m_dwWallBackgroundMode = dwNextMode;
		if (dwNextMode > 4) {
			m_dwWallBackgroundMode = 1u;
		}
		bgContext?.Dispose();
		// The frame, the first file's copy and the outgoing picture are no longer shown.
		graphicsFrame.Dispose();
		bitmapFrame.Dispose();
		imageFull1.Dispose();
		image.Dispose();
		return true;
	}

	/// <summary>
	/// Rotates image1 about (X, Y) by angle degrees. Translate, rotate, translate back is what
	/// makes the turn happen around that point and not around the origin, so these three calls must
	/// stay in this order. Rotate modes 5-8 draw image2 as a background on the first call; mode 9
	/// appends the rotation to the transform.
	/// </summary>
	public unsafe Bitmap RotateImage(BufferedGraphics bgIn, Image image1, Image image2, float X, float Y, float angle, float radius, bool bFirstCall)
	{
		var bounds = ClientRectangle;
		if (bgIn != null) {
			bgIn.Graphics.TranslateTransform(X, Y);
			bgIn.Graphics.RotateTransform(angle);
			bgIn.Graphics.TranslateTransform(0f - X, 0f - Y);
			bgIn.Graphics.DrawImage(image1, bounds);
			return null;
		}
		float width = bounds.Width;
		float height = bounds.Height;
		var bitmapFrame = new Bitmap((int)width, (int)height);
		bitmapFrame.SetResolution(image1.HorizontalResolution, image1.VerticalResolution);
		var graphicsFrame = Graphics.FromImage(bitmapFrame);
		var bgContext = new BufferedGraphicsContext();
		var bgOut = bgContext.Allocate(graphicsFrame, bounds);
		bgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
		var bAppend = false;
		bool bDrawBackground;
		switch (m_dwRotateMode) {
			case 5u:
			case 6u:
			case 7u:
			case 8u:
				bDrawBackground = true;
				break;
			case 9u:
				bAppend = true;
				bDrawBackground = false;
				break;
			default:
				bDrawBackground = false;
				break;
		}
		bgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
		bgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
		RectangleF clientRectangleF = bounds;
		if (bDrawBackground && bFirstCall) {
			bgOut.Graphics.DrawImage(image2, clientRectangleF);
		}
		bgOut.Graphics.TranslateTransform(X, Y);
		if (bAppend) {
			bgOut.Graphics.RotateTransform(angle, MatrixOrder.Append);
		}
		else {
			bgOut.Graphics.RotateTransform(angle);
		}
		bgOut.Graphics.TranslateTransform(0f - X, 0f - Y);
		// A radius of 0 draws the whole client area; otherwise the picture is drawn radius high
		// and radius*X/Y wide, centred on (X, Y). Y of 0 makes X/Y infinite or NaN.
		if (radius == 0f) {
			bgOut.Graphics.DrawImage(image1, bounds);
		}
		else {
			var aspectRatio = X / Y;
			var boxWidth = (double)aspectRatio * (double)radius;
			bgOut.Graphics.DrawImage(image1, (float)(X - boxWidth + boxWidth * 0.5), (float)((double)Y - (double)radius + (double)radius * 0.5), (float)boxWidth, radius);
		}
		bgOut.Render(graphicsFrame);
		// Only the bitmap is handed back; the buffer it was drawn with goes now.
		bgOut.Dispose();
		bgContext.Dispose();
		graphicsFrame.Dispose();
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmapFrame;
	}

	/// <summary>
	/// Zoom frame: image1 is drawn inset by X/2 and Y/2 on each side, so it shrinks as X and Y
	/// grow. Example: 1920x1080 with X=200, Y=100 draws at (100,50), size 1720x980.
	/// </summary>
	public unsafe Bitmap ZoomImageIn(BufferedGraphics bgIn, Image image1, Image image2, float X, float Y, bool bFirstCall)
	{
		var bounds = ClientRectangle;
		float width = bounds.Width;
		float height = bounds.Height;
		if (bgIn != null) {
			RectangleF clientRectangleF = bounds;
			if (bFirstCall) {
				bgIn.Graphics.DrawImage(image2, clientRectangleF);
			}
			var insetLeft = X * 0.5f;
			var insetTop = Y * 0.5f;
			bgIn.Graphics.DrawImage(image1, insetLeft, insetTop, (float)((double)width - (double)X), (float)((double)height - (double)Y));
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
			return null;
		}
		var bitmapFrame = new Bitmap(image1.Width, image1.Height);
		bitmapFrame.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
		var graphicsFrame = Graphics.FromImage(bitmapFrame);
		if (graphicsFrame != null) {
			RectangleF clientRectangleF = bounds;
			if (bFirstCall) {
				graphicsFrame.DrawImage(image2, clientRectangleF);
			}
			var insetLeft = X * 0.5f;
			var insetTop = Y * 0.5f;
			graphicsFrame.DrawImage(image1, insetLeft, insetTop, (float)((double)width - (double)X), (float)((double)height - (double)Y));
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmapFrame;
	}

	public unsafe Bitmap ZoomImageOut(BufferedGraphics bgIn, Image image1, Image image2, float X, float Y, bool bFirstCall)
	{
		var bounds = ClientRectangle;
		float width = bounds.Width;
		float height = bounds.Height;
		// Unlike ZoomImageIn, the buffered path repaints image2 on every frame, so remnants of the
		// larger previous frame are cleared.
		if (bgIn != null) {
			RectangleF clientRectangleF = bounds;
			bgIn.Graphics.DrawImage(image2, clientRectangleF);
			var insetLeft = X * 0.5f;
			var insetTop = Y * 0.5f;
			bgIn.Graphics.DrawImage(image1, insetLeft, insetTop, (float)((double)width - (double)X), (float)((double)height - (double)Y));
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
			return null;
		}
		var bitmapFrame = new Bitmap(image1.Width, image1.Height);
		bitmapFrame.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
		var graphicsFrame = Graphics.FromImage(bitmapFrame);
		if (graphicsFrame != null) {
			RectangleF clientRectangleF = bounds;
			if (bFirstCall) {
				graphicsFrame.DrawImage(image2, clientRectangleF);
			}
			var insetLeft = X * 0.5f;
			var insetTop = Y * 0.5f;
			graphicsFrame.DrawImage(image1, insetLeft, insetTop, (float)((double)width - (double)X), (float)((double)height - (double)Y));
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmapFrame;
	}

	/// <summary>
	/// Expand frame. Even m_dwExpandMode values also paint image2 as a background on the first
	/// call; each odd/even pair shares one geometry driven by X or Y. On the bitmap path, modes
	/// 11-18 fall through to the default geometry.
	/// </summary>
	public unsafe Bitmap ExpandImage(BufferedGraphics bgIn, Image image1, Image image2, float X, float Y, bool bFirstCall)
	{
		var bounds = ClientRectangle;
		float width = bounds.Width;
		float height = bounds.Height;
		var bDrawBackground = false;
		switch (m_dwExpandMode) {
			case 2u:
			case 4u:
			case 6u:
			case 8u:
			case 10u:
			case 12u:
			case 14u:
			case 16u:
			case 18u:
				bDrawBackground = true;
				break;
		}
		if (bgIn != null) {
			RectangleF clientRectangleF = bounds;
			if (bDrawBackground && bFirstCall) {
				bgIn.Graphics.DrawImage(image2, clientRectangleF);
			}
			var insetLeft = X * 0.5f;
			var insetTop = Y * 0.5f;
			switch (m_dwExpandMode) {
				case 1u:
				case 2u:
					bgIn.Graphics.DrawImage(image1, insetLeft, 0f, (float)((double)width - (double)X), height);
					break;
				case 3u:
				case 4u:
					bgIn.Graphics.DrawImage(image1, 0f, insetTop, width, (float)((double)height - (double)Y));
					break;
				case 5u:
				case 6u:
					bgIn.Graphics.DrawImage(image1, insetLeft, insetTop, (float)((double)width - (double)X), height);
					break;
				case 7u:
				case 8u:
					bgIn.Graphics.DrawImage(image1, 0f, 0f, width, (float)((double)height - (double)Y));
					break;
				case 9u:
				case 10u:
					bgIn.Graphics.DrawImage(image1, insetLeft, 0f, width, (float)((double)height - (double)Y));
					break;
				case 11u:
				case 12u:
					bgIn.Graphics.DrawImage(image1, 0f, 0f, X, height);
					break;
				case 13u:
				case 14u:
					bgIn.Graphics.DrawImage(image1, (float)((double)width - (double)X), 0f, X, height);
					break;
				case 15u:
				case 16u:
					bgIn.Graphics.DrawImage(image1, 0f, (float)((double)height - (double)Y), width, Y);
					break;
				case 17u:
				case 18u:
					bgIn.Graphics.DrawImage(image1, 0f, 0f, width, Y);
					break;
				default:
					bgIn.Graphics.DrawImage(image1, insetLeft, 0f, (float)((double)width - (double)X), height);
					break;
			}
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
			return null;
		}
		var bitmapFrame = new Bitmap(image1.Width, image1.Height);
		bitmapFrame.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
		var graphicsFrame = Graphics.FromImage(bitmapFrame);
		if (graphicsFrame != null) {
			RectangleF clientRectangleF = bounds;
			if (bDrawBackground && bFirstCall) {
				graphicsFrame.DrawImage(image2, clientRectangleF);
			}
			var insetLeft = X * 0.5f;
			var insetTop = Y * 0.5f;
			switch (m_dwExpandMode) {
				case 1u:
				case 2u:
					graphicsFrame.DrawImage(image1, insetLeft, 0f, (float)((double)width - (double)X), height);
					break;
				case 3u:
				case 4u:
					graphicsFrame.DrawImage(image1, 0f, insetTop, width, (float)((double)height - (double)Y));
					break;
				case 5u:
				case 6u:
					graphicsFrame.DrawImage(image1, insetLeft, insetTop, (float)((double)width - (double)X), height);
					break;
				case 7u:
				case 8u:
					graphicsFrame.DrawImage(image1, 0f, 0f, width, (float)((double)height - (double)Y));
					break;
				case 9u:
				case 10u:
					graphicsFrame.DrawImage(image1, insetLeft, 0f, width, (float)((double)height - (double)Y));
					break;
				default:
					graphicsFrame.DrawImage(image1, insetLeft, 0f, (float)((double)width - (double)X), height);
					break;
			}
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmapFrame;
	}

	/// <summary>
	/// Draws image2 with its alpha scaled by fade (0 transparent, 1 opaque) through the Matrix33
	/// entry; the rest of the matrix is identity, so colour is left unchanged. The buffered path
	/// returns fadeBmpIn unchanged, so the caller's bitmap holds the result once the buffer is
	/// rendered.
	/// </summary>
	public unsafe Bitmap FadeImage(BufferedGraphics bgIn, Bitmap fadeBmpIn, Image image1, Image image2, float fade, bool bFirstCall)
	{
		var bounds = ClientRectangle;
		float width = bounds.Width;
		float height = bounds.Height;
		if (bgIn != null) {
			var fadeMatrix = new ColorMatrix();
			fadeMatrix.Matrix00 = 1f;
			fadeMatrix.Matrix01 = 0f;
			fadeMatrix.Matrix02 = 0f;
			fadeMatrix.Matrix03 = 0f;
			fadeMatrix.Matrix04 = 0f;
			fadeMatrix.Matrix10 = 0f;
			fadeMatrix.Matrix11 = 1f;
			fadeMatrix.Matrix12 = 0f;
			fadeMatrix.Matrix13 = 0f;
			fadeMatrix.Matrix14 = 0f;
			fadeMatrix.Matrix20 = 0f;
			fadeMatrix.Matrix21 = 0f;
			fadeMatrix.Matrix22 = 1f;
			fadeMatrix.Matrix23 = 0f;
			fadeMatrix.Matrix24 = 0f;
			fadeMatrix.Matrix30 = 0f;
			fadeMatrix.Matrix31 = 0f;
			fadeMatrix.Matrix32 = 0f;
			fadeMatrix.Matrix33 = fade;
			fadeMatrix.Matrix34 = 0f;
			fadeMatrix.Matrix40 = 0f;
			fadeMatrix.Matrix41 = 0f;
			fadeMatrix.Matrix42 = 0f;
			fadeMatrix.Matrix43 = 0f;
			fadeMatrix.Matrix44 = 1f;
			var fadeAttributes = new ImageAttributes();
			fadeAttributes.SetColorMatrix(fadeMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			if (bFirstCall) {
				bgIn.Graphics.DrawImage(image1, 0, 0, (int)width, (int)height);
			}
			var destRectangle = new Rectangle(0, 0, (int)width, (int)height);
			bgIn.Graphics.DrawImage(image2, destRectangle, 0f, 0f, width, height, GraphicsUnit.Pixel, fadeAttributes);
			fadeAttributes?.Dispose();
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
			return fadeBmpIn;
		}
		var bitmapFrame = new Bitmap(image1);
		var graphicsFrame = Graphics.FromImage(bitmapFrame);
		var colorMatrix = new ColorMatrix();
		colorMatrix.Matrix00 = 1f;
		colorMatrix.Matrix01 = 0f;
		colorMatrix.Matrix02 = 0f;
		colorMatrix.Matrix03 = 0f;
		colorMatrix.Matrix04 = 0f;
		colorMatrix.Matrix10 = 0f;
		colorMatrix.Matrix11 = 1f;
		colorMatrix.Matrix12 = 0f;
		colorMatrix.Matrix13 = 0f;
		colorMatrix.Matrix14 = 0f;
		colorMatrix.Matrix20 = 0f;
		colorMatrix.Matrix21 = 0f;
		colorMatrix.Matrix22 = 1f;
		colorMatrix.Matrix23 = 0f;
		colorMatrix.Matrix24 = 0f;
		colorMatrix.Matrix30 = 0f;
		colorMatrix.Matrix31 = 0f;
		colorMatrix.Matrix32 = 0f;
		colorMatrix.Matrix33 = fade;
		colorMatrix.Matrix34 = 0f;
		colorMatrix.Matrix40 = 0f;
		colorMatrix.Matrix41 = 0f;
		colorMatrix.Matrix42 = 0f;
		colorMatrix.Matrix43 = 0f;
		colorMatrix.Matrix44 = 1f;
		var imageAttributes = new ImageAttributes();
		imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
		// On the bitmap path image1 is copied and then drawn onto itself with the alpha applied,
		// and image2 is blended in only on the first call.
		if (bFirstCall) {
			var rectImage2 = new Rectangle(0, 0, (int)width, (int)height);
			graphicsFrame.DrawImage(image2, rectImage2, 0f, 0f, width, height, GraphicsUnit.Pixel, imageAttributes);
		}
		var rectangle = new Rectangle(0, 0, (int)width, (int)height);
		graphicsFrame.DrawImage(bitmapFrame, rectangle, 0f, 0f, width, height, GraphicsUnit.Pixel, imageAttributes);
		imageAttributes?.Dispose();
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmapFrame;
	}

	/// <summary>
	/// Copies the first step rows of image1 into a copy of image2, one stride at a time, which
	/// makes the new picture appear row by row. Both images are expected to share size and pixel
	/// format; rows are copied by image1's stride byte count.
	/// </summary>
	public unsafe Bitmap PaintOverImage(Image image1, Image image2, int step)
	{
		var bitmapSource = new Bitmap(image1);
		var bitmapResult = new Bitmap(image2);
		var width = bitmapSource.Width;
		var height = bitmapSource.Height;
		var width2 = bitmapResult.Width;
		var height2 = bitmapResult.Height;
		var rectSource = new Rectangle(0, 0, width, height);
		var dataSource = bitmapSource.LockBits(rectSource, ImageLockMode.ReadOnly, bitmapSource.PixelFormat);
		var rectResult = new Rectangle(0, 0, width2, height2);
		var dataResult = bitmapResult.LockBits(rectResult, ImageLockMode.WriteOnly, bitmapResult.PixelFormat);
		var addrSource = dataSource.Scan0.ToInt64();
		var addrResult = dataResult.Scan0.ToInt64();
		var strideSource = dataSource.Stride;
		var strideResult = dataResult.Stride;
		var count = Math.Abs(dataSource.Stride);
		try {
			var rowBuffer = new byte[count];
			switch (m_dwPaintOverMode) {
				case 1u:
				case 2u:
					for (var i = 0; i < step && !m_bCancelAction; i++) {
						// The row address is formed from Scan0 plus i times the signed stride, so
						// a bottom-up bitmap with a negative stride is still walked correctly.
						var ptrRowSource = new IntPtr(i * strideSource + addrSource);
						Marshal.Copy(ptrRowSource, rowBuffer, 0, count);
						var ptrRowResult = new IntPtr(i * strideResult + addrResult);
						Marshal.Copy(rowBuffer, 0, ptrRowResult, count);
						Application.DoEvents();
						NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
						NativeMethods.ProcessMessages(null, 0u, 0u);
					}
					break;
				default:
					for (var j = 0; j < step && !m_bCancelAction; j++) {
						var ptrRowSource = new IntPtr(j * strideSource + addrSource);
						Marshal.Copy(ptrRowSource, rowBuffer, 0, count);
						var ptrRowResult = new IntPtr(j * strideResult + addrResult);
						Marshal.Copy(rowBuffer, 0, ptrRowResult, count);
						Application.DoEvents();
						NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
						NativeMethods.ProcessMessages(null, 0u, 0u);
					}
					break;
			}

			rowBuffer = null;
		}
		finally {
			bitmapSource.UnlockBits(dataSource);
			bitmapResult.UnlockBits(dataResult);
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmapResult;
	}

	/// <summary>
	/// Sets each pixel to the mean of R, G and B of itself and its left, right, upper and lower
	/// neighbours, a 5-point box blur. The edge columns and rows are left as drawn at the start.
	/// </summary>
	public unsafe Bitmap ShowBlur(Image image1, Image image2, int blurSize)
	{
		var bitmapSource = new Bitmap(image1);
		var bitmapBlur = new Bitmap(image1.Width, image1.Height);
		var graphicsBlur = Graphics.FromImage(bitmapBlur);
		var rect = new Rectangle(0, 0, bitmapSource.Width, bitmapSource.Height);
		graphicsBlur.DrawImage(bitmapSource, rect);
		for (var x = 1; x < bitmapSource.Width - 1 && !m_bCancelAction; x++) {
			var sumR = 0;
			var sumG = 0;
			var sumB = 0;
			for (var y = 1; y < bitmapSource.Height - 1 && !m_bCancelAction; y++) {
				var pixel = bitmapSource.GetPixel(x, y);
				var left = bitmapSource.GetPixel(x - 1, y);
				var right = bitmapSource.GetPixel(x + 1, y);
				var up = bitmapSource.GetPixel(x, y - 1);
				var down = bitmapSource.GetPixel(x, y + 1);
				sumR = pixel.R + left.R + right.R + up.R + down.R;
				sumG = pixel.G + left.G + right.G + up.G + down.G;
				sumB = pixel.B + left.B + right.B + up.B + down.B;
				var color = Color.FromArgb(sumR / 5, sumG / 5, sumB / 5);
				bitmapBlur.SetPixel(x, y, color);
				Application.DoEvents();
				NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
				NativeMethods.ProcessMessages(null, 0u, 0u);
			}
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
		}
		var rectangle = new Rectangle(0, 0, bitmapSource.Width, bitmapSource.Height);
		graphicsBlur.DrawImage(bitmapBlur, rectangle);
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmapBlur;
	}

	/// <summary>
	/// Gives the info label a half-transparent backdrop of pImage so the text stays readable;
	/// returns false only for a null image.
	/// </summary>
	public unsafe bool ShowFadeInfoImage(Image pImage)
	{
		if (pImage == null) {
			return false;
		}
		var displayRectangle = lblInfo.DisplayRectangle;
		var bounds = ClientRectangle;
		var imageOrg = new Bitmap(pImage, displayRectangle.Width, displayRectangle.Height);
		var bitmapFrame = new Bitmap(displayRectangle.Width, displayRectangle.Height);
		var bitmapBlank = new Bitmap(displayRectangle.Width, displayRectangle.Height);
		bitmapFrame.SetResolution(pImage.HorizontalResolution, pImage.VerticalResolution);
		var graphicsOrg = Graphics.FromImage(imageOrg);
		var brushWhite = new SolidBrush(Color.FromArgb(255, 255, 255));
		graphicsOrg.FillRectangle(brushWhite, displayRectangle);
		lblInfo.BackgroundImage = bitmapBlank;
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		var graphicsFrame = Graphics.FromImage(bitmapFrame);
		var bgContext = new BufferedGraphicsContext();
		var bgOut = bgContext.Allocate(graphicsFrame, bounds);
		bgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
		bgOut.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
		bgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
		// The image argument order here is image1 = bitmapBlank and image2 = pImage, so pImage is the
		// layer drawn at 50 percent alpha.
		var bitmap = FadeImage(bgOut, bitmapFrame, bitmapBlank, pImage, 0.5f, true);
		bgOut.Render(graphicsFrame);
		lblInfo.BackgroundImage = bitmap;
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		bgContext?.Dispose();
		brushWhite?.Dispose();
		return true;
	}

	public unsafe Bitmap TestImage(Image image1, Image image2, float X, float Y, float angle)
	{
		var bitmapSource = new Bitmap(image1);
		var bitmapResult = new Bitmap(image2);
		var rectSource = new Rectangle(0, 0, bitmapSource.Width, bitmapSource.Height);
		var dataSource = bitmapSource.LockBits(rectSource, ImageLockMode.ReadOnly, bitmapSource.PixelFormat);
		var rectResult = new Rectangle(0, 0, bitmapResult.Width, bitmapResult.Height);
		var dataResult = bitmapResult.LockBits(rectResult, ImageLockMode.WriteOnly, bitmapResult.PixelFormat);
		var addrSource = dataSource.Scan0.ToInt64();
		var addrResult = dataResult.Scan0.ToInt64();
		var strideSource = dataSource.Stride;
		var strideResult = dataResult.Stride;
		var count = Math.Abs(dataSource.Stride);
		try {
			var rowBuffer = new byte[count];
			var index = 0;
			while ((float)index < angle && !m_bCancelAction) {
				var ptrRowSource = new IntPtr(index * strideSource + addrSource);
				Marshal.Copy(ptrRowSource, rowBuffer, 0, count);
				var ptrRowResult = new IntPtr(index * strideResult + addrResult);
				Marshal.Copy(rowBuffer, 0, ptrRowResult, count);
				index++;
			}
			rowBuffer = null;
		}
		finally {
			bitmapSource.UnlockBits(dataSource);
			bitmapResult.UnlockBits(dataResult);
			bitmapSource.Dispose();
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmapResult;
	}

	public unsafe Bitmap TestOneImage(Image image, float X, float Y, float angle)
	{
		var bounds = ClientRectangle;
		var bitmapFrame = new Bitmap(image.Width, image.Height);
		bitmapFrame.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		var graphicsFrame = Graphics.FromImage(bitmapFrame);
		var bgOut = new BufferedGraphicsContext().Allocate(graphicsFrame, bounds);
		bgOut.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
		bgOut.Graphics.InterpolationMode = InterpolationMode.Low;
		bgOut.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
		bgOut.Graphics.TranslateTransform(X, Y);
		bgOut.Graphics.RotateTransform(angle);
		bgOut.Graphics.TranslateTransform(0f - X, 0f - Y);
		bgOut.Graphics.DrawImage(image, 0, 0);
		bgOut.Render(graphicsFrame);
		bgOut.Graphics.ResetTransform();
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmapFrame;
	}

	/// <summary>
	/// Runs the row-copy test transition in 12-row steps, then holds the final picture for one
	/// second. The second file is loaded and scaled, but only to be thrown away.
	/// </summary>
	public unsafe bool ShowThisPicTestOneImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
	{
		Image imageOrg1 = Image.FromFile(new string(pJpgFileName1));
		var imageFull1 = FixedSize(imageOrg1, Width, Height);
		Image imageOrg2 = Image.FromFile(new string(pJpgFileName2));
		FixedSize(imageOrg2, Width, Height);
		Image image;
		if (pictureBox.Image != null) {
			image = pictureBox.Image;
		}
		else {
			image = imageFull1;
		}
		var angle = 0;
		if (0 < imageFull1.Height) {
			while (!m_bCancelAction) {
				var shown = pictureBox.Image;
				pictureBox.Image = TestImage(imageFull1, image, imageFull1.Width / 2, imageFull1.Height / 2, angle);
				// Each frame is a new bitmap: the one shown before it goes, unless it is the old
				// picture that every frame is drawn from.
				if (shown != null && shown != image) {
					shown.Dispose();
				}
				pictureBox.Update();
				angle += 12;
				if (angle >= imageFull1.Height) {
					break;
				}
			}
		}
		var last = pictureBox.Image;
		pictureBox.Image = imageFull1;
		if (last != null && last != image) {
			last.Dispose();
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		NativeMethods.WaitMilliseconds(1000u);
		return true;
	}

	/// <summary>
	/// Letterboxes the photo into a Width x Height 24bpp bitmap on black, scaled by the smaller of
	/// the two axis ratios so the whole picture fits. Example: a 4000x3000 photo into 1920x1080
	/// gives ratios 0.48 and 0.36; 0.36 wins, the picture is drawn 1440x1080 and offset x = (1920 -
	/// 1440) / 2 = 240.
	/// </summary>
	private Image FixedSize(Image imgPhoto, int Width, int Height)
	{
		var sourceWidth = imgPhoto.Width;
		var sourceHeight = imgPhoto.Height;
		var destX = 0;
		var destY = 0;
		var targetWidth = Width;
		var srcWidth = sourceWidth;
		var ratioWidth = (float)((double)targetWidth / (double)srcWidth);
		var targetHeight = Height;
		var srcHeight = sourceHeight;
		var ratioHeight = (float)((double)targetHeight / (double)srcHeight);
		float scale;
		// The tighter axis decides the scale; the other axis gets the centring offset, so only one
		// of x or y is ever non-zero.
		if ((double)ratioHeight < (double)ratioWidth) {
			scale = ratioHeight;
			// Convert.ToInt16 throws OverflowException if the offset leaves the short range (above
			// 32767).
			destX = Convert.ToInt16((float)((targetWidth - (double)srcWidth * (double)ratioHeight) * 0.5));
		}
		else {
			scale = ratioWidth;
			destY = Convert.ToInt16((float)((targetHeight - (double)srcHeight * (double)ratioWidth) * 0.5));
		}
		var bmPhoto = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
		bmPhoto.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);
		var grPhoto = Graphics.FromImage(bmPhoto);
		var black = Color.Black;
		grPhoto.Clear(black);
		grPhoto.InterpolationMode = InterpolationMode.HighQualityBicubic;
		var srcRect = new Rectangle(0, 0, sourceWidth, sourceHeight);
		var destRect = new Rectangle(destX, destY, (int)((double)srcWidth * (double)scale), (int)((double)srcHeight * (double)scale));
		grPhoto.DrawImage(imgPhoto, destRect, srcRect, GraphicsUnit.Pixel);
		grPhoto.Dispose();
		return bmPhoto;
	}
}
