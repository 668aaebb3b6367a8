using System;
using System.Text;
using System.Windows.Forms;

namespace DeviceDecode
{
    /// <summary>
    /// 扫码枪: 扫码枪像键盘一样快速输入一串数字并以回车结束. 这里在程序的消息队列上监听按键,
    /// 把这样一串输入变成一次 ScanerEvent; 人手输入的按键间隔较长, 不会被当作扫码.
    /// </summary>
    public class ScanerHook : IMessageFilter
    {
        private const int WM_CHAR = 0x0102;
        // 扫码枪两次按键的最长间隔(毫秒)
        private const int MaxInterval = 50;

        public delegate void ScanerDelegate(ScanerCodes codes);
        public event ScanerDelegate ScanerEvent;

        public class ScanerCodes
        {
            public string Result { get; set; }
        }

        private StringBuilder buffer = new StringBuilder();
        private DateTime lastKey = DateTime.MinValue;

        public bool Start()
        {
            Application.AddMessageFilter(this);
            return true;
        }

        public void Stop()
        {
            Application.RemoveMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_CHAR)
            {
                return false;
            }
            char c = (char)m.WParam.ToInt32();
            DateTime now = DateTime.Now;
            if ((now - lastKey).TotalMilliseconds > MaxInterval)
            {
                buffer.Clear();
            }
            lastKey = now;
            if (c == '\r')
            {
                if (buffer.Length > 0 && ScanerEvent != null)
                {
                    ScanerCodes codes = new ScanerCodes();
                    codes.Result = buffer.ToString();
                    buffer.Clear();
                    ScanerEvent(codes);
                    return true;
                }
            }
            else if (char.IsDigit(c))
            {
                buffer.Append(c);
            }
            else
            {
                buffer.Clear();
            }
            return false;
        }
    }
}
