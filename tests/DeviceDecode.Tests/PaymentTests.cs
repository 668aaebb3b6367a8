/*
 * Pays through the cashier path. An Ordering with directPay = 1 gets 拍黄瓜 and 米饭, total 14, and
 * payment_Click submits them and shows PayForm. A Dialogs callback sees each form that is shown,
 * reads or fills PayForm, and presses its buttons through Click; Application.DoEvents then runs
 * the queued clicks. The newest order is fetched from the server to check payStatus and saleMoney,
 * and the form's cart is checked: emptied after a payment, kept after a refused one.
 */
using System.Linq;
using System.Windows.Forms;
using DeviceDecode.UI;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DeviceDecode.Tests
{
    /// <summary>
    /// The cashier's path: Ordering with directPay submits without printing and opens PayForm.
    /// </summary>
    public class PaymentTests
    {
        public PaymentTests()
        {
            TestEnv.ResetServer();
            DataBase.PullData.PullMenuProductProductAttr();
        }

        private static Button ButtonOf(Form f, string text)
        {
            return f.Controls.OfType<Button>().Single(b => b.Text == text);
        }

        // Clicked after the timer's tick returns: Mono fires no tick while one runs, and the click may open a message box.
        private static void Click(Button b)
        {
            // BeginInvoke queues PerformClick on the button's UI thread and returns at once, so
            // the click runs only when messages are next processed.
            b.BeginInvoke(new MethodInvoker(b.PerformClick));
        }

        private static JObject PayThroughOrdering(Dialogs dialogs, out Ordering o)
        {
            o = new Ordering();
            o.directPay = 1;
            o.Show();
            OrderingTests.DoubleClick(o, "拍黄瓜");
            OrderingTests.DoubleClick(o, "米饭");
            TestEnv.Call(o, "payment_Click", null, null);
            // Pumps the message queue so that queued clicks, and the forms they open, are handled
            // before the order is read.
            Application.DoEvents();
            // The list comes back newest first, as the later check of two orders shows, so item 0
            // is this order.
            JObject list = JObject.Parse(Model.JQResponse.NewFromJSON(Model.JQRequest.SendToString(90, "{\"pageSize\":1}")).data);
            return (JObject)list["items"][0];
        }

        [Fact]
        public void ConfirmedPaymentMarksTheOrderPaidAndEmptiesTheCart()
        {
            string shown = null;
            Ordering o;
            JObject order;
            using (Dialogs dialogs = new Dialogs(f =>
            {
                if (!(f is PayForm)) return false;
                // Joins every label's text so the amount shown can still be checked after the form
                // is gone.
                shown = string.Join("|", f.Controls.OfType<Label>().Select(l => l.Text));
                Click(ButtonOf(f, "确认支付"));
                return true;
            }))
            {
                order = PayThroughOrdering(dialogs, out o);
            }
            Assert.Contains("应付：￥14", shown);
            Assert.Equal(1, (int)order["payStatus"]);
            Assert.Empty(OrderingTests.Cart(o));
            o.Close();
        }

        [Fact]
        public void RefusedPaymentShowsTheServersMessageAndKeepsTheCart()
        {
            int step = 0;
            Ordering o;
            JObject order;
            // Declared before the using block so the callback can read dialogs.Messages; a
            // variable cannot be used inside its own initializer.
            Dialogs dialogs = null;
            using (dialogs = new Dialogs(f =>
            {
                if (!(f is PayForm)) return false;
                if (step++ == 0)
                {
                    // 10 is less than the 14 due, so the server refuses the payment.
                    f.Controls.OfType<TextBox>().Single().Text = "10";
                    Click(ButtonOf(f, "确认支付"));
                    return false;
                }
                // Later calls wait for the refusal message before cancelling.
                if (dialogs.Messages.Count == 0) return false;
                Click(ButtonOf(f, "取消"));
                return true;
            }))
            {
                order = PayThroughOrdering(dialogs, out o);
                Assert.Equal("支付失败：支付金额不足, 应付 14", dialogs.Messages.Single());
            }
            // The order stays unpaid, and both cart lines remain.
            Assert.Equal(0, (int)order["payStatus"]);
            Assert.Equal(2, OrderingTests.Cart(o).Count);

            // Paying again after the cancel pays that same order, not a second one; once it is
            // paid, the next payment is a new order.
            for (int pay = 0; pay < 2; pay++)
            {
                using (new Dialogs(f =>
                {
                    if (!(f is PayForm)) return false;
                    Click(ButtonOf(f, "确认支付"));
                    return true;
                }))
                {
                    // The second pass adds a 米饭 at 2 to the emptied cart, which must become a new
                    // order.
                    if (pay == 1)
                        OrderingTests.DoubleClick(o, "米饭");
                    TestEnv.Call(o, "payment_Click", null, null);
                    Application.DoEvents();
                }
            }
            JObject list = JObject.Parse(Model.JQResponse.NewFromJSON(Model.JQRequest.SendToString(90, "{\"pageSize\":5}")).data);
            // Only two orders exist, newest first: the 2 from the second pass, then the paid 14
            // from the first. Repaying after the cancel therefore made no second 14 order.
            Assert.Equal(new[] { "2:1", "14:1" }, list["items"].Select(i => (double)i["saleMoney"] + ":" + i["payStatus"]));
            o.Close();
        }
    }
}
