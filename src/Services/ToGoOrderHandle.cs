/*
 * Builds and posts order-related JSON requests from background work handlers, one class per
 * request. Each Do_Work takes the token or muuid from JQSettingInfo.userInfo and serializes a
 * payload object to a string placed under "data", next to fixed seq, ver and op values. It posts
 * the request through JQNetwork.HttpPostData and stores the reply in result, and some handlers
 * also parse a JQResponse into response. JQShowDetailHandle also copies the chosen panel's order
 * fields into MainForm's static fields. JQUpdateOrderHandle works in two passes chosen by
 * indicator: a prepare pass fills its own properties from the server, then an update pass sends
 * the changes.
 */
using System;
using System.Collections.Generic;
using DeviceDecode.Model;
using DeviceDecode.Network;
using Newtonsoft.Json.Linq;

namespace DeviceDecode.Services
{
    class JQOrderListHandle : JQBackgroundHandle
    {
        public JQOrderListHandle() : base(null)
        {

        }

        /// <summary>
        /// Posts a paged list request under the token. Because data.ToString() is added, the
        /// payload travels as a JSON string inside the request, not as a nested object. Only result
        /// is set; no JQResponse is parsed here.
        /// </summary>
        protected override void Do_Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // State is read through sender rather than this, so the handle must be the sender of
            // its own work event.
            JQOrderListHandle self = sender as JQOrderListHandle;
            JObject request = new JObject();
            request.Add("seq", 0);
            request.Add("ver", 0);
            request.Add("op", 90);
            request.Add("token", DeviceDecode.Utils.JQSettingInfo.userInfo.token);
            JObject data = new JObject();
            data.Add("totalCount", 1);
            data.Add("pageSize", 9);
            System.Threading.Thread.Sleep(1);
            request.Add("data", data.ToString());
            self.result = JQNetwork.HttpPostData(request.ToString());
        }
    }
    class JQOrdingHandle : JQBackgroundHandle
    {
        public List<JQProductSimple> ProductList { get; set; }
        /// <summary>
        /// Do_Work sends op and data unchanged, so data should already be the serialized payload
        /// string.
        /// </summary>
        public JQOrdingHandle(int op, string data): base(null)
        {
            this.op = op;
            this.data = data;
        }

        protected override void Do_Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            JQOrdingHandle self = sender as JQOrdingHandle;
            // Unlike the hand-built requests in this file, JQRequest is given both the token and
            // the muuid.
            JQRequest req = new JQRequest(DeviceDecode.Utils.JQSettingInfo.userInfo.token, DeviceDecode.Utils.JQSettingInfo.userInfo.muuid, op, data);
            self.result = JQNetwork.HttpPostData(req.ToString());
            // response is parsed from the raw reply text held in result.result.
            self.response = JQResponse.NewFromJSON(self.result.result);
        }
    }

    class JQPayListHandle : JQBackgroundHandle
    {
        public JQPayListHandle() : base(null) 
        {

        }

        /// <summary>
        /// Has the same shape as the order list request but a todaySum/totalCount payload. Only
        /// result is set.
        /// </summary>
        protected override void Do_Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            JQPayListHandle self = sender as JQPayListHandle;
            System.Threading.Thread.Sleep(1);
            JObject request = new JObject();
            request.Add("seq", 0);
            request.Add("ver", 0);
            request.Add("op", 81);
            request.Add("token", DeviceDecode.Utils.JQSettingInfo.userInfo.token);
            JObject data = new JObject();
            data.Add("todaySum", 1);
            data.Add("totalCount", 1);
            request.Add("data", data.ToString());
            self.result = JQNetwork.HttpPostData(request.ToString());
        }
    }

    class JQShowDeskDetailHandle : JQBackgroundHandle
    {
        public JQShowDeskDetailHandle(JQDeskInfo info, JQWaitingForm form) : base(form)
        {
            this.deskInfo = info;
        }

        public JQShowDeskDetailHandle(JQDeskInfo info) : base(null)
        {
            this.deskInfo = info;
        }

        public JQDeskInfo deskInfo { get; set; }

        /// <summary>
        /// Looks the desk's order up by orderNO under the muuid, not the token. deskInfo is read on
        /// the worker, so it must be set before the work starts.
        /// </summary>
        protected override void Do_Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            JQShowDeskDetailHandle self = sender as JQShowDeskDetailHandle;
            System.Threading.Thread.Sleep(1);
            JQDeskInfo info = self.deskInfo;
            JObject request = new JObject();
            request.Add("seq", 0);
            request.Add("ver", 0);
            request.Add("op", 86);
            request.Add("muuid", DeviceDecode.Utils.JQSettingInfo.userInfo.muuid);
            JObject data = new JObject();
            data.Add("orderNO", info.orderNO);
            request.Add("data", data.ToString());
            self.result = JQNetwork.HttpPostData(request.ToString());
            self.response = JQResponse.NewFromJSON(self.result.result);
        }
    }

    class JQShowDetailHandle : JQBackgroundHandle
    {
        public JQShowDetailHandle(PanelChild pane, JQWaitingForm form) : base(form)
        {
            this.paneObj = pane;
        }

        public JQShowDetailHandle(PanelChild pane) : base(null)
        {
            this.paneObj = pane;
        }

        public PanelChild paneObj { get; set; }

        /// <summary>
        /// Writes the pane's pay and order values to MainForm's static fields before posting, so
        /// they change even if the request later fails. It then requests the order by orderNO, as
        /// JQShowDeskDetailHandle does.
        /// </summary>
        protected override void Do_Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            JQShowDetailHandle self = sender as JQShowDetailHandle;
            PanelChild pane = self.paneObj;
            MainForm.payNo = pane.payNO;
            MainForm.orderId = pane.ID;
            MainForm.orderNo = pane.orderNO;
            MainForm.payPrice = pane.paidMoney;
            MainForm.sellState = pane.payStatus;
            JObject request = new JObject();
            request.Add("seq", 0);
            request.Add("ver", 0);
            request.Add("op", 86);
            request.Add("muuid", DeviceDecode.Utils.JQSettingInfo.userInfo.muuid);
            JObject data = new JObject();
            data.Add("orderNO", pane.orderNO);
            request.Add("data", data.ToString());
            System.Threading.Thread.Sleep(1);
            self.result = JQNetwork.HttpPostData(request.ToString());
            self.response = JQResponse.NewFromJSON (self.result.result);
        }
    }

    class JQUpdateOrderHandle : JQBackgroundHandle
    {
        /// <summary>
        /// orderID starts as the orderId argument; the prepare reply replaces it with the server's ID.
        /// </summary>
        public JQUpdateOrderHandle(int orderId) : base(null)
        {
            this.orderID = orderId;
            this.indicator = OpValue.ePreppare;
            // These zero and null defaults make Do_Update_Work leave out toTime and toDeskNO
            // unless a caller sets them.
            this.newDeskID = 0;
            this.toTime = 0;
            this.deskNO = null;
        }

        /// <summary>
        /// ePreppare selects the prepare pass. A caller must change indicator before running the
        /// handle again to send the update.
        /// </summary>
        public OpValue indicator { get; set; }

        public DateTime orderTime { get; set; }

        public string deskName { get; set; }

        public string orderNO { get; set; }

        public string deskNO { get; set; }

        public int deskID { get; set; }

        public int orderID { get; set; }

        public long toTime { get; set; }

        public int newDeskID { get; set; }

        public int serviceStatus { get; set; }

        protected override void Do_Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (this.indicator == OpValue.ePreppare) {
                Do_Prepare_Work(sender, e);
                return;
            }
            Do_Update_Work(sender, e);
        }

        protected void Do_Prepare_Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            JQUpdateOrderHandle self = sender as JQUpdateOrderHandle;
            JObject request = new JObject();
            request.Add("seq", 0);
            request.Add("ver", 0);
            request.Add("op", 86);
            request.Add("muuid", DeviceDecode.Utils.JQSettingInfo.userInfo.muuid);
            JObject data = new JObject();
            data.Add("orderID", orderID);
            // A non-positive ID falls back to a lookup by orderNO. For example, orderID 0 with
            // orderNO set sends data holding only orderNO, and the ID is dropped.
            if (orderID <= 0) {
                data = new JObject();
                data.Add("orderNO", orderNO);
            }
            request.Add("data", data.ToString());
            self.result = JQNetwork.HttpPostData(request.ToString());
            // Each field is copied only when it is present. int.Parse and long.Parse throw if a
            // present value is not numeric.
            if (self.result.dataObj != null) {
                if (self.result.dataObj["deskName"] != null) {
                    this.deskName = self.result.dataObj["deskName"].ToString(); 
                }
                if (self.result.dataObj["createTime"] != null)
                {
                    // Milliseconds added to the UTC epoch, then converted to local time with the
                    // zone offset in force at the order's own date; e.g. a value of 86400000 gives
                    // the local equivalent of 1970-01-02 00:00 UTC.
                    DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    DateTime newDt = time.AddMilliseconds(long.Parse(self.result.dataObj["createTime"].ToString())).ToLocalTime();
                    this.orderTime = newDt;
                }

                if (self.result.dataObj["ID"] != null)
                {
                    // Replaces the constructor's ID, so a lookup by orderNO still gives the update
                    // pass the server's ID.
                    this.orderID = int.Parse(self.result.dataObj["ID"].ToString());
                }

                if (self.result.dataObj["serviceStatus"] != null)
                {
                    this.serviceStatus = int.Parse(self.result.dataObj["serviceStatus"].ToString());
                }

                // createTime, updateTime and payTime all write orderTime in that order, so the
                // last one present wins. An order carrying a payTime ends up with that time.
                if (self.result.dataObj["updateTime"] != null)
                {
                    DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    DateTime newDt = time.AddMilliseconds(long.Parse(self.result.dataObj["updateTime"].ToString())).ToLocalTime();
                    this.orderTime = newDt;
                }

                if (self.result.dataObj["payTime"] != null)
                {
                    DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    DateTime newDt = time.AddMilliseconds(long.Parse(self.result.dataObj["payTime"].ToString())).ToLocalTime();
                    this.orderTime = newDt;
                }
            }
            // A second request reuses request and data and overwrites self.result. After the
            // prepare pass, result holds this op 48 reply with pageSize int.MaxValue, and the
            // order reply survives only in the properties filled above.
            request = new JObject();
            request.Add("seq", 0);
            request.Add("ver", 0);
            request.Add("op", 48);
            request.Add("token", DeviceDecode.Utils.JQSettingInfo.userInfo.token);
            data = new JObject();
            data.Add("pageSize", int.MaxValue);
            request.Add("data", data.ToString());
            self.result = JQNetwork.HttpPostData(request.ToString());
        }

        protected void Do_Update_Work(object sender, System.ComponentModel.DoWorkEventArgs e) 
        {
            // Sends the change keyed by orderID, which after a prepare pass is the server's ID.
            // For example, deskNO "A3" with toTime 0 gives data holding ID and toDeskNO "A3" only.
            JQUpdateOrderHandle self = sender as JQUpdateOrderHandle;
            JObject request = new JObject();
            request.Add("seq", 0);
            request.Add("ver", 0);
            request.Add("op", 501);
            request.Add("muuid", DeviceDecode.Utils.JQSettingInfo.userInfo.muuid);
            JObject data = new JObject();
            data.Add("ID", orderID);
            if (deskNO != null)
            {
                data.Add("toDeskNO", deskNO);
            }
            if (toTime > 0)
            {
                data.Add("toTime", toTime);
            }
            request.Add("data", data.ToString());
            self.result = JQNetwork.HttpPostData(request.ToString());
            self.response = JQResponse.NewFromJSON(self.result.result);
        }
    }
}
