/*
 * Reads and writes line-based text files in the WX40TXTPath folder, named from a header and a
 * tail. Both methods use the system default ANSI code page. Failures are logged and never thrown.
 */
using DeviceDecode.Utils;
using DeviceDecode.Model;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace DeviceDecode.Network
{
    class JQHandSetProtocol
    {
        //读取文件
        public static List<string> ReadFile(string NameHeader, string NameTail)
        {
            try
            {
                // No separator is added, so WX40TXTPath must end with one. "C:\d\" with "AB" and
                // "01" gives "C:\d\AB01.TXT".
                string path = string.Format("{0}{1}{2}.TXT", JQSettingInfo.WX40TXTPath, NameHeader, NameTail);

                List<string> lines = new List<string>();

                using (StreamReader sr = new StreamReader(path, Encoding.Default))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                    sr.Close();
                    sr.Dispose();
                }
                return lines;
            }
            catch (Exception E)
            {
                JQSysInfo.WriteLog("JQHandSetProtocol.ReadFile():" + E.Message);
            }
            // A missing or unreadable file returns an empty list, which looks the same as an empty
            // file.
            return new List<string>();
        }

        //写入文件
        public static Boolean WriteFile(string NameHeader, string NameTail, List<string> Content)
        {
            try
            {
                string path = string.Format("{0}{1}{2}.TXT", JQSettingInfo.WX40TXTPath, NameHeader, NameTail);
                // false means an existing file is overwritten, not appended to. Each entry becomes
                // one line ending in CRLF.
                using (StreamWriter sw = new StreamWriter(path, false, Encoding.Default))
                {
                    foreach (string s in Content)
                    {
                        sw.WriteLine(s);
                    }
                    sw.Flush();
                    sw.Close();
                    sw.Dispose();
                }
                return true;
            }
            catch (Exception E)
            {
                JQSysInfo.WriteLog("JQHandSetProtocol.WriteFile():" + E.Message);
                // false tells the caller the write failed; the reason goes only to the log.
                return false;
            }
        }
    }
}
