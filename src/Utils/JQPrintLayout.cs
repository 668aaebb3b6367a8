/*
 * Composes a printout as Label and PictureBox controls on a Panel, then replays them onto a print
 * page. Positions are given in layout units and multiplied by ratio. Text is measured on a
 * Graphics made from the panel, so each Add method can set the control height and return it
 * divided back by ratio, for the caller to add to top for the next line. Fill the layout first,
 * call Draw inside a PrintPage handler, and call Clear last; after Clear the object cannot be
 * used.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace DeviceDecode.Utils
{
    /// <summary>
    /// 打印设计面板,用户自定义打印格式
    /// </summary>
    class JQPrintLayout
    {

        /// <summary>
        /// Win32 GetDeviceCaps; JQPrintLayoutFactory reads a printer capability through it to
        /// derive ratio.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(
            System.IntPtr hdc, // handle to DC
            int nIndex // index of capability
        );
        #region 属性变量

        protected Font fontL;
        protected Font fontB;
        protected Font fontD;
        protected StringFormat sf;
        protected Panel pane;
        protected Graphics graphics;
        protected float ratio = 1.0f;
        /// <summary>
        /// X offsets indexed by the left argument of the Add methods; an index outside 0–3 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int[] lefts = new int[4] { 6, 156, 196, 241 };
        protected int width = 40; 

        protected int LineChars = 20;//每行显示最大字符量

        #endregion

        /// <summary>
        /// 初始化面板,所有放置到该面板的文本都是按当前形式显示
        /// </summary>
        /// <param name="pane">打印布局.A4(210mm*297mm)</param>
        /// <param name="ratio">缩放比例.每毫米对应的点数</param>
        public JQPrintLayout(Panel pane, float ratio)
        {
            this.ratio = ratio;
            // The lower bound keeps every height that is divided by ratio finite.
            if (this.ratio <= 0.01f)
            {
                this.ratio = 0.01f;
            }

            fontL = new Font("宋体", 10.5f*ratio, GraphicsUnit.Point);
            fontB = new Font("宋体", 18.5f * ratio, GraphicsUnit.Point);
            fontD = new Font("宋体", 10.5f * ratio, FontStyle.Strikeout);

            this.pane = pane;
            // This Graphics only measures text; Draw paints with the page's own Graphics.
            graphics = this.pane.CreateGraphics();            
            graphics.PageUnit = GraphicsUnit.Pixel;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            sf = new System.Drawing.StringFormat();
            // Trailing spaces count toward measured size, which matters for space-padded text.
            sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
        }

        /// <summary>
        /// 在设计板上添加文本
        /// </summary>
        /// <param name="left">相对于左边位置,位置参数</param>
        /// <param name="top">相对于顶部位置</param>
        /// <param name="text">添加文本内容</param>
        /// <returns>文本占用行数</returns>
        public int AddNormalLine(int left,int top, string text)
        {
            Label lbl = new Label();
            lbl.Text = text;
            lbl.Left = (int) (lefts[left]*ratio);
            lbl.Font = fontL;            
            lbl.ForeColor = Color.Black;
            lbl.Top = (int) (top*ratio);
            // Text is measured with a 500-pixel wrap width. The label keeps its default width,
            // which Draw ignores because it paints the text unbounded at the label's location.
            SizeF size = graphics.MeasureString(text, fontL, 500, this.sf);

            pane.Controls.Add(lbl);
            lbl.Height = (int) Math.Ceiling(size.Height);

            // The height goes back to layout units and is truncated: with ratio 1.5, a measured
            // 21.3 px becomes a 22 px label, and the method returns 14.
            return (int)(lbl.Height/ratio);
        }

        /// <summary>
        /// 在设计板上添加文本
        /// </summary>
        /// <param name="top">相对于顶部位置</param>
        /// <param name="text">添加文本内容</param>
        /// <returns>文本占用行数</returns>
        public int AddNormalLine(int top, string text)
        {
            Label lbl = new Label();
            lbl.Text = text;
            // Starts at x 0 and, unlike the indexed overload, also sets the label width, with a
            // 1000-pixel wrap limit.
            lbl.Left = 0;
            lbl.Font = fontL;
            lbl.ForeColor = Color.Black;
            lbl.Top = (int)(top * ratio);
            SizeF size = graphics.MeasureString(text, fontL, 1000, this.sf);

            pane.Controls.Add(lbl);
            lbl.Width = (int)Math.Ceiling(size.Width);
            lbl.Height = (int)Math.Ceiling(size.Height);

            return (int)(lbl.Height / ratio);
        }

        /// <summary>
        /// 添加二维码
        /// </summary>
        /// <param name="left"> 背景X位置</param>
        /// <param name="top">背景Y的位置</param>
        /// <param name="bmp"></param>
        /// <returns>返回图片高度</returns>
        public int AddBitmap(int left, int top, Bitmap bmp)
        {
            System.Windows.Forms.PictureBox pb = new PictureBox();
            pb.Image = bmp;
            pb.Left = (int)(lefts[left] * ratio);
            pb.Top = (int)(top* ratio);
            // The size is a fixed 150×150 pixels whatever the ratio, so the returned height is
            // 150/ratio, e.g. 75 at ratio 2. Draw ignores Left and centres the picture.
            pb.Width = 150;
            pb.Height = 150;
            pane.Controls.Add(pb);
            return (int)(pb.Height / ratio);
        }

        /// <summary>
        /// 在设计板上添加文本
        /// </summary>
        /// <param name="left">相对于左边位置,位置参数</param>
        /// <param name="top">相对于顶部位置</param>
        /// <param name="text">添加文本内容</param>
        /// <returns>文本占用行数</returns>
        public int AddTitleLine(int left, int top, string text)
        {
            Label lbl = new Label();
            lbl.Text = text;
            lbl.Left = (int) (lefts[left]*ratio);
            lbl.Font = fontB;
            lbl.ForeColor = Color.Black;
            lbl.Top = (int) (top*ratio);
            SizeF size = graphics.MeasureString(text, fontB, 500, this.sf);

            pane.Controls.Add(lbl);
            lbl.Height = (int) Math.Ceiling(size.Height);

            return (int)(lbl.Height / ratio);
        }

        public int AddDeleteLine(int left, int top, string text)
        {
            Label lbl = new Label();
            lbl.Text = text;
            lbl.Left = (int) (lefts[left]*ratio);
            lbl.Font = fontD;
            lbl.ForeColor = Color.Black;
            lbl.Top = (int) (top*ratio);
            SizeF size = graphics.MeasureString(text, fontD, 500, this.sf);

            pane.Controls.Add(lbl);
            lbl.Height = (int) Math.Ceiling(size.Height);

            // For column 0, a row of ▁ characters is added at x 0 through the other overload. It
            // is raised by the ceiling of the measured pixel height integer-divided by 3, so 20.2
            // px moves it up 7.
            if (left == 0)
                AddNormalLine(top - (int)Math.Ceiling(size.Height) / 3, "▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁▁");

            return (int)(lbl.Height / ratio);
        }

        /// <summary>
        /// 核打印纸一样宽的分割线
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        public int AddSeperator(int left, int top)
        {
            return AddNormalLine(left, top, "-------------------------------------------------------");
        }

        #region 字符串操作,剪切,分行等

        /// <summary>
        /// 字符串按 w 长度自动换行
        /// </summary>
        /// <param name="single"></param>
        /// <param name="start">开始计数行数</param>
        /// <param name="w"></param>
        /// <param name="sep"></param>
        /// <returns></returns>
        public string LineFeed(string single, int start,int w, string sep)
        {
            string str = single;
            // The line count is length / w, plus one only when the remainder exceeds 2, so a
            // remainder of 1 or 2 stays on the last segment. "abcdefghij" with w 4 gets one
            // separator at index 4 and keeps "efghij" as the tail. A w of 0 throws
            // DivideByZeroException here.
            int line = str.Length/w;
                
            if (str.Length%w >2)
            {
                line++;
            }
            //这里专门为安卓点菜小团队添加代码 - 导致XP 添加WX40不正确,必须从前面切割
            for (int i = line-1; i >=0+start; i--)
            {
                str = str.Insert(i*w, sep);
            }

            return str;
        }

        /// <summary>
        /// 字符串按 LineChars 长度自动换行
        /// </summary>
        /// <param name="single"></param>
        /// <param name="sep"></param>
        /// <returns></returns>
        public string LineFeed(string single, string sep)
        {
            string str = single;
            // Same rule, with w = LineChars and start 1: 45 characters at width 20 leave remainder
            // 5, so there are 3 lines and separators go in at 40, then at 20.
            int line = str.Length/LineChars;
            if (str.Length%LineChars > 2)
            {
                line++;
            }
            //这里专门为安卓点菜小团队添加代码 - 导致XP 添加WX40不正确,必须从前面切割
            for (int i = line-1; i >=1; i--)
            {
                str = str.Insert(i*LineChars, sep);
            }

            return str;
        }


        #endregion

        /// <summary>
        /// 将制作好的打印内容打印到纸上
        /// </summary>
        /// <param name="e">打印页面e</param>
        public void Draw(PrintPageEventArgs e)
        {
            foreach (Control ctl in pane.Controls)
            {
                // Exact type tests, so subclasses of Label or PictureBox are not printed.
                if (ctl.GetType() == typeof (Label))
                {
                    SolidBrush b = new SolidBrush(ctl.ForeColor);
                    e.Graphics.DrawString(ctl.Text, ctl.Font, b, ctl.Location);

                    b.Dispose();
                    b = null;
                }
                else if(ctl.GetType() == typeof(PictureBox))
                {
                    PictureBox pic = ctl as PictureBox;
                    int w = e.PageBounds.Width;
                    int pw = pic.Width;
                    int ph = pic.Height;
                    // Centres horizontally: page width 300 at ratio 2 with a 150-wide picture
                    // gives x = (600−150)/2 = 225. The vertical position is the picture's Top.
                    e.Graphics.DrawImage(pic.Image, (w * ratio - pw) / 2f, pic.Top, pw, ph);
                }
            }
        }

        public void Clear()
        {
            // When pane is null the graphics are left alone, but sf and the fonts are still
            // disposed.
            if (pane != null)
            {
                graphics.Dispose();
                foreach (Control item in pane.Controls)
                {
                    item.Dispose();
                }
                pane.Controls.Clear();
                pane.Dispose();
            }
            sf.Dispose();
            fontL.Dispose();
            fontB.Dispose();
            fontD.Dispose();
        }
    }
}
