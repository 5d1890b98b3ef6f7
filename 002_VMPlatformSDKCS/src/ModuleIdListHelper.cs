/*
 * Turns a module ID list holding a managed uint array into the extended form, which points at
 * native memory. CoverToExList fills the extended list and returns a context whose Dispose frees
 * that memory. Callers must keep the extended list inside a using block on that context, because
 * pnModuleId no longer points to owned memory once the context is disposed.
 */
using System;
using System.Runtime.InteropServices;

namespace VM.PlatformSDKCS
{
    public static class ModuleIdListHelper
    {
        public static IDisposable CoverToExList(this ImvsSdkDefine.IMVS_MODULE_ID_LIST list, out ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX exList)
        {
            // A null or empty array yields a count of zero and a zero pointer, and the returned
            // context then frees nothing.
            if (list.anModuleId == null || list.anModuleId.Length == 0)
            {
                exList = new ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX()
                {
                    nNum = 0,
                    pnModuleId = IntPtr.Zero,
                    nReserved = new uint[4]
                };

                return new UnmanagedMemoryContext(IntPtr.Zero);
            }

            IntPtr ptr = IntPtr.Zero;

            int cnt = list.anModuleId.Length;
            try
            {
                // Four bytes per ID, so three IDs take 12 bytes. The cast to int keeps each bit
                // pattern, which lets Marshal.Copy write the values.
                ptr = Marshal.AllocHGlobal(cnt * 4);
                int[] a = Array.ConvertAll<uint, int>(list.anModuleId, x => (int)x);
                Marshal.Copy(a, 0, ptr, cnt);

                exList = new ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX()
                {
                    nNum = cnt,
                    pnModuleId = ptr,
                    nReserved = new uint[4]
                };


                return new UnmanagedMemoryContext(ptr);
            }
            catch (Exception exc)
            {
                // The buffer is freed here when anything fails after allocation, because no
                // context owns it yet.
                if (IntPtr.Zero != ptr)
                {
                    Marshal.FreeHGlobal(ptr);
                    ptr = IntPtr.Zero;
                }
                throw exc;
            }

        }

        #region 自动释放非托管内存
        /// <summary>
        /// 集合转换时，分配的非托管内存的上下文 嵌套using，当退出using块的时候 释放非托管内存
        /// </summary>
        public sealed class UnmanagedMemoryContext : IDisposable
        {
            IntPtr _ptr;

            public UnmanagedMemoryContext(IntPtr ptr)
            {
                _ptr = ptr;
            }

            public void Dispose()
            {
                // Zeroing the pointer makes a second Dispose do nothing.
                if (_ptr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(_ptr);
                    _ptr = IntPtr.Zero;
                }
            }
        }
        #endregion
    }
}
