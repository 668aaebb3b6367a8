/*
 * Calls the utility classes as the program does and checks their real side effects: a WAV file
 * from speech, files in a local maildir, handset text files in GB2312, DES round trips, QR images
 * read back by the external zbarimg tool, and Unix time conversions. The constructor only makes
 * sure the shared data folder, server and main window exist. WaitFor polls because the speech and
 * mail output shows up some time after the call returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using DeviceDecode.DataBase;
using DeviceDecode.Network;
using DeviceDecode.UI;
using DeviceDecode.Utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DeviceDecode.Tests
{
    /// <summary>
    /// Speech, error mail, handset files, crypto, QR codes and time conversions, called as the
    /// program calls them.
    /// </summary>
    public class UtilTests
    {
        public UtilTests()
        {
            // Init returns at once after its first call, so all tests share one data folder and
            // one server.
            TestEnv.Init();
        }

        /// <summary>
        /// Checks up to 200 times with 50 ms sleeps, about ten seconds, then makes one last check
        /// so a condition met during the final sleep still counts.
        /// </summary>
        private static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
                Thread.Sleep(50);
            return done();
        }

        [Fact]
        public void SpeechWritesTheSpokenTextToAWaveFile()
        {
            string wav = Path.Combine(JQSettingInfo.JQCurrentDir, "speech.wav");
            // SPEECH_WAV names the file the spoken text should end up in; the check waits until it
            // exists and is over 10000 bytes.
            Environment.SetEnvironmentVariable("SPEECH_WAV", wav);
            JQTTSSpeak.SpeakString("您有新的订单");
            Assert.True(WaitFor(() => File.Exists(wav) && new FileInfo(wav).Length > 10000));
            Assert.Equal("Unix", JQSysInfo.GetSystem());

            // Deleting the file first makes the second wait prove that the test window's button
            // click wrote a new one.
            File.Delete(wav);
            using (TestTTS tts = new TestTTS())
            {
                // The click handler is private, so it is invoked by reflection with a null sender
                // and null event args.
                TestEnv.Call(tts, "button1_Click", null, null);
                Assert.True(WaitFor(() => File.Exists(wav) && new FileInfo(wav).Length > 10000));
            }
        }

        [Fact]
        public void ErrorMailIsDeliveredWithoutThePasswordAndFailuresAreLogged()
        {
            string maildir = "/tmp/jq-maildir/new";
            // Counting files already in the maildir lets the check work when mail from earlier
            // runs is still there.
            int before = Directory.Exists(maildir) ? Directory.GetFiles(maildir).Length : 0;
            JQSettingInfo.updateUserInfo(new JQUserInfo { mobile = "13800000000", password = "secret", logReceiver = "boss@example.com", logSender = "pos@example.com", logSenderAuth = "auth" });
            object sender = Activator.CreateInstance(typeof(JQEMailSend), true);
            TestEnv.Call(sender, "SendMailLocalhost", "本机错误");
            TestEnv.Call(sender, "SendMailLocalhost2", "本机错误2");
            JQEMailSend.SendMailSMTP("SMTP错误");
            // Three new files are expected, one for each of the three send calls.
            Assert.True(WaitFor(() => Directory.GetFiles(maildir).Length == before + 3));
            // The file with the latest write time is the last mail delivered; it must name the
            // receiver and must not contain the user's password.
            string mail = File.ReadAllText(Directory.GetFiles(maildir).OrderBy(File.GetLastWriteTimeUtc).Last());
            Assert.Contains("boss@example.com", mail);
            Assert.DoesNotContain("secret", mail);

            string errLog = Path.Combine(JQSettingInfo.JQCurrentDir, "err.txt");
            // The log is deleted first so the SmtpException text found in it can only come from
            // the SSL send.
            File.Delete(errLog);
            JQEMailSend.SendMailSSLSMTP("SSL错误");
            Assert.Contains("SmtpException", File.ReadAllText(errLog));
        }

        [Fact]
        public void HandsetFilesRoundTripInTheSystemCodePage()
        {
            // Handset files are written into the test's data folder.
            JQSettingInfo.WX40TXTPath = JQSettingInfo.JQCurrentDir;
            MenuManage menu = new MenuManage();
            // Each table is emptied before its one row is inserted, so SelectListToMap(...)[0] is
            // exactly that row.
            menu.DeleteAll();
            menu.InsertList(JArray.Parse("[{ID:1,name:'热菜',NO:'1'}]"));
            ProductManage products = new ProductManage();
            products.DeleteAll();
            products.InsertList(JArray.Parse("[{ID:7,NO:'7',name:'宫保鸡丁',spell:'gbjd',price:28,cataID:1,sellStatus:1}]"));
            DeskManage desks = new DeskManage();
            desks.DeleteAll();
            desks.InsertList(JArray.Parse("[{ID:1,deskNO:'a1',deskName:'大厅一',deskStatus:0}]"));

            List<string> lines = new List<string> {
                JQDcbDataUtil.ToCpString(products.SelectListToMap(null, false)[0], "1"),
                JQDcbDataUtil.ToMenuString(menu.SelectListToMap(null, false)[0]),
                JQDcbDataUtil.ToDeskString(desks.SelectListToMap(null, false)[0]) };
            // Fields are fixed width with a Chinese character taking two columns: 宫保鸡丁 counts as 8
            // and gets 16 spaces to reach 24, the price prints as 28.00, and spell gbjd is
            // upper-cased and padded to 10.
            Assert.Equal("0000701宫保鸡丁" + new string(' ', 16) + "28.00份  份  0" + new string(' ', 45) + "GBJD      ", lines[0]);
            // 热菜 takes 4 columns and is padded with 6 spaces; the desk number a1 is upper-cased,
            // and 大厅一 (6 columns) gets 4 spaces.
            Assert.Equal("01热菜      ", lines[1]);
            Assert.Equal("00A1大厅一    ", lines[2]);

            Assert.True(JQHandSetProtocol.WriteFile("CP", "01", lines));
            Assert.Equal(lines, JQHandSetProtocol.ReadFile("CP", "01"));
            byte[] bytes = File.ReadAllBytes(JQSettingInfo.WX40TXTPath + "CP01.TXT");
            // The file is named from the type and number plus .TXT, holds each line followed by a
            // newline, and is encoded in GB2312.
            Assert.Equal(Encoding.GetEncoding("GB2312").GetBytes(string.Join("\n", lines) + "\n"), bytes);
            // Reading a file that does not exist yields an empty list.
            Assert.Empty(JQHandSetProtocol.ReadFile("CP", "missing"));
        }

        [Fact]
        public void FixedWidthRulesCountAChineseCharacterTwice()
        {
            // Pads on the right to a width counted in columns: 鸡丁 is 4 columns plus 2 spaces,
            // while 宫保鸡丁 (8 columns) is cut to 6.
            Assert.Equal("鸡丁  ", JQDcbDataUtil.FillCharAfter("鸡丁", 6, ' '));
            Assert.Equal("宫保鸡", JQDcbDataUtil.FillCharAfter("宫保鸡丁", 6, ' '));
            // Pads on the left; with width 5, 宫保鸡丁 keeps only 宫保, because a third character would
            // need columns 5 and 6.
            Assert.Equal("00鸡", JQDcbDataUtil.FillCharBefore("鸡", 4, '0'));
            Assert.Equal("宫保", JQDcbDataUtil.FillCharBefore("宫保鸡丁", 5, ' '));
            // true keeps the head of the string and false the tail; A01 is 3 columns, under the
            // width of 4, so it comes back whole.
            Assert.Equal("宫保鸡", JQDcbDataUtil.InterceptString("宫保鸡丁", 6, true));
            Assert.Equal("保鸡丁", JQDcbDataUtil.InterceptString("宫保鸡丁", 6, false));
            Assert.Equal("A01", JQDcbDataUtil.InterceptString("A01", 4, false));
            Assert.Equal("123", JQDcbDataUtil.RemoveCharacter("000123", '0'));
        }

        [Fact]
        public void DesRoundTripsAndTheHomePageCarriesTheLogin()
        {
            // Only the first 8 characters of the key count: text encrypted with 12345678abc
            // decrypts with 12345678.
            string secret = JQCrypto.ToDESEncrypt("订单123", "12345678abc");
            Assert.NotEqual("订单123", secret);
            Assert.Equal("订单123", JQCrypto.ToDESDecrypt(secret, "12345678"));
            // Input that is not Base64 comes back unchanged, and a key shorter than 8 characters
            // yields an empty string.
            Assert.Equal("not base64", JQCrypto.ToDESDecrypt("not base64", "12345678"));
            Assert.Equal(string.Empty, JQCrypto.ToDESEncrypt("订单123", "1234"));

            JQSettingInfo.userInfo = new JQUserInfo { mobile = "13800000000", password = "pw" };
            string url = JQSettingInfo.GetHomePage();
            // The home page URL ends with an info parameter that is URL-decoded and then
            // DES-decrypted into JSON carrying the login's userName and password.
            string info = HttpUtility.UrlDecode(url.Substring(url.IndexOf("info=") + 5));
            JObject login = JObject.Parse(JQCrypto.ToDESDecrypt(info, "DES_KEY_PLACEHOLDER"));
            Assert.Equal(new[] { "13800000000", "pw" }, new[] { (string)login["userName"], (string)login["password"] });
        }

        [Fact]
        public void QRCodesAreReadable()
        {
            string icon = Path.Combine(JQSettingInfo.JQCurrentDir, "icon.png");
            // A blank 20 by 20 PNG serves as the icon for the third code.
            new System.Drawing.Bitmap(20, 20).Save(icon);
            System.Drawing.Bitmap[] codes = {
                JQQREncoder.code("https://pay.example/1"),
                JQQREncoder.code("https://pay.example/2", 5, 8, 10, 6, true),
                JQQREncoder.code("https://pay.example/3", 5, 8, icon, 10, 6, true) };
            for (int i = 0; i < codes.Length; i++)
            {
                string png = Path.Combine(JQSettingInfo.JQCurrentDir, "qr" + i + ".png");
                codes[i].Save(png);
                // zbarimg with -q --raw prints only the decoded text, which must equal the URL the
                // image was made from, numbered 1 to 3 by i + 1.
                Process p = Process.Start(new ProcessStartInfo("zbarimg", "-q --raw " + png) { UseShellExecute = false, RedirectStandardOutput = true });
                string text = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                Assert.Equal("https://pay.example/" + (i + 1), text);
            }
        }

        [Fact]
        public void TimeConversionsAgree()
        {
            long ms = AppGlobal.GetUnixTime("2026-12-14 08:30:15", "yyyy-MM-dd HH:mm:ss");
            // The value parsed with a format converts back to the same text with that format, and
            // to the same DateTime without one.
            Assert.Equal("2026-12-14 08:30:15", AppGlobal.GetDateTimeFromUnix(ms.ToString(), "yyyy-MM-dd HH:mm:ss"));
            Assert.Equal(new DateTime(2026, 12, 14, 8, 30, 15), AppGlobal.GetDateTimeFromUnix(ms.ToString()));
            // Both sides cut the current time to the day through the same yyyy-MM-dd format, so
            // they agree unless midnight passes between the two calls.
            Assert.Equal(AppGlobal.GetUnixTime(DateTime.Now.ToString("yyyy-MM-dd"), "yyyy-MM-dd"), AppGlobal.GetTimeStamp("yyyy-MM-dd"));
        }
    }
}
