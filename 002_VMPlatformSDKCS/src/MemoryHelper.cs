/*
 * Reads data out of named shared-memory mappings and keeps a native memory pool, plus a
 * reflection-based object copier. Each reader opens the mapping by name and maps a header first.
 * It requires byte 8 of the header to be zero, reads the payload length from bytes 0-7 and the
 * start offset from bytes 14-15, then maps header plus payload a second time. VMReadFromMemory
 * copies the payload into the shared pool (through GetBytes) or into a new array. VMGetMemDataPtr
 * leaves the view mapped and hands its handles to the caller, who must later unmap and close them.
 */
using Apps.Log;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Collections;
using System.Reflection;
namespace VM.PlatformSDKCS
{
    public static class MemoryHelper
    {

        [DllImport("msvcrt.dll", EntryPoint = "memcpy", CallingConvention = CallingConvention.Cdecl)]
        public static extern void MemCopy(IntPtr dest, IntPtr src, int count);
        /// <summary>
        /// Lets the catch below see an AccessViolationException from a bad source pointer (.NET
        /// Framework behaviour); the caller learns of it only through isExcOccur and a zero result.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        internal static IntPtr VMReadFromMemoryPtr(IntPtr memoryPtr, int dataLenth, ref bool isExcOccur, bool bUseMemPool = true)
        {
            IntPtr intPtrData = IntPtr.Zero;

            isExcOccur = false;
            try
            {
                // With pooling the bytes are copied into the shared pool; without it the caller
                // gets back its own pointer and nothing is copied.
                if (bUseMemPool)
                {
                    int offset;
                    intPtrData = GetBytes(dataLenth, out offset);
                    MemCopy(intPtrData, memoryPtr, dataLenth);
                }
                else
                {
                    intPtrData = memoryPtr;
                }

            }
            catch (AccessViolationException)
            {
                LogHelper.Error("AccessViolationException Error");
                intPtrData = IntPtr.Zero;
                isExcOccur = true;
            }
            return intPtrData;
        }

        public static IntPtr VMReadFromMemory(string fileName, int startOffset, out int lenth, ref byte[] byteData, bool bUseMemPool = true)
        {
            // Only the first 16 bytes of the mapping are read as a header here, enough to reach
            // the start offset at bytes 14-15.
            byte[] dataInfo = new byte[16];
            IntPtr intPtrData=IntPtr.Zero;
            long imageDataSize = dataInfo.Length;

            IntPtr hFileMap = OpenFileMapping((long)MapAccess.FileMapRead, false, fileName);
            lenth = 0;
            if (hFileMap == IntPtr.Zero)
            {
                return IntPtr.Zero;
            }
            
            IntPtr mapPtr = MapViewOfFile(hFileMap, (long)MapAccess.FileMapRead, 0, 0, new IntPtr(imageDataSize));

            if (mapPtr == IntPtr.Zero)
            {
                CloseHandle(hFileMap);
                return IntPtr.Zero;
            }

            Marshal.Copy(mapPtr, dataInfo, 0, dataInfo.Length);
            // The header view is released before a second, larger view is mapped from the same
            // handle.
            UnmapViewOfFile(mapPtr);

            if (dataInfo[8] != 0)
            {
                CloseHandle(hFileMap);
                return IntPtr.Zero;
            }

            Int64 dataLen = BitConverter.ToInt64(dataInfo, 0);
            // The startOffset argument is replaced by the header's value.
            startOffset = BitConverter.ToInt16(dataInfo, 14);

            // The int.MaxValue limit lets the length be cast to int below for GetBytes, MemCopy
            // and Marshal.Copy.
            if (dataLen < 0 || startOffset < 0 || dataLen > int.MaxValue)
            {
                // Invalid ImageData
                CloseHandle(hFileMap);
                return IntPtr.Zero;
            }

            lenth = (int)dataLen;
            // Example: header length 1000 and start offset 32 give a 1032-byte view, and the copy
            // takes bytes 32..1031.
            imageDataSize = dataLen + startOffset;

            mapPtr = MapViewOfFile(hFileMap, (long)MapAccess.FileMapRead, 0, 0, new IntPtr(imageDataSize));

            if (mapPtr == IntPtr.Zero)
            {
                CloseHandle(hFileMap);
                return IntPtr.Zero;
            }

            if (bUseMemPool)
            {
                int offset;
                intPtrData = GetBytes((int)dataLen, out offset);
                MemCopy(intPtrData, mapPtr + startOffset, (int)dataLen);
                // Exactly one of the two results is set: a pool pointer with byteData null, or a
                // filled array with a zero pointer.
                byteData = null;
            }
            else
            {
                byteData = new byte[dataLen];
                Marshal.Copy(mapPtr + startOffset, byteData, 0, (int)dataLen);
                intPtrData = IntPtr.Zero;
            }
            
            if (mapPtr != IntPtr.Zero)
            {
                UnmapViewOfFile(mapPtr);
            }

            if (hFileMap != IntPtr.Zero)
            {
                CloseHandle(hFileMap);
            }
            return intPtrData;
        }

