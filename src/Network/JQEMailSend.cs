/*
 * Emails an error report whose body is the current user info as JSON followed by a message.
 * Callers first set the static AcceptAddress, SendAddress and SendPwd, and every send method calls
 * Checking, which validates them and derives SendName. The mail can go through a local relay
 * without credentials, an authenticated SMTP host on the client's default port, or an SSL SMTP
 * host whose address and port come from environment variables. SMTP failures are written to the
 * error log and are not rethrown.
 */
using System;
using System.Text;
using System.Net.Mail;
using System.Net;
using DeviceDecode.Utils;
using Newtonsoft.Json;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace DeviceDecode.Network
{
    class JQEMailSend
    {
        private JQEMailSend()
        { }

        /// <summary>
        /// Shared settings. All three must be non-blank before any send happens, and SendPwd is
        /// used as the SMTP password.
        /// </summary>
        public static string AcceptAddress = string.Empty;//接收信箱
        public static string SendAddress = string.Empty;//发送信箱
        private static string SendName = string.Empty;//发送者姓名
        public static string SendPwd = string.Empty;//发送信箱授权码

        /// <summary>
        /// Blank and whitespace-only values fail. On success it sets SendName to the text before
        /// '@', so "ops@host" gives "ops". An address without '@' makes IndexOf return -1, and
        /// Substring then throws.
        /// </summary>
        public static bool Checking()
        {
            if (AcceptAddress.Trim().Length > 0 && SendAddress.Trim().Length > 0 && SendPwd.Trim().Length > 0)
            {
                SendName = SendAddress.Substring(0, SendAddress.IndexOf("@"));
                return true;
            }
            else
            {
                return false;
            }
        }

        //本机邮件服务发送
        public void SendMailLocalhost(string message)
        {
            // Returns silently when the settings are incomplete, so the caller gets no signal.
            if (!Checking())
            {
                return;
            }
            using (MailMessage msgMail = new MailMessage())
            {
                msgMail.To.Add(AcceptAddress);
                msgMail.From = new MailAddress(SendAddress, SendName, Encoding.UTF8);
                msgMail.Subject = "PC错误信息";
                msgMail.SubjectEncoding = Encoding.UTF8;
                // Clears the password on the shared JQSettingInfo.userInfo object itself before
                // serializing it. The change stays on that object after the mail is sent.
                JQSettingInfo.userInfo.password = null;
                // Body is the user info JSON, a CRLF, then the message, and a null message becomes
                // empty.
                msgMail.Body = string.Format("{0}\r\n{1}", JsonConvert.SerializeObject(JQSettingInfo.userInfo), message ?? string.Empty);
                msgMail.BodyEncoding = Encoding.UTF8;
                msgMail.IsBodyHtml = false;
                msgMail.Priority = MailPriority.High;
                // Local relay with no credentials and the client's default port.
                SmtpClient client = new SmtpClient();
                client.Host = "localhost";
                using (client)
                {
                    // Only the send is guarded. To.Add and the MailAddress constructor run earlier
                    // and throw to the caller on a malformed address.
                    try
                    {
                        client.Send(msgMail);
                    }
                    catch (SmtpException theException)
                    {
                        JQSysInfo.WriteErrLog(string.Format("出现应用程序未处理的异常：" + DateTime.Now + "\r\n" +
                            "异常类型：{0}\r\n" +
                            "异常消息：{1}\r\n" +
                            "异常信息：{2}\r\n",
                        theException.GetType().Name,
                        theException.Message,
                        theException.StackTrace));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the same message and sends it through the same localhost relay as
        /// SendMailLocalhost.
        /// </summary>
        public void SendMailLocalhost2(string message)
        {
            if (!Checking())
            {
                return;
            }
            using (MailMessage msgMail = new MailMessage())
            {
                msgMail.To.Add(AcceptAddress);
                msgMail.From = new MailAddress(SendAddress, SendName, Encoding.UTF8);
                msgMail.Subject = "PC错误信息";
                msgMail.SubjectEncoding = Encoding.UTF8;
                JQSettingInfo.userInfo.password = null;
                msgMail.Body = string.Format("{0}\r\n{1}", JsonConvert.SerializeObject(JQSettingInfo.userInfo), message ?? string.Empty);
                msgMail.BodyEncoding = Encoding.UTF8;
                msgMail.IsBodyHtml = false;
                msgMail.Priority = MailPriority.High;
                SmtpClient client = new SmtpClient();
                client.Host = "localhost";
                using (client)
                {
                    try
                    {
                        client.Send(msgMail);
                    }
                    catch (SmtpException theException)
                    {
                        JQSysInfo.WriteErrLog(string.Format("出现应用程序未处理的异常：" + DateTime.Now + "\r\n" +
                            "异常类型：{0}\r\n" +
                            "异常消息：{1}\r\n" +
                            "异常信息：{2}\r\n",
                        theException.GetType().Name,
                        theException.Message,
                        theException.StackTrace));
                    }
                }
            }
        }

        //SMTP发送
        public static void SendMailSMTP(string message)
        {
            if (!Checking())
            {
                return;
            }
            using (MailMessage msgMail = new MailMessage())
            {
                msgMail.To.Add(AcceptAddress);
                msgMail.From = new MailAddress(SendAddress, SendName, Encoding.UTF8);
                msgMail.Subject = "PC错误信息";
                msgMail.SubjectEncoding = Encoding.UTF8;

                // Same shared-password clearing and body layout as the localhost methods.
                JQSettingInfo.userInfo.password = null;
                msgMail.Body = string.Format("{0}\r\n{1}", JsonConvert.SerializeObject(JQSettingInfo.userInfo), message ?? string.Empty);
                msgMail.BodyEncoding = Encoding.UTF8;
                msgMail.IsBodyHtml = false;
                msgMail.Priority = MailPriority.High;
                SmtpClient client = new SmtpClient();
                // Authenticates as SendAddress with SendPwd. Port is not set, so the SmtpClient
                // default applies, unlike the SSL variant, which uses SendServicePort.
                client.Credentials = new NetworkCredential(SendAddress, SendPwd);
                client.Host = SendServiceHost;
                using (client)
                {
                    try
                    {
                        client.Send(msgMail);
                    }
                    catch (SmtpException theException)
                    {
                        JQSysInfo.WriteErrLog(string.Format("出现应用程序未处理的异常：" + DateTime.Now + "\r\n" +
                        "异常类型：{0}\r\n" +
                        "异常消息：{1}\r\n" +
                        "异常信息：{2}\r\n",
                        theException.GetType().Name,
                        theException.Message,
                        theException.StackTrace));
                    }
                }
            }
        }

        //SSL SMTP发送
        public static void SendMailSSLSMTP(string message)
        {
            if (!Checking())
            {
                // Prints "false" or "true" to the console to show whether the settings passed
                // Checking.
                Console.WriteLine("false");
                return;
            }
            Console.WriteLine("true");
            using (MailMessage msgMail = new MailMessage())
            {
                msgMail.To.Add(AcceptAddress);
                msgMail.From = new MailAddress(SendAddress, SendName, Encoding.UTF8);
                msgMail.Subject = "PC错误信息";
                msgMail.SubjectEncoding = Encoding.UTF8;
                JQSettingInfo.userInfo.password = null;
                msgMail.Body = string.Format("{0}\r\n{1}", JsonConvert.SerializeObject(JQSettingInfo.userInfo), message ?? string.Empty);
                msgMail.BodyEncoding = Encoding.UTF8;
                msgMail.IsBodyHtml = false;
                msgMail.Priority = MailPriority.High;
                SmtpClient client = new SmtpClient();
                client.Credentials = new NetworkCredential(SendAddress, SendPwd);
                client.Port = SendServicePort;
                client.Host = SendServiceHost;
                // SmtpClient's EnableSsl negotiates TLS on a plain connection, which fits the
                // default port 587.
                client.EnableSsl = true;
                using (client)
                {
                    try
                    {
                        client.Send(msgMail);
                    }
                    catch (SmtpException theException)
                    {
                        JQSysInfo.WriteErrLog(string.Format("出现应用程序未处理的异常：" + DateTime.Now + "\r\n" +
                        "异常类型：{0}\r\n" +
                        "异常消息：{1}\r\n" +
                        "异常信息：{2}\r\n",
                        theException.GetType().Name,
                        theException.Message,
                        theException.StackTrace));
                    }
                }
            }
        }

        // 环境变量 JQ_SMTP_HOST、JQ_SMTP_PORT 可指定其他 SMTP 服务器
        private static readonly string SendServiceHost = Environment.GetEnvironmentVariable("JQ_SMTP_HOST") ?? "smtp.qq.com";
        /// <summary>
        /// Both values are read once when the type is initialized. A JQ_SMTP_PORT that is not an
        /// integer makes int.Parse throw, and the first use of the class then fails with a
        /// TypeInitializationException.
        /// </summary>
        private static readonly int SendServicePort = int.Parse(Environment.GetEnvironmentVariable("JQ_SMTP_PORT") ?? "587");
    }
}
