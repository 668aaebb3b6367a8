/*
 * Sends a request whose op and data payload come from the caller, wrapped by JQRequest with the
 * session token and muuid. It stores both the raw HTTP result and the parsed response.
 */
using DeviceDecode.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DeviceDecode.Services
{
    class JQProductDetail : DeviceDecode.Network.JQBackgroundHandle
    {
        public List<DeviceDecode.Model.JQProductSimple> ProductList { get; set; }
        /// <summary>
        /// op and data go into inherited fields that Do_Work reads when the work runs.
        /// </summary>
        public JQProductDetail(int op, string data) : base(null)
        {
            this.op = op;
            this.data = data;
        }

        protected override void Do_Work(object sender, DoWorkEventArgs e)
        {
            JQProductDetail worker = (sender as JQProductDetail);
            string json = new DeviceDecode.Model.JQRequest(JQSettingInfo.userInfo.token, (JQSettingInfo.userInfo.muuid), op, data).ToString();
            worker.result = DeviceDecode.Network.JQNetwork.HttpPostData(json);
            worker.response = DeviceDecode.Model.JQResponse.NewFromJSON(worker.result.result);
        }
    }
}
