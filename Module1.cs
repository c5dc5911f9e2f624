using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace fenroVan
{
    /// <summary>
    /// The native core of the program, written in C#: native memory, the LS string list, the app
    /// record with its settings file, and the licence check.
    /// </summary>
    public static unsafe partial class Module1
    {
        /** @brief keys of the eight effect switches in the settings file, in the order of
            frmScrSafer.GetShowModusActive */
        public static readonly string[] ShowModusKeys = { "Move", "Rotate", "Wall", "PaintOver", "Zoom", "Expand", "Fade", "Blur" };

        /// <summary>
        /// Native memory of iSize bytes, zeroed.
        /// </summary>
        public static void* LSAlloc(int iSize)
        {
            IntPtr p = Marshal.AllocHGlobal(iSize);
            byte* pByte = (byte*)p.ToPointer();
            for (int i = 0; i < iSize; ++i)
                pByte[i] = 0;
            return pByte;
        }

        public static void LSFree(void* p)
        {
            if (p != null)
                Marshal.FreeHGlobal((IntPtr)p);
        }

        /// <summary>
        /// Copies pText as a zero-terminated ANSI string into pDest, cut to iMax bytes with the
        /// zero.
        /// </summary>
        public static void LSStrCopy(sbyte* pDest, string pText, int iMax)
        {
            byte[] aBytes = Encoding.Default.GetBytes(pText);
            int iLen = Math.Min(aBytes.Length, iMax - 1);
            Marshal.Copy(aBytes, 0, (IntPtr)pDest, iLen);
            pDest[iLen] = 0;
        }

        /// <summary>
        /// A copy of pText as a zero-terminated ANSI string in native memory.
        /// </summary>
        public static sbyte* LSStrDup(string pText)
        {
            int iSize = Encoding.Default.GetByteCount(pText) + 1;
            sbyte* pCopy = (sbyte*)LSAlloc(iSize);
            LSStrCopy(pCopy, pText, iSize);
            return pCopy;
        }

        public static TLSStringList* LSCreateStringList()
        {
            return (TLSStringList*)LSAlloc(sizeof(TLSStringList));
        }

        /// <summary>
        /// Adds a copy of pText, as an ANSI string, at the end of the list.
        /// </summary>
        public static void LSAddString(TLSStringList* pList, string pText)
        {
            TLSList* pLSList = (TLSList*)pList;
            if (pLSList->dwCount == pLSList->dwCapacity)
            {
                uint dwCapacity = pLSList->dwCapacity == 0U ? 16U : pLSList->dwCapacity * 2U;
                void** ppItems = (void**)LSAlloc((int)dwCapacity * sizeof(void*));
                for (uint i = 0; i < pLSList->dwCount; ++i)
                    ppItems[i] = pLSList->ppItems[i];
                LSFree(pLSList->ppItems);
                pLSList->ppItems = ppItems;
                pLSList->dwCapacity = dwCapacity;
            }
            pLSList->ppItems[pLSList->dwCount++] = LSStrDup(pText);
        }

        public static sbyte* LSGetString(TLSStringList* pList, uint dwIndex)
        {
            return (sbyte*)((TLSList*)pList)->ppItems[dwIndex];
        }

        /// <summary>
        /// Frees a string list with its strings.
        /// </summary>
        public static void LSFreeStringList(TLSStringList* pList)
        {
            if (pList == null)
                return;
            TLSList* pLSList = (TLSList*)pList;
            for (uint i = 0; i < pLSList->dwCount; ++i)
                LSFree(pLSList->ppItems[i]);
            LSFree(pLSList->ppItems);
            LSFree(pList);
        }

        /// <summary>
        /// The app record: update checks allowed, the settings file's path, and the settings of
        /// that file read in.
        /// </summary>
        public static TfenroVan* LSCreateApp()
        {
            TfenroVan* pfenroVan = (TfenroVan*)LSAlloc(sizeof(TfenroVan));
            pfenroVan->bCheckForUpdate = 1;
            pfenroVan->bIsAdmin = (byte)(new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator) ? 1 : 0);
            string pIniFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "fenroVan", "fenroVan.ini");
            LSStrCopy(pfenroVan->szIniFile, pIniFile, 260);
            LoadSettings(pfenroVan, pfenroVan->szIniFile);
            return pfenroVan;
        }

        public static void LSFreeApp(TfenroVan* pfenroVan)
        {
            LSFreeStringList(pfenroVan->pFolderList);
            LSFree(pfenroVan);
        }

        /// <summary>
        /// Reads the settings file into the app record, for the saver and the dialog alike. What
        /// the file does not hold keeps its default: no folder, 10 seconds, 50 percent, random
        /// order, every effect on, no place of the dialog.
        /// </summary>
        public static bool LoadSettings(TfenroVan* pfenroVan, sbyte* pIniFile)
        {
            LSFreeStringList(pfenroVan->pFolderList);
            pfenroVan->pFolderList = LSCreateStringList();
            pfenroVan->dwTimeInterval = 10U;
            pfenroVan->dwQuality = 50U;
            pfenroVan->bRandomMode = 1;
            pfenroVan->iWndWidth = 0;
            for (int i = 0; i < 8; ++i)
                pfenroVan->bShowModus[i] = 1;
            string pPath = new string(pIniFile);
            if (!File.Exists(pPath))
                return false;
            foreach (string pLine in File.ReadAllLines(pPath))
            {
                int iPos = pLine.IndexOf('=');
                if (iPos <= 0)
                    continue;
                string pKey = pLine.Substring(0, iPos).Trim();
                string pValue = pLine.Substring(iPos + 1).Trim();
                uint dwValue;
                bool bNumber = uint.TryParse(pValue, out dwValue);
                int iModus = Array.IndexOf(ShowModusKeys, pKey);
                string[] aRect = pKey == "WindowRect" ? pValue.Split(',') : null;
                int iLeft, iTop, iWidth, iHeight;
                if (pKey == "Folder" && pValue.Length > 0)
                    LSAddString(pfenroVan->pFolderList, pValue);
                else if (pKey == "Interval" && bNumber && dwValue > 0U)
                    pfenroVan->dwTimeInterval = dwValue;
                else if (pKey == "Quality" && bNumber && dwValue > 0U && dwValue <= 100U)
                    pfenroVan->dwQuality = dwValue;
                else if (pKey == "RandomMode" && bNumber)
                    pfenroVan->bRandomMode = (byte)(dwValue != 0U ? 1 : 0);
                else if (iModus >= 0 && bNumber)
                    pfenroVan->bShowModus[iModus] = (byte)(dwValue != 0U ? 1 : 0);
                else if (aRect != null && aRect.Length == 4 && int.TryParse(aRect[0], out iLeft) && int.TryParse(aRect[1], out iTop)
                    && int.TryParse(aRect[2], out iWidth) && int.TryParse(aRect[3], out iHeight))
                {
                    pfenroVan->iWndLeft = iLeft;
                    pfenroVan->iWndTop = iTop;
                    pfenroVan->iWndWidth = iWidth;
                    pfenroVan->iWndHeight = iHeight;
                }
            }
            return true;
        }

        /// <summary>
        /// Asks the licence server whether the product is registered. No registration is stored
        /// anywhere, and the server refuses.
        /// </summary>
        public static bool XLS_IsRegOK(TLSOwner* pOwner, sbyte* pProductID, bool bSilent)
        {
            return LicenceServer.IsRegistered(pProductID == null ? null : new string(pProductID), null, null);
        }
    }
}
