/*
 * Lists the orders of one desk cell and lets the user either pick one of them or merge them all.
 * The constructor sends the cell's order IDs with request code 79 and adds one deskListView per
 * returned order. It records the first order as the merge target and the rest as orders to merge.
 * Clicking a view or one of its three labels puts that control's Tag into the cell's CurrentInfo
 * and sets DialogResult to OK. The merge button sends code 78 with the target and the list, and on
 * success sets Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DeviceDecode;
using DeviceDecode.Model;
using DeviceDecode.CustomCtrl;
using System.Web;
using QRCoder;
using System.Speech.Synthesis;
using System.Drawing.Imaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DeviceDecode.Properties;

namespace DeviceDecode.UI
{
    public partial class DeskList : Form
    {
        DeskCell deskCell;
        /// <summary>
        /// ID of the first order the server returns, used as the merge target.
        /// </summary>
        int targetOrderID = 0;
        /// <summary>
        /// Orders to merge into targetOrderID; after construction it holds every returned ID except
        /// the target.
        /// </summary>
        List<int> mergedOrderIDs = new List<int>();
        public DeskList(DeskCell cell)
        {
            InitializeComponent();
            deskCell = cell;
            JObject data = new JObject();
            data.Add("IDs", deskCell.CurrentInfo.orderIDs);
            string str = JQRequest.SendToString(79, data.ToString());
            // An empty reply is ignored without a message, leaving the panel empty.
            if (str != string.Empty)
            {
                JObject reply = (JObject)JsonConvert.DeserializeObject(str);

                if (reply["errorCode"].ToString().Equals("0"))
                {
                    JArray orders = JArray.Parse(reply["data"].ToString());
                    // With no orders returned, targetOrderID stays 0 and mergedOrderIDs stays empty.
                    if (orders.Count <= 0)
                        return;
                    foreach (var item in orders)
                    {
                        JQDeskInfo model = JQDeskInfo.CreateFromJSON((JObject)item);
                        // True only for the first item, so the first returned order becomes the
                        // target; IDs 5, 7, 9 give target 5.
                        if (mergedOrderIDs.Count == 0)
                        {
                            targetOrderID = model.ID;
                        }
                        mergedOrderIDs.Add(model.ID);
                        deskListView lv = new deskListView(model);
                        this.flowLayoutPanel1.Controls.Add(lv);
                        lv.Click += new EventHandler(Deskitem_Click);
                        lv.label1.Click += new EventHandler(label_Click);
                        lv.label2.Click += new EventHandler(label_Click);
                        lv.label3.Click += new EventHandler(label_Click);
                    }
                    // Keeps the target from being merged into itself; with 5, 7, 9 the list
                    // becomes 7, 9.
                    this.mergedOrderIDs.Remove(targetOrderID);
                }
                else
                {
                    MessageBox.Show(reply["message"].ToString());
                }
            }
        }
        /// <summary>
        /// 选择桌位订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Deskitem_Click(object sender, EventArgs e)
        {
            DeviceDecode.CustomCtrl.deskListView dlv = (DeviceDecode.CustomCtrl.deskListView)sender;
            // Relies on the view's Tag holding a JQDeskInfo; the cast throws otherwise.
            deskCell.CurrentInfo = (JQDeskInfo)dlv.Tag;
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 选则桌位订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_Click(object sender, EventArgs e)
        {
            Label label = (Label)sender;
            // Labels need their own handler because clicks on a child control do not raise the
            // parent view's Click.
            deskCell.CurrentInfo = (JQDeskInfo)label.Tag;
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 订单合并
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            ReqDataODIDs data = new ReqDataODIDs();
            // With no orders loaded, this sends target 0 and an empty list.
            data.ID = targetOrderID;
            data.IDs = mergedOrderIDs;
            string str = JQRequest.SendToString(78, JQJSONConvert<ReqDataODIDs>.ToJSON(data));
            if (str != string.Empty)
            {
                JObject reply = (JObject)JsonConvert.DeserializeObject(str);

                if (reply["errorCode"].ToString().Equals("0"))
                {
                    MessageBox.Show("合桌成功");
                    // Cancel keeps a successful merge apart from a single-order selection, which
                    // sets OK.
                    this.DialogResult = DialogResult.Cancel;
                }
                else
                {
                    MessageBox.Show(reply["message"].ToString());
                }
            }
        }
        class ReqDataODIDs
        {
            public List<int> IDs;
            public int ID { get; set; }
        }
    }
}
