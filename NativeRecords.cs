using System.Runtime.InteropServices;

namespace fenroVan
{
    /// <summary>
    /// The app record of the native core. It lives in native memory (Module1.LSCreateApp); each
    /// field stands at its offset in the native record.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 5944)]
    public unsafe struct TfenroVan
    {
        /** @brief folders of the pictures, as the settings file names them */
        [FieldOffset(0)] public TLSStringList* pFolderList;
        /** @brief seconds each picture stays on screen */
        [FieldOffset(8)] public uint dwTimeInterval;
        /** @brief size of the effect frames in percent of the screen */
        [FieldOffset(12)] public uint dwQuality;
        /** @brief 1 - pictures in random order */
        [FieldOffset(16)] public byte bRandomMode;
        /** @brief 1 - effect switched on, in the order of frmScrSafer.GetShowModusActive */
        [FieldOffset(17)] public fixed byte bShowModus[8];
        /** @brief place and size of the settings dialog (TfrmScrSafer.APMSaveWindowRect), width 0
            for none */
        [FieldOffset(28)] public int iWndLeft;
        [FieldOffset(32)] public int iWndTop;
        [FieldOffset(36)] public int iWndWidth;
        [FieldOffset(40)] public int iWndHeight;
        /** @brief 1 - the program runs elevated */
        [FieldOffset(4335)] public byte bIsAdmin;
        /** @brief id of the notify thread */
        [FieldOffset(4336)] public uint dwNotifyThreadID;
        /** @brief path of the settings file, ANSI */
        [FieldOffset(4348)] public fixed sbyte szIniFile[260];
        /** @brief 1 - update checks allowed */
        [FieldOffset(5886)] public byte bCheckForUpdate;
        /** @brief 1 - the program is closing */
        [FieldOffset(5940)] public byte bClosing;
    }

    /// <summary>
    /// The LS list: a count and a growing array of item pointers in native memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct TLSList
    {
        public uint dwCount;
        public uint dwCapacity;
        public void** ppItems;
    }

    /// <summary>
    /// The LS string list: a TLSList whose items are ANSI strings, so a TLSStringList* can be cast
    /// to TLSList*.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TLSStringList
    {
        public TLSList List;
    }

    /// <summary>
    /// The owner record of a window of the program. Each field stands at its offset in the native
    /// record. On 64 bits the handles at 28, 32 and 36 overlap.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 112)]
    public unsafe struct TLSOwner
    {
        /** @brief 1 - the window is running */
        [FieldOffset(13)] public byte bRunning;
        [FieldOffset(28)] public HWND__* hWndParent;
        [FieldOffset(32)] public HWND__* hWndAltGauge2;
        [FieldOffset(36)] public HWND__* hWndAltGauge;
        /** @brief 1 - update checks switched off */
        [FieldOffset(72)] public byte bNoUpdateCheck;
        /** @brief the owner's main window (Module1.SetMainWindow) */
        [FieldOffset(80)] public HWND__* hWndMain;
        /** @brief 1 - the window is closing */
        [FieldOffset(109)] public byte bClosing;
    }
}
