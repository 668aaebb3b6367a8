/*
 * Shows a small borderless "please wait" box centred on screen while a request runs, and lets any
 * thread close it through Myclose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DeviceDecode
{
    /// <summary>
    /// 请求进行中显示的等待窗口. Myclose 可在任何线程、甚至在窗口显示之前调用: 不在界面线程上时只做标记,
    /// 由窗口自己的定时器在界面线程上关闭窗口. 定时器消息也唤醒嵌套的模态循环, 使外层等待窗口在内层结束后能关闭.
    /// </summary>
    public class JQWaitingForm : Form
    {
        /// <summary>
        /// Volatile so that a flag set by Myclose on a worker thread is seen by the timer tick on
        /// the UI thread.
        /// </summary>
        private volatile bool closing = false;
        private Timer timer = new Timer();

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
            timer.Interval = 50;
            // Runs every 50 ms on the UI thread. The Visible check keeps the form from closing
            // before it is shown, so an early Myclose takes effect once the form appears.
            timer.Tick += (sender, e) =>
            {
                if (closing && Visible)
                    Close();
            };
            timer.Start();
        }

        public void Myclose()
        {
            closing = true;
            // Closes at once only when called on the UI thread of a shown form; in every other
            // case the timer closes it.
            if (IsHandleCreated && !InvokeRequired && Visible)
                Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
