/*
 * Application context that creates and shows the main form and subscribes to its FormClosed event.
 * The message loop keeps running until a subscribed form closes while Application.OpenForms is
 * empty.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeviceDecode
{
    internal class MultiFormApplictionStart : ApplicationContext
    {
        private void onFormClosed(object sender, System.EventArgs e)
        {
            // Closing a form while others remain open leaves the message loop running.
            if (Application.OpenForms.Count == 0)
            {
                this.ExitThread();
            }
        }
        public MultiFormApplictionStart()
        {
            List<System.Windows.Forms.Form> forms = new List<System.Windows.Forms.Form> {
                new MainForm(),
            };
            foreach (System.Windows.Forms.Form form in forms)
            {
                form.FormClosed += onFormClosed;
            }
            foreach (System.Windows.Forms.Form form in forms)
            {
                form.Show();
            }
        }
    }
}
