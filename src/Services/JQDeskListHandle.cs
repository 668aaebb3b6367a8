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
            // The payload is built by hand rather than through JQRequest, so it carries seq, ver
            // and op 48 but no muuid.
            Thread.Sleep(1);

            var all = new JObject();
            all.Add("seq", 0);
            all.Add("ver", 0);
            all.Add("op", 48);
            all.Add("token", JQSettingInfo.userInfo.token);
            var data2 = new JObject();
            // The page size comes from the configured desk number, so one request is sized to load
            // all tables at once.
            data2.Add("pageSize", JQSettingInfo.DeskNumber);
            data2.Add("totalCount", 1);
            all.Add("data", data2.ToString());
            // Only the raw result is stored here; no response is parsed from it.
            worker.result = DeviceDecode.Network.JQNetwork.HttpPostData(all.ToString());
        }
    }
}
