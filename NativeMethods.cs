using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace fenroVan
{
    /// <summary>
    /// The calls of the native core that the saver window makes. The Win32 GDI calls are in
    /// stubs/Win32.cs.
    /// </summary>
    public static unsafe partial class NativeMethods
    {
        private static readonly Random s_Random = new Random();

        /// <summary>
        /// Black where the colour's luminance 0.299 R + 0.587 G + 0.114 B is above iThreshold,
        /// else white. dwColor is a COLORREF, 0x00BBGGRR.
        /// </summary>
        public static uint LSGetRGBINV(uint dwColor, int iThreshold)
        {
            uint dwRed = dwColor & 0xFFU;
            uint dwGreen = (dwColor >> 8) & 0xFFU;
            uint dwBlue = (dwColor >> 16) & 0xFFU;
            double dLuminance = 0.299 * dwRed + 0.587 * dwGreen + 0.114 * dwBlue;
            return dLuminance > iThreshold ? 0U : 0xFFFFFFU;
        }

        /// <summary>
        /// The window's DPI / 96; the screen's for a null window.
        /// </summary>
        public static double LSGetWindowsScalingFactorEX(HWND__* hwnd)
        {
            using (Graphics aGraphics = Graphics.FromHwnd((IntPtr)hwnd))
                return aGraphics.DpiX / 96.0;
        }

        /// <summary>
        /// A random number from 0 to iMax.
        /// </summary>
        public static int FLS_GetRandom(int iMax, bool bFlag)
        {
            return s_Random.Next(iMax + 1);
        }

        public static uint LSGetCount(TLSList* pList)
        {
            return pList == null ? 0U : pList->dwCount;
        }

        /// <summary>
        /// Processes the pending window messages.
        /// </summary>
        public static bool PeekMessage(HWND__* hwnd, uint wMsgFilterMin, uint wMsgFilterMax)
        {
            Application.DoEvents();
            return true;
        }

        public static void Sleep(uint dwMilliseconds)
        {
            Thread.Sleep((int)dwMilliseconds);
        }

        public static bool LSDoDemoMove(TfenroVan* pfenroVan, bool b1, bool b2) { return IsShowModusOn(pfenroVan, 0); }
        public static bool LSDoDemoRot(TfenroVan* pfenroVan, bool b1, bool b2) { return IsShowModusOn(pfenroVan, 1); }
        public static bool LSDoDemoRot2(TfenroVan* pfenroVan, bool b1, bool b2) { return IsShowModusOn(pfenroVan, 2); }
        public static bool LSDoDemoPaint(TfenroVan* pfenroVan, bool b1, bool b2) { return IsShowModusOn(pfenroVan, 3); }
        public static bool LSDoDemoZoom(TfenroVan* pfenroVan, bool b1, bool b2) { return IsShowModusOn(pfenroVan, 4); }
        public static bool LSDoDemoExpand(TfenroVan* pfenroVan, bool b1, bool b2) { return IsShowModusOn(pfenroVan, 5); }
        public static bool LSDoDemoFade(TfenroVan* pfenroVan, bool b1, bool b2) { return IsShowModusOn(pfenroVan, 6); }
        public static bool LSDoDemoPlus(TfenroVan* pfenroVan, bool b1, bool b2) { return IsShowModusOn(pfenroVan, 7); }

        /// <summary>
        /// Whether effect iModus is switched on in the settings; with all of them off all count as
        /// on.
        /// </summary>
        private static bool IsShowModusOn(TfenroVan* pfenroVan, int iModus)
        {
            for (int i = 0; i < 8; ++i)
            {
                if (pfenroVan->bShowModus[i] != 0)
                    return pfenroVan->bShowModus[iModus] != 0;
            }
            return true;
        }
    }
}
