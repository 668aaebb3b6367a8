/*
 * Starts the program. Optional environment variables override the server address and the data
 * directory before settings load and the first form runs, so everything started afterwards sees
 * the overridden values.
 */
using System;
using System.Windows.Forms;
using DeviceDecode.Network;
using DeviceDecode.Utils;

namespace DeviceDecode
{
    static class Program
    {
        /// <summary>
        /// 程序入口. 环境变量 JQ_API_URL 指定服务端地址, JQ_DATA_DIR 指定本地数据目录; 未设置时用程序中的默认值.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string apiUrl = Environment.GetEnvironmentVariable("JQ_API_URL");
            if (!string.IsNullOrEmpty(apiUrl))
            {
                JQNetwork.APIUrl = apiUrl;
            }
            string dataDir = Environment.GetEnvironmentVariable("JQ_DATA_DIR");
            if (!string.IsNullOrEmpty(dataDir))
            {
                JQSettingInfo.JQCurrentDir = dataDir;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Comes after the overrides, so it already sees any JQ_DATA_DIR value.
            JQSettingInfo.LoadInitialSettings();
            Application.Run(new MultiFormApplictionStart());
        }
    }
}
