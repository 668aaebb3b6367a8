/*
 * Posts a desk-list request built directly as a JObject rather than through JQRequest. It uses op
 * 48, zero seq and ver, the session token and a page size taken from settings. It stores the raw
 * HTTP result but parses no response.
 */
using DeviceDecode.Model;
using DeviceDecode.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace DeviceDecode.Services
{
    class JQDeskListHandle : DeviceDecode.Network.JQBackgroundHandle
    {
        public JQDeskListHandle() : base(null)
        {
            
        }

        protected override void Do_Work(object sender, DoWorkEventArgs e)
        {
            JQDeskListHandle worker = (sender as JQDeskListHandle);
            Thread.Sleep(1);

            var request = new JObject();
            request.Add("seq", 0);
            request.Add("ver", 0);
            request.Add("op", 48);
            request.Add("token", JQSettingInfo.userInfo.token);
            var data = new JObject();
            data.Add("pageSize", JQSettingInfo.DeskNumber);
            data.Add("totalCount", 1);
            // The data object is embedded as a JSON string, not as a nested object.
            request.Add("data", data.ToString());
            worker.result = DeviceDecode.Network.JQNetwork.HttpPostData(request.ToString());
        }
    }
}
