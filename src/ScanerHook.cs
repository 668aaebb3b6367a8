/*
 * Turns fast bursts of digit key presses ended by Enter into ScanerEvent calls by filtering every
 * message in the application's queue once Start has been called; Stop removes the filter.
 */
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
        private const int WM_KEYDOWN = 0x0100;
        // 扫码枪两次按键的最长间隔(毫秒)
        private const int MaxInterval = 80;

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
            if (m.Msg != WM_KEYDOWN)
            {
                return false;
            }
            // 按键的虚拟键码: 数字键 '0'..'9', 小键盘数字 0x60..0x69, 回车 0x0D
            int key = m.WParam.ToInt32();
            // Numpad codes 0x60..0x69 would read as '`' and 'a'..'i', so they are mapped to digits
            // first, e.g. 0x63 becomes '3'. Top-row digits and Enter already equal their
            // characters.
            char c = (key >= 0x60 && key <= 0x69) ? (char)('0' + key - 0x60) : (char)key;
            DateTime now = DateTime.Now;
            // A gap over 80 ms drops whatever was collected before this key, so slow typing never
            // holds more than the current key.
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
                    // Only a completed scan swallows the Enter. Digits still reach the focused
                    // control, and a lone Enter, or one with no listeners, passes through.
                    return true;
                }
            }
            else if (char.IsDigit(c))
            {
                buffer.Append(c);
            }
            else
            {
                // Any other key breaks the sequence.
                buffer.Clear();
            }
            return false;
        }
    }
}
