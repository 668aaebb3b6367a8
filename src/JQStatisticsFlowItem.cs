using System;

namespace DeviceDecode
{
    /// <summary>
    /// Plain data holder with no logic; count is a double, so fractional counts can be stored.
    /// </summary>
    public class JQStatisticsItem
    {


        public String name { get; set; }
        public double count { get; set; }
        public double sum { get; set; }
    }

    /// <summary>
    /// Repeats name, count and sum from JQStatisticsItem without sharing a base type, adding desk,
    /// period, date and payTime.
    /// </summary>
    public class JQStatisticsFlowItem
    {
        /// <summary>
        /// 桌台名称
        /// </summary>
        public string deskName { get; set; }
        public string peroid { get; set; }//时间段
        /// <summary>
        /// Stored as free text, with no format enforced.
        /// </summary>
        public string date { get; set; }

        public long payTime { get; set; }
        public String name { get; set; }
        public double count { get; set; }
        public double sum { get; set; }
    }
}
