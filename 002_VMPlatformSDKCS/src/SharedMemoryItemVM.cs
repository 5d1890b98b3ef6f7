/*
 * Holds one named shared-memory mapping obtained through MemoryHelper.VMGetMemDataPtr, along with
 * its data pointer, length and execute count. DisposeRes releases the view and handle, and the
 * finalizer calls it too.
 */
using System;

namespace VM.PlatformSDKCS
{
    internal class SharedMemoryItemVM
    {
        private string MemAddress = "";
        private IntPtr OpenHandle = IntPtr.Zero;
        private IntPtr MapHandle = IntPtr.Zero;
        public UInt32 ExecuteCountExpected = 0;
        public UInt32 ExecuteCountCurrent = 0;

        public IntPtr DataPtr = IntPtr.Zero;
        public Int64 DataLen = 0;

        public SharedMemoryItemVM(string memAddress, UInt32 executeCount)
        {
            MemAddress = memAddress;
            ExecuteCountExpected = executeCount;
        }

        /// <summary>
        /// Releases any earlier mapping first, so repeated calls never leave more than one view
        /// open. Returns zero if mapping fails.
        /// </summary>
        public IntPtr GetDataPtr()
        {
            DisposeRes();
            DataPtr = MemoryHelper.VMGetMemDataPtr(MemAddress, ref OpenHandle, ref MapHandle, ref DataLen, ref ExecuteCountCurrent);
            return DataPtr;
        }

        /// <summary>
        /// Returns the result of the last release call made, or false if nothing was held.
        /// </summary>
        public bool DisposeRes()
        {
            bool bRet = false;
            ExecuteCountCurrent = 0;
            DataPtr = IntPtr.Zero;
            DataLen = 0;

            if (IntPtr.Zero != MapHandle)
            {
                bRet = MemoryHelper.UnmapViewOfFile(MapHandle);
                MapHandle = IntPtr.Zero;
            }
            if (IntPtr.Zero != OpenHandle)
            {
                bRet = MemoryHelper.CloseHandle(OpenHandle);
                OpenHandle = IntPtr.Zero;
            }
            return bRet;
        }

        ~SharedMemoryItemVM()
        {
            DisposeRes();
        }
    }
}
