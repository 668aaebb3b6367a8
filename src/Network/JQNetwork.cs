/*
 * POSTs form-encoded text to the API endpoint and wraps the reply in a JQHTTPResult. Before each
 * call it picks the endpoint host from AppGlobal.SwitchComCn.
 */
using DeviceDecode.Utils;
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace DeviceDecode.Network
{
    class JQNetwork
    {
        public static string APIUrl = "https://api.cyrotra.com/v15/default";

        public static void Init()
        {
            // Only switches to the .cn host and never switches back, so APIUrl keeps that value
            // for the rest of the process once set.
            if (AppGlobal.SwitchComCn == AppGlobal.SwitchValue.eCnValue)
            {
                APIUrl = "https://api.cyrotra.cn/v15/default";
            }
        }
        public static JQHTTPResult HttpPostData(String param)
        {
            Init();
            JQHTTPResult result = new JQHTTPResult();
            try
            {
                // param is sent exactly as given, so it must already be form-encoded.
                byte[] bytes = Encoding.UTF8.GetBytes(param);
                string url = APIUrl;
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    // Sets TLS 1.2 on the process-wide ServicePointManager, which also affects
                    // later connections elsewhere.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "POST";
                request.KeepAlive = false;
                request.AllowAutoRedirect = true;
                request.ContentType = "application/x-www-form-urlencoded";
                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 2.0.50727; .NET CLR  3.0.04506.648; .NET CLR 3.5.21022; .NET CLR 3.0.4506.2152; .NET CLR 3.5.30729)";
                request.ContentLength = bytes.Length;

                Stream reqStream = request.GetRequestStream();
                reqStream.Write(bytes, 0, bytes.Length);
                reqStream.Close();

                HttpWebResponse response = request.GetResponse() as HttpWebResponse;

                StreamReader stream = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("UTF-8"));
                String retString = stream.ReadToEnd();
                // Assigning result triggers JSON parsing in JQHTTPResult. An exception from that
                // parsing is caught below and reported like a server error.
                result.result = retString;

                stream.Close();

            }
            catch (Exception ex)
            {
                // GetResponse throws WebException on non-success statuses, so those also end up
                // here. error then holds the message, and result stays empty.
                result.error = "服务器异常" + ex.Message;
            }
            return result;
        }
    }
}
