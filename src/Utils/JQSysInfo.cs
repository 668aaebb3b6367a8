/*
 * Writes timestamped lines to log.txt and err.txt in the local data directory, and names the
 * running operating system. Both logs go through Write, which holds one static lock and recreates
 * the directory before each append. GetSystem turns Environment.OSVersion into a coarse Windows
 * family name.
 */
using System;
using System.IO;

namespace DeviceDecode.Utils
{
    class JQSysInfo
    {
        /// <summary>
        /// Shared by both logs, so writes from different threads in this process never interleave.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// 创建本地数据目录
        /// </summary>
        public static void InitDir()
        {
            Directory.CreateDirectory(JQSettingInfo.JQCurrentDir);
        }

        public static void WriteLog(string info)
        {
            Write("log.txt", info);
        }

        public static void WriteErrLog(string info)
        {
            Write("err.txt", info);
        }

        private static void Write(string file, string info)
        {
            lock (locker)
            {
                // The directory is created again on every write, so logging still works if it was
                // removed.
                InitDir();
                // Each entry is a local "yyyy-MM-dd HH:mm:ss " stamp, the text and a newline;
                // AppendAllText creates the file if it is absent.
                File.AppendAllText(Path.Combine(JQSettingInfo.JQCurrentDir, file), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + info + Environment.NewLine);
            }
        }

        /// <summary>
        /// 操作系统名称, 如 Windows10; 非 Windows 系统返回平台名
        /// </summary>
        public static string GetSystem()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
            {
                return os.Platform.ToString();
            }
            Version v = os.Version;
            // For example, 10.x gives Windows10, 6.2 or 6.3 the Windows 8 name, 6.1 Windows7, and
            // 6.0 or older plain "Windows".
            if (v.Major >= 10)
            {
                return "Windows10";
            }
            if (v.Major == 6 && v.Minor >= 2)
            {
                return "Windows8.OrWindows8.1";
            }
            if (v.Major == 6 && v.Minor == 1)
            {
                return "Windows7";
            }
            return "Windows";
        }
    }
}
