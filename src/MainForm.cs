/*
 * Shows the main window: every desk as a DeskCell tile in a scrolling panel, with toolbar buttons
 * and tile clicks routed to the ordering dialogs. The desk list is fetched through
 * JQDeskListHandle on load and on 刷新, and its completion handler replaces both the local desk
 * cache and the tiles. Each tile calls back into showDeskDetail, which chooses the order-list or
 * ordering flow. Every Ordering dialog runs modally through ShowOrdering.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DeviceDecode.CustomCtrl;
using DeviceDecode.DataBase;
using DeviceDecode.Model;
using DeviceDecode.Services;
using DeviceDecode.UI;
using DeviceDecode.Utils;
using Newtonsoft.Json.Linq;

namespace DeviceDecode
{
    /// <summary>
    /// 主窗口: 桌台总览. 点击桌台进入点餐、加减菜或该桌的订单列表.
    /// </summary>
    public class MainForm : Form, DeskCellCallback
    {
        /// <summary>
        /// Set by each constructor, so getInstance returns the most recently created main window,
        /// or null before one exists.
        /// </summary>
        private static MainForm instance;

        // 订单详情(JQShowDetailHandle)选中的订单
        public static string payNo;
        public static int orderId;
        public static string orderNo;
        public static double payPrice;
        public static int sellState;

        private FlowLayoutPanel deskPanel = new FlowLayoutPanel();

        public MainForm()
        {
            instance = this;
            Text = "桌台";
            Size = new Size(1024, 700);
            StartPosition = FormStartPosition.CenterScreen;
            deskPanel.SetBounds(10, 50, 990, 600);
            deskPanel.AutoScroll = true;
            deskPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(deskPanel);
            AddButton("刷新", 10, (sender, e) => RefreshDeskList());
            AddButton("下单", 100, (sender, e) => ShowOrdering(new Ordering()));
            AddButton("收银", 190, (sender, e) =>
            {
                Ordering ordering = new Ordering();
                ordering.directPay = 1;
                ShowOrdering(ordering);
            });
            AddButton("语音测试", 280, (sender, e) =>
            {
                using (TestTTS tts = new TestTTS())
                {
                    tts.ShowDialog(this);
                }
            });
            // The first fetch waits for Load, so tiles are built only once the window exists.
            Load += (sender, e) => RefreshDeskList();
        }

        private void AddButton(string text, int left, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(left, 10, 80, 30);
            button.Click += click;
            Controls.Add(button);
        }

        public static MainForm getInstance()
        {
            return instance;
        }

        /// <summary>
        /// 从服务端(op 48)重新取桌台, 存入本地缓存并重新排列
        /// </summary>
        public void RefreshDeskList()
        {
            new JQDeskListHandle().StartWork(Do_DeskList_Complete);
        }

        private void Do_DeskList_Complete(object sender, RunWorkerCompletedEventArgs e)
        {
            JQDeskListHandle handle = sender as JQDeskListHandle;
            // Called before any check, so it runs on both the error path and the success path.
            handle.Close();
            JObject data = handle.result.dataObj;
            // When the reply or its items list is missing, the cache and the tiles are left as
            // they were.
            if (data == null || data["items"] == null)
            {
                MessageBox.Show("服务器错误：" + handle.result.error);
                return;
            }
            JArray desks = (JArray)data["items"];
            DeskManage deskManage = new DeskManage();
            deskManage.DeleteAll();
            // The cache is cleared even when the server returns no desks; InsertList runs only for
            // a non-empty array.
            if (desks.Count > 0)
            {
                deskManage.InsertList(desks);
            }
            // Old tiles are dropped, and one tile per desk is added in server order, each calling
            // back into this form.
            deskPanel.Controls.Clear();
            foreach (JObject desk in desks)
            {
                DeskCell cell = new DeskCell();
                cell.CurrentInfo = JQDeskInfo.CreateFromJSON(desk);
                cell.callback = this;
                cell.Margin = new Padding(8);
                deskPanel.Controls.Add(cell);
            }
        }

        /// <summary>
        /// 多个订单: 订单列表(选择后加减菜, 合桌后刷新); 一个订单: 加减菜; 空桌: 点餐
        /// </summary>
        public void showDeskDetail(DeskCell item)
        {
            JQDeskInfo info = item.CurrentInfo;
            // Only a desk with more than one open order goes to the DeskList dialog. A null
            // orderIDs or a single order falls through to the direct path below.
            if (info.orderIDs != null && info.orderIDs.Count > 1)
            {
                DialogResult result;
                using (DeskList deskList = new DeskList(item))
                {
                    result = deskList.ShowDialog(this);
                }
                if (result == DialogResult.OK)
                {
                    Ordering ordering = new Ordering();
                    // Read from the cell after the dialog closes, not from the info captured
                    // above, since DeskList was given the cell itself.
                    ordering.DeskInfo = item.CurrentInfo;
                    ordering.orderNO = item.CurrentInfo.orderNO;
                    ShowOrdering(ordering);
                }
                else
                {
                    // Any result other than OK, including simply closing the list, reloads every
                    // desk from the server.
                    RefreshDeskList();
                }
                return;
            }
            Ordering form = new Ordering();
            form.DeskInfo = info;
            // An empty orderNO is left unset, so a free desk opens Ordering with only its desk
            // info.
            if (!string.IsNullOrEmpty(info.orderNO))
            {
                form.orderNO = info.orderNO;
            }
            ShowOrdering(form);
        }

        private void ShowOrdering(Ordering ordering)
        {
            // ShowDialog blocks until the dialog closes, and only then is it disposed.
            ordering.ShowDialog(this);
            ordering.Dispose();
        }
    }
}
