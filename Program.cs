using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace fenroVan
{
    public static class Program
    {
        /// <summary>
        /// The start, as Windows calls a screen saver: /s shows the saver on every screen, /p
        /// &lt;handle&gt; (the preview pane) returns at once, /c (also /c:&lt;handle&gt;) and no argument
        /// open the settings dialog.
        /// </summary>
        [STAThread]
        public static unsafe int Main(string[] args)
        {
            TfenroVan* pfenroVan = Module1.LSCreateApp();
            try
            {
                string pArg = args.Length > 0 ? args[0].Trim().ToLowerInvariant() : "";
                char cMode = pArg.Length > 1 && (pArg[0] == '/' || pArg[0] == '-') ? pArg[1] : 'c';
                if (cMode == 's')
                    RunScrSaver(pfenroVan);
                else if (cMode != 'p')
                {
                    using (TfrmScrSafer aDialog = new TfrmScrSafer(pfenroVan))
                        Application.Run(aDialog);
                }
                return 0;
            }
            finally
            {
                Module1.LSFreeApp(pfenroVan);
            }
        }

        /// <summary>
        /// One saver window for each screen; when one of them ends, all end.
        /// </summary>
        private static unsafe void RunScrSaver(TfenroVan* pfenroVan)
        {
            List<frmScrSafer> aForms = new List<frmScrSafer>();
            ApplicationContext aContext = new ApplicationContext();
            for (int i = 0; i < Screen.AllScreens.Length; ++i)
            {
                frmScrSafer aForm = new frmScrSafer(pfenroVan, i);
                aForm.FormClosed += (sender, e) =>
                {
                    aForms.Remove((frmScrSafer)sender);
                    foreach (frmScrSafer aOther in aForms.ToArray())
                        aOther.DoEndScrSaver();
                    if (aForms.Count == 0)
                        aContext.ExitThread();
                };
                aForms.Add(aForm);
            }
            foreach (frmScrSafer aForm in aForms.ToArray())
                aForm.Show();
            Application.Run(aContext);
        }
    }
}
