/*
 * Module structures of ImvsSdkDefine (IMVS_L*, IMVS_M*). The *_EX forms are what the native
 * library hands over (count + pointer); the plain forms are managed copies made by their
 * constructors. Result entries come as IMVS_MODULE_RESULT_INFO_EX and are turned into the *_Data
 * forms by ModuleManager.PreProData and COriginalModuleResult.
 */
using System;
using System.Runtime.InteropServices;
using DorderixExternalCall.Common;

namespace VM.PlatformSDKCS
{
    public partial class ImvsSdkDefine
    {
        /// <summary>
        /// Only a count is carried here, with no pointer to entries, so the managed constructor
        /// below has nothing to read from native memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_LOAD_MODULE_ERROR_INFO_LIST_EX
        {
            public int nNum;
        }

        /// <summary>
        /// 加载方案时模块加载告警列表
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_LOAD_MODULE_ERROR_INFO_LIST
        {
            public int nNum;

            /// <summary>
            /// The count is copied unchanged; there is no array to fill, so the managed form holds
            /// exactly the same data as the native one.
            /// </summary>
            public IMVS_LOAD_MODULE_ERROR_INFO_LIST(IMVS_LOAD_MODULE_ERROR_INFO_LIST_EX stListEx)
            {
                nNum = stListEx.nNum;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_BASIC_INFO_LIST_EX
        {
            public int nNum;
            /// <summary>
            /// The constructor of IMVS_MODULE_BASIC_INFO_LIST reads nNum IMVS_MODULE_INFO records
            /// from this address, so the count and the pointer must describe the same block.
            /// </summary>
            public IntPtr pstModuleInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_BASIC_INFO_LIST
        {
            public int nNum;
            public IMVS_MODULE_INFO[] astModuleInfo;

            public IMVS_MODULE_BASIC_INFO_LIST(IMVS_MODULE_BASIC_INFO_LIST_EX stListEx)
            {
                // The native address and count go to ExternalCallHelper.PtrToStructurs, which
                // yields a managed array; the native block is not referenced after this call.
                astModuleInfo = ExternalCallHelper.PtrToStructurs<IMVS_MODULE_INFO>(stListEx.pstModuleInfo, stListEx.nNum);
                // nNum is set from the array length rather than from stListEx.nNum, so code that
                // loops to nNum over astModuleInfo stays in step with what was actually built; for
                // example, a native count of 3 with three records gives three entries and nNum 3.
                nNum = astModuleInfo.Length;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_CONNECT_INFO_LIST_EX
        {
            public int nNum;
            /// <summary>
            /// The constructor of IMVS_MODULE_CONNECT_INFO_LIST reads nNum IMVS_MODULE_CONNECT_INFO
            /// pairs from this address.
            /// </summary>
            public IntPtr pstConnectInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_CONNECT_INFO_LIST
        {
            public int nNum;
            public IMVS_MODULE_CONNECT_INFO[] astConnectInfo;

            public IMVS_MODULE_CONNECT_INFO_LIST(IMVS_MODULE_CONNECT_INFO_LIST_EX stListEx)
            {
                // The same pattern as the other list constructors: the connection pairs are copied
                // into a managed array, and the count is then taken from that array's length.
                astConnectInfo = ExternalCallHelper.PtrToStructurs<IMVS_MODULE_CONNECT_INFO>(stListEx.pstConnectInfo, stListEx.nNum);
                nNum = astConnectInfo.Length;
            }
        }

        /// <summary>
        /// 模块连线：前一个模块与后一个模块
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_CONNECT_INFO
        {
            /// <summary>
            /// Each pair of IDs is one directed link, running from nPreModuleID to nNextModuleID.
            /// </summary>
            public uint nPreModuleID;
            public uint nNextModuleID;
        }

        /// <summary>
        /// 模块ID列表（托管数组，经ModuleIdListHelper转为_EX）
        /// </summary>
        public struct IMVS_MODULE_ID_LIST
        {
            /// <summary>
            /// This struct has no StructLayout attribute and holds a managed array, so it is not
            /// marshalled as it stands; the _EX form is the one with a native layout.
            /// </summary>
            public int nNum;
            public uint[] anModuleId;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_ID_LIST_EX
        {
            public int nNum;
            /// <summary>
            /// This is a raw address with no ownership attached, so the ID buffer it points to must
            /// stay valid for as long as native code uses this struct.
            /// </summary>
            public IntPtr pnModuleId;
            /// <summary>
            /// The four reserved uints are laid out inline, so they are part of the struct's native
            /// size and shift nothing else.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public uint[] nReserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_INFO
        {
            public uint nModuleID;
            public uint nProcessID;
            /// <summary>
            /// ByValTStr with CharSet.Ansi stores the name inline in a fixed buffer of
            /// IMVS_STRING_LENGTH_256_BYTE characters, including the terminating null, so longer
            /// text is cut to fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strModuleName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strDisplayName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_INFO_LIST_EX
        {
            public int nNum;
            public IntPtr pstModuleInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_INFO_LIST
        {
            public int nNum;
            public IMVS_MODULE_INFO[] astModuleInfo;

            public IMVS_MODULE_INFO_LIST(IMVS_MODULE_INFO_LIST_EX stListEx)
            {
                astModuleInfo = ExternalCallHelper.PtrToStructurs<IMVS_MODULE_INFO>(stListEx.pstModuleInfo, stListEx.nNum);
                nNum = astModuleInfo.Length;
            }
        }

        /// <summary>
        /// 输入图像/点集/字节数据：参数名（UTF-8，128字节）与数据
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_INPUT_DATA_INFO
        {
            /// <summary>
            /// The name is kept as raw bytes rather than a string, so the caller encodes it and
            /// fills the fixed 128-byte field itself.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] strParamName;
            /// <summary>
            /// nDataLen is the byte length of the block at pData, and pData itself carries no
            /// ownership.
            /// </summary>
            public uint nDataLen;
            public IntPtr pData;
        }

        /// <summary>
        /// This is a class rather than a struct, so a variable of this type defaults to null and
        /// instances are shared by reference in managed code; the IO entries sit in a fixed 64-slot
        /// inline array next to a separate count.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class IMVS_MODULE_IO_INFO_LIST
        {
            public int nNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public IMVS_MODULE_IO_INFO[] astIOInfo;
        }

        /// <summary>
        /// 模块IO：名称与值类型（IMVS_MODULE_VALUE_TYPE）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_IO_INFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strName;
            public uint nValueType;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_PARAM_LIST
        {
            public int nNum;
            /// <summary>
            /// There are 128 inline slots of two fixed-size strings each, so the struct has a
            /// constant native size whatever nNum holds.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public IMVS_MODULE_PARAM_INFO[] astParamInfo;
        }

        /// <summary>
        /// 模块参数：名称与文本值
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_PARAM_INFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strParamName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strParamValue;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_RUN_ERROR_INFO_LIST
        {
            public int nNum;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_STATE_INFO
        {
            public uint nEnable;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_STATE_LIST_EX
        {
            public int nNum;
            /// <summary>
            /// The constructor of IMVS_MODULE_STATE_LIST reads nNum IMVS_MODULE_STATE_INFO records
            /// from this address.
            /// </summary>
            public IntPtr pstModuState;
        }

        /// <summary>
        /// 模块状态列表（托管）
        /// </summary>
        public struct IMVS_MODULE_STATE_LIST
        {
            public int nNum;
            public IMVS_MODULE_STATE_INFO[] astModuState;

            public IMVS_MODULE_STATE_LIST(IMVS_MODULE_STATE_LIST_EX stListEx)
            {
                // The states are copied into a managed array, and nNum is then taken from that
                // array's length, just as in the other list constructors.
                astModuState = ExternalCallHelper.PtrToStructurs<IMVS_MODULE_STATE_INFO>(stListEx.pstModuState, stListEx.nNum);
                nNum = astModuState.Length;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_SUBSCRIBE_INFO_LIST_Ex
        {
            public int nNum;
            public IntPtr pstSubscribeInfo;
        }

        /// <summary>
        /// 订阅关系列表：Clone把订阅项读入托管数组，ResetPtr在释放底层内存前清掉指针
        /// </summary>
        public struct IMVS_MODULE_SUBSCRIBE_INFO_LIST : ICloneable
        {
            public int nNum;
            public IntPtr pstSubscribeInfo;
            public IMVS_SUBSCRIBE_INFO[] astSubscribeInfo;

            /// <summary>
            /// Unlike the other list constructors, this one copies only the count and the address
            /// and leaves astSubscribeInfo null, so nothing is read until Clone runs, and the
            /// native block must still be valid at that point.
            /// </summary>
            public IMVS_MODULE_SUBSCRIBE_INFO_LIST(IMVS_MODULE_SUBSCRIBE_INFO_LIST_Ex stListEx)
            {
                nNum = stListEx.nNum;
                pstSubscribeInfo = stListEx.pstSubscribeInfo;
                astSubscribeInfo = null;
            }

            public object Clone()
            {
                // Assigning this makes a field-by-field copy of the struct, so the array filled in
                // below goes only into the copy, and the original keeps a null astSubscribeInfo.
                IMVS_MODULE_SUBSCRIBE_INFO_LIST stCopy = this;
                stCopy.astSubscribeInfo = ExternalCallHelper.PtrToStructurs<IMVS_SUBSCRIBE_INFO>(pstSubscribeInfo, nNum);
                // The copy is returned boxed as object, so callers cast it back to
                // IMVS_MODULE_SUBSCRIBE_INFO_LIST; for example, with nNum 2 the copy holds two
                // entries while the original is unchanged.
                return stCopy;
            }

            public void ResetPtr()
            {
                // Because this is a struct, only the variable it is called on loses its address;
                // copies made earlier still hold the old pointer, and nNum and astSubscribeInfo
                // are left untouched.
                pstSubscribeInfo = IntPtr.Zero;
            }
        }

        /// <summary>
        /// 流程运行状态：nWorkStatus 0-停止 1-连续运行；nIsExecuteNormal 0-失败 1-成功
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_WORK_STAUS
        {
            public uint nProcessID;
            public uint nWorkStatus;
            public uint nIsExecuteNormal;
            /// <summary>
            /// The command is kept as a fixed block of IMVS_STRING_LENGTH_256_BYTE raw bytes rather
            /// than a string, so decoding is left to the reader.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strReCommand;
        }

        #region 模块结果
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_RESULT_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_RESULT_EXTRA_INFO
        {
        }

        /// <summary>
        /// 结果结束时间：秒与毫秒
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_RESULT_RESERVED_INFO
        {
            /// <summary>
            /// nRstTime is a 64-bit field, and milliseconds are kept in a separate int.
            /// </summary>
            public long nRstTime;
            public int nMilliSec;
        }

        /// <summary>
        /// 模块一次运行的结果（底层），pInfo指向nResultNum个IMVS_MODULE_RESULT_INFO_EX
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_RESULT_INFO_LIST_EX
        {
            public uint nModuleID;
            public uint nProcessID;
            public uint nCycleID;
            public uint nStatus;
            public uint nErrorCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strPubAddress;
            public float fModuleTime;
            public float fAlgorithmTime;
            public uint bInCycle;
            public uint bIsSelfExecute;
            public uint nExecuteCount;
            /// <summary>
            /// nResultNum is the count that goes with pInfo, and pstResultReservedInfo is a
            /// separate address for the end-time record.
            /// </summary>
            public int nResultNum;
            public IntPtr pInfo;
            public IntPtr pstResultReservedInfo;
        }

        /// <summary>
        /// 单项结果（底层）：按nParamType取对应指针的nValueNum个值
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_RESULT_INFO_EX
        {
            /// <summary>
            /// The parameter name arrives as fixed-size raw bytes, so it must be decoded before it
            /// can be used as text.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strParamName;
            public uint nParamType;
            public int nValueNum;
            public uint nValueStatus;
            /// <summary>
            /// Seven typed pointers sit side by side, and nValueNum counts the values behind
            /// whichever pointer nParamType selects.
            /// </summary>
            public IntPtr pIntValue;
            public IntPtr pFloatValue;
            public IntPtr pDoubleValue;
            public IntPtr pStringValue;
            public IntPtr pImageValue;
            public IntPtr pChunkValue;
            public IntPtr pByteValue;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_STRING_VALUE
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strValue;
        }

        /// <summary>
        /// This struct has no layout attribute and holds a managed string, so it is the decoded
        /// counterpart of IMVS_MODULE_STRING_VALUE and is not itself marshalled.
        /// </summary>
        public struct IMVS_MODULE_STRING_VALUE_EX
        {
            public string strValue;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_BYTEDATA_VALUE_EX
        {
            /// <summary>
            /// nLen is the byte count at pData.
            /// </summary>
            public uint nLen;
            public IntPtr pData;
        }

        public struct IMVS_MODULE_BYTEDATA_VALUE_EX_Data
        {
            /// <summary>
            /// The byte value is kept both as text and as a byte array, side by side.
            /// </summary>
            public string strValue;
            public byte[] hexValue;
        }

        /// <summary>
        /// 图像/块数据（底层）：nUseRealData 0-共享内存名strValue，1-数据pData/nLen，2-共享内存名及pData/nLen
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_MODULE_CHUNK_VALUE_EX
        {
            /// <summary>
            /// nUseRealData decides whether strValue, the pData/nLen pair, or both are meaningful.
            /// </summary>
            public uint nUseRealData;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strValue;
            public IntPtr pData;
            public uint nLen;
        }

        /// <summary>
        /// 图像/块数据（托管）：IsMemory时数据在共享内存MemoryAddress中，否则FillData把MemoryPtr处Size字节拷入内存池
        /// </summary>
        public class IMVS_MODULE_CHUNK_VALUE_EX_Data
        {
            public bool IsMemory;
            public uint MemoryType;
            /// <summary>
            /// MemoryAddress is read only when IsMemory is true; otherwise MemoryPtr and Size
            /// describe the data.
            /// </summary>
            public string MemoryAddress;
            public IntPtr MemoryPtr;
            public int Size;

            public void FillData()
            {
                bool isExcOccur = false;
                // The error flag is created locally and then dropped, so callers of this overload
                // never learn whether the read failed.
                FillData(ref isExcOccur);
            }

            public void FillData(ref bool isExcOccur)
            {
                // MemoryPtr is overwritten with whatever the helper returns, so the earlier
                // address is lost after this call; Size is not changed and still gives the length.
                MemoryPtr = MemoryHelper.VMReadFromMemoryPtr(MemoryPtr, Size, ref isExcOccur);
            }

            /// <summary>
            /// 拷出数据；bUseMemPool时共享内存数据先读入内存池
            /// </summary>
            public byte[] GetData(bool bUseMemPool = false)
            {
                byte[] data = null;
                int nLen = Size;
                // When IsMemory is true, the helper returns an address and may set nLen and data;
                // otherwise nLen stays at Size and MemoryPtr is used directly.
                IntPtr ptr = IsMemory ? MemoryHelper.VMReadFromMemory(MemoryAddress, 0, out nLen, ref data, bUseMemPool) : MemoryPtr;
                // A non-zero address is copied out for nLen bytes; for example, with IsMemory
                // false, Size 16 and a non-zero MemoryPtr, 16 bytes come back. A zero address
                // returns data instead, which stays null when IsMemory is false.
                return (IntPtr.Zero != ptr) ? ExternalCallHelper.IntPtr2Bytes(ptr, nLen) : data;
            }

            /// <summary>
            /// 取内存池中的数据地址与长度，不拷贝
            /// </summary>
            public IntPtr GetData(out int nLen)
            {
                byte[] data = null;
                nLen = Size;
                // Unlike the overload above, nothing is copied: the caller gets the address and
                // length directly, the local data array is discarded, and the helper's default for
                // bUseMemPool applies.
                return IsMemory ? MemoryHelper.VMReadFromMemory(MemoryAddress, 0, out nLen, ref data) : MemoryPtr;
            }
        }

        /// <summary>
        /// 单项结果（托管）
        /// </summary>
        public struct IMVS_MODULE_RESULT_INFO_EX_Data
        {
            public string strParamName;
            public uint nParamType;
            public int nValueNum;
            public uint nValueStatus;
            /// <summary>
            /// Each value kind has its own managed array beside nValueNum, mirroring the seven
            /// pointers of IMVS_MODULE_RESULT_INFO_EX.
            /// </summary>
            public int[] pIntValue;
            public float[] pFloatValue;
            public double[] pDoubleValue;
            public IMVS_MODULE_STRING_VALUE_EX[] pStringValue;
            public IMVS_MODULE_CHUNK_VALUE_EX_Data[] pImageValue;
            public IMVS_MODULE_CHUNK_VALUE_EX_Data[] pChunkValue;
            public IMVS_MODULE_BYTEDATA_VALUE_EX_Data[] pByteValue;
        }

        /// <summary>
        /// 模块一次运行的结果（托管），由ModuleManager.PreProData生成
        /// </summary>
        public struct IMVS_MODULE_RESULT_INFO_LIST_EX_Data
        {
            public uint nModuleID;
            public uint nProcessID;
            public uint nCycleID;
            public uint nStatus;
            public uint nErrorCode;
            public string strPubAddress;
            public float fModuleTime;
            public float fAlgorithmTime;
            public uint bInCycle;
            public uint bIsSelfExecute;
            public uint nExecuteCount;
            public int nResultNum;
            /// <summary>
            /// dtEndTime is a managed DateTime that takes the place of the native
            /// pstResultReservedInfo pointer, so this form holds no native address for the end
            /// time.
            /// </summary>
            public DateTime dtEndTime;
            /// <summary>
            /// pInfo holds the managed result entries in place of the native pointer, with
            /// nResultNum kept beside it as a separate field.
            /// </summary>
            public IMVS_MODULE_RESULT_INFO_EX_Data[] pInfo;
        }
        #endregion
    }
}
