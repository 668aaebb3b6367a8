/*
 * Builds fixed-width text records from Hashtable rows by padding or cutting each field to a set
 * display width. IsChinese counts a character as two columns when the system default encoding
 * gives it two bytes. FillCharAfter and FillCharBefore pad short fields and pass long ones to
 * InterceptString, which cuts by the same width rule.
 */
using System;
using System.Text;

using System.Collections;

namespace DeviceDecode.Utils
{
    class JQDcbDataUtil
    {
        /// <summary>
        /// 转换成字符串
        /// </summary>
        /// <param name="table"></param>
        /// <param name="menuNo"></param>
        /// <returns></returns>
        public static string ToCpString(Hashtable table, string menuNo)
        {
            // Fields in order: no zero-padded to 5, menuNo to 2, name filled to 20, price
            // right-aligned in 9, a fixed literal, 45 spaces, then spell upper-cased in 10. {0:F}
            // formats price only when it is stored as a number (12.5 gives "12.50" under common
            // cultures); a string price passes through as it is. A missing key yields null, which
            // the fill methods cannot iterate.
            return string.Format(@"{0}{1}{2}{3}份  份  0{4}{5}",
                    FillCharBefore((String)table["no"], 5, '0'),
                    FillCharBefore(menuNo, 2, '0'),
                    FillCharAfter((String)table["name"], 20, ' '),
                    FillCharBefore(String.Format("{0:F}",table["price"]), 9, ' '),
                    FillCharAfter("", 45, ' '),
                    FillCharAfter(((String)table["spell"]).ToUpper(),10,' '));
        }

        public static string ToMenuString(Hashtable table)
        {
            return string.Format("{0}{1}",
                                 FillCharBefore((String)table["no"],2,'0'),
                                 FillCharAfter((String)table["name"],10,' '));
        }

        public static string ToDeskString(Hashtable table)
        {
            return string.Format("{0}{1}",
                                 FillCharBefore((String)table["no"],4,'0').ToUpper(),
                                 FillCharAfter((String)table["deskName"],10,' '));
        }

        /// <summary>
        /// 在字符串后边添加字符,按 num 长度添加指定字符
        /// </summary>
        /// <param name="str"></param>
        /// <param name="num"></param>
        /// <param name="fill"></param>
        /// <returns></returns>
        public static string FillCharAfter(string str, int num, char fill)
        {
            StringBuilder sb = new StringBuilder();
            int len = 0;
            // Display width: a character counts 2 when IsChinese says so, otherwise 1. For
            // example, "红烧肉" is 6 wide, so padding to 10 appends 4 fill characters.
            foreach (char c in str)
            {
                if (IsChinese(c.ToString()))
                {
                    len += 2;
                }
                else
                {
                    len++;
                }
            }

            if (len < num)
            {
                sb.Append(str);
                for (int i = len; i < num; i++)
                {
                    sb.Append(fill);
                }
            }
            else
            {
                // At or above the target width the text is cut from the front. A two-column
                // character that straddles the limit is dropped whole, so "ab中" cut to 3 yields
                // "ab", one column short and not padded.
                sb.Append(InterceptString(str, num, true));
            }

            return sb.ToString();
        }

        public static string FillCharBefore(string str, int num, char fill)
        {
            StringBuilder sb = new StringBuilder();

            int len = 0;
            foreach (char c in str)
            {
                if (IsChinese(c.ToString()))
                {
                    len += 2;
                }
                else
                {
                    len++;
                }
            }

            if (len < num)
            {
                for (int i = 0; i < (num - len); i++)
                {
                    sb.Append(fill);
                }
                sb.Append(str);
            }
            else
            {
                // Even on this left-padding path, long text keeps its front: "123456" at width 5
                // gives "12345".
                sb.Append(InterceptString(str, num, true));
            }

            return sb.ToString();
        }
        /// <summary>
        /// 汉字长度校验.
        /// </summary>
        /// <param name="ch">要校验的字符串.</param>
        /// <returns>返回真或者假.</returns>
        public static bool IsChinese(string ch)
        {
            // The result depends on the machine's default code page; under a double-byte page a
            // Han character encodes to 2 bytes and counts as wide.
            if (System.Text.Encoding.Default.GetBytes(ch).Length == 2)
            {
                return true;
            }
            return false;
        }

        public static string RemoveCharacter(string str, char rc)
        {
            // Strips only leading copies of rc: "00120" with '0' gives "120", and a string made
            // only of rc gives an empty string.
            int pos = 0;
            foreach (char c in str)
            {
                if (c != rc)
                {
                    break;
                }
                pos++;
            }

            return str.Substring(pos, str.Length - pos);
        }

        /// <summary>
        /// 截取指定长度字
        /// 1个汉字=2个西文字符长度,小数点,逗号等计算为西文字符长度
        /// </summary>
        /// <param name="str">要截取的字</param>
        /// <param name="size">要截取长度,汉字算2个字节长度</param>
        /// <param name="fromFront">true:从前截取 false:从后截取</param>
        /// <returns></returns>
        public static String InterceptString(String str, int size, bool fromFront)
        {
            int count = 0;

            //查看是否是汉字            
            foreach (char c in str)
            {
                if (IsChinese(c.ToString()))
                {
                    count++;
                }
            }

            //首先获取总长度
            if (str.Length <= size - count)
            {
                return str;
            }

            count = 0;
            if (fromFront)
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in str)
                {
                    if (IsChinese(c.ToString()))
                    {
                        count++;
                    }
                    // Each character adds 1 to the width, and wide ones add 2. The loop stops
                    // before the first character that would push the width past size.
                    count++;

                    if (count > size)
                    {
                        break;
                    }
                    sb.Append(c);
                }

                return sb.ToString();
            }
            else
            {
                String strTemp = "";
                // Walking backwards keeps the tail: "abc中" at size 3 gives "c中", because adding b
                // would bring the width to 4.
                for (int i = (str.Length - 1); i >= 0; i--)
                {
                    if (IsChinese(str[i].ToString()))
                    {
                        count++;
                    }
                    count++;

                    if (count > size)
                    {
                        break;
                    }
                    strTemp = str[i] + strTemp;
                }

                return strTemp;
            }
        }
    }
}
