using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DeviceDecode;
using DeviceDecode.Network;
using DeviceDecode.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeviceDecode.Tests
{
    /// <summary>
    /// One stand-in API server and one data folder for the whole run, and the main window that
    /// the client's handles show their waiting form over, as the program sets them up at start.
    /// </summary>
    public static class TestEnv
    {
        public static MainForm Main;
        public static ApiServer.Server Server;

        public static void Init()
        {
            if (Main != null)
            {
                return;
            }
            JQSettingInfo.JQCurrentDir = Path.Combine(Path.GetTempPath(), "jqtest-" + Guid.NewGuid().ToString("N")) + "/";
            JQNetwork.APIUrl = "http://127.0.0.1:" + StartServer() + "/";
            Main = new MainForm();
        }

        /// <summary>
        /// A fresh server with the seed menu and desks, for tests that count orders.
        /// </summary>
        public static void ResetServer()
        {
            Init();
            JQNetwork.APIUrl = "http://127.0.0.1:" + StartServer() + "/";
        }

        private static int StartServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Thread t = new Thread(() => ApiServer.Server.Main(new[] { port.ToString() }));
            t.IsBackground = true;
            t.Start();
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (TcpClient c = new TcpClient("127.0.0.1", port))
                        return port;
                }
                catch (SocketException)
                {
                    Thread.Sleep(50);
                }
            }
            throw new InvalidOperationException("API stand-in did not start");
        }

        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }
    }

    /// <summary>
    /// Answers the modal windows a job opens (message boxes, the payment dialog) from a timer on
    /// the test's thread, and records each message box's text.
    /// </summary>
    public class Dialogs : IDisposable
    {
        public List<string> Messages = new List<string>();
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private Func<Form, bool> answer;
        private HashSet<Form> seen = new HashSet<Form>();

        public Dialogs(Func<Form, bool> answer = null)
        {
            this.answer = answer;
            timer.Interval = 50;
            timer.Tick += Tick;
            timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            List<Form> open = new List<Form>(EnumerateForms());
            // A window waiting on a request is answered once the request is done.
            bool waiting = open.Exists(f => f is JQWaitingForm && f.Visible);
            foreach (Form f in open)
            {
                if (!f.Visible)
                    continue;
                if (f.GetType().Name == "MessageBoxForm")
                {
                    // Answered as its OK button does, until it is gone; its text is taken once.
                    if (!seen.Contains(f))
                    {
                        seen.Add(f);
                        Messages.Add((string)TestEnv.Field(f, "msgbox_text"));
                    }
                    f.DialogResult = DialogResult.OK;
                }
                else if (answer != null && !waiting && answer(f))
                {
                    answer = null;
                }
            }
        }

        private IEnumerable<Form> EnumerateForms()
        {
            foreach (Form f in Application.OpenForms)
                yield return f;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
