/*
 * Wraps an operation code and its data string in a JSON envelope with token, device ID, sequence,
 * app and version fields, and posts it through JQNetwork. The static helpers build the envelope
 * from JQSettingInfo.userInfo, serialize it via ToString and hand the text to Send. Send counts
 * calls in a static counter, so the shared LogInfo buffer is cleared on every eleventh send.
 */
using System;
using DeviceDecode.Network;
using DeviceDecode.Utils;
using System.Text;

namespace DeviceDecode.Model
{ 
    class JQRequest
    {
        public string guid { get; set; }

        public string token { get; set; }
        // 设备 ID
        public string muuid { get; set; }
        // 当前时间
        public long seq { get; set; }
        //  app type
        public int app { get; set; }

        public int ver { get; set; }

        public int op { get; set; }

        public string data
        {
            get;
            set;
        }

        /// <summary>
        /// LogInfo and num are static, so every request shares one buffer and one counter.
        /// </summary>
        public static StringBuilder LogInfo = new StringBuilder();
        static int num = 0;
        public JQRequest(string guid, string token, string muuid,long seq,int app, int ver, int op, string data)
        { 
            this.guid = guid;
            this.token = token;
            this.muuid = muuid;
            this.seq = seq;
            this.app = app;
            this.ver = ver;
            this.op = op;
            this.data = data;
        }

        public override string ToString()
        {
            return JQJSONConvert<JQRequest>.ToJSON(this);
        }

        public JQRequest(string token,string muuid, int op, string data)
        {
            this.guid = "";
            this.token = token;
            this.muuid = muuid;
            // A tick is 100 nanoseconds. After a fixed offset is subtracted from the UTC tick
            // count, dividing by 1000 makes one seq unit equal 0.1 ms.
            this.seq = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 1000L ;
            this.app = 30;
            this.ver = 1;
            this.op = op;
            this.data = data;
        }

        public static string SendToString(int op, string data)
        {
            // Only the result text of the HTTP result is returned.
            return SendToJQHTTPResult(op, data).result;
        }

        public static string SendToString(int op, string data,string token)
        {
            return SendToJQHTTPResult(op, data,token).result;
        }
        
        public static JQHTTPResult SendToJQHTTPResult(int op, string data)
        {
          // The token and device ID come from JQSettingInfo.userInfo, which must be set before
          // this is called.
          return Send(new JQRequest(JQSettingInfo.userInfo.token,JQSettingInfo.userInfo.muuid, op, data).ToString());
        }

        public static JQHTTPResult SendToJQHTTPResult(int op, string data,string token)
        {
            JQRequest r = new JQRequest(token,JQSettingInfo.userInfo.muuid,op,data);
            // This overload takes the caller's token and replaces the constructor's app value of
            // 30 with 50.
            r.app = 50;
            return Send(r.ToString());
        }

        public static JQHTTPResult Send(string request)
        {
            JQHTTPResult result = JQNetwork.HttpPostData(request);
            // After the eleventh call num exceeds 10, so LogInfo is emptied and the count restarts
            // from zero.
            num ++;
            if (num > 10)
            {
                LogInfo.Clear();
                num = 0;
            }
            return result;
        }
    }
}
