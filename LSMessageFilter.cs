using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace fenroVan
{
public partial class LSMessageFilter : IMessageFilter, IDisposable
{
    private TfrmScrSafer FOwner;
    private unsafe TLSStringList* m_pDropStringList;
    private unsafe TLSOwner* m_pLSOwner;
    private unsafe void ReleaseNativeResources()
    {
        TLSStringList* dropStringList = this.m_pDropStringList;
        TLSOwner*      lsOwner;
        if (dropStringList != null)
            Module1.bic(dropStringList);
        // Nulled after release so a second Dispose skips it.
        this.m_pDropStringList = null;
        lsOwner = this.m_pLSOwner;
        if (lsOwner != null)
            Module1.bii(lsOwner);
        this.m_pLSOwner = null;
        // Keeps this object reachable until both releases finish.
        GC.KeepAlive((object) this);
    }
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // With disposing false, nothing is released.
        if (disposing)
            this.ReleaseNativeResources();
    }
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize((object) this);
    }
}
}
