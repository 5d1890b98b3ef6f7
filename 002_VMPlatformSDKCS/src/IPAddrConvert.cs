/*
 * Converts IPv4 addresses between dotted text and a packed integer whose highest byte holds the
 * first part.
 */
using System;
using System.Linq;
using System.Text;

namespace VM.PlatformSDKCS
{
    public class IPAddrConvert
    {
        /// <summary>
        /// Only the low 32 bits are read, one byte per part taken by shift and mask; for example a
        /// top byte of 0x7F gives a first part of 127.
        /// </summary>
        public static string IntToString(long ipInt)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append((ipInt >> 24) & 0xFF).Append(".");
            sb.Append((ipInt >> 16) & 0xFF).Append(".");
            sb.Append((ipInt >> 8) & 0xFF).Append(".");
            sb.Append(ipInt & 0xFF);
            return sb.ToString();
        }

        /// <summary>
        /// Fewer than four parts throw IndexOutOfRangeException, a non-numeric part throws
        /// FormatException from uint.Parse, and parts after the fourth are ignored.
        /// </summary>
        public static uint StringToInt(string ip)
        {
            char[] sep = { '.' };
            string[] n = ip.Split(sep);
            return (uint.Parse(n[0]) << 24) | (uint.Parse(n[1]) << 16) | (uint.Parse(n[2]) << 8) | uint.Parse(n[3]);
        }
    }
}
