/*
 * Bold variant of the print layout: it runs the base constructor, then replaces the column
 * offsets, the line wrap width and all three fonts with larger ones, and creates a new measuring
 * Graphics on the same panel.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using DeviceDecode.Model;

namespace DeviceDecode.Utils
{
    /// <summary>
    /// 加粗打印模板
    /// </summary>
    class JQBoldPrintLayout:JQPrintLayout
    {
        public JQBoldPrintLayout(Panel pane, float ratio)
            : base(pane, ratio)
        {
            // Column offsets and the wrap width of 18 used by the two-argument LineFeed replace
            // the base values of 6/156/196/241 and 20.
            lefts = new int[4] {0, 154, 192, 237 };
            LineChars = 18;
            fontL = new Font("微软雅黑", 12 * ratio, GraphicsUnit.Point);
            fontB = new Font("微软雅黑", 20 * ratio, GraphicsUnit.Point);
            fontD = new Font("微软雅黑", 12 * ratio, FontStyle.Strikeout);
            this.pane = pane;
            graphics = this.pane.CreateGraphics();
            graphics.PageUnit = GraphicsUnit.Pixel;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            sf = new System.Drawing.StringFormat();
            sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
        }
    }
}
