/*
 * Holds process-wide static settings and the signed-in user, and runs startup work.
 * LoadInitialSettings prepares directories and reads the stored desk icon size. It then drops five
 * tables when the stored schema version is below DataBaseVersion, and finally pulls product
 * attributes. GetHomePage turns the current userInfo into a login link carrying DES-encrypted
 * credentials, so updateUserInfo must run first for the link to hold real values.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Web;
using System.Security.Cryptography;
using System.Windows.Forms;
using DeviceDecode.Network;
using DeviceDecode.DataBase;

namespace DeviceDecode.Utils
{
    class JQSettingInfo
    {
        /// <summary>
        /// 微信点餐机的路径
        /// </summary>
        public static string WX40Path = "DCB\\WX40.exe";
        /// <summary>
        /// 微信点餐机TXT路径
        /// </summary>
        public static string WX40TXTPath = "DCB\\TXT\\";
        /// <summary>
        /// 商户登录信息，第一次登陆后记录商户信息，用于登陆自动跳转
        /// </summary>
        public static JQUserInfo userInfo = new JQUserInfo();
        /// <summary>
        /// 本地数据目录
        /// </summary>
        public static string JQCurrentDir = "C:\\JQData\\";
        /// <summary>
        /// 微信点餐机的Hanldle
        /// </summary>
        public static IntPtr WXHandle = IntPtr.Zero;
        /// <summary>
        /// 桌台数，目前最少4个桌台，最多99个桌台
        /// 桌包=10,大厅=10
        /// </summary>
        public static int DeskNumber = 30;

        /// <summary>
        /// 首页桌台大小设置
        /// </summary>
        public static int DeskIconSize = 0;

        /// <summary>
        /// 记录现在服务端存储的数据库版本号
        /// </summary>
        public static int DataBaseVersion = 1;

        /// <summary>
        /// 获取进入系统的连接
        /// </summary>
        /// <returns></returns>
        public static string GetHomePage()
        {
            string url = "https://www.pay.example/ezhifu/account/loginForUrl?info=";
            DateTime t = DateTime.Now;
            t = t.ToUniversalTime();
            // UTC time as whole milliseconds, offset by the fixed tick constant; each call yields
            // a new value, so the encrypted payload differs per request.
            string nowTime = string.Concat((t.Ticks - 621355968000000000) / TimeSpan.TicksPerMillisecond);

            JObject itemObj = new JObject();
            itemObj.Add("userName", userInfo.mobile);
            itemObj.Add("password", userInfo.password);
            itemObj.Add("time", nowTime);
            // The alternate host replaces the default only when the global switch equals eCnValue.
            if (AppGlobal.SwitchComCn == AppGlobal.SwitchValue.eCnValue)
            {
                url = "https://www.pay-cn.example/ezhifu/account/loginForUrl?info=";
            }

            // JSON holding userName, password and time is encrypted. If encryption fails,
            // ToDESEncrypt returns an empty string and the link ends with an empty info value.
            string strInfo = JQCrypto.ToDESEncrypt(itemObj.ToString(), "DES_KEY_PLACEHOLDER");
            // Base64 output can contain +, / and =, which must be percent-encoded to survive in a
            // query string.
            strInfo = HttpUtility.UrlEncode(strInfo);

            url += strInfo;

            return url;
        }

        /// <summary>
        /// 加载初始化设置
        /// </summary>
        public static void LoadInitialSettings()
        {
            JQSysInfo.InitDir();
            //计算 桌台大小,历史问题,充值老用户桌台大小历史
            SettingManage setManage = new SettingManage();
            JObject json = setManage.SelectOneToJObject();
            // A missing key leaves DeskIconSize at its current value, and the empty catch ignores
            // a value that does not parse.
            if (json["DeskIconSize"] != null)
            {
                try
                {
                    DeskIconSize = int.Parse(json["DeskIconSize"].ToString());
                }
                catch { }
            }
            //加载数据库表结构
            UpdateTableStructure();

            //加载菜品附属信息
            PullData.PullMenuProductProductAttr();
        }

        public static void updateUserInfo(JQUserInfo userinfo)
        {
            // Replaces the shared user object and copies its log-mail receiver, sender and
            // credential into JQEMailSend's static fields, so later log mails use this user's
            // settings.
            userInfo = userinfo;
            JQEMailSend.AcceptAddress=userinfo.logReceiver;
            JQEMailSend.SendAddress=userinfo.logSender;
            JQEMailSend.SendPwd=userinfo.logSenderAuth;
        }

        /// <summary>
        /// 更新数据库表结构
        /// </summary>
        public static void UpdateTableStructure()
        {
            SettingManage setManage = new SettingManage();
            JObject json = setManage.SelectOneToJObject();
            // The value stays 0 when the key is absent or does not parse, so with DataBaseVersion
            // 1 a fresh store drops the tables on first start.
            int storedVersion = 0;
            if (json["DataBaseVersion"] != null)
            {
                try
                {
                    storedVersion = int.Parse(json["DataBaseVersion"].ToString());
                }
                catch { }
            }

            // Example: a stored 0 is below 1, so each of the five tables that exists is dropped
            // and then 1 is written, and the next start skips this block. If a drop throws, the
            // version is not written and the drops repeat on the next start.
            if (storedVersion < DataBaseVersion)
            {
                if (ProductManage.Exist())
                {
                    ProductManage.DropTable();
                }

                if (MenuManage.Exist())
                {
                    MenuManage.DropTable();
                }

                if (DeskManage.Exist())
                {
                    DeskManage.DropTable();
                }

                if (ProductAttrManage.Exist())
                {
                    ProductAttrManage.DropTable();
                }

                if (EmployeeManage.Exist())
                {
                    EmployeeManage.DropTable();
                }

                setManage.UpdateByJObject("DataBaseVersion", DataBaseVersion.ToString());
            }
        }
    }
}
