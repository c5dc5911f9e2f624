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
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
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
		int num = Size.Width;
		var size = Size;
		int height = size.Height;
		var location = Location;
		int x = location.X;
		location = Location;
		int y = location.Y;
		var num4 = NativeMethods.GetDpiScale(hwnd);
		if (num4 < 1.0) {
			num4 = NativeMethods.GetDpiScale(null);
		}
		num = (int)((double)num * num4);
		height = (int)((double)height * num4);
		x = (int)((double)x * num4);
		y = (int)((double)y * num4);
		var dC = NativeMethods.GetDC(hwnd);
		if (dC != null) {
			var val = NativeMethods.CreateCompatibleDC(dC);
			var intPtr = NativeMethods.CreateCompatibleBitmap(dC, num, height);
			if (val != null && intPtr != null) {
				if (!m_bWin10StyleActive) {
					m_bWin10StyleActive = true;
				}
				((Form)this).Text = "";
				if (ControlBox) {
					ControlBox = false;
				}
				MaximizeBox = false;
				MinimizeBox = false;
				var dC2 = NativeMethods.GetDC((HWND__*)lblInfo.Handle.ToPointer());
				NativeMethods.DeleteDC(val);
				var val2 = NativeMethods.CreateCompatibleBitmap(dC, lblInfo.Size.Width, lblInfo.Size.Height);
				NativeMethods.SelectObject(dC2, (void*)val2);
				var labelLocation = lblInfo.Location;
				var labelSize = lblInfo.Size;
				NativeMethods.BitBlt(dC2, 0, 0, labelSize.Width, labelSize.Height, dC, labelLocation.X + x, labelLocation.Y + y, 13369376u);
				var pixel = NativeMethods.GetPixel(dC2, 10, 10);
				var num5 = NativeMethods.GetContrastColor(pixel, 186);
				var color = ColorTranslator.FromWin32((int)num5);
				if (val2 != null) {
					NativeMethods.DeleteObject((void*)val2);
				}
				if (dC2 != null) {
					NativeMethods.ReleaseDC((HWND__*)lblInfo.Handle.ToPointer(), dC2);
				}
				lblInfo.ForeColor = color;
				NativeMethods.DeleteObject((void*)intPtr);
				NativeMethods.ReleaseDC(hwnd, dC);
			}
		}
	}

	/// <summary>
	/// Copies the picture box into a memory bitmap, samples the pixel at (10,10) and picks a
	/// contrasting colour for the info text using a threshold of 186.
	/// </summary>
	public unsafe void SetInfoTextContrastColor()
	{
		var dC = NativeMethods.GetDC((HWND__*)pictureBox.Handle.ToPointer());
		if (dC != null) {
			var val = NativeMethods.CreateCompatibleDC(dC);
			if (val != null) {
				var val2 = NativeMethods.CreateCompatibleBitmap(dC, pictureBox.Size.Width, pictureBox.Size.Height);
				NativeMethods.SelectObject(val, (void*)val2);
				NativeMethods.BitBlt(val, 0, 0, pictureBox.Size.Width, pictureBox.Size.Height, dC, 0, 0, 13369376u);
				var pixel = NativeMethods.GetPixel(val, 10, 10);
				var num = NativeMethods.GetContrastColor(pixel, 186);
				var color = ColorTranslator.FromWin32((int)num);
				NativeMethods.DeleteDC(val);
				NativeMethods.DeleteObject((void*)val2);
				lblInfo.ForeColor = color;
				NativeMethods.ReleaseDC((HWND__*)pictureBox.Handle.ToPointer(), dC);
			}
		}
	}

	/// <summary>
	/// Keeps drawing random show modes until one of the native mode checks accepts it. Values of 0
	/// or less become 1, and values above 16 become 8.
	/// </summary>
	public unsafe uint GetShowModusActive()
	{
		int num;
		bool flag;
		do {
			num = NativeMethods.FLS_GetRandom(9, true);
			if (num <= 0) {
				num = 1;
			}
			else if (num > 16) {
				num = 8;
			}

			switch (num) {
			case 1:
				flag = NativeMethods.FLS_ShowModus_Scratch(m_pfenroVan, false, true);
				break;
			case 2:
				flag = NativeMethods.FLS_ShowModus_SqueezeWater(m_pfenroVan, false, true);
				break;
			case 3:
				flag = NativeMethods.FLS_ShowModus_RemoveSide(m_pfenroVan, false, true);
				break;
			case 4:
				flag = NativeMethods.FLS_ShowModus_SplitScreen(m_pfenroVan, false, true);
				break;
			case 5:
				flag = NativeMethods.FLS_ShowModus_Roll(m_pfenroVan, false, true);
				break;
			case 6:
				flag = NativeMethods.FLS_ShowModus_SqueezeVert(m_pfenroVan, false, true);
				break;
			case 7:
				flag = NativeMethods.FLS_ShowModus_Flag(m_pfenroVan, false, true);
				break;
			case 8:
				flag = NativeMethods.FLS_ShowModus_OpenEyeClose(m_pfenroVan, false, true);
				break;
			default:
				flag = false;
				break;
			}
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
		} while (!flag);
		return (uint)num;
	}

	/// <summary>
	/// Blocks while an effect runs, pumping messages, until the effect ends or a cancel comes.
	/// Returns true only when cancelled with the effect still running.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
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
	[return: MarshalAs(UnmanagedType.U1)]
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
	[return: MarshalAs(UnmanagedType.U1)]
	private unsafe bool DoCheckRandomNumber(TLSStringList* pLSStrList, uint dwValue1, uint dwValue2)
	{
		bool flag;
		if (pLSStrList != null && NativeMethods.GetListCount((TLSList*)pLSStrList) <= 2u) {
			flag = false;
		}
		else {
			flag = dwValue1 == dwValue2;
		}
		return flag;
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
	public unsafe Bitmap MoveImageOver(BufferedGraphics bgIn, Image image1, Image image2, float pos, uint dwDirection, [MarshalAs(UnmanagedType.U1)] bool bRevert, [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
	{
		var bounds = ClientRectangle;
		float width = bounds.Width;
		float height = bounds.Height;
		if (bgIn != null) {
			// Odd directions draw both pictures side by side, so the full-screen image1 background
			// is skipped for them.
			var flag2 = false;
			switch (dwDirection) {
				case 1u:
				case 3u:
				case 5u:
				case 7u:
				case 9u:
				case 11u:
				case 13u:
				case 15u:
					flag2 = true;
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
			RectangleF rect2 = bounds;
			if (!flag2) {
				bgIn.Graphics.DrawImage(image1, rect2);
			}
			switch (dwDirection) {
				case 1u:
				case 2u:
				case 3u:
				case 4u:
					if (flag2) {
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
					if (flag2) {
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
					if (flag2) {
						bgIn.Graphics.DrawImage(image1, 0f, (float)((double)pos - (double)height), width, height);
						bgIn.Graphics.DrawImage(image2, 0f, pos, width, height);
					}
					else {
						bgIn.Graphics.DrawImage(image2, 0f, pos, width, height);
					}

					break;
				default:
					if (flag2) {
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
		var bitmap = new Bitmap(image1.Width, image1.Height);
		bitmap.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
		var graphics = Graphics.FromImage(bitmap);
		if (graphics != null) {
			var flag = false;
			switch (dwDirection) {
				case 1u:
				case 3u:
				case 5u:
				case 7u:
				case 9u:
				case 11u:
				case 13u:
				case 15u:
					flag = true;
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
			RectangleF rect = bounds;
			if (!flag) {
				graphics.DrawImage(image1, rect);
			}
			var pen = new Pen(Color.Red, m_RedLineWidth);
			switch (dwDirection) {
				case 1u:
				case 2u:
				case 3u:
				case 4u:
					if (flag) {
						graphics.DrawImage(image1, (float)((double)pos - (double)width), 0f, width, height);
						graphics.DrawImage(image2, pos, 0f, width, height);
						// Direction 3 puts the red line ahead of the edge by one line width; the
						// other odd directions put it behind the edge.
						if (dwDirection == 3) {
							var num = (float)((double)m_RedLineWidth + (double)pos);
							graphics.DrawLine(pen, num, 0f, num, height);
						}
						else {
							var num2 = (float)((double)pos - (double)m_RedLineWidth);
							graphics.DrawLine(pen, num2, 0f, num2, height);
						}
					}
					else {
						graphics.DrawImage(image2, pos, 0f, width, height);
					}

					break;
				case 5u:
				case 6u:
				case 7u:
				case 8u:
					if (flag) {
						graphics.DrawImage(image1, pos, 0f, width, height);
						graphics.DrawImage(image2, (float)((double)pos - (double)width), 0f, width, height);
						if (dwDirection == 7) {
							var num3 = (float)((double)m_RedLineWidth + (double)pos);
							graphics.DrawLine(pen, num3, 0f, num3, height);
						}
						else {
							var num4 = (float)((double)pos - (double)m_RedLineWidth);
							graphics.DrawLine(pen, num4, 0f, num4, height);
						}
					}
					else {
						graphics.DrawImage(image2, (float)((double)pos - (double)width), 0f, width, height);
					}

					break;
				case 9u:
				case 10u:
				case 11u:
				case 12u:
					if (flag) {
						graphics.DrawImage(image1, 0f, (float)((double)pos - (double)height), width, height);
						graphics.DrawImage(image2, 0f, pos, width, height);
						if (dwDirection == 11) {
							var num5 = (float)((double)m_RedLineWidth + (double)pos);
							graphics.DrawLine(pen, 0f, num5, width, num5);
						}
						else {
							var num6 = (float)((double)pos - (double)m_RedLineWidth);
							graphics.DrawLine(pen, 0f, num6, width, num6);
						}
					}
					else {
						graphics.DrawImage(image2, 0f, pos, width, height);
					}

					break;
				default:
					if (flag) {
						graphics.DrawImage(image2, 0f, (float)((double)pos - (double)height), width, height);
						graphics.DrawImage(image1, 0f, pos, width, height);
						if (dwDirection == 15) {
							var num11 = m_RedLineWidth;
							// For direction 15 the line width is added twice, so this line sits
							// two widths past pos, not one as in directions 3, 7 and 11.
							var num12 = (float)((double)num11 + (double)pos + (double)num11);
							graphics.DrawLine(pen, 0f, num12, width, num12);
						}
						else {
							var num13 = (float)((double)pos - (double)m_RedLineWidth);
							graphics.DrawLine(pen, 0f, num13, width, num13);
						}
					}
					else {
						graphics.DrawImage(image2, 0f, (float)((double)pos - (double)height), width, height);
					}

					break;
			}
			pen?.Dispose();
			graphics.Dispose();
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmap;
	}

	/// <summary>
	/// Wall reveal frame. m_dwWallBackgroundMode 1 and 2 slide image2 in along x or y; 3 and 4
	/// shrink it as pos grows. Any other value is reset to 1, but this frame is still drawn the
	/// mode-4 way.
	/// </summary>
	public unsafe Bitmap WallBackgroundImage(BufferedGraphics bgIn, Image image1, Image image2, float pos, [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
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
		var bitmap = new Bitmap(image1.Width, image1.Height);
		bitmap.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
		var graphics = Graphics.FromImage(bitmap);
		if (graphics != null) {
			RectangleF rect = bounds;
			if (bFirstCall) {
				graphics.DrawImage(image1, rect);
			}
			graphics.DrawImage(image2, pos, 0f, width, height);
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmap;
	}

	/// <summary>
	/// Runs the full wall transition between two files in steps of 12 pixels until the width plus
	/// 10 is passed or a cancel comes, then shows the second picture and moves on to the next wall
	/// mode, 1 to 4 and round again.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool ShowBackgroundImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
	{
		var bounds = ClientRectangle;
		Image value = Image.FromFile(new string(pJpgFileName1));
		var image = FixedSize(value, Width, Height);
		value.Dispose();
		Image value2 = Image.FromFile(new string(pJpgFileName2));
		var image2 = FixedSize(value2, Width, Height);
		value2.Dispose();
		if (pictureBox.Image == null) {
			pictureBox.Image = image;
		}
		var image3 = pictureBox.Image;
		var bitmap = new Bitmap(image3.Width, image3.Height);
		bitmap.SetResolution(image3.HorizontalResolution, image3.VerticalResolution);
		var graphics = Graphics.FromImage(bitmap);
		var context = new BufferedGraphicsContext();
		var buffered = context.Allocate(graphics, bounds);
		buffered.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
		buffered.Graphics.InterpolationMode = InterpolationMode.Low;
		buffered.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
		switch (m_dwWallBackgroundMode) {
			case 3u:
			case 4u:
				// The shrinking modes 3 and 4 rescale every frame, so nearest-neighbour is used to
				// keep each step cheap.
				buffered.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
				break;
			default:
				buffered.Graphics.InterpolationMode = InterpolationMode.Low;
				break;
		}
		var num = 0f;
		if (0.0 <= (float)(image3.Width + 10)) {
			while (!m_bCancelAction) {
				// The argument order is image2 first, then the picture shown before the wall. With a
				// buffer the returned value is null, so the rendered bitmap is what gets shown.
				Image image4 = WallBackgroundImage(buffered, image2, image3, num, true);
				if (buffered != null) {
					buffered.Render(graphics);
					image4 = bitmap;
				}
				pictureBox.Image = image4;
				Application.DoEvents();
				NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
				NativeMethods.ProcessMessages(null, 0u, 0u);
				num += 12f;
				if (!((double)num <= (double)(float)(image3.Width + 10))) {
					break;
				}
			}
		}
		pictureBox.Image = image2;
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		// Stepping the mode here makes the next call use a different wall direction; past 4 it
		// wraps back to 1.
		var dwWallBackgroundMode2 = m_dwWallBackgroundMode + 1;
		m_dwWallBackgroundMode = dwWallBackgroundMode2;
		if (dwWallBackgroundMode2 > 4) {
			m_dwWallBackgroundMode = 1u;
		}
		context?.Dispose();
		// The frame, the first file's copy and the outgoing picture are no longer shown.
		graphics.Dispose();
		bitmap.Dispose();
		image.Dispose();
		image3.Dispose();
		return true;
	}

	/// <summary>
	/// Rotates image1 about (X, Y) by angle degrees. Translate, rotate, translate back is what
	/// makes the turn happen around that point and not around the origin, so these three calls must
	/// stay in this order. Rotate modes 5-8 draw image2 as a background on the first call; mode 9
	/// appends the rotation to the transform.
	/// </summary>
	public unsafe Bitmap RotateImage(BufferedGraphics bgIn, Image image1, Image image2, float X, float Y, float angle, float radius, [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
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
		var bitmap = new Bitmap((int)width, (int)height);
		bitmap.SetResolution(image1.HorizontalResolution, image1.VerticalResolution);
		var graphics = Graphics.FromImage(bitmap);
		var context = new BufferedGraphicsContext();
		var buffered = context.Allocate(graphics, bounds);
		buffered.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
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
		buffered.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
		buffered.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
		RectangleF rect = bounds;
		if (bDrawBackground && bFirstCall) {
			buffered.Graphics.DrawImage(image2, rect);
		}
		buffered.Graphics.TranslateTransform(X, Y);
		if (bAppend) {
			buffered.Graphics.RotateTransform(angle, MatrixOrder.Append);
		}
		else {
			buffered.Graphics.RotateTransform(angle);
		}
		buffered.Graphics.TranslateTransform(0f - X, 0f - Y);
		// A radius of 0 draws the whole client area; otherwise the picture is drawn radius high
		// and radius*X/Y wide, centred on (X, Y). Y of 0 makes X/Y infinite or NaN.
		if (radius == 0f) {
			buffered.Graphics.DrawImage(image1, bounds);
		}
		else {
			var ratio = X / Y;
			var num = (double)ratio * (double)radius;
			buffered.Graphics.DrawImage(image1, (float)(X - num + num * 0.5), (float)((double)Y - (double)radius + (double)radius * 0.5), (float)num, radius);
		}
		buffered.Render(graphics);
		// Only the bitmap is handed back; the buffer it was drawn with goes now.
		buffered.Dispose();
		context.Dispose();
		graphics.Dispose();
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmap;
	}

	/// <summary>
	/// Zoom frame: image1 is drawn inset by X/2 and Y/2 on each side, so it shrinks as X and Y
	/// grow. Example: 1920x1080 with X=200, Y=100 draws at (100,50), size 1720x980.
	/// </summary>
	public unsafe Bitmap ZoomImageIn(BufferedGraphics bgIn, Image image1, Image image2, float X, float Y, [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
	{
		var bounds = ClientRectangle;
		float width = bounds.Width;
		float height = bounds.Height;
		if (bgIn != null) {
			RectangleF rect2 = bounds;
			if (bFirstCall) {
				bgIn.Graphics.DrawImage(image2, rect2);
			}
			var num3 = X * 0.5f;
			var num4 = Y * 0.5f;
			bgIn.Graphics.DrawImage(image1, num3, num4, (float)((double)width - (double)X), (float)((double)height - (double)Y));
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
			return null;
		}
		var bitmap = new Bitmap(image1.Width, image1.Height);
		bitmap.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
		var graphics = Graphics.FromImage(bitmap);
		if (graphics != null) {
			RectangleF rect = bounds;
			if (bFirstCall) {
				graphics.DrawImage(image2, rect);
			}
			var num = X * 0.5f;
			var num2 = Y * 0.5f;
			graphics.DrawImage(image1, num, num2, (float)((double)width - (double)X), (float)((double)height - (double)Y));
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmap;
	}

	public unsafe Bitmap ZoomImageOut(BufferedGraphics bgIn, Image image1, Image image2, float X, float Y, [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
	{
		var bounds = ClientRectangle;
		float width = bounds.Width;
		float height = bounds.Height;
		// Unlike ZoomImageIn, the buffered path repaints image2 on every frame, so remnants of the
		// larger previous frame are cleared.
		if (bgIn != null) {
			RectangleF rect2 = bounds;
			bgIn.Graphics.DrawImage(image2, rect2);
			var num3 = X * 0.5f;
			var num4 = Y * 0.5f;
			bgIn.Graphics.DrawImage(image1, num3, num4, (float)((double)width - (double)X), (float)((double)height - (double)Y));
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
			return null;
		}
		var bitmap = new Bitmap(image1.Width, image1.Height);
		bitmap.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
		var graphics = Graphics.FromImage(bitmap);
		if (graphics != null) {
			RectangleF rect = bounds;
			if (bFirstCall) {
				graphics.DrawImage(image2, rect);
			}
			var num = X * 0.5f;
			var num2 = Y * 0.5f;
			graphics.DrawImage(image1, num, num2, (float)((double)width - (double)X), (float)((double)height - (double)Y));
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmap;
	}

	/// <summary>
	/// Expand frame. Even m_dwExpandMode values also paint image2 as a background on the first
	/// call; each odd/even pair shares one geometry driven by X or Y. On the bitmap path, modes
	/// 11-18 fall through to the default geometry.
	/// </summary>
	public unsafe Bitmap ExpandImage(BufferedGraphics bgIn, Image image1, Image image2, float X, float Y, [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
	{
		var bounds = ClientRectangle;
		float width = bounds.Width;
		float height = bounds.Height;
		var flag = false;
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
				flag = true;
				break;
		}
		if (bgIn != null) {
			RectangleF rect2 = bounds;
			if (flag && bFirstCall) {
				bgIn.Graphics.DrawImage(image2, rect2);
			}
			var num3 = X * 0.5f;
			var num4 = Y * 0.5f;
			switch (m_dwExpandMode) {
				case 1u:
				case 2u:
					bgIn.Graphics.DrawImage(image1, num3, 0f, (float)((double)width - (double)X), height);
					break;
				case 3u:
				case 4u:
					bgIn.Graphics.DrawImage(image1, 0f, num4, width, (float)((double)height - (double)Y));
					break;
				case 5u:
				case 6u:
					bgIn.Graphics.DrawImage(image1, num3, num4, (float)((double)width - (double)X), height);
					break;
				case 7u:
				case 8u:
					bgIn.Graphics.DrawImage(image1, 0f, 0f, width, (float)((double)height - (double)Y));
					break;
				case 9u:
				case 10u:
					bgIn.Graphics.DrawImage(image1, num3, 0f, width, (float)((double)height - (double)Y));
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
					bgIn.Graphics.DrawImage(image1, num3, 0f, (float)((double)width - (double)X), height);
					break;
			}
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
			return null;
		}
		var bitmap2 = new Bitmap(image1.Width, image1.Height);
		bitmap2.SetResolution(image2.HorizontalResolution, image2.VerticalResolution);
		var val2 = Graphics.FromImage(bitmap2);
		if (val2 != null) {
			RectangleF rect3 = bounds;
			if (flag && bFirstCall) {
				val2.DrawImage(image2, rect3);
			}
			var num5 = X * 0.5f;
			var num6 = Y * 0.5f;
			switch (m_dwExpandMode) {
				case 1u:
				case 2u:
					val2.DrawImage(image1, num5, 0f, (float)((double)width - (double)X), height);
					break;
				case 3u:
				case 4u:
					val2.DrawImage(image1, 0f, num6, width, (float)((double)height - (double)Y));
					break;
				case 5u:
				case 6u:
					val2.DrawImage(image1, num5, num6, (float)((double)width - (double)X), height);
					break;
				case 7u:
				case 8u:
					val2.DrawImage(image1, 0f, 0f, width, (float)((double)height - (double)Y));
					break;
				case 9u:
				case 10u:
					val2.DrawImage(image1, num5, 0f, width, (float)((double)height - (double)Y));
					break;
				default:
					val2.DrawImage(image1, num5, 0f, (float)((double)width - (double)X), height);
					break;
			}
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return bitmap2;
	}

	/// <summary>
	/// Draws image2 with its alpha scaled by fade (0 transparent, 1 opaque) through the Matrix33
	/// entry; the rest of the matrix is identity, so colour is left unchanged. The buffered path
	/// returns fadeBmpIn unchanged, so the caller's bitmap holds the result once the buffer is
	/// rendered.
	/// </summary>
	public unsafe Bitmap FadeImage(BufferedGraphics bgIn, Bitmap fadeBmpIn, Image image1, Image image2, float fade, [MarshalAs(UnmanagedType.U1)] bool bFirstCall)
	{
		var bounds = ClientRectangle;
		float width = bounds.Width;
		float height = bounds.Height;
		if (bgIn != null) {
			var val5 = new ColorMatrix();
			val5.Matrix00 = 1f;
			val5.Matrix01 = 0f;
			val5.Matrix02 = 0f;
			val5.Matrix03 = 0f;
			val5.Matrix04 = 0f;
			val5.Matrix10 = 0f;
			val5.Matrix11 = 1f;
			val5.Matrix12 = 0f;
			val5.Matrix13 = 0f;
			val5.Matrix14 = 0f;
			val5.Matrix20 = 0f;
			val5.Matrix21 = 0f;
			val5.Matrix22 = 1f;
			val5.Matrix23 = 0f;
			val5.Matrix24 = 0f;
			val5.Matrix30 = 0f;
			val5.Matrix31 = 0f;
			val5.Matrix32 = 0f;
			val5.Matrix33 = fade;
			val5.Matrix34 = 0f;
			val5.Matrix40 = 0f;
			val5.Matrix41 = 0f;
			val5.Matrix42 = 0f;
			val5.Matrix43 = 0f;
			val5.Matrix44 = 1f;
			var val6 = new ImageAttributes();
			val6.SetColorMatrix(val5, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			if (bFirstCall) {
				bgIn.Graphics.DrawImage(image1, 0, 0, (int)width, (int)height);
			}
			var destRect5 = new Rectangle(0, 0, (int)width, (int)height);
			bgIn.Graphics.DrawImage(image2, destRect5, 0f, 0f, width, height, GraphicsUnit.Pixel, val6);
			val6?.Dispose();
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
			return fadeBmpIn;
		}
		var val7 = new Bitmap(image1);
		var val8 = Graphics.FromImage(val7);
		var val9 = new ColorMatrix();
		val9.Matrix00 = 1f;
		val9.Matrix01 = 0f;
		val9.Matrix02 = 0f;
		val9.Matrix03 = 0f;
		val9.Matrix04 = 0f;
		val9.Matrix10 = 0f;
		val9.Matrix11 = 1f;
		val9.Matrix12 = 0f;
		val9.Matrix13 = 0f;
		val9.Matrix14 = 0f;
		val9.Matrix20 = 0f;
		val9.Matrix21 = 0f;
		val9.Matrix22 = 1f;
		val9.Matrix23 = 0f;
		val9.Matrix24 = 0f;
		val9.Matrix30 = 0f;
		val9.Matrix31 = 0f;
		val9.Matrix32 = 0f;
		val9.Matrix33 = fade;
		val9.Matrix34 = 0f;
		val9.Matrix40 = 0f;
		val9.Matrix41 = 0f;
		val9.Matrix42 = 0f;
		val9.Matrix43 = 0f;
		val9.Matrix44 = 1f;
		var val10 = new ImageAttributes();
		val10.SetColorMatrix(val9, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
		// On the bitmap path image1 is copied and then drawn onto itself with the alpha applied,
		// and image2 is blended in only on the first call.
		if (bFirstCall) {
			var destRect6 = new Rectangle(0, 0, (int)width, (int)height);
			val8.DrawImage(image2, destRect6, 0f, 0f, width, height, GraphicsUnit.Pixel, val10);
		}
		var destRect7 = new Rectangle(0, 0, (int)width, (int)height);
		val8.DrawImage(val7, destRect7, 0f, 0f, width, height, GraphicsUnit.Pixel, val10);
		val10?.Dispose();
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return val7;
	}

	/// <summary>
	/// Copies the first step rows of image1 into a copy of image2, one stride at a time, which
	/// makes the new picture appear row by row. Both images are expected to share size and pixel
	/// format; rows are copied by image1's stride byte count.
	/// </summary>
	public unsafe Bitmap PaintOverImage(Image image1, Image image2, int step)
	{
		var val = new Bitmap(image1);
		var val2 = new Bitmap(image2);
		var width = val.Width;
		var height = val.Height;
		var width2 = val2.Width;
		var height2 = val2.Height;
		var rect = new Rectangle(0, 0, width, height);
		var val3 = val.LockBits(rect, ImageLockMode.ReadOnly, val.PixelFormat);
		var rect2 = new Rectangle(0, 0, width2, height2);
		var val4 = val2.LockBits(rect2, ImageLockMode.WriteOnly, val2.PixelFormat);
		var num = val3.Scan0.ToInt64();
		var num2 = val4.Scan0.ToInt64();
		var stride = val3.Stride;
		var stride2 = val4.Stride;
		var num3 = Math.Abs(val3.Stride);
		try {
			var array = new byte[num3];
			switch (m_dwPaintOverMode) {
				case 1u:
				case 2u:
					for (var i = 0; i < step && !m_bCancelAction; i++) {
						// The row address is formed from Scan0 plus i times the signed stride, so
						// a bottom-up bitmap with a negative stride is still walked correctly.
						var source = new IntPtr(i * stride + num);
						Marshal.Copy(source, array, 0, num3);
						var destination = new IntPtr(i * stride2 + num2);
						Marshal.Copy(array, 0, destination, num3);
						Application.DoEvents();
						NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
						NativeMethods.ProcessMessages(null, 0u, 0u);
					}
					break;
				default:
					for (var j = 0; j < step && !m_bCancelAction; j++) {
						var source2 = new IntPtr(j * stride + num);
						Marshal.Copy(source2, array, 0, num3);
						var destination2 = new IntPtr(j * stride2 + num2);
						Marshal.Copy(array, 0, destination2, num3);
						Application.DoEvents();
						NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
						NativeMethods.ProcessMessages(null, 0u, 0u);
					}
					break;
			}

			array = null;
		}
		finally {
			val.UnlockBits(val3);
			val2.UnlockBits(val4);
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return val2;
	}

	/// <summary>
	/// Sets each pixel to the mean of R, G and B of itself and its left, right, upper and lower
	/// neighbours, a 5-point box blur. The edge columns and rows are left as drawn at the start.
	/// </summary>
	public unsafe Bitmap ShowBlur(Image image1, Image image2, int blurSize)
	{
		var val = new Bitmap(image1);
		var val2 = new Bitmap(image1.Width, image1.Height);
		var val3 = Graphics.FromImage(val2);
		var bounds2 = new Rectangle(0, 0, val.Width, val.Height);
		val3.DrawImage(val, bounds2);
		for (var num = 1; num < val.Width - 1 && !m_bCancelAction; num++) {
			var num2 = 0;
			var num3 = 0;
			var num4 = 0;
			for (var num5 = 1; num5 < val.Height - 1 && !m_bCancelAction; num5++) {
				var pixel = val.GetPixel(num, num5);
				var left = val.GetPixel(num - 1, num5);
				var right = val.GetPixel(num + 1, num5);
				var up = val.GetPixel(num, num5 - 1);
				var down = val.GetPixel(num, num5 + 1);
				num2 = pixel.R + left.R + right.R + up.R + down.R;
				num3 = pixel.G + left.G + right.G + up.G + down.G;
				num4 = pixel.B + left.B + right.B + up.B + down.B;
				var color = Color.FromArgb(num2 / 5, num3 / 5, num4 / 5);
				val2.SetPixel(num, num5, color);
				Application.DoEvents();
				NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
				NativeMethods.ProcessMessages(null, 0u, 0u);
			}
			Application.DoEvents();
			NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
			NativeMethods.ProcessMessages(null, 0u, 0u);
		}
		var bounds3 = new Rectangle(0, 0, val.Width, val.Height);
		val3.DrawImage(val2, bounds3);
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return val2;
	}

	/// <summary>
	/// Gives the info label a half-transparent backdrop of pImage so the text stays readable;
	/// returns false only for a null image.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool ShowFadeInfoImage(Image pImage)
	{
		if (pImage == null) {
			return false;
		}
		var displayRectangle = lblInfo.DisplayRectangle;
		var bounds = ClientRectangle;
		var val = new Bitmap(pImage, displayRectangle.Width, displayRectangle.Height);
		var val2 = new Bitmap(displayRectangle.Width, displayRectangle.Height);
		var val3 = new Bitmap(displayRectangle.Width, displayRectangle.Height);
		val2.SetResolution(pImage.HorizontalResolution, pImage.VerticalResolution);
		var val4 = Graphics.FromImage(val);
		var val5 = new SolidBrush(Color.FromArgb(255, 255, 255));
		val4.FillRectangle(val5, displayRectangle);
		lblInfo.BackgroundImage = val3;
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		var val6 = Graphics.FromImage(val2);
		var val7 = new BufferedGraphicsContext();
		var val8 = val7.Allocate(val6, bounds);
		val8.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
		val8.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
		val8.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
		// The image argument order here is image1 = val3 and image2 = pImage, so pImage is the
		// layer drawn at 50 percent alpha.
		var source = FadeImage(val8, val2, val3, pImage, 0.5f, true);
		val8.Render(val6);
		lblInfo.BackgroundImage = source;
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		val7?.Dispose();
		val5?.Dispose();
		return true;
	}

	public unsafe Bitmap TestImage(Image image1, Image image2, float X, float Y, float angle)
	{
		var val = new Bitmap(image1);
		var val2 = new Bitmap(image2);
		var rect = new Rectangle(0, 0, val.Width, val.Height);
		var val5 = val.LockBits(rect, ImageLockMode.ReadOnly, val.PixelFormat);
		var rect2 = new Rectangle(0, 0, val2.Width, val2.Height);
		var val6 = val2.LockBits(rect2, ImageLockMode.WriteOnly, val2.PixelFormat);
		var num = val5.Scan0.ToInt64();
		var num2 = val6.Scan0.ToInt64();
		var stride = val5.Stride;
		var stride2 = val6.Stride;
		var num3 = Math.Abs(val5.Stride);
		try {
			var array = new byte[num3];
			var num4 = 0;
			while ((float)num4 < angle && !m_bCancelAction) {
				var source = new IntPtr(num4 * stride + num);
				Marshal.Copy(source, array, 0, num3);
				var destination = new IntPtr(num4 * stride2 + num2);
				Marshal.Copy(array, 0, destination, num3);
				num4++;
			}
			array = null;
		}
		finally {
			val.UnlockBits(val5);
			val2.UnlockBits(val6);
			val.Dispose();
		}
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return val2;
	}

	public unsafe Bitmap TestOneImage(Image image, float X, float Y, float angle)
	{
		var bounds = ClientRectangle;
		var val = new Bitmap(image.Width, image.Height);
		val.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		var val2 = Graphics.FromImage(val);
		var val4 = new BufferedGraphicsContext().Allocate(val2, bounds);
		val4.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
		val4.Graphics.InterpolationMode = InterpolationMode.Low;
		val4.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
		val4.Graphics.TranslateTransform(X, Y);
		val4.Graphics.RotateTransform(angle);
		val4.Graphics.TranslateTransform(0f - X, 0f - Y);
		val4.Graphics.DrawImage(image, 0, 0);
		val4.Render(val2);
		val4.Graphics.ResetTransform();
		Application.DoEvents();
		NativeMethods.ProcessMessages((HWND__*)Handle.ToPointer(), 0u, 0u);
		NativeMethods.ProcessMessages(null, 0u, 0u);
		return val;
	}

	/// <summary>
	/// Runs the row-copy test transition in 12-row steps, then holds the final picture for one
	/// second. The second file is loaded and scaled, but only to be thrown away.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool ShowThisPicTestOneImage(sbyte* pJpgFileName1, sbyte* pJpgFileName2)
	{
		Image value = Image.FromFile(new string(pJpgFileName1));
		var image = FixedSize(value, Width, Height);
		Image value2 = Image.FromFile(new string(pJpgFileName2));
		FixedSize(value2, Width, Height);
		Image image2;
		if (pictureBox.Image != null) {
			image2 = pictureBox.Image;
		}
		else {
			image2 = image;
		}
		var num = 0;
		if (0 < image.Height) {
			while (!m_bCancelAction) {
				var shown = pictureBox.Image;
				pictureBox.Image = TestImage(image, image2, image.Width / 2, image.Height / 2, num);
				// Each frame is a new bitmap: the one shown before it goes, unless it is the old
				// picture that every frame is drawn from.
				if (shown != null && shown != image2) {
					shown.Dispose();
				}
				pictureBox.Update();
				num += 12;
				if (num >= image.Height) {
					break;
				}
			}
		}
		var last = pictureBox.Image;
		pictureBox.Image = image;
		if (last != null && last != image2) {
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
		var width = imgPhoto.Width;
		var height = imgPhoto.Height;
		var x = 0;
		var y = 0;
		var num = Width;
		var num2 = width;
		var num3 = (float)((double)num / (double)num2);
		var num4 = Height;
		var num5 = height;
		var num6 = (float)((double)num4 / (double)num5);
		float num7;
		// The tighter axis decides the scale; the other axis gets the centring offset, so only one
		// of x or y is ever non-zero.
		if ((double)num6 < (double)num3) {
			num7 = num6;
			// Convert.ToInt16 throws OverflowException if the offset leaves the short range (above
			// 32767).
			x = Convert.ToInt16((float)((num - (double)num2 * (double)num6) * 0.5));
		}
		else {
			num7 = num3;
			y = Convert.ToInt16((float)((num4 - (double)num5 * (double)num3) * 0.5));
		}
		var bitmap = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
		bitmap.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);
		var val = Graphics.FromImage(bitmap);
		var black = Color.Black;
		val.Clear(black);
		val.InterpolationMode = InterpolationMode.HighQualityBicubic;
		var srcRect = new Rectangle(0, 0, width, height);
		var destRect = new Rectangle(x, y, (int)((double)num2 * (double)num7), (int)((double)num5 * (double)num7));
		val.DrawImage(imgPhoto, destRect, srcRect, GraphicsUnit.Pixel);
		val.Dispose();
		return bitmap;
	}
}
