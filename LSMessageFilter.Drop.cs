using System;
using System.Windows.Forms;

namespace fenroVan
{
    public partial class LSMessageFilter
    {
        private const int WM_DROPFILES = 0x233;

        /// <summary>
        /// The drop filter of the settings dialog: folders dropped onto it go to its OnDropFiles.
        /// </summary>
        public unsafe LSMessageFilter(TfrmScrSafer pOwner)
        {
            this.FOwner = pOwner;
            this.m_pDropStringList = Module1.LSCreateStringList();
            this.m_pLSOwner = (TLSOwner*)Module1.LSAlloc(sizeof(TLSOwner));
        }

        /// <summary>
        /// Reads the names of a drop (WM_DROPFILES) into m_pDropStringList and hands them to the
        /// dialog; any other message goes on.
        /// </summary>
        public unsafe bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_DROPFILES)
                return false;
            Module1.LSFreeStringList(this.m_pDropStringList);
            this.m_pDropStringList = Module1.LSCreateStringList();
            uint dwCount = NativeMethods.DragQueryFile(m.WParam, 0xFFFFFFFFU, null, 0U);
            for (uint i = 0; i < dwCount; ++i)
            {
                uint dwLen = NativeMethods.DragQueryFile(m.WParam, i, null, 0U);
                sbyte* pFile = (sbyte*)Module1.LSAlloc((int)dwLen + 1);
                NativeMethods.DragQueryFile(m.WParam, i, pFile, dwLen + 1U);
                Module1.LSAddString(this.m_pDropStringList, new string(pFile));
                Module1.LSFree(pFile);
            }
            NativeMethods.DragFinish(m.WParam);
            this.FOwner.OnDropFiles(this.m_pDropStringList);
            GC.KeepAlive(this);
            return true;
        }
    }
}
