/*
 * Creates the layout for one print page. It picks the bold variant when the printer's fontSize is
 * 3, and scales either variant from a device capability of the page's printer.
 */
using System;
using DeviceDecode.Model;

namespace DeviceDecode.Utils
{
    class JQPrintLayoutFactory
    {
        public static JQPrintLayout CreatePrintLayout(JQPrinter print,System.Drawing.Printing.PrintPageEventArgs e)
        {
            System.Windows.Forms.Panel pane = new System.Windows.Forms.Panel();
            // GetHdc locks e.Graphics until ReleaseHdc is called. Ratio is the capability value /
            // 576, so 576 gives 1.0 and 288 gives 0.5.
            int dpiX = JQPrintLayout.GetDeviceCaps(e.Graphics.GetHdc(), 8);
            e.Graphics.ReleaseHdc();
            if (print.fontSize == 3)
            {
                return new JQBoldPrintLayout(pane, dpiX / 576f);
            }
            return new JQPrintLayout(pane, dpiX / 576f);
        }

        /// <summary>
        /// 清理打印布局,释放对象
        /// </summary>
        /// <param name="item"></param>
        public static void Clear(JQPrintLayout item)
        {
            item.Clear();

            item = null;

            GC.Collect();
        }
    }
}
