/*
 * Builds a payment dialog from an order's amounts, with the given payment types in a drop-down and
 * the amount due prefilled. On 确认支付 it sends orderNO, the chosen payType and the entered amount to
 * the server as op 83. Only a reply with errorCode 0 sets DialogResult to OK, which closes the
 * modal form. Every failure shows a message and leaves the form open for another try.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DeviceDecode.Model;
using Newtonsoft.Json.Linq;

namespace DeviceDecode
{
    /// <summary>
    /// 支付窗口: 显示单号和应付金额, 选择支付方式后向服务端提交支付(op 83).
    /// 成功返回 OK; 服务端拒绝时显示其消息, 窗口保留.
    /// </summary>
    public class PayForm : Form
    {
        private const int PayOp = 83;

        private string orderNO;
        private ComboBox payTypeBox = new ComboBox();
        private TextBox payMoneyText = new TextBox();

        /// <summary>
        /// 应付 = (会员价或原价) - 优惠 - 已付
        /// </summary>
        public PayForm(string orderNO, double primeMoney, double vipMoney, double paidMoney, double discountMoney, bool isVip,
            double canDiscountMoney, double canVipDiscountMoney, List<JQPayment> payTypes, int type)
        {
            this.orderNO = orderNO;
            // With vipMoney 90, primeMoney 100, discountMoney 5 and paidMoney 20, this gives 65
            // for a member and 75 otherwise; the result goes negative when more has been paid than
            // is owed.
            double due = (isVip ? vipMoney : primeMoney) - discountMoney - paidMoney;
            Text = "支付";
            ClientSize = new Size(320, 250);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            AddLabel("单号：" + orderNO, 20);
            AddLabel("原价：￥" + primeMoney + "    会员价：￥" + vipMoney, 45);
            // The discount line uses the same isVip choice as the amount due.
            AddLabel("可优惠：￥" + (isVip ? canVipDiscountMoney : canDiscountMoney) + "    已付：￥" + paidMoney, 70);
            AddLabel("应付：￥" + due, 95);
            payTypeBox.DropDownStyle = ComboBoxStyle.DropDownList;
            payTypeBox.SetBounds(20, 125, 280, 24);
            payTypeBox.DisplayMember = "name";
            if (payTypes != null)
            {
                payTypes.ForEach(p => payTypeBox.Items.Add(p));
            }
            // With no payment types the box stays empty and Pay_Click refuses to submit.
            if (payTypeBox.Items.Count > 0)
            {
                payTypeBox.SelectedIndex = 0;
            }
            Controls.Add(payTypeBox);
            payMoneyText.SetBounds(20, 160, 280, 24);
            // Prefilled in the current culture's number format, which double.TryParse in Pay_Click
            // reads back the same way.
            payMoneyText.Text = due.ToString();
            Controls.Add(payMoneyText);
            Button ok = new Button();
            ok.Text = "确认支付";
            ok.SetBounds(20, 200, 120, 32);
            ok.Click += Pay_Click;
            Controls.Add(ok);
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.SetBounds(180, 200, 120, 32);
            cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(cancel);
            // Enter triggers payment, and Esc closes the form with Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private Label AddLabel(string text, int top)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(20, top, 280, 22);
            Controls.Add(label);
            return label;
        }

        private void Pay_Click(object sender, EventArgs e)
        {
            JQPayment payType = payTypeBox.SelectedItem as JQPayment;
            if (payType == null)
            {
                MessageBox.Show("请选择支付方式");
                return;
            }
            double payMoney;
            if (!double.TryParse(payMoneyText.Text, out payMoney))
            {
                MessageBox.Show("金额格式错误");
                return;
            }
            JObject data = new JObject();
            data.Add("orderNO", orderNO);
            data.Add("payType", payType.payType);
            data.Add("payMoney", payMoney);
            // The handler waits here for the reply text, and a null parse result is reported as a
            // server error.
            JQResponse response = JQResponse.NewFromJSON(JQRequest.SendToString(PayOp, data.ToString()));
            if (response == null)
            {
                MessageBox.Show("服务器错误");
                return;
            }
            if (response.errorCode != 0)
            {
                MessageBox.Show("支付失败：" + response.message);
                return;
            }
            // Setting DialogResult on a modal form closes it and returns OK to ShowDialog.
            DialogResult = DialogResult.OK;
        }
    }
}
