/*
 * Custom marshaler that hands strings to native code as zero-terminated UTF-8 and reads them back
 * the same way. The runtime gets the one shared instance through GetInstance, calls
 * MarshalManagedToNative for outgoing strings, and frees that buffer through CleanUpNativeData.
 * Allocation and release must therefore both use HGlobal memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 字符转换
    /// </summary>
    public class UTF8Marshaler : ICustomMarshaler
    {
        static UTF8Marshaler instance = new UTF8Marshaler();

        public void CleanUpManagedData(object managedObj)
        {
            //NOTHING!
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            Marshal.FreeHGlobal(pNativeData);
        }
        public int GetNativeDataSize()
        {
            // -1 tells the runtime the native data has no fixed size.
            return -1;
        }
        public IntPtr MarshalManagedToNative(object managedObj)
        {
            // Null maps to a zero pointer here and back to null in MarshalNativeToManaged; any
            // type other than string is rejected.
            if (managedObj == null) return IntPtr.Zero;
            if (!(managedObj is string)) throw new InvalidOperationException();

            byte[] strbytes = Encoding.UTF8.GetBytes(managedObj as string);
            // One byte beyond the encoded text holds the terminator, so "ab" takes three bytes.
            IntPtr buffer = Marshal.AllocHGlobal(strbytes.Length + 1);

            Marshal.Copy(strbytes, 0, buffer, strbytes.Length);
            //write the terminating null
            Marshal.WriteByte(buffer, strbytes.Length, 0);
            return buffer;
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return null;

            var bytes = new List<byte>();
            // Reads byte by byte up to the first zero, so the native string must be terminated for
            // the loop to stop inside its buffer.
            for (int offset = 0; ; offset++)
            {
                byte b = Marshal.ReadByte(pNativeData, offset);
                if (b == 0)
                {
                    break;
                }
                bytes.Add(b);
            }
            return Encoding.UTF8.GetString(bytes.ToArray(), 0, bytes.Count);
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            return instance;
        }
    }
}
