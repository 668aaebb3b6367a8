/*
 * Hides the horizontal scroll bar of the attached window on every message it receives, before
 * default processing runs.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DeviceDecode.UI
{
    class SubWindow : NativeWindow
    {
        private const int SB_HORZ = 0;
        private const int SB_VERT = 1;

        [DllImport("user32.dll")]
        public static extern int ShowScrollBar(IntPtr hWnd, int iBar, int bShow);

        protected override void WndProc(ref Message m)
        {
            ShowScrollBar(m.HWnd, SB_HORZ, 0);
            base.WndProc(ref m);
        }
    }
}
