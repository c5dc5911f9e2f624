// Stand-in for the Windows shell: ShellExecute, which opens links, folders, the Control Panel and
// starts programs (also with the "runas" verb), and the shell's part of a drop of files onto a
// window (the drop handle, DragQueryFile, DragFinish and PostMessage of WM_DROPFILES). The shell
// is not here: each ShellExecute request is written as a line on standard output and, when the
// environment variable FENROVAN_SHELL_LOG names a file, added to that file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace fenroVan
{
    public static class Shell
    {
        private static readonly Dictionary<IntPtr, string[]> s_Drops = new Dictionary<IntPtr, string[]>();
        private static long s_NextDrop = 0x7000;

        /// <summary>
        /// Records the request "ShellExecute &lt;verb&gt; &lt;file&gt; &lt;parameters&gt;".
        /// </summary>
        public static bool ShellExecute(string pVerb, string pFile, string pParameters)
        {
            string pLine = "ShellExecute " + pVerb + " " + pFile + (string.IsNullOrEmpty(pParameters) ? "" : " " + pParameters);
            Console.WriteLine(pLine);
            string pLog = Environment.GetEnvironmentVariable("FENROVAN_SHELL_LOG");
            if (!string.IsNullOrEmpty(pLog))
                File.AppendAllText(pLog, pLine + Environment.NewLine);
            return true;
        }

        /// <summary>
        /// What the shell does when files are dropped onto a window: makes a drop handle holding
        /// their names and posts WM_DROPFILES (0x233) with it to the window.
        /// </summary>
        public static unsafe void DropFiles(IntPtr hWnd, string[] aFiles)
        {
            IntPtr hDrop;
            lock (s_Drops)
            {
                hDrop = new IntPtr(++s_NextDrop);
                s_Drops.Add(hDrop, aFiles);
            }
            NativeMethods.PostMessage((HWND__*)hWnd, 0x233U, hDrop, IntPtr.Zero);
        }

        internal static string[] GetDrop(IntPtr hDrop)
        {
            string[] aFiles;
            lock (s_Drops)
                return s_Drops.TryGetValue(hDrop, out aFiles) ? aFiles : null;
        }

        internal static void FreeDrop(IntPtr hDrop)
        {
            lock (s_Drops)
                s_Drops.Remove(hDrop);
        }
    }

    public static unsafe partial class NativeMethods
    {
        /// <summary>
        /// With iFile 0xFFFFFFFF the number of files of the drop, else the length of file iFile's
        /// name, which is copied, ANSI and cut to cch bytes with the zero, into lpszFile when that
        /// is not null.
        /// </summary>
        public static uint DragQueryFile(IntPtr hDrop, uint iFile, sbyte* lpszFile, uint cch)
        {
            string[] aFiles = Shell.GetDrop(hDrop);
            if (aFiles == null)
                return 0U;
            if (iFile == 0xFFFFFFFFU)
                return (uint)aFiles.Length;
            if (iFile >= aFiles.Length)
                return 0U;
            byte[] aName = Encoding.Default.GetBytes(aFiles[iFile]);
            if (lpszFile == null)
                return (uint)aName.Length;
            if (cch == 0U)
                return 0U;
            int iLen = Math.Min(aName.Length, (int)cch - 1);
            Marshal.Copy(aName, 0, (IntPtr)lpszFile, iLen);
            lpszFile[iLen] = 0;
            return (uint)iLen;
        }

        public static void DragFinish(IntPtr hDrop)
        {
            Shell.FreeDrop(hDrop);
        }

        /// <summary>
        /// Puts a message into the window's queue, from any thread; it goes through Application's
        /// message filters and then to the window, as on Windows. Mono's own queue is reached
        /// through its internal XplatUI.
        /// </summary>
        public static bool PostMessage(HWND__* hWnd, uint Msg, IntPtr wParam, IntPtr lParam)
        {
            Type aXplatUI = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type aMsg = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
            object aResult = aXplatUI.GetMethod("PostMessage", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                null, new[] { typeof(IntPtr), aMsg, typeof(IntPtr), typeof(IntPtr) }, null)
                .Invoke(null, new object[] { (IntPtr)hWnd, Enum.ToObject(aMsg, Msg), wParam, lParam });
            return (bool)aResult;
        }
    }
}
