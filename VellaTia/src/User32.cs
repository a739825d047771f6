using System;
using System.Runtime.InteropServices;
using System.Text;

namespace VellaTia
{
    public static class User32
    {
        public enum ShowWindowCommands
        {
            /// <summary>
            /// Normal is SW_SHOWNORMAL, which also brings a minimized or maximized window back to
            /// its normal size.
            /// </summary>
            Normal = 1,
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, ShowWindowCommands nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
