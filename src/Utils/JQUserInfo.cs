/*
 * Holds a merchant's login session and credentials, the mail settings for sending error logs,
 * sub-account ordering details and shop contact details, all as plain settable properties.
 */
namespace DeviceDecode.Utils
{
    /// <summary>
    /// 商户登录信息
    /// </summary>
    public class JQUserInfo
    {
        public string token { get; set; }
        public string muuid { get; set; }
        public string password { get; set; }
        public string mobile { get; set; }
        // 错误日志邮件: 收件人, 发件人, 发件人授权码
        public string logReceiver { get; set; }
        public string logSender { get; set; }
        public string logSenderAuth { get; set; }
        // 非主账号下单时带上 userID
        public bool noneMain { get; set; }
        public int userID { get; set; }
        public string brandName { get; set; }
        public string address { get; set; }
        public string cusPhone { get; set; }
    }
}
