/*
 * Converts ints, floats and structures to bytes: numbers in the machine's byte order through
 * BitConverter, structures through a temporary native buffer in their marshalled layout.
 */
using System;
using System.Runtime.InteropServices;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 数据与字节数组的转换（本机字节序）
    /// </summary>
    public static class DataTransf
    {
        public static byte[] IntToByte(int value)
        {
            return BitConverter.GetBytes(value);
        }

        public static byte[] FloatToByte(float value)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// 按结构体的非托管布局转为字节
        /// </summary>
        public static byte[] Structure2Bytes(object structure)
        {
            // Size of the marshalled layout, e.g. 260 bytes for an IMVS_AUTO_LOAD_SOLUTION_INFO.
            int size = Marshal.SizeOf(structure);
            byte[] bytes = new byte[size];
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(structure, buffer, false);
                Marshal.Copy(buffer, bytes, 0, size);
            }
            finally
            {
                // Freed in finally, so the buffer is released even when the copy throws.
                Marshal.FreeHGlobal(buffer);
            }
            return bytes;
        }
    }
}
