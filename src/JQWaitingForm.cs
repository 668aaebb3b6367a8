using System;
using System.Drawing;
using System.Windows.Forms;

namespace DeviceDecode
{
    /// <summary>
    /// 请求进行中显示的等待窗口. Myclose 可在任何线程、甚至在窗口显示之前调用.
    /// </summary>
    public class JQWaitingForm : Form
    {
        private volatile bool closing = false;

        public JQWaitingForm(Form owner)
        {
            Owner = owner;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Size = new Size(200, 60);
            Label label = new Label();
            label.Text = "请稍候...";
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(label);
            Shown += (sender, e) =>
            {
                if (closing)
                    Close();
            };
        }

        public void Myclose()
        {
            closing = true;
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(Close));
            }
        }
    }
}