        /// <summary>
        /// On success the view stays mapped, and the returned pointer is mapPtr plus the start
        /// offset. mapHandle and openHandle must be passed to UnmapViewOfFile and CloseHandle
        /// later. The ref outputs are left unchanged on any failure.
        /// </summary>
        public static IntPtr VMGetMemDataPtr(string memAddress,ref IntPtr openHandle,ref IntPtr mapHandle,ref  Int64 memDataLen,ref UInt32 executeCount)
        {
            IntPtr hFileMap = OpenFileMapping((long)MapAccess.FileMapRead, false, memAddress);

            if (IntPtr.Zero == hFileMap)
            {
                return IntPtr.Zero;
            }

            // A 128-byte header is read here because the execute count sits at bytes 80-83.
            Int64 fileInfoLen = 128;
            byte[]  dataInfo = new byte[fileInfoLen];
            IntPtr mapPtr = MapViewOfFile(hFileMap, (long)MapAccess.FileMapRead, 0, 0, new IntPtr(fileInfoLen));

            if (IntPtr.Zero == mapPtr)
            {
                CloseHandle(hFileMap);
                return IntPtr.Zero;
            }

            Marshal.Copy(mapPtr, dataInfo, 0, (int)fileInfoLen);
            UnmapViewOfFile(mapPtr);

            if (dataInfo[8] != 0)
            {
                CloseHandle(hFileMap);
                return IntPtr.Zero;
            }
            
            Int64   dataLen = BitConverter.ToInt64(dataInfo,0);
            Int16 startOffset = BitConverter.ToInt16(dataInfo,14);
            UInt32 executeCountTmp = BitConverter.ToUInt32(dataInfo, 80);

            // The last check keeps dataLen + startOffset from overflowing when the second view
            // size is computed.
            if (dataLen < 0 || startOffset < 0 || dataLen > Int64.MaxValue - startOffset)
            {
                // Invalid ImageData
                CloseHandle(hFileMap);
                return IntPtr.Zero;
            }

            mapPtr = MapViewOfFile(hFileMap, (long)MapAccess.FileMapRead, 0, 0, new IntPtr(dataLen + startOffset));

            if (IntPtr.Zero == mapPtr)
            {
                CloseHandle(hFileMap);
                return IntPtr.Zero;
            }

            executeCount = executeCountTmp;
            memDataLen = dataLen;
            mapHandle = mapPtr;
            openHandle = hFileMap;
            return mapPtr + startOffset;
        }

     

        /// <summary>
        /// Static field initializers run before this body, so MaxMemoryLenth already holds its
        /// initial size when the pool is allocated.
        /// </summary>
        static MemoryHelper()
        {
            largeMemoryIntPtr = Marshal.AllocHGlobal(MaxMemoryLenth);
        }

        /// <summary>
        /// Hands out consecutive slices of one native block. Each returned pointer is valid only
        /// until later requests wrap around or the block is replaced.
        /// </summary>
        private static IntPtr GetBytes(int lenth,out int oriOffset)
        {
            // Wraps to the block start when the request would run past the end. Example: offset
            // 268435000 plus 1000 exceeds 268435455, so the slice starts at 0 and offset becomes
            // 1000.
            if((long)offset+lenth >MaxMemoryLenth)
            {
                offset = 0;
            }
            // An oversized request frees the whole block and allocates a bigger one. Example:
            // 300000000 bytes gives min(300000000 + 268435455, int.MaxValue) = 568435455.
            if(lenth > MaxMemoryLenth)
            {
                Marshal.FreeHGlobal(largeMemoryIntPtr);
                int memLenth = (int)Math.Min((long)lenth + 268435455, int.MaxValue);
                largeMemoryIntPtr = Marshal.AllocHGlobal(memLenth);
                MaxMemoryLenth = memLenth;
            }
            
            oriOffset = offset;
            IntPtr intPtrData = largeMemoryIntPtr + offset;
            
            offset += lenth;
            return intPtrData;
        }

        public enum MapAccess
        {
            FileMapCopy = 0x0001,
            FileMapWrite = 0x0002,
            FileMapRead = 0x0004,
            FileMapAllAccess = 0x001f,
        }

