/*
 * Turns strings into UTF-8 byte arrays for native calls, either plain, with a trailing zero, or at
 * a fixed length, and turns such bytes back into strings. It also converts between bytes and hex
 * text and wraps names in percent signs.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 字符串转化
    /// </summary>
    public class StringUtil
    {
        public static byte[] UTF8GetBytes(string str)
        {
            return Encoding.UTF8.GetBytes(str);
        }

        /// <summary>
        /// Appends one zero byte after the encoded text, so "ab" becomes 61 62 00 and an empty
        /// string gives a single zero byte.
        /// </summary>
        public static byte[] UTF8GetBytesPadZero(string str)
        {
            byte[] data = Encoding.UTF8.GetBytes(str);
            byte[] buf = new byte[data.Length + 1];
            Buffer.BlockCopy(data, 0, buf, 0, data.Length);
            buf[buf.Length - 1] = 0;
            return buf;
        }

        /// <summary>
        /// 添加0 结尾
        /// </summary>
        /// <param name="tmpbytes"></param>
        /// <returns></returns>
        public static byte[] UTF8GetBytesPadZero(byte[] tmpbytes)
        {
            // An empty input comes back as the same array, with no terminator added.
            if (tmpbytes.Length !=0) { 
                byte[] buf = new byte[tmpbytes.Length + 1];
                Buffer.BlockCopy(tmpbytes, 0, buf, 0, tmpbytes.Length);
                buf[buf.Length - 1] = 0;
                return buf;
            }
            else
            {
                return tmpbytes;
            }
        }

        /// <summary>
        /// Copies at most len bytes into a zero-filled buffer. With len 5, "abc" gives 61 62 63 00
        /// 00; with len 2 it gives 61 62 and no terminator. The cut counts bytes, not characters.
        /// </summary>
        public static byte[] UTF8GetFixLenBytes(string str,int len)
        {
            if (str == null)
            {
                return null;
            }
            byte[] buf = new byte[len];
            byte[] data = Encoding.UTF8.GetBytes(str);
            Buffer.BlockCopy(data, 0, buf, 0, Math.Min(data.Length, len));
            return buf;
        }


        public static string UTF8GetString(byte[] bt)
        {
            // Removes trailing zero characters left by fixed-length buffers; zeros that come
            // before other text remain.
            return Encoding.UTF8.GetString(bt).TrimEnd('\0');
        }

        public static int GetByteCountWithZero(string str)
        {
            // Counts the terminator too, so "ab" gives 3, while null or empty gives 0.
            return string.IsNullOrEmpty(str) ? 0 : Encoding.UTF8.GetByteCount(str) + 1;
        }

        public static string ByteGetHexString(byte[] bt)
        {
            // Gives upper-case pairs with no separator, so bytes 0A FF become "0AFF".
            return BitConverter.ToString(bt).Replace("-", "");
        }

        public static bool CheckByteString(string strByte, ref  byte[] bytes)
        {
            if (string.IsNullOrEmpty(strByte))
            {
                return false;
            }
            if (strByte.Length % 2 != 0)
            {
                return false;
            }
            Regex reg = new Regex(@"^[A-Fa-f0-9]+$");
            if (!reg.IsMatch(strByte))
            {
                return false;
            }
            // Parses two characters at every even index, so "0aFF" becomes 0x0A, 0xFF. On any
            // false return, bytes is left as it was.
            bytes = Enumerable.Range(0, strByte.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(strByte.Substring(x, 2), 16)).ToArray();
            return true;
        }

        public static string RepairIoName(string varName)
        {
            // Wraps the name unless both ends already hold a percent sign, so "x" becomes "%x%"
            // and "%x" becomes "%%x%". A lone "%" stays unchanged, and an empty string makes First
            // throw.
            if (varName.First() != '%' || varName.Last() != '%')
            {
                varName = "%" + varName + "%";
            }
            return varName;
        }
    }
}
