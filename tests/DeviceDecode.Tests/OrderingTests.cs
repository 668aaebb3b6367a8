/*
 * Drives the ordering window and its dialogs through their own private handlers and fields. These
 * are reached by name with TestEnv.Call and TestEnv.Field, passing a null sender and null event
 * arguments. The constructor resets the server and pulls the menu, products and attributes into
 * the local cache, so every Ordering opens on the same data. Dishes enter the cart when a list row
 * is selected and the double-click handler is called. Dishes with attributes or option groups open
 * a JQOrderingSpec instead, whose Submit_Click puts the line in the cart. Orders are then checked
 * by querying the server directly with JQRequest.SendToString, and the last tests check
 * JQOrderingSpec alone, Clone and the JSON built by JQRequestOrdering.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DeviceDecode.CustomCtrl;
using DeviceDecode.DataBase;
using DeviceDecode.Model;
using DeviceDecode.UI;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DeviceDecode.Tests
{
    /// <summary>
    /// The ordering window's jobs, driven through the form's own handlers against the stand-in.
    /// </summary>
    public class OrderingTests
    {
        public OrderingTests()
        {
            TestEnv.ResetServer();
            PullData.PullMenuProductProductAttr();
        }

        internal static Ordering Open(string deskNO, string orderNO = null)
        {
            Ordering o = new Ordering();
            // A null deskNO leaves DeskInfo unset, which is how the scanner test opens the form.
            if (deskNO != null)
                o.DeskInfo = new JQDeskInfo { deskNO = deskNO, deskName = deskNO };
            // A non-null orderNO opens an existing order for change, loading its lines into the
            // cart.
            o.orderNO = orderNO;
            // Show raises the form's Load event and creates its controls, which the handlers
            // called later rely on.
            o.Show();
            return o;
        }

        internal static List<JQProductSimple> Cart(Ordering o)
        {
            // The list the form's handlers add to, change and empty.
            return (List<JQProductSimple>)TestEnv.Field(o, "selected");
        }

        private static List<JQProductSimple> Menu(Ordering o)
        {
            return (List<JQProductSimple>)TestEnv.Field(o, "productList");
        }

        internal static void DoubleClick(Ordering o, string name)
        {
            ListView list = (ListView)TestEnv.Field(o, "ProductListView");
            list.SelectedItems.Clear();
            // The ListView rows are assumed to follow productList's order. A name missing from the
            // menu gives -1 from FindIndex, and Items[-1] throws.
            list.Items[Menu(o).FindIndex(p => p.name == name)].Selected = true;
            TestEnv.Call(o, "ProductListView_DoubleClick", null, null);
        }

        private static JQOrderingSpec Spec(Ordering o)
        {
            return (JQOrderingSpec)TestEnv.Field(o, "Spec");
        }

        private static string Money(Ordering o)
        {
            return ((Label)TestEnv.Field(o, "Money")).Text;
        }

        [Fact]
        public void MenuLoadsFromTheCacheAndFromTheNetworkAndSearches()
        {
            using (Ordering o = Open("A01"))
            {
                // The cache holds 11 products, but the menu lists 10 and leaves out 麻婆豆腐.
                Assert.Equal(10, Menu(o).Count);
                Assert.DoesNotContain(Menu(o), p => p.name == "麻婆豆腐");
                List<JQCatalogSimple> catas = (List<JQCatalogSimple>)TestEnv.Field(o, "cataList");
                // Four categories, whose ProductIndex values are 0, 3, 5 and 9 into the product
                // list.
                Assert.Equal(new[] { 0, 3, 5, 9 }, catas.Select(c => c.ProductIndex));

                // Setting the text filters the list at once: the spell initials "YXRS" find 鱼香肉丝,
                // and "米" matches by name.
                o.SearchEdit.Text = "YXRS";
                Assert.Equal(new[] { "鱼香肉丝" }, Menu(o).Select(p => p.name));
                o.SearchEdit.Text = "米";
                Assert.Equal(new[] { "米饭" }, Menu(o).Select(p => p.name));

                // With the product cache emptied, button10_Click fetches the products again. The
                // cache then holds all 11 while the menu still shows 10.
                new ProductManage().DeleteAll();
                TestEnv.Call(o, "button10_Click", null, null);
                Assert.Equal(10, Menu(o).Count);
                Assert.Equal(11, new ProductManage().SelectListToMap(null, false).Count);
                o.Close();
            }
        }

        [Fact]
        public void PlainAttributedAndChooseDishesGoInTheCart()
        {
            using (Ordering o = Open("A01"))
            {
                DoubleClick(o, "宫保鸡丁");
                DoubleClick(o, "宫保鸡丁");
                // Two double-clicks on a plain dish give one line of count 2, not two lines.
                Assert.Equal(2, Cart(o).Single().count);

                DoubleClick(o, "水煮鱼");
                // A dish with attributes opens the Spec panel instead of going straight into the
                // cart.
                Assert.Equal("水煮鱼", Spec(o).Product.name);
                Spec(o).Product.attrs.Where(a => a.ID == 1 || a.ID == 4).ToList().ForEach(a => a.ISChecked = true);
                TestEnv.Call(Spec(o), "Submit_Click", null, null);
                JQProductSimple fish = Cart(o).Last();
                Assert.Equal(new[] { 1, 4 }, fish.attrs.Select(a => a.ID));
                // The total is 126: 宫保鸡丁 28 × 2 = 56, plus 水煮鱼 58, plus attributes 1 and 4 at 10
                // and 2.
                Assert.Equal("总价：￥" + (28 * 2 + 58 + 10 + 2), Money(o));

                DoubleClick(o, "商务套餐");
                // The set has a single option group. Its 米饭 is added without a choice, and 可乐 is
                // picked here.
                Assert.Equal("饮料", Spec(o).Product.optionItems.Single().name);
                Spec(o).Product.optionItems.Single().items.First(i => i.name == "可乐").ISChecked = true;
                TestEnv.Call(Spec(o), "Submit_Click", null, null);
                JQProductSimple set = Cart(o).Last();
                Assert.Equal(new[] { "米饭", "可乐" }, set.subItems.Select(s => s.name));
                // The set adds 45, so the total becomes 171.
                Assert.Equal("总价：￥" + (28 * 2 + 58 + 10 + 2 + 45), Money(o));

                JQOrdingSelected row = ((Panel)TestEnv.Field(o, "SelectContainer")).Controls.Cast<JQOrdingSelected>().First();
                // Clicking the first cart row opens SelectedSpec on that very line object, not on
                // a copy.
                TestEnv.Call(row, "JQOrdingSelected_Click", null, null);
                JQOrderingSpec selectedSpec = (JQOrderingSpec)TestEnv.Field(o, "SelectedSpec");
                Assert.Same(Cart(o)[0], selectedSpec.Product);
                // present_Click sets gift to the line's whole count, 2; hide_Click puts it back to
                // 0.
                TestEnv.Call(selectedSpec, "present_Click", null, null);
                Assert.Equal(2, Cart(o)[0].gift);
                TestEnv.Call(selectedSpec, "hide_Click", null, null);
                Assert.Equal(0, Cart(o)[0].gift);
                // Two minus clicks take the count from 2 to 0, which removes the line and leaves
                // the fish and the set.
                TestEnv.Call(row, "Minus_Click", null, null);
                TestEnv.Call(row, "Minus_Click", null, null);
                Assert.Equal(2, Cart(o).Count);
                o.Close();
            }
        }

        [Fact]
        public void SubmitNewOrderThenChangeIt()
        {
            // There is no using block here because ording_Click closes the form itself, as the
            // next assertion checks.
            Ordering o = Open("A03");
            DoubleClick(o, "拍黄瓜");
            DoubleClick(o, "米饭");
            DoubleClick(o, "商务套餐");
            // The set is submitted with no option chosen, so only its 米饭 is added.
            TestEnv.Call(Spec(o), "Submit_Click", null, null);
            ((TextBox)TestEnv.Field(o, "Number")).Text = "4";
            ((TextBox)TestEnv.Field(o, "Remark")).Text = "不要香菜";
            TestEnv.Call(o, "ording_Click", null, null);
            Assert.True(o.IsDisposed || !o.Visible);

            JObject desk = Desk("A03");
            // 59 = 拍黄瓜 12 + 米饭 2 + set 45, and totalNum is the 4 typed into Number.
            Assert.Equal(14.0 + 45, (double)desk["saleMoney"]);
            Assert.Equal(4, (int)desk["totalNum"]);

            using (Ordering change = Open("A03", (string)desk["orderNO"]))
            {
                // Reopening with the order number rebuilds the cart from the server, with the
                // set's 米饭 as its sub item, and restores the remark.
                Assert.Equal(new[] { "拍黄瓜", "米饭", "商务套餐" }, Cart(change).Select(p => p.name));
                Assert.Equal("米饭", Cart(change)[2].subItems.Single().name);
                Assert.Equal("不要香菜", ((TextBox)TestEnv.Field(change, "Remark")).Text);
                // The counts are changed directly on the loaded lines: 拍黄瓜 to 3 and 米饭 to 0.
                Cart(change)[0].count = 3;
                Cart(change)[1].count = 0;
                DoubleClick(change, "可乐");
                TestEnv.Call(change, "ording_Click", null, null);
            }
            JObject order = JObject.Parse(JQResponse.NewFromJSON(JQRequest.SendToString(86, "{\"orderNO\":\"" + desk["orderNO"] + "\"}")).data);
            // The line set to 0 stays in the order with count 0. The set's sub line keeps isSub 1,
            // and 可乐 is appended as a new main line.
            Assert.Equal(new[] { "拍黄瓜:3:0", "米饭:0:0", "商务套餐:1:0", "米饭:1:1", "可乐:1:0" },
                order["attached"].Select(l => l["name"] + ":" + (double)l["count"] + ":" + l["isSub"]));
            // 86 = 拍黄瓜 12 × 3 + set 45 + 可乐 5; the zero-count 米饭 adds nothing.
            Assert.Equal(12 * 3 + 45 + 5, (double)order["primeMoney"]);
        }

        internal static JObject Desk(string deskNO)
        {
            // Fetches one page of 30 desks. Single throws if deskNO is missing from that page or
            // listed twice.
            JObject desks = JObject.Parse(JQResponse.NewFromJSON(JQRequest.SendToString(48, "{\"pageSize\":30}")).data);
            return desks["items"].Cast<JObject>().Single(d => (string)d["deskNO"] == deskNO);
        }

        [Fact]
        public void ScannerBurstAddsTheDishButSlowTypingDoesNot()
        {
            using (Ordering o = Open(null))
            {
                ScanerHook hook = (ScanerHook)TestEnv.Field(o, "listener");
                // Each key goes straight to the hook's PreFilterMessage as a 0x0100 key-down
                // message, with no message loop running. The key 13 ends the code.
                foreach (int key in new[] { '1', '0', '0', 0x62, 13 })
                {
                    Message m = Message.Create(o.Handle, 0x0100, (System.IntPtr)key, System.IntPtr.Zero);
                    hook.PreFilterMessage(ref m);
                }
                // Keys sent back to back count as a scan, so the dish is added.
                Assert.Equal("鱼香肉丝", Cart(o).Single().name);

                foreach (int key in new[] { '3', '0', '0', '1', 13 })
                {
                    // With 100 ms between keys the hook adds nothing, so the cart still holds one
                    // line.
                    System.Threading.Thread.Sleep(100);
                    Message m = Message.Create(o.Handle, 0x0100, (System.IntPtr)key, System.IntPtr.Zero);
                    hook.PreFilterMessage(ref m);
                }
                Assert.Single(Cart(o));

                // A 13-digit barcode, past the int range, still finds its dish.
                Menu(o).Single(p => p.name == "可乐").NO = "6901234567892";
                foreach (char key in "6901234567892\r")
                {
                    Message m = Message.Create(o.Handle, 0x0100, (System.IntPtr)key, System.IntPtr.Zero);
                    hook.PreFilterMessage(ref m);
                }
                Assert.Equal("可乐", Cart(o).Last().name);
                o.Close();
            }
        }

        [Fact]
        public void SnapChecksEachFieldAndAddsAGoodTemporaryDish()
        {
            using (Ordering o = Open("A01"))
            using (Snap snap = new Snap())
            using (Dialogs dialogs = new Dialogs())
            {
                snap.Ordering = o;
                snap.type = 0;
                snap.Show();
                ComboBox menu = (ComboBox)TestEnv.Field(snap, "menu");
                // Each row holds a name, a menu index, a price and a count. Each of the first six
                // rows breaks one check, and the last row passes.
                string[][] entries =
                {
                    new[] { "", "0", "1", "1" }, new[] { "蒜蓉西兰花", "0", "1", "1" }, new[] { "蒜蓉西兰花", "2", "abc", "1" },
                    new[] { "蒜蓉西兰花", "2", "-1", "1" }, new[] { "蒜蓉西兰花", "2", "16", "0" }, new[] { "蒜蓉西兰花", "2", "16", "1000" },
                    new[] { "蒜蓉西兰花", "2", "16", "2" },
                };
                foreach (string[] e in entries)
                {
                    ((TextBox)TestEnv.Field(snap, "cpName")).Text = e[0];
                    menu.SelectedIndex = int.Parse(e[1]);
                    ((TextBox)TestEnv.Field(snap, "cpMoney")).Text = e[2];
                    ((TextBox)TestEnv.Field(snap, "cpCount")).Text = e[3];
                    TestEnv.Call(snap, "Button1_Click", null, null);
                }
                // The six messages appear in row order; the valid seventh row shows none.
                Assert.Equal(new[] { "菜品名称不能为空", "请选择菜类", "价格格式错误", "价格必须大于等于0", "份数必须大于0", "份数必须小于999" }, dialogs.Messages);
                JQProductSimple dish = Cart(o).Single();
                // Price "16" and count "2" are parsed as doubles, and menu index 2 gives cataID 2.
                Assert.Equal(new object[] { "蒜蓉西兰花", 16.0, 2.0, 2 }, new object[] { dish.name, dish.price, dish.count, dish.cataID });
                // A good dish sets DialogResult to Yes.
                Assert.Equal(DialogResult.Yes, snap.DialogResult);
                o.Close();
            }

            // With no categories loaded, adding asks for a category.
            string url = Network.JQNetwork.APIUrl;
            // The bad URL holds only while Snap is constructed, so that Snap loads no categories.
            // It is restored before anything else sends a request.
            Network.JQNetwork.APIUrl = "http://127.0.0.1:1/";
            using (Dialogs dialogs = new Dialogs())
            using (Snap offline = new Snap())
            {
                Network.JQNetwork.APIUrl = url;
                offline.Show();
                ((TextBox)TestEnv.Field(offline, "cpName")).Text = "蒜蓉西兰花";
                TestEnv.Call(offline, "Button1_Click", null, null);
                Assert.Equal("请选择菜类", dialogs.Messages.Last());
            }
        }

        [Fact]
        public void SpecConfirmRefusesTooManyOptionsAndTooManyGifts()
        {
            using (Dialogs dialogs = new Dialogs())
            using (JQOrderingSpec spec = new JQOrderingSpec())
            {
                List<int> clicked = new List<int>();
                // The callback records each Clicked ID in clicked, which the assertions below
                // read.
                spec.canSelect = true;
                spec.callback = new SpecCallback(clicked);
                JQProductSimple set = new JQProductSimple { name = "套餐", count = 1, optionItems = new List<JQProductSub> {
                    new JQProductSub { name = "饮料", max = 1, items = new List<JQProductSimple> {
                        new JQProductSimple { ID = 1, name = "可乐", ISChecked = true }, new JQProductSimple { ID = 2, name = "雪碧", ISChecked = true } } } } };
                spec.SetProduct(set);
                // Two checked items against max 1 are refused with the first message.
                TestEnv.Call(spec, "Submit_Click", null, null);
                set.optionItems[0].items[1].ISChecked = false;
                // gift 2 exceeds count 1 and is refused with the second message. gift 1 is then
                // accepted, which gives the single Clicked call.
                set.gift = 2;
                TestEnv.Call(spec, "Submit_Click", null, null);
                set.gift = 1;
                TestEnv.Call(spec, "Submit_Click", null, null);
                Assert.Equal(new[] { "配菜多于应选配菜数量", "赠送菜品数量大于要做的菜量" }, dialogs.Messages);
                Assert.Equal(new[] { 1 }, clicked);
                // After the accepted submit, the checked item has count 1 and the unchecked one
                // has 0.
                Assert.Equal(new[] { 1.0, 0.0 }, set.optionItems[0].items.Select(i => i.count));

                // Rebuilding the panel disposes the controls it drops; a side-dish group without items still shows.
                Control first = ((Panel)TestEnv.Field(spec, "container")).Controls[0];
                // present_Click rebuilds the container, so the control taken before the call is
                // disposed.
                TestEnv.Call(spec, "present_Click", null, null);
                Assert.True(first.IsDisposed);
                // A group with no items list still submits, which adds a second Clicked(1).
                spec.SetProduct(new JQProductSimple { name = "空套餐", count = 1, optionItems = new List<JQProductSub> { new JQProductSub { name = "饮料", max = 1 } } });
                TestEnv.Call(spec, "Submit_Click", null, null);
                Assert.Equal(new[] { 1, 1 }, clicked);
            }
        }

        [Fact]
        public void CloneKeepsEveryPricedField()
        {
            JQProductSimple line = new JQProductSimple { ID = 9, ODID = 3, count = 2, price = 0, vipPrice = 1, printID = 4, isSub = 1 };
            // gift was never set, so it stays 0.0. vipPrice, printID and isSub must be copied even
            // though price is 0.
            JQProductSimple copy = line.Clone();
            Assert.Equal(new object[] { 0.0, 1.0, 4, 1 }, new object[] { copy.gift, copy.vipPrice, copy.printID, copy.isSub });
        }

        private class SpecCallback : JQOrderingSpecCallback
        {
            /// <summary>
            /// Shared with the test, which asserts the IDs recorded here.
            /// </summary>
            private List<int> clicked;
            public SpecCallback(List<int> clicked) { this.clicked = clicked; }
            public void Clicked(int ID) { clicked.Add(ID); }
            /// <summary>
            /// Attribute selection is ignored by this callback.
            /// </summary>
            public void AttrSelected(int ID, bool selected) { }
        }

        [Fact]
        public void RequestCarriesNewLinesWithAttributesAndSubsAndChangedLinesWithODID()
        {
            JQProductSimple fish = new JQProductSimple { ID = 103, count = 2, gift = 1, remark = "少辣" };
            fish.AddAttrItem(new JQProductAttrItem { ID = 1 });
            fish.addSub(new JQProductSimple { ID = 301, count = 1 });
            JQProductSimple changed = new JQProductSimple { ID = 101, ODID = 9, count = -1 };
            JObject json = JObject.Parse(JQRequestOrdering.NewInstance(5, new List<JQProductSimple> { fish }, new List<JQProductSimple>(),
                new List<JQProductSimple> { changed }, "备注", 3).ToString());
            // A new line carries ODID 0, count and gift as doubles, attrs with ID only, and
            // subItems with ID and count.
            Assert.Equal("{\"ID\":103,\"ODID\":0,\"count\":2.0,\"gift\":1.0,\"remark\":\"少辣\",\"attrs\":[{\"ID\":1}],\"subItems\":[{\"ID\":301,\"count\":1.0}]}",
                json["attached"][0].ToString(Newtonsoft.Json.Formatting.None));
            // An empty removes list is written as null, not as an empty array.
            Assert.Equal(JTokenType.Null, json["removes"].Type);
            // A changed line is sent by its ODID together with its count, here -1.
            Assert.Equal(new object[] { 9, -1.0 }, new object[] { (int)json["updates"][0]["ODID"], (double)json["updates"][0]["count"] });
            // The first argument becomes ID, the string becomes remark, and the last argument
            // becomes totalNum.
            Assert.Equal(new object[] { 5, 3, "备注" }, new object[] { (int)json["ID"], (int)json["totalNum"], (string)json["remark"] });
        }
    }
}
