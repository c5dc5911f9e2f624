// Stand-in for Windows: the Win32 handle types and the GDI calls (user32/gdi32) that the saver
// window makes. Windows is not here; the pixel work is done with System.Drawing. A window's DC
// reads what the window shows on screen, a DC with a bitmap selected reads and writes that bitmap.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace fenroVan
{
    /** @brief window handle */
    public struct HWND__ { public int unused; }
    /** @brief device context handle */
    public struct HDC__ { public int unused; }
    /** @brief bitmap handle */
    public struct HBITMAP__ { public int unused; }

    public static unsafe partial class NativeMethods
    {
        private sealed class TDC
        {
            public IntPtr hWnd;
            public IntPtr hBitmap;
            /** @brief the 1x1 bitmap a memory DC is made with, freed with the DC */
            public IntPtr hStockBitmap;
        }

        private static readonly Dictionary<IntPtr, object> s_GdiObjects = new Dictionary<IntPtr, object>();
        private static long s_NextGdiHandle = 0x1000;

        private static IntPtr AddGdiObject(object obj)
        {
            lock (s_GdiObjects)
            {
                IntPtr h = new IntPtr(++s_NextGdiHandle);
                s_GdiObjects.Add(h, obj);
                return h;
            }
        }

        private static T GetGdiObject<T>(void* h) where T : class
        {
            object obj;
            lock (s_GdiObjects)
                return s_GdiObjects.TryGetValue((IntPtr)h, out obj) ? obj as T : null;
        }

        private static bool RemoveGdiObject(void* h)
        {
            object obj;
            lock (s_GdiObjects)
            {
                if (!s_GdiObjects.TryGetValue((IntPtr)h, out obj))
                    return false;
                s_GdiObjects.Remove((IntPtr)h);
            }
            if (obj is Bitmap)
                ((Bitmap)obj).Dispose();
            else if (((TDC)obj).hStockBitmap != IntPtr.Zero)
                RemoveGdiObject((void*)((TDC)obj).hStockBitmap);
            return true;
        }

        /// <summary>
        /// The screen rectangle of (x, y, width, height) of a window's client area, or of the
        /// screen for a null window; empty for a window that is not ours.
        /// </summary>
        private static Rectangle GetScreenRect(IntPtr hWnd, int x, int y, int width, int height)
        {
            if (hWnd == IntPtr.Zero)
                return new Rectangle(x, y, width, height);
            Control aControl = Control.FromHandle(hWnd);
            if (aControl == null)
                return Rectangle.Empty;
            return new Rectangle(aControl.PointToScreen(new Point(x, y)), new Size(width, height));
        }

        public static HDC__* GetDC(HWND__* hwnd)
        {
            if (hwnd != null && Control.FromHandle((IntPtr)hwnd) == null)
                return null;
            return (HDC__*)AddGdiObject(new TDC { hWnd = (IntPtr)hwnd });
        }

        public static int ReleaseDC(HWND__* hwnd, HDC__* hdc)
        {
            return RemoveGdiObject(hdc) ? 1 : 0;
        }

        /// <summary>
        /// A memory DC with a 1x1 bitmap selected, as Windows makes it.
        /// </summary>
        public static HDC__* CreateCompatibleDC(HDC__* hdc)
        {
            IntPtr hBitmap = AddGdiObject(new Bitmap(1, 1));
            return (HDC__*)AddGdiObject(new TDC { hBitmap = hBitmap, hStockBitmap = hBitmap });
        }

        /// <summary>
        /// A black bitmap of the given size.
        /// </summary>
        public static HBITMAP__* CreateCompatibleBitmap(HDC__* hdc, int cx, int cy)
        {
            if (GetGdiObject<TDC>(hdc) == null || cx <= 0 || cy <= 0)
                return null;
            Bitmap aBitmap = new Bitmap(cx, cy);
            using (Graphics aGraphics = Graphics.FromImage(aBitmap))
                aGraphics.Clear(Color.Black);
            return (HBITMAP__*)AddGdiObject(aBitmap);
        }

        /// <summary>
        /// Selects a bitmap into a DC and returns the one selected before.
        /// </summary>
        public static void* SelectObject(HDC__* hdc, void* h)
        {
            TDC aDC = GetGdiObject<TDC>(hdc);
            if (aDC == null || GetGdiObject<Bitmap>(h) == null)
                return null;
            IntPtr hOld = aDC.hBitmap;
            aDC.hBitmap = (IntPtr)h;
            return (void*)hOld;
        }

        /// <summary>
        /// Copies a rectangle from one DC into another; only SRCCOPY (0x00CC0020).
        /// </summary>
        public static bool BitBlt(HDC__* hdc, int x, int y, int cx, int cy, HDC__* hdcSrc, int x1, int y1, uint rop)
        {
            TDC aDest = GetGdiObject<TDC>(hdc);
            TDC aSrc = GetGdiObject<TDC>(hdcSrc);
            if (aDest == null || aSrc == null || rop != 0x00CC0020U || cx <= 0 || cy <= 0)
                return false;
            using (Bitmap aCopy = new Bitmap(cx, cy))
            {
                using (Graphics aGraphics = Graphics.FromImage(aCopy))
                {
                    Bitmap aSrcBitmap = GetGdiObject<Bitmap>((void*)aSrc.hBitmap);
                    if (aSrcBitmap != null)
                        aGraphics.DrawImage(aSrcBitmap, new Rectangle(0, 0, cx, cy), new Rectangle(x1, y1, cx, cy), GraphicsUnit.Pixel);
                    else
                    {
                        Rectangle aRect = GetScreenRect(aSrc.hWnd, x1, y1, cx, cy);
                        if (aRect.IsEmpty)
                            return false;
                        aGraphics.CopyFromScreen(aRect.Location, Point.Empty, aRect.Size);
                    }
                }
                Bitmap aDestBitmap = GetGdiObject<Bitmap>((void*)aDest.hBitmap);
                if (aDestBitmap != null)
                {
                    using (Graphics aGraphics = Graphics.FromImage(aDestBitmap))
                        aGraphics.DrawImageUnscaled(aCopy, x, y);
                }
                else
                {
                    using (Graphics aGraphics = Graphics.FromHwnd(aDest.hWnd))
                        aGraphics.DrawImageUnscaled(aCopy, x, y);
                }
            }
            return true;
        }

        /// <summary>
        /// The pixel as a COLORREF, 0x00BBGGRR; CLR_INVALID (0xFFFFFFFF) outside.
        /// </summary>
        public static uint GetPixel(HDC__* hdc, int x, int y)
        {
            TDC aDC = GetGdiObject<TDC>(hdc);
            if (aDC == null)
                return 0xFFFFFFFFU;
            Color aColor;
            Bitmap aBitmap = GetGdiObject<Bitmap>((void*)aDC.hBitmap);
            if (aBitmap != null)
            {
                if (x < 0 || y < 0 || x >= aBitmap.Width || y >= aBitmap.Height)
                    return 0xFFFFFFFFU;
                aColor = aBitmap.GetPixel(x, y);
            }
            else
            {
                Rectangle aRect = GetScreenRect(aDC.hWnd, x, y, 1, 1);
                if (aRect.IsEmpty)
                    return 0xFFFFFFFFU;
                using (Bitmap aPixel = new Bitmap(1, 1))
                {
                    using (Graphics aGraphics = Graphics.FromImage(aPixel))
                        aGraphics.CopyFromScreen(aRect.Location, Point.Empty, aRect.Size);
                    aColor = aPixel.GetPixel(0, 0);
                }
            }
            return (uint)ColorTranslator.ToWin32(aColor);
        }

        public static bool DeleteDC(HDC__* hdc)
        {
            return RemoveGdiObject(hdc);
        }

        public static bool DeleteObject(void* h)
        {
            return RemoveGdiObject(h);
        }
    }
}
