/*
 * Releases a message filter's two native pointers through the dispose pattern, freeing each with
 * its Module1 call and then nulling it.
 */
using System;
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
        if (this.m_pDropStringList != null)
            Module1.LSFreeStringList(this.m_pDropStringList);
        // Nulling the pointer makes a repeat Dispose skip the free calls.
        this.m_pDropStringList = null;
        if (this.m_pLSOwner != null)
            Module1.LSFreeOwner(this.m_pLSOwner);
        this.m_pLSOwner = null;
        // Keeps this object reachable until both frees have run.
        GC.KeepAlive(this);
    }
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
            this.ReleaseNativeResources();
    }
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
}
