/*
 * xUnit tests for the desk board, the order list of one desk and merging, run against the test API
 * server. Each test resets the server, pulls the menu and places orders through op 80. It then
 * refreshes MainForm's desk panel and reads the DeskCell controls and private fields by
 * reflection. The Dialogs helper receives the forms and messages the UI opens, so showDeskDetail
 * and DeskList run without a user.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DeviceDecode.CustomCtrl;
using DeviceDecode.DataBase;
using DeviceDecode.Model;
using DeviceDecode.Network;
using DeviceDecode.UI;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DeviceDecode.Tests
{
    /// <summary>
    /// The desk board (MainForm), a desk's order list (DeskList) and merging.
    /// </summary>
    public class BoardTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the reset and menu pull run before every
        /// test.
        /// </summary>
        public BoardTests()
        {
            TestEnv.ResetServer();
            PullData.PullMenuProductProductAttr();
        }

        /// <summary>
        /// Creates an order with one line, no gift and totalNum 2, then returns the orderNO read
        /// from the response data.
        /// </summary>
        internal static string NewOrder(string deskNO, int productID, int count)
        {
            JObject line = new JObject { { "ID", productID }, { "count", count }, { "gift", 0 } };
            JObject data = new JObject { { "deskNO", deskNO }, { "totalNum", 2 }, { "attached", new JArray(line) } };
            JQResponse response = JQResponse.NewFromJSON(JQRequest.SendToString(80, data.ToString()));
            return (string)JObject.Parse(response.data)["orderNO"];
        }

        private static List<DeskCell> Cells()
        {
            // Refreshes the board first, so the panel shows orders created since the last refresh.
            TestEnv.Main.RefreshDeskList();
            FlowLayoutPanel panel = (FlowLayoutPanel)TestEnv.Field(TestEnv.Main, "deskPanel");
            return panel.Controls.Cast<DeskCell>().ToList();
        }

        [Fact]
        public void RefreshLaysOutOneCellPerDeskAndCachesThem()
        {
            NewOrder("A02", 101, 2);
            List<DeskCell> cells = Cells();
            // There is one cell per desk, and the local DeskManage store holds the same 12 desks.
            Assert.Equal(12, cells.Count);
            Assert.Equal(12, new DeskManage().SelectListToMap(null, false).Count);
            JQDeskInfo a02 = cells.Single(c => c.CurrentInfo.deskNO == "A02").CurrentInfo;
            // 56 is 2 × 28, the price this test assumes for product 101.
            Assert.Equal(56, a02.saleMoney);
            Assert.Equal(56.0, new DeskManage().SelectOneToMap("where deskNO = 'A02'", true)["saleMoney"]);
            Assert.Null(cells.Single(c => c.CurrentInfo.deskNO == "A01").CurrentInfo.orderNO);
        }

        [Fact]
        public void DeskDetailOpensOrderingForAFreeDeskAndForOneOrder()
        {
            string orderNO = NewOrder("A02", 101, 1);
            List<DeskCell> cells = Cells();
            List<string> opened = new List<string>();
            using (new Dialogs(f =>
            {
                Ordering o = f as Ordering;
                // Any other form, or an Ordering whose productList is not set yet, gets false and
                // is not recorded.
                if (o == null || TestEnv.Field(o, "productList") == null) return false;
                opened.Add(((Label)TestEnv.Field(o, "Title")).Text + " " + o.orderNO);
                o.DialogResult = DialogResult.Cancel;
                return true;
            }))
            {
                TestEnv.Main.showDeskDetail(cells.Single(c => c.CurrentInfo.deskNO == "A01"));
            }
            using (new Dialogs(f =>
            {
                Ordering o = f as Ordering;
                if (o == null || TestEnv.Field(o, "productList") == null) return false;
                opened.Add(((Label)TestEnv.Field(o, "Title")).Text + " " + o.orderNO);
                o.DialogResult = DialogResult.Cancel;
                return true;
            }))
            {
                TestEnv.Main.showDeskDetail(cells.Single(c => c.CurrentInfo.deskNO == "A02"));
            }
            // A free desk opens 点餐 with an empty order number. A desk with one order opens 加减菜 for
            // that order.
            Assert.Equal(new[] { "点餐 ", "加减菜 " + orderNO }, opened);
        }

        [Fact]
        public void DeskListShowsTheDesksOrdersAndMergesThem()
        {
            string first = NewOrder("A05", 101, 1);
            string second = NewOrder("A05", 201, 2);
            DeskCell cell = Cells().Single(c => c.CurrentInfo.deskNO == "A05");
            Assert.Equal(2, cell.CurrentInfo.orderIDs.Count);

            using (Dialogs dialogs = new Dialogs())
            using (DeskList list = new DeskList(cell))
            {
                FlowLayoutPanel rows = (FlowLayoutPanel)TestEnv.Field(list, "flowLayoutPanel1");
                // The rows list the desk's orders in the order they were created.
                Assert.Equal(new[] { "单号：" + first, "单号：" + second }, rows.Controls.Cast<deskListView>().Select(r => r.label1.Text));
                // The merge click is invoked by reflection. It must show exactly one 合桌成功 message
                // and close the list with Cancel.
                TestEnv.Call(list, "button1_Click", null, null);
                Assert.Equal(new[] { "合桌成功" }, dialogs.Messages);
                Assert.Equal(DialogResult.Cancel, list.DialogResult);
            }
            JQDeskInfo merged = Cells().Single(c => c.CurrentInfo.deskNO == "A05").CurrentInfo;
            Assert.Single(merged.orderIDs);
            // One 101 at 28 plus two 201 at 12 each gives 52 on the one remaining order.
            Assert.Equal(28 + 24, merged.saleMoney);
        }
    }
}
