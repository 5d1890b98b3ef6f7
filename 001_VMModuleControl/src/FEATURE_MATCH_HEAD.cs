/*
 * Lays out a sequential header with a float version and a data length, so it can be marshalled to
 * or from native code.
 */
using System;
using System.Runtime.InteropServices;

namespace VM.ModuleControl
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FEATURE_MATCH_HEAD     // 共 20 字节
    {
        public float       fVersion;   // 特征文件版本
        public UInt32      nDataLen;   // 数据长度
        /// <summary>
        /// ByValArray keeps the three reserved words inline rather than as a pointer, which is what
        /// gives the 20-byte total.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3),]
        public UInt32[]    nReserved;  // 保留
    }
}
