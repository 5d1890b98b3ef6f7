/*
 * Marshalling between managed values and native memory. Buffers made here (StructureToPtr,
 * Bytes2IntPtr) come from AllocHGlobal; PtrToStructure frees its pointer after reading, which
 * suits those buffers and AllocHGlobal ones, while the WithoutFree/array readers leave memory the
 * native library owns alone.
 */
using System;
using System.Runtime.InteropServices;

namespace DorderixExternalCall.Common
{
    public static class ExternalCallHelper
    {
        /// <summary>
        /// Leaves ptr allocated; the caller still decides whether and how it is freed.
        /// </summary>
        public static void PtrToStructureWithoutFree<T>(IntPtr ptr, ref T value)
        {
            value = (T)Marshal.PtrToStructure(ptr, typeof(T));
        }

        /// <summary>
        /// 读取后以FreeHGlobal释放ptr
        /// </summary>
        public static void PtrToStructure<T>(IntPtr ptr, ref T value)
        {
            PtrToStructureWithoutFree(ptr, ref value);
            // Freed only after the copy is complete; ptr must come from AllocHGlobal, such as
            // StructureToPtr's result, since FreeHGlobal cannot release other allocations.
            Marshal.FreeHGlobal(ptr);
        }

        /// <summary>
        /// 申请非托管内存并写入结构体，由PtrToStructure读回并释放
        /// </summary>
        public static IntPtr StructureToPtr<T>(T value)
        {
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
            // fDeleteOld is false because the new block holds no earlier struct whose contents
            // could be released.
            Marshal.StructureToPtr(value, ptr, false);
            return ptr;
        }

        /// <summary>
        /// 读取结构体数组，不释放ptr；ptr为空时返回空数组
        /// </summary>
        public static T[] PtrToStructurs<T>(IntPtr ptr, int count)
        {
            // A zero ptr gives an empty array and the loop never reads it, whatever count says.
            T[] values = new T[IntPtr.Zero == ptr ? 0 : count];
            int size = Marshal.SizeOf(typeof(T));
            for (int i = 0; i < values.Length; i++)
            {
                // Element i starts i × size bytes in, computed in 64 bits; with 520-byte
                // IMVS_BIND_MODULE_PARAM_INFO entries, element 3 starts at byte 1560.
                values[i] = (T)Marshal.PtrToStructure(new IntPtr(ptr.ToInt64() + (long)i * size), typeof(T));
            }
            return values;
        }

        /// <summary>
        /// 拷贝数值数组，不释放ptr；ptr为空时返回空数组
        /// </summary>
        public static unsafe T[] IntPtr2Ts<T>(IntPtr ptr, int count) where T : unmanaged
        {
            T[] values = new T[IntPtr.Zero == ptr ? 0 : count];
            fixed (T* dst = values)
            {
                // Copies exactly the array's byte size, e.g. 5 floats give 20 bytes, so
                // destination size and copy size match.
                long bytes = (long)values.Length * sizeof(T);
                Buffer.MemoryCopy(ptr.ToPointer(), dst, bytes, bytes);
            }
            return values;
        }

        public static unsafe T BytesToStruct<T>(byte[] data, int offset, int length) where T : unmanaged
        {
            // The read must fit: with an 8-byte array and a 4-byte int, offset 4 passes and offset
            // 5 fails because 9 > 8; length must be at least sizeof(T) and any excess is ignored.
            if (offset < 0 || length < sizeof(T) || offset + sizeof(T) > data.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            fixed (byte* src = data)
            {
                // Reinterprets the bytes in place in machine byte order, with no marshalling.
                return *(T*)(src + offset);
            }
        }

        /// <summary>
        /// 把字节数组拷入新申请的非托管内存（null得到IntPtr.Zero），用FreeBytesIntPtr释放
        /// </summary>
        public static IntPtr Bytes2IntPtr(byte[] data)
        {
            if (null == data)
            {
                return IntPtr.Zero;
            }
            IntPtr ptr = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, ptr, data.Length);
            return ptr;
        }

        public static void FreeBytesIntPtr(IntPtr ptr)
        {
            // Zero is skipped, so passing Bytes2IntPtr's result for a null array does nothing.
            if (IntPtr.Zero != ptr)
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// 拷贝length字节为数组，不释放ptr
        /// </summary>
        public static byte[] IntPtr2Bytes(IntPtr ptr, int length)
        {
            byte[] data = new byte[IntPtr.Zero == ptr ? 0 : length];
            Marshal.Copy(ptr, data, 0, data.Length);
            return data;
        }
    }
}
