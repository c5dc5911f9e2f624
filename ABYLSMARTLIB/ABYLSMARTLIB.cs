using System.Runtime.InteropServices;

namespace ABYLSMARTLIB
{
    /// <summary>
    /// The user's configuration record of the native core. Each field stands at its offset in the
    /// native record.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 732)]
    public struct TLSUserConfig
    {
        /** @brief bit 0: the homepage link is on */
        [FieldOffset(72)] public int dwFlags;
        /** @brief 1 - the dialog takes over the owner's gauge windows (DoShowNormal) */
        [FieldOffset(730)] public byte bAltGauge;
    }

    /// <summary>
    /// The file functions' record of the native core (Module1.FileExists, LSDeleteFile,
    /// LSGetFileSize); nothing of it is read.
    /// </summary>
    public struct TLSFile { public int unused; }

    /** @brief skin record of the native core; the dialog holds a pointer to one and reads nothing */
    public struct TLSSkin { public int unused; }

    /** @brief error handler record of the native core; the dialog holds a pointer to one and reads nothing */
    public struct TLSErrHandler { public int unused; }

    /** @brief dragged files record of the native core; the dialog holds a pointer to one and reads nothing */
    public struct TLSDragFiles { public int unused; }

    /** @brief language file record of the native core; the dialog holds a pointer to one and reads nothing */
    public struct tag_TLSLngFil { public int unused; }
}
