/*
 * Base for background jobs that run a subclass's Do_Work on a worker thread while an optional
 * modal waiting form blocks the main window. StartWork moves the call onto the main window's
 * thread, startAction wires the handlers, starts the worker and shows the form, and Close
 * dismisses that form when the job ends.
 */
using DeviceDecode.Model;
using System.ComponentModel;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

namespace DeviceDecode.Network
{
    internal abstract class JQBackgroundHandle : BackgroundWorker
    {
        private delegate void MainUICallback(RunWorkerCompletedEventHandler complete);//创建委托类型

        public bool IsShowWaitingForm = true;

        protected abstract void Do_Work(object sender, DoWorkEventArgs e);//定义抽象方法,通过DoWork事件关联

        public JQBackgroundHandle(JQWaitingForm form)
        {
            result = new JQHTTPResult();
            waitingForm = form;
        }

        public int op { get; set; }

        public string data { get; set; }

        public JQWaitingForm waitingForm { get; set; }

        public JQHTTPResult result { get; set; }

        public JQResponse response { get; set; }


        public void Close()
        {
            if (IsShowWaitingForm)
            {
                if (waitingForm != null && !waitingForm.IsDisposed)
                {
                    this.waitingForm.Myclose();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. RunWorkerAsync is called before ShowDialog, which blocks here
        /// until the form is closed (for example through Close), then disposes it. A new form
        /// replaces the one passed to the constructor whenever the waiting form is enabled.
        /// </summary>
        private void startAction(RunWorkerCompletedEventHandler complete)
        {
            if (IsShowWaitingForm)
            {
                this.waitingForm = new JQWaitingForm(MainForm.getInstance());//窗体初始化
            }
            this.WorkerSupportsCancellation = true;
            this.DoWork += this.Do_Work;//关联事件处理程序
            this.RunWorkerCompleted += complete;//关联完成事事件
            this.RunWorkerAsync();
            if (IsShowWaitingForm)
            {
                waitingForm.ShowDialog(); //打开线程中的等待窗口
                waitingForm.Dispose();
            }

        }

        public virtual void StartWork(RunWorkerCompletedEventHandler complete)
        {
            // Invoke moves the call to the main window's thread, so the form is created there and
            // the worker raises RunWorkerCompleted on that thread.
            if (MainForm.getInstance().InvokeRequired)
            {
                MainForm.getInstance().Invoke(new MainUICallback(this.startAction), complete);
                return;
            }
            startAction(complete);
        }
    }
}
