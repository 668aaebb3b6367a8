/*
 * Holds process-wide static settings (a host type string, a SwitchValue selection and a shared
 * float array) and converts between millisecond Unix timestamps and DateTime values. Timestamp
 * strings become 100-nanosecond ticks by appending four zeros, and GetUnixTime reverses this by
 * dividing ticks by 10000.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Globalization;

namespace DeviceDecode
{
    public class AppGlobal
    {
        private static string hostType = "com";
        private static SwitchValue switchComCn = AppGlobal.SwitchValue.eComValue;
        public static float[,] farray = new float[2, 3];
        public static string HostType
        {
            get { return hostType; }
            set { hostType = value; }
        }
        public static SwitchValue SwitchComCn
        {
            get { return switchComCn; }
            set { switchComCn = value; }
        }
        public enum SwitchValue
        {
            eComValue = 1,
            eCnValue = 2
        };
        public static string GetDateTimeFromUnix(string timeSpan, string type)
        {
            System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
            // Appending four zeros multiplies the millisecond count by 10000, e.g. "1500" becomes
            // 15000000 ticks, 1.5 seconds after the epoch; a non-numeric string makes long.Parse
            // throw.
            long lTime = long.Parse(timeSpan + "0000");
            System.TimeSpan toNow = new System.TimeSpan(lTime);
            return startTime.Add(toNow).ToLocalTime().ToString(type);
        }
        public static DateTime GetDateTimeFromUnix(string timeSpan)
        {
            System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
            long lTime = long.Parse(timeSpan + "0000");
            System.TimeSpan toNow = new System.TimeSpan(lTime);
            return startTime.Add(toNow).ToLocalTime();
        }
        /// <summary>
        /// Formats the current time and parses it back, so precision is limited to the format:
        /// "yyyy-MM-dd" gives local midnight today.
        /// </summary>
        public static long GetTimeStamp(string type)
        {
            //获取当前Unix 时间戳

            return GetUnixTime(System.DateTime.Now.ToString(type), type);
        }
        /// <summary>
        /// The parsed value has unspecified kind, so ToUniversalTime treats it as local time before
        /// the epoch is subtracted.
        /// </summary>
        public static long GetUnixTime(string times, string type)
        {
            //把输入时间转为Unix 时间戳

            System.DateTime inputDT = System.DateTime.ParseExact(times, type, System.Globalization.CultureInfo.CurrentCulture);
            System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
            // Ticks divided by 10000 gives milliseconds since the epoch, taken in UTC.
            long t = (inputDT.ToUniversalTime().Ticks - startTime.Ticks) / 10000;   //除10000调整为13位	
            return t;
        }
    }
}
