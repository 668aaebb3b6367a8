/*
 * Sends the caller's data string as a JQRequest with op fixed at 93, using the session token and
 * muuid. It keeps the raw HTTP result and the parsed response.
 */
using DeviceDecode.Utils;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace DeviceDecode.Services
{
    class JQPushHandle : DeviceDecode.Network.JQBackgroundHandle
    {
        public JQPushHandle(string data) : base(null)
        {
            this.op = 93;
            this.data = data;
        }

        protected override void Do_Work(object sender, DoWorkEventArgs e)
        {
            JQPushHandle worker = (sender as JQPushHandle);
            string json = new DeviceDecode.Model.JQRequest(JQSettingInfo.userInfo.token, (JQSettingInfo.userInfo.muuid), op, data).ToString();
            worker.result = DeviceDecode.Network.JQNetwork.HttpPostData(json);
            worker.response = DeviceDecode.Model.JQResponse.NewFromJSON(worker.result.result);
            
        }
    }
}
