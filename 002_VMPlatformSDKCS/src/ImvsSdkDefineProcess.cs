/*
 * Declares the sequential, ANSI-marshaled structs and two classes that carry data between managed
 * code and the native platform SDK behind ServerSDKAPI. Most native lists arrive as an _EX struct
 * holding a count and a pointer. The matching managed struct or class takes that _EX value in its
 * constructor and copies the pointed-to entries with ExternalCallHelper.PtrToStructurs, so the
 * managed copy stays usable after ModuleManager releases the native buffer. Fixed-size text is
 * carried either as inline ByValTStr strings or as byte arrays that callers fill with UTF-8. The
 * two classes keep native buffer pointers that must be released or cleared explicitly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DorderixExternalCall.Common;

namespace VM.PlatformSDKCS
{
    public partial class ImvsSdkDefine
    {
        /// <summary>
        /// Raw first-layer module tree as the native side returns it: nNum IMVS_MODULE_INFO entries
        /// laid out one after another starting at pstNodeInfo.
        /// ModuleManager.GetFirstLayerModuleTree marshals this header out of the returned buffer
        /// and then builds IMVS_NODE_TREE_INFO from it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_NODE_TREE_INFO_EX
        {
            /// <summary>
            /// Entry count, read as the number of structures to copy from pstNodeInfo.
            /// </summary>
            public int nNum;
            public IntPtr pstNodeInfo;
        }

        /// <summary>
        /// 对象第一层模块树
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_NODE_TREE_INFO
        {
            /// <summary>
            /// Managed copy of the tree entries, so it stays valid after the native tree buffer is
            /// released with RELEASE_MEMORY_STRUCT_NODE_TREE_INFO. A default-constructed value
            /// leaves it null.
            /// </summary>
            public IMVS_MODULE_INFO[] astNodeInfo;

            public IMVS_NODE_TREE_INFO(IMVS_NODE_TREE_INFO_EX stNodeTreeInfoEx)
            {
                // Copies nNum structures starting at pstNodeInfo, so the native memory must still
                // be live here. This is why callers build this struct before they release the
                // buffer.
                astNodeInfo = ExternalCallHelper.PtrToStructurs<IMVS_MODULE_INFO>(stNodeTreeInfoEx.pstNodeInfo, stNodeTreeInfoEx.nNum);
            }
        }

        /// <summary>
        /// 平台回调信息：nInfoType为信息类型，pData指向对应结构体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_OUTPUT_PLATFORM_INFO
        {
            public int nInfoType;
            /// <summary>
            /// Raw pointer to the structure that nInfoType identifies; reading it means marshaling
            /// it as that structure type.
            /// </summary>
            public IntPtr pData;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PF_EXPORT_MODULE_DATA_LIST
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PF_INPUT_IMAGE_3D_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PF_INPUT_IMAGE_INFO
        {
            /// <summary>
            /// Input for ModuleManager.SetImageData. The image is described by its size, pixel
            /// format and a pointer to nDataLen bytes, and it is aimed at the named input parameter
            /// of module nModuleID.
            /// </summary>
            public uint nModuleID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strParamName;
            public int nWidth;
            public int nHeight;
            public int nPixelFormat;
            public uint nDataLen;
            /// <summary>
            /// A raw pointer to the caller's image bytes; the struct only carries the address and
            /// never frees it.
            /// </summary>
            public IntPtr pData;
        }

        /// <summary>
        /// 创建句柄的服务端地址与句柄类型
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PLATFORM_BASIC_INFO
        {
            /// <summary>
            /// The server address is held as a 32-bit integer and the port as a 16-bit value, so
            /// the four fields marshal in sequence at their native widths.
            /// </summary>
            public uint nIp;
            public ushort nPort;
            public uint nHandleType;
            public uint nClientType;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PLATFORM_DETAILED_INFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strVersion;
            public uint nProcessNum;
            public uint nModuleNum;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PROCEDURE_IO_INFO_LIST
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PROCEDURE_RUN_POLICY
        {
            public int nCustomIndex;
            public uint nRunPolicy;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PROCEDURE_UNREGISTER_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PROCESSOR_INFO
        {
            public uint nProcessorNum;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PROCESS_IMPORT_INTERFACE_FILE_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PROCESS_INFO
        {
            public uint nProcessID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strProcessName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PROCESS_INFO_LIST
        {
            /// <summary>
            /// Only the first nNum of the 1024 inline slots hold data. The array is always
            /// marshaled at its full declared length, so the struct size does not depend on nNum.
            /// </summary>
            public int nNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public IMVS_PROCESS_INFO[] astProcessInfo;
        }

        /// <summary>
        /// 流程连续执行状态：nExecuteStatus 0-停止 1-连续执行
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PROC_CONTIEXECUTE_INFO
        {
            public uint nProcessID;
            public uint nExecuteStatus;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PROC_CONTIEXECUTE_INFO_LIST_EX
        {
            /// <summary>
            /// Native-side continuous-execution list: nNum IMVS_PROC_CONTIEXECUTE_INFO records
            /// starting at pstProcExecuteInfo.
            /// </summary>
            public int nNum;
            public IntPtr pstProcExecuteInfo;
        }

        /// <summary>
        /// 流程连续执行状态列表（托管形式）
        /// </summary>
        public struct IMVS_PROC_CONTIEXECUTE_INFO_LIST
        {
            public int nNum;
            public IMVS_PROC_CONTIEXECUTE_INFO[] astProcExecuteInfo;

            public IMVS_PROC_CONTIEXECUTE_INFO_LIST(IMVS_PROC_CONTIEXECUTE_INFO_LIST_EX stListEx)
            {
                // Copies the records while the native list is still valid.
                astProcExecuteInfo = ExternalCallHelper.PtrToStructurs<IMVS_PROC_CONTIEXECUTE_INFO>(stListEx.pstProcExecuteInfo, stListEx.nNum);
                // nNum is taken from the copied array length rather than from stListEx.nNum, so
                // the count and the array always agree.
                nNum = astProcExecuteInfo.Length;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PROXY_CRASH_SP_INFO
        {
        }

        /// <summary>
        /// 订阅的发布端：输出参数与索引
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_PUBLISH_BASIC_INFO
        {
            /// <summary>
            /// ModuleManager.AllocSubscribeInfo converts this field by field into
            /// IMVS_SUBSCRIBE_INFO. The two strings become fixed 256-byte UTF-8 arrays there, and
            /// the numeric flags are copied unchanged.
            /// </summary>
            public uint nPubModuleID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strParamName;
            public uint nIsPubConstant;
            public uint nIndexModuleID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strIndexContent;
            public uint nIsIndexConstant;
        }

        /// <summary>
        /// 历史结果查询：pPbResultList指向nNum个IMVS_MODULE_RESULT_INFO_LIST_EX
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_QUERY_MODULE_RES_INFO_LIST
        {
            /// <summary>
            /// nNum counts the entries in this page and nTotalNum the entries available overall.
            /// ModuleManager.QueryModuleRecentlyResult keeps requesting pages until the summed nNum
            /// reaches nTotalNum.
            /// </summary>
            public int nNum;
            public int nTotalNum;
            public IntPtr pPbResultList;

            /// <summary>
            /// Re-reads nNum entries from pPbResultList on every call. It may only be called while
            /// the native buffer that pPbResultList points into has not been released.
            /// </summary>
            public IMVS_MODULE_RESULT_INFO_LIST_EX[] pastModuResultList()
            {
                return ExternalCallHelper.PtrToStructurs<IMVS_MODULE_RESULT_INFO_LIST_EX>(pPbResultList, nNum);
            }
        }

        /// <summary>
        /// 分页查询的结果集合，ls保存各页需释放的缓存
        /// </summary>
        public class IMVS_QUERY_MODULE_RES_INFO_LIST_Class
        {
            /// <summary>
            /// nNum is the total entry count across all pages. nNums holds each page's count and
            /// pPbResultList each page's result pointer, in page order. ls keeps each page's native
            /// buffer so Release can free it.
            /// </summary>
            public int nNum;
            public List<int> nNums = new List<int>();
            public List<IntPtr> pPbResultList = new List<IntPtr>();
            public List<IntPtr> ls = new List<IntPtr>();

            /// <summary>
            /// Frees every non-zero buffer in ls with the history-result release type, then empties
            /// all three lists and zeroes nNum. After this, the pointers that were in pPbResultList
            /// refer to released memory. A second call finds empty lists and does nothing.
            /// </summary>
            public void Release()
            {
                foreach (IntPtr ptr in ls)
                {
                    if (IntPtr.Zero != ptr)
                    {
                        ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_HISTORY_RES_INFO_LIST, ptr);
                    }
                }
                ls.Clear();
                nNums.Clear();
                pPbResultList.Clear();
                nNum = 0;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_REAL_MODE_IAMGE_TRANS_INFO_WITH_DATA
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_REPORT_DATAQUEUE_INFO
        {
        }

        /// <summary>
        /// 需回传结果的模块ID（托管形式）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_REPORT_MODULE_RES_INFO_LIST
        {
            /// <summary>
            /// Managed form of the report list, whose _EX counterpart describes the same module IDs
            /// as a count plus a native pointer.
            /// </summary>
            public uint[] anReportModuIds;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_REPORT_MODULE_RES_INFO_LIST_EX
        {
            public int nNum;
            public IntPtr pnReportModuIds;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_REPORT_MODULE_STATUS_INFO
        {
            public uint nModuleID;
            /// <summary>
            /// An int flag rather than a bool. ModuleManager treats exactly 1 as a finished
            /// self-execution and sets the matching wait flag.
            /// </summary>
            public int bIsSelfRun;
        }

        /// <summary>
        /// 模块状态列表（托管形式）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_REPORT_MODULE_STATUS_INFO_LIST
        {
            public int nNum;
            public IMVS_REPORT_MODULE_STATUS_INFO[] pstModuleStatuInfo;

            public IMVS_REPORT_MODULE_STATUS_INFO_LIST(IMVS_REPORT_MODULE_STATUS_INFO_LIST_EX stListEx)
            {
                // Copies nNum status records out of the native list.
                pstModuleStatuInfo = ExternalCallHelper.PtrToStructurs<IMVS_REPORT_MODULE_STATUS_INFO>(stListEx.pstModuleStatuInfo, stListEx.nNum);
                // As in the other list wrappers, nNum is taken from the copied array so it cannot
                // disagree with pstModuleStatuInfo.
                nNum = pstModuleStatuInfo.Length;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_REPORT_MODULE_STATUS_INFO_LIST_EX
        {
            public int nNum;
            public IntPtr pstModuleStatuInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_RESOURCE_USAGE_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SERVER_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SET_BINARY_DATA_INFO
        {
            /// <summary>
            /// A byte array rather than a string, so the caller controls the encoding.
            /// ModuleManager.SetBinaryData fills it with StringUtil.UTF8GetFixLenBytes(paramName,
            /// 256).
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strName;
            /// <summary>
            /// Points at a caller-owned buffer of nBinaryLenth bytes.
            /// </summary>
            public IntPtr pBinaryData;
            public uint nBinaryLenth;
        }

        /// <summary>
        /// 当前方案的路径与密码
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SOLUTION_INFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strSolutionPath;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strSolutionPassword;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SOLUTION_LOAD_BEGEIN_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SOLUTION_LOAD_END_INFO
        {
            public uint nStatus;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SOLUTION_LOAD_PROCESS_INFO
        {
            public uint nProgress;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SOLUTION_LOAD_INTERFACE_FILE_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SOLUTION_SAVE_BEGEIN_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SOLUTION_SAVE_END_INFO
        {
            public uint nStatus;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SOLUTION_SAVE_PROCESS_INFO
        {
            public uint nProgress;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SOLUTION_VERSION_INFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strTargetSolutionInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_STATUS_PROCESS_START_CONTINUOUSLY_INFO
        {
            public uint nProcessID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_STATUS_PROCESS_STOP_INFO
        {
            public uint nProcessID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_STATUS_START_RUN_INFO
        {
            public uint nProcessID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_STATUS_TAKEOVER_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_STRING_DATA_INFO
        {
            /// <summary>
            /// A fixed 4096-byte inline buffer, so no value longer than 4096 bytes fits.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
            public byte[] strValue;
        }

        /// <summary>
        /// 订阅端：订阅模块与输入参数名
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SUBSCRIBE_BASIC_INFO
        {
            public uint nSubModuleID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strParamName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SUBSCRIBE_INFO
        {
            /// <summary>
            /// Native subscription record built only by ModuleManager.AllocSubscribeInfo in the
            /// code shown. Each of its three byte-array fields holds a fixed 256-byte UTF-8
            /// encoding of a name.
            /// </summary>
            public uint nSubModuleID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strSubInput;
            public uint nPubModuleID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strPubOutput;
            public uint nIsPubConstant;
            public uint nIndexModuleID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strIndex;
            public uint nIsIndexConstant;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SYNC_ADD_ONE_MODULE_INFO
        {
            public uint nProcessID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strModuleName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strDisplayName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_SYNC_IMPORT_PROCESS_INFO
        {
            public uint nProcID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strProcName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_THIRD_SOFTWARE_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_THIRD_SOFTWARE_INFO_LIST
        {
            /// <summary>
            /// Counts the used slots among the 16 inline entries.
            /// </summary>
            public uint nNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public IMVS_THIRD_SOFTWARE_INFO[] astSoftwareInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_UIPARAM_INFO_LIST_EX
        {
            public int nNum;
            public IntPtr pstUIParamInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_UIPARAM_INFO_LIST
        {
            public int nNum;
            public IMVS_UIPARAM_INFO[] astUIParamInfo;

            /// <summary>
            /// Copies nNum parameter entries out of native memory.
            /// ModuleManager.FuzzyQueryUIParamValue builds this before it releases the UI-param
            /// buffer.
            /// </summary>
            public IMVS_UIPARAM_INFO_LIST(IMVS_UIPARAM_INFO_LIST_EX stListEx)
            {
                astUIParamInfo = ExternalCallHelper.PtrToStructurs<IMVS_UIPARAM_INFO>(stListEx.pstUIParamInfo, stListEx.nNum);
                // Count taken from the copy, matching the other list wrappers.
                nNum = astUIParamInfo.Length;
            }
        }

        /// <summary>
        /// 对象（模块、流程，0为方案）的一个界面参数名
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_UIPARAM_INFO
        {
            public uint nModuleID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strParamName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_UI_OBJECT_PARAM_INFO_LIST_Ex
        {
            /// <summary>
            /// Native layout of one object's UI-parameter list as returned by
            /// IMVS_GetUIParamValueByObject.
            /// </summary>
            public int nNum;
            public IntPtr pstParamInfo;
        }

        /// <summary>
        /// 对象界面参数（参数名读入astParamInfo）；ResetPtr在非托管内存释放前清除指针
        /// </summary>
        public class IMVS_UI_OBJECT_PARAM_INFO_LIST : ICloneable
        {
            /// <summary>
            /// nNum and pstParamInfo are copied verbatim from the native list. astParamInfo holds a
            /// managed copy of the entries.
            /// </summary>
            public int nNum;
            public IntPtr pstParamInfo;
            public IMVS_UIPARAM_INFO[] astParamInfo;

            public IMVS_UI_OBJECT_PARAM_INFO_LIST(IMVS_UI_OBJECT_PARAM_INFO_LIST_Ex stListEx)
            {
                nNum = stListEx.nNum;
                pstParamInfo = stListEx.pstParamInfo;
                astParamInfo = ExternalCallHelper.PtrToStructurs<IMVS_UIPARAM_INFO>(stListEx.pstParamInfo, stListEx.nNum);
            }

            /// <summary>
            /// MemberwiseClone is shallow, so the clone shares the astParamInfo array with the
            /// original.
            /// </summary>
            public object Clone()
            {
                return MemberwiseClone();
            }

            /// <summary>
            /// ModuleManager calls this on the clone before releasing the native list, so the
            /// returned object no longer holds an address into released memory. astParamInfo is
            /// unaffected.
            /// </summary>
            public void ResetPtr()
            {
                pstParamInfo = IntPtr.Zero;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_UNBIND_GLOBALVAR_PARAM_INFO
        {
            public uint nModuleId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strParamName;
            public IMVS_GLOBALVAR_BIND_VALUE stBindValue;
            public IMVS_GLOBALVAR_TYPE eGlobalVarType;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_UNBIND_GLOBALVAR_PARAM_INFO_LIST
        {
            /// <summary>
            /// Counts the used entries among the IMVS_BIND_PARAM_MAX_NUM inline slots.
            /// </summary>
            public uint nNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_BIND_PARAM_MAX_NUM)]
            public IMVS_UNBIND_GLOBALVAR_PARAM_INFO[] astBindGlobalVarList;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_UNBIND_MODULE_PARAM_INFO_LIST
        {
            public uint nNum;
            /// <summary>
            /// Unbinding reuses IMVS_BIND_MODULE_PARAM_INFO entries.
            /// ModuleManager.DelModuleParamBinding passes this list to the native side.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_BIND_PARAM_MAX_NUM)]
            public IMVS_BIND_MODULE_PARAM_INFO[] astUnbindModuVarList;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_VAR_REPORT_VALUE_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_XML_INFO
        {
        }
    }
}