        public static IntPtr CreateFile(string lpFileName, int dwDesiredAccess, int dwShareMode, IntPtr lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, IntPtr hTemplateFile)
        { return MemoryNativeMethods.CreateFile(lpFileName, dwDesiredAccess, dwShareMode, lpSecurityAttributes, dwCreationDisposition, dwFlagsAndAttributes, hTemplateFile); }
        public static IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpAttributes, long flProtect, long dwMaximumSizeLow, long dwMaximumSizeHigh, string lpName)
        { return MemoryNativeMethods.CreateFileMapping(hFile, lpAttributes, flProtect, dwMaximumSizeLow, dwMaximumSizeHigh, lpName); }
        public static bool FlushViewOfFile(IntPtr lpBaseAddress, IntPtr dwNumBytesToFlush)
        { return MemoryNativeMethods.FlushViewOfFile(lpBaseAddress, dwNumBytesToFlush); }
        public static IntPtr MapViewOfFile(IntPtr hFileMappingObject, long dwDesiredAccess, long dwFileOffsetHigh, long dwFileOffsetLow, IntPtr dwNumBytesToMap)
        { return MemoryNativeMethods.MapViewOfFile(hFileMappingObject, dwDesiredAccess, dwFileOffsetHigh, dwFileOffsetLow, dwNumBytesToMap); }
        public static IntPtr OpenFileMapping(long dwDesiredAccess, bool bInheritHandle, string lpName)
        { return MemoryNativeMethods.OpenFileMapping(dwDesiredAccess, bInheritHandle, lpName); }
        public static bool UnmapViewOfFile(IntPtr lpBaseAddress)
        { return MemoryNativeMethods.UnmapViewOfFile(lpBaseAddress); }

        public static bool CloseHandle(IntPtr handle)
        {
            return MemoryNativeMethods.CloseHandle(handle);
        }

        /// <summary>
        /// Copies imageDataSize bytes starting at startOffset in the named mapping into pBuffer.
        /// Returns pBuffer, or null if the mapping can't be opened or mapped.
        /// </summary>
        public static object ReadFromMemory(long imageDataSize, string fileName, byte[] pBuffer, int startOffset)
        {
            // Example: size 1000 and start offset 0 give max(1152, 1000) = 1152, so the view also
            // covers imageBufferOffset bytes past the data.
            long mapSize = Math.Max(imageDataSize + imageBufferOffset - startOffset, imageDataSize + startOffset);
            IntPtr hFileMap = OpenFileMapping((long)MapAccess.FileMapRead, false, fileName);
            if (hFileMap == IntPtr.Zero)
            {
                return null;
            }

            IntPtr mapPtr = MapViewOfFile(hFileMap, (long)MapAccess.FileMapRead, 0, 0, new IntPtr(mapSize));

            if (mapPtr == IntPtr.Zero)
            {
                CloseHandle(hFileMap);
                return null;
            }

            Marshal.Copy(mapPtr +startOffset, pBuffer, 0, (int)imageDataSize);

            if (mapPtr != IntPtr.Zero)
            {
                UnmapViewOfFile(mapPtr);
            }

            if (hFileMap != IntPtr.Zero)
            {
                CloseHandle(hFileMap);
            }
            return pBuffer;
        }

        public static object ReadFromMemory(long imageDataSize, string fileName, byte[] pBuffer)
        {
            return ReadFromMemory(imageDataSize, fileName, pBuffer, 0);
        }

        /// <summary>
        /// Copies an object's public fields into a new instance of the same runtime type, which
        /// needs a constructor with no parameters. Fields that don't implement IList are assigned
        /// as they are, so reference-type fields end up shared.
        /// </summary>
        public  static object DeepCopyObject(object obj)
        {
            if (null != obj)
            {
                object newObj = System.Activator.CreateInstance(obj.GetType());
                foreach (FieldInfo feimfo in obj.GetType().GetFields())
                {
                    if (feimfo.FieldType.GetInterface("IList", false) == null)
                    {
                        feimfo.SetValue(newObj, feimfo.GetValue(obj));
                    }
                    else
                    {
                        // The target list is the one the new instance's constructor made, if any.
                        // Otherwise a new list of the source list's runtime type is created, but
                        // never for arrays.
                        IList listobj = (IList)feimfo.GetValue(newObj);
                        if (listobj == null && feimfo.GetValue(obj) != null && !feimfo.FieldType.IsArray)
                        {
                            listobj = (IList)System.Activator.CreateInstance(feimfo.GetValue(obj).GetType());
                            feimfo.SetValue(newObj, listobj);
                        }
                        if (listobj != null)
                        {
                            foreach (object itemObj in (IList)feimfo.GetValue(obj))
                            {
                                // Strings, enums, decimals and primitives are added as they are.
                                // Every other item, null included, goes through a recursive copy,
                                // which returns null for null.
                                if (itemObj is string || itemObj is Enum || itemObj is decimal || (itemObj != null && itemObj.GetType().IsPrimitive))
                                {
                                    listobj.Add(itemObj);
                                }
                                else
                                {
                                    listobj.Add(DeepCopyObject(itemObj));
                                }
                            }
                        }
                    }
                }
                return newObj;
            }
            else
            {
                return null;
            }
        }

      /// <summary>
      /// Extra bytes beyond the data that ReadFromMemory includes when sizing its view.
      /// </summary>
      public  static  long imageBufferOffset = 152;

      private static  IntPtr largeMemoryIntPtr;
      /// <summary>
      /// Current size of the pooled block; it grows when GetBytes gets an oversized request.
      /// </summary>
      private static int MaxMemoryLenth = 268435455;
      /// <summary>
      /// Next free position in the pool; it is reset to zero when a request would pass the end.
      /// </summary>
      private static int offset = 0;
    }
}
