/*
 * Models the order and payment replies that Json.NET reads from JSON. Each property is filled from
 * the key of the same name, and a missing key leaves the property at its default, 0 or null.
 * JQPayment serves both as an offered payment type in payTypes and as a recorded payment in
 * payments. JQContactInfo and JQDiscountInfo hold the nested contact and discount objects.
 */
using System.Collections.Generic;

namespace DeviceDecode.Model
{
    /// <summary>
    /// 下单、支付后服务端返回的订单, 用于支付窗口和打印
    /// </summary>
    public class JQOrderInfo
    {
        public string orderNO { get; set; }
        public string deskName { get; set; }
        public string remark { get; set; }
        // 原价
        public double primeMoney { get; set; }
        // 会员价
        public double vipMoney { get; set; }
        /// <summary>
        /// PayForm's parameters of the same names give the amount due as (vipMoney or primeMoney) -
        /// discountMoney - paidMoney, e.g. 100 - 10 - 30 = 60.
        /// </summary>
        public double paidMoney { get; set; }
        public double discountMoney { get; set; }
        public double canDiscountMoney { get; set; }
        public double canVipDiscountMoney { get; set; }
        // 可用的支付方式
        public List<JQPayment> payTypes { get; set; }
        public bool hideVipPrice { get; set; }
        // 现金
        public double cashMoney { get; set; }
        // 找零
        public double balanceMoney { get; set; }
        // 优惠
        public double yh { get; set; }
        public double deductMoney { get; set; }
        public List<JQPayment> payments { get; set; }
        public double serviceMoney { get; set; }
        public double roomMoney { get; set; }
        public double memberMoney { get; set; }
        public int payStatus { get; set; }
        public string payNO { get; set; }
        public string payTypeName { get; set; }
        public double refundMoney { get; set; }
        public long payTime { get; set; }
        public int ordinal { get; set; }
        public JQContactInfo contactInfo { get; set; }
        public string peocount { get; set; }
        public string waiter { get; set; }
        public long updateTime { get; set; }
        public List<JQDiscountInfo> discountInfo { get; set; }
        public string payURL { get; set; }
        public int needQRCode { get; set; }
        public long beginTime { get; set; }
        public long endTime { get; set; }

        /// <summary>
        /// Json.NET returns null for the literal text "null", so callers must check the result.
        /// </summary>
        public static JQOrderInfo NewFromJSON(string json)
        {
            return JQJSONConvert<JQOrderInfo>.FromJSON<JQOrderInfo>(json);
        }
    }

    public class JQPayment
    {
        public string name { get; set; }
        /// <summary>
        /// PayForm lists these entries by name and sends the chosen entry's payType with op 83.
        /// </summary>
        public double payMoney { get; set; }
        public string payNO { get; set; }
        public int payType { get; set; }
        public string memberNO { get; set; }
        public double memberBalance { get; set; }
    }

    public class JQContactInfo
    {
        public string fullName { get; set; }
        public string telephone { get; set; }
        public string region { get; set; }
        public string detail { get; set; }
    }

    public class JQDiscountInfo
    {
        public string name { get; set; }
        public string cardNO { get; set; }
        public int type { get; set; }
        public double money { get; set; }
    }
}
