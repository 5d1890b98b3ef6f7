/*
 * Defines the constants, enums and Sequential, ANSI structs exchanged with the platform SDK, so
 * Marshal can copy each struct to or from native memory in a fixed byte layout. Fields sit in
 * declaration order with natural alignment; ByValTStr strings go through the ANSI code page into
 * fixed inline buffers, while byte-array names leave the encoding to the caller. Fixed-capacity
 * lists pair count fields with inline arrays sized by constants, so a list always marshals at full
 * capacity whatever its counts hold. Callback information type numbers are split between the outer
 * class and InfoType.
 */
using System;
using System.Runtime.InteropServices;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 平台SDK接口的常量、枚举与结构体定义
    /// </summary>
    public partial class ImvsSdkDefine
    {
        /// <summary>
        /// Length of the fixed inline name and path buffers below; a ByValTStr of this size holds
        /// at most 255 ANSI characters plus the terminating null, and a longer string is cut short.
        /// </summary>
        public const int IMVS_STRING_LENGTH_256_BYTE = 256;
        /// <summary>
        /// Equal to the other success codes of this SDK layer, all 0, such as VmError.IMVS_EC_OK
        /// and IMVS_SDK_SUCCESS of both SDK enums.
        /// </summary>
        public const int MVAPI_OK = 0;
        // 单次SDK调用最大绑定参数个数
        private const int IMVS_BIND_PARAM_MAX_NUM = 128;
        /// <summary>
        /// Name length of the IMVS_INPUT_INT_INFO, IMVS_INPUT_FLOAT_INFO and IMVS_INPUT_STRING_INFO
        /// records, half the 256 bytes the other records use, so names for those records must be
        /// encoded into exactly 128 bytes.
        /// </summary>
        private const int IMVS_PARAM_NAME_LENGTH = 128;

        // 回调信息类型
        public const int IMVS_REGISTER_PROCESS_INFO = 1;
        /// <summary>
        /// Together with InfoType these constants give each number from 1 to 71 exactly one name
        /// and no number two names, so a callback's type value matches at most one constant across
        /// both sets.
        /// </summary>
        public const int IMVS_EXE_EXIT_INFO = 2;
        public const int IMVS_MODULE_EXIT_INFO = 3;
        public const int IMVS_REGISTER_MODULE_INFO = 4;
        public const int IMVS_SDK_EXCEPTION_HB_INFO = 5;
        public const int IMVS_2DCODEREADER_MODULE_INFO = 6;
        public const int IMVS_UPDATE_MODULE_INFO = 7;
        public const int IMVS_UNREGISTER_MODULE_INFO = 8;
        public const int IMVS_SERVER_STATUS_INFO = 10;
        public const int IMVS_STATUS_STOP_RUN_INFO = 13;
        public const int IMVS_STATUS_STOP_CONTINUOUSLY_INFO = 16;
        public const int IMVS_MODULE_XML_INFO = 18;
        public const int IMVS_SOLUTION_SAVE_BEGIN_INFO = 19;
        public const int IMVS_SOLUTION_LOAD_BEGIN_INFO = 22;
        public const int IMVS_LOAD_INTERFACE_FILE_INFO = 25;
        public const int IMVS_CAMERA_COLLECT_START_INFO = 31;
        public const int IMVS_VAR_STATUS_INFO = 34;
        public const int IMVS_SET_NEED_SHOW_SAVE_INFO = 38;
        public const int IMVS_MODULE_LOAD_WARN_INFO_LIST = 42;
        public const int IMVS_EXECUTESTATE_AFTERLOAD_INFO = 43;
        public const int IMVS_IMPORT_GROUP_GET_MODULEID_NAME_INFO = 50;
        public const int IMVS_IMPORT_GROUP_GET_INTERFACE_FILE_INFO = 51;
        public const int IMVS_IMPORT_GROUP_UI_GOLBAL_PROCESS_OBJECTID_INFO = 52;
        public const int IMVS_IMPORT_PROCESS_GET_MODULEID_NAME_INFO = 61;
        public const int IMVS_IMPORT_PROCESS_GET_INTERFACE_FILE_INFO = 62;
        public const int IMVS_STATUS_CLOSESOLUTION_INFO = 66;
        public const int IMVS_DATAQUEUE_REPORTDATA_INFO = 67;
        public const int IMVS_COMMU_REPORTDATA_INFO = 68;
        public const int IMVS_STATUS_COMMUNICATION_INFO = 69;
        public const int IMVS_PROCESS_RUN_END_INFO = 70;

        /// <summary>
        /// 与结构体同名的回调信息类型
        /// </summary>
        public static class InfoType
        {
            /// <summary>
            /// These live in a nested class because a constant may not share its name with a nested
            /// struct of ImvsSdkDefine; IMVS_DONGLE_INFO, for one, names both a constant here and a
            /// struct below.
            /// </summary>
            public const int IMVS_DONGLE_INFO = 9;
            public const int IMVS_MODULE_RESULT_EXTRA_INFO = 11;
            public const int IMVS_STATUS_START_RUN_INFO = 12;
            public const int IMVS_STATUS_PROCESS_STOP_INFO = 14;
            public const int IMVS_STATUS_PROCESS_START_CONTINUOUSLY_INFO = 15;
            public const int IMVS_PROC_CONTIEXECUTE_INFO_LIST_EX = 17;
            public const int IMVS_SOLUTION_SAVE_END_INFO = 20;
            public const int IMVS_SOLUTION_SAVE_PROCESS_INFO = 21;
            public const int IMVS_SOLUTION_LOAD_END_INFO = 23;
            public const int IMVS_SOLUTION_LOAD_PROCESS_INFO = 24;
            public const int IMVS_DETAIL_PLATFORM_BEGIN_INFO = 26;
            public const int IMVS_DETAIL_PLATFORM_END_INFO = 27;
            public const int IMVS_MODULE_WORK_STAUS = 28;
            public const int IMVS_MODULE_RESULT_INFO_LIST_EX = 29;
            public const int IMVS_CAMERA_COLLECT_INFO = 30;
            public const int IMVS_CAMERA_CONNECT_STATUS_INFO = 32;
            public const int IMVS_COMMUNICATION_CONNECT_INFO = 33;
            public const int IMVS_SOLUTION_INFO = 35;
            public const int IMVS_RESOURCE_USAGE_INFO = 36;
            public const int IMVS_ALGORITHM_INIT_RESULT_INFO = 37;
            public const int IMVS_PROXY_CRASH_SP_INFO = 39;
            public const int IMVS_GLOBALSCRIPT_CRASH_INFO = 40;
            public const int IMVS_GLOBALSCRIPT_REPORTDATA_INFO = 41;
            public const int IMVS_EXPORT_GROUP_BEGIN_INFO = 44;
            public const int IMVS_EXPORT_GROUP_END_INFO = 45;
            public const int IMVS_EXPORT_GROUP_PROGRESS_INFO = 46;
            public const int IMVS_IMPORT_GROUP_BEGIN_INFO = 47;
            public const int IMVS_IMPORT_GROUP_END_INFO = 48;
            public const int IMVS_IMPORT_GROUP_PROGRESS_INFO = 49;
            public const int IMVS_IMPORT_PROCESS_GET_UIDATA_INFO = 53;
            public const int IMVS_IMPORT_GROUP_GET_UIDATA_INFO = 54;
            public const int IMVS_EXPORT_PROCESS_BEGIN_INFO = 55;
            public const int IMVS_EXPORT_PROCESS_END_INFO = 56;
            public const int IMVS_EXPORT_PROCESS_PROGRESS_INFO = 57;
            public const int IMVS_IMPORT_PROCESS_BEGIN_INFO = 58;
            public const int IMVS_IMPORT_PROCESS_END_INFO = 59;
            public const int IMVS_IMPORT_PROCESS_PROGRESS_INFO = 60;
            public const int IMVS_IMPORT_PROCESS_IGNOREGLOBALVAR_INFO = 63;
            public const int IMVS_REPORT_MODULE_STATUS_INFO_LIST_EX = 64;
            public const int IMVS_PROCEDURE_UNREGISTER_INFO = 65;
            /// <summary>
            /// 71 is the largest callback number in either set.
            /// </summary>
            public const int IMVS_CLEAR_HISTORY_RESULT_INFO = 71;
        }

        /// <summary>
        /// Names only success; any other result converts to this enum without error but prints as
        /// its bare number, since no member matches it.
        /// </summary>
        public enum IMVS_SDK_ERROR_CODE
        {
            IMVS_SDK_SUCCESS = 0,
        }

        public enum IMVS_SDK_ERR_CODE
        {
            IMVS_SDK_SUCCESS = 0,
            /// <summary>
            /// -536870657 is 0xE00000FF read as a signed int: the same bits as
            /// VmError.IMVS_ERR_UNKOWN and PlatformSDKRetCode.SDK_SYSTEM_ERROR_UNDEFINED, so
            /// comparing them needs a cast between int and uint.
            /// </summary>
            IMVS_SDK_INTERNAL_ERROR = -536870657,
        }

        /// <summary>
        /// Members run from 1 to 7 with no 0, so a zero-initialised field of this type matches none
        /// of them.
        /// </summary>
        public enum IMVS_MODULE_VALUE_TYPE
        {
            IMVS_MODULE_INT = 1,
            IMVS_MODULE_FLOAT = 2,
            IMVS_MODULE_STRING = 3,
            IMVS_MODULE_IMAGE = 4,
            IMVS_MODULE_CHUNK = 5,
            IMVS_MODULE_BYTEDATA = 6,
            IMVS_MODULE_DOUBLE = 7,
        }

        /// <summary>
        /// 图像/块数据的存放方式，0与2为共享内存地址
        /// </summary>
        public enum IMVS_MODULE_CHUNK_VALUE_USE_DATA
        {
            /// <summary>
            /// Also the default value, so an unset field of this type reads as this memory-address
            /// case.
            /// </summary>
            IMVS_CHUNK_VALUE_USE_MEMORY_ADDRESS = 0,
            IMVS_CHUNK_VALUE_USE_MEMORY_ADDRESS_LOAD_FILE = 2,
        }

        public enum IMVS_RELEASE_MEMORY_TYPE
        {
            /// <summary>
            /// Numbered 0 to 11 without gaps; 0 is what a zero-initialised field of this type
            /// holds.
            /// </summary>
            RELEASE_MEMORY_BASE_ARRAY = 0,
            RELEASE_MEMORY_STRUCT_MODU_BASIC_INFO_LIST = 1,
            RELEASE_MEMORY_STRUCT_MODU_CONNECT_INFO_LIST = 2,
            RELEASE_MEMORY_STRUCT_MODU_EXPORT_DATA_INFO = 3,
            RELEASE_MEMORY_STRUCT_MODU_HISTORY_RES_INFO_LIST = 4,
            RELEASE_MEMORY_STRUCT_MODU_INFO_LIST = 5,
            RELEASE_MEMORY_STRUCT_MODU_STATE_LIST = 6,
            RELEASE_MEMORY_STRUCT_MODU_STATUS_INFO_LIST = 7,
            RELEASE_MEMORY_STRUCT_MODU_SUBSCRIBE_INFO_LIST = 8,
            RELEASE_MEMORY_STRUCT_NODE_TREE_INFO = 9,
            RELEASE_MEMORY_STRUCT_UI_OBJECT_PARAM_LIST = 10,
            RELEASE_MEMORY_STRUCT_UI_PARAM_INFO_LIST = 11,
        }

        public enum IMVS_REPORT_RESULT_TYPE
        {
            /// <summary>
            /// Members start at 0x8002 (32770) and run consecutively to 0x8004, so a
            /// zero-initialised field matches none of them.
            /// </summary>
            IMVS_REPORT_RESULT_TYPE_NONE = 0x8002,
            IMVS_REPORT_RESULT_TYPE_ALL = 0x8003,
            IMVS_REPORT_RESULT_TYPE_SINGLE = 0x8004,
        }

        /// <summary>
        /// 日志等级 0：info; 1: debug; 2: trace
        /// </summary>
        public enum IMVS_LOG_LEVEL
        {
            IMVS_LOG_LEVEL_INFO = 0,
            IMVS_LOG_LEVEL_DEBUG = 1,
            IMVS_LOG_LEVEL_TRACE = 2,
        }

        public enum IMVS_FUZZY_MATCH
        {
            /// <summary>
            /// The only member, 0, is what a zero-initialised field of this type holds.
            /// </summary>
            FUZZY_MATCH_NO = 0,
        }

        public enum IMVS_IO_TYPE
        {
            /// <summary>
            /// Zero and one are the only members, so a default field reads as IO_TYPE_EXPORT.
            /// </summary>
            IO_TYPE_EXPORT = 0,
            IO_TYPE_DISPLAY = 1,
        }

        public enum IMVS_IO_BE_SUBSCRIBED_TYPE
        {
            IO_BE_SUBSCRIBED_TYPE_GENARAL = 0,
            IO_BE_SUBSCRIBED_TYPE_PARAMS = 1,
        }

        public enum IMVS_ENUM_SUBSCRIBE_VAR_TYPE
        {
            /// <summary>
            /// With 0 as its only member, eVarType of a zero-initialised IMVS_GLOBALVAR_BIND_VALUE
            /// already holds SUBSCRIBE_VAR_VARIABLE.
            /// </summary>
            SUBSCRIBE_VAR_VARIABLE = 0,
        }

        public enum IMVS_ENUM_SUBSCRIBE_INDEX_TYPE
        {
            /// <summary>
            /// Likewise this is the value eIndexType of a zero-initialised
            /// IMVS_GLOBALVAR_VARIABLE_VALUE holds.
            /// </summary>
            SUBSCRIBE_INDEX_ALL = 0,
        }

        public enum IMVS_GLOBALVAR_TYPE
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_ALGORITHM_INIT_RESULT_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_ALGORITHM_VERSION_INFO
        {
        }

        /// <summary>
        /// Marshals to 260 bytes: the 4-byte nIsAutoLoad, then the 256-byte inline ANSI path.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_AUTO_LOAD_SOLUTION_INFO
        {
            public uint nIsAutoLoad;
            /// <summary>
            /// A path longer than 255 characters loses its tail, since the buffer keeps one byte
            /// for the terminating null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strSolutionPath;
        }

        /// <summary>
        /// Marshals to 788 bytes, 4 for nModuleId, 256 for strParamName, 524 for stBindValue and 4
        /// for eGlobalVarType, with no padding because each part is a multiple of 4 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_BIND_GLOBALVAR_PARAM_INFO
        {
            public uint nModuleId;
            /// <summary>
            /// A byte array, unlike the ByValTStr names elsewhere, so the caller chooses the text
            /// encoding; it must be exactly 256 bytes long, because Marshal.StructureToPtr throws
            /// ArgumentException for an embedded array of any other length.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strParamName;
            public IMVS_GLOBALVAR_BIND_VALUE stBindValue;
            /// <summary>
            /// An enum field takes 4 bytes here because the enum's underlying type is int.
            /// </summary>
            public IMVS_GLOBALVAR_TYPE eGlobalVarType;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_BIND_GLOBALVAR_PARAM_INFO_LIST
        {
            /// <summary>
            /// The whole list marshals to 4 + 128 × 788 = 100868 bytes whatever nNum holds, since
            /// the inline array always spans IMVS_BIND_PARAM_MAX_NUM entries.
            /// </summary>
            public uint nNum;
            /// <summary>
            /// Must be allocated with exactly 128 elements before the list is marshalled to native
            /// memory.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_BIND_PARAM_MAX_NUM)]
            public IMVS_BIND_GLOBALVAR_PARAM_INFO[] astBindGlobalVarList;
        }

        /// <summary>
        /// Marshals to 520 bytes: each of the two 4-byte ids is followed by a 256-byte ANSI name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_BIND_MODULE_PARAM_INFO
        {
            public uint nModuleId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strParamName;
            public uint nBindModuleId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strBindParamName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_BIND_MODULE_PARAM_INFO_LIST
        {
            /// <summary>
            /// The list is 4 + 128 × 520 = 66564 bytes in native memory, independent of nNum.
            /// </summary>
            public uint nNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_BIND_PARAM_MAX_NUM)]
            public IMVS_BIND_MODULE_PARAM_INFO[] astBindModuVarList;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_CAMERA_COLLECT_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_CAMERA_CONNECT_STATUS_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_CAMERA_PIC_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_CAMERA_PIC_INFO_LIST
        {
            public int nNum;
            public int nIsAllModuRun;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public IMVS_CAMERA_PIC_INFO[] stCamPicInfoList;
            /// <summary>
            /// Like the other ByValArray fields, nReserved must hold exactly its 4 elements when
            /// written to native memory.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] nReserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_CLEAR_HISTORY_RESULT_INFO
        {
            public uint nModuleID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_CLOSE_SOLUTION_STATUS_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_COMMUNICATION_CONNECT_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_COMMU_REPORT_DATA_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_CONTAINER_RELATE_MODULE_INFO
        {
        }

        /// <summary>
        /// Marshals to 264 bytes: two 4-byte ids and a 256-byte ANSI parameter name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_CUSTOM_SUBSCRIBE_INFO
        {
            public uint nProcessID;
            public uint nModuleID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strParamName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_DETAIL_PLATFORM_BEGIN_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_DETAIL_PLATFORM_END_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_DONGLE_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_DYNAMIC_PARAM_RELATION_LIST
        {
            /// <summary>
            /// The relation list marshals to 4 + 64 × 520 = 33284 bytes; its capacity of 64 is a
            /// literal, not one of the constants above.
            /// </summary>
            public int nNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public IMVS_DYNAMIC_PARAM_RELATION_INFO[] astRelationInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_DYNAMIC_PARAM_RELATION_INFO
        {
            /// <summary>
            /// Each relation is 520 bytes: two pairs of a 4-byte id and a 256-byte ANSI name.
            /// </summary>
            public uint nDestinID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strDestinName;
            public uint nSourceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strSourceName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_EXCEPTION_HB_MODULE_INFO
        {
            public uint nModuleID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_EXECUTE_STATE_AFTER_LOAD_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_EXPORT_GROUP_BEGIN_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_EXPORT_GROUP_END_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_EXPORT_GROUP_PROGRESS_INFO
        {
        }

        /// <summary>
        /// 模块导出数据（托管形式），从平台缓存拷贝
        /// </summary>
        public struct IMVS_EXPORT_MODULE_DATA_INFO
        {
            /// <summary>
            /// A managed counterpart that owns its bytes: the array does not depend on the native
            /// pData once the constructor returns.
            /// </summary>
            public byte[] pData;

            public IMVS_EXPORT_MODULE_DATA_INFO(IMVS_EXPORT_MODULE_DATA_INFO_EX stInfoEx)
            {
                // A zero pData gives an empty array even when nDataLen is nonzero; otherwise the
                // array takes nDataLen bytes, e.g. 4096 bytes for an nDataLen of 4096.
                pData = new byte[IntPtr.Zero == stInfoEx.pData ? 0 : stInfoEx.nDataLen];
                // Marshal.Copy runs only for a nonempty array, so a zero pData is never passed to
                // it.
                if (pData.Length > 0)
                {
                    Marshal.Copy(stInfoEx.pData, pData, 0, pData.Length);
                }
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_EXPORT_MODULE_DATA_INFO_EX
        {
            /// <summary>
            /// On a 64-bit process pData is 8-byte aligned, so 4 padding bytes follow nDataLen and
            /// the struct is 16 bytes; on a 32-bit process it is 8.
            /// </summary>
            public uint nDataLen;
            public IntPtr pData;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_EXPORT_PROCESS_BEGIN_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_EXPORT_PROCESS_END_INFO
        {
            public int nErrorCode;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_EXPORT_PROCESS_PROGRESS_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_FILE_VERSION_INFO
        {
            /// <summary>
            /// Read back as the ANSI text up to the first null byte, at most 255 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strCurrentVesionInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct FTP_REMOTE_FILE_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct FTP_REMOTE_FILE_LIST_INFO
        {
            /// <summary>
            /// Same 16-byte (64-bit) or 8-byte (32-bit) shape as IMVS_EXPORT_MODULE_DATA_INFO_EX;
            /// marshalling copies only the address in FTPFileInfos, not the records behind it.
            /// </summary>
            public int FileNum;
            public IntPtr FTPFileInfos;
        }

        /// <summary>
        /// Marshals to 272 bytes on a 64-bit process (256-byte name, 8-byte pointer at offset 256,
        /// two uints at 264 and 268) and to 268 bytes on a 32-bit one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GET_BINARY_DATA_INFO
        {
            /// <summary>
            /// Must be exactly 256 bytes, encoded and padded by the caller, for the struct to
            /// marshal.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strName;
            /// <summary>
            /// Only the address is marshalled; the bytes it points to are neither copied nor freed
            /// with the struct.
            /// </summary>
            public IntPtr pBinaryData;
            public uint nBinaryDataMallocSize;
            public uint nBinaryLength;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GET_BINARY_LENGTH_INFO
        {
            /// <summary>
            /// This struct is 260 bytes: the same 256-byte name followed by a 4-byte uint.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strName;
            public uint nBinaryLength;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GET_BIND_GLOBALVAR_PARAM_INFO_LIST
        {
            /// <summary>
            /// Two counts precede the array, so this list marshals to 4 + 4 + 128 × 788 = 100872
            /// bytes, four more than IMVS_BIND_GLOBALVAR_PARAM_INFO_LIST.
            /// </summary>
            public int nTotalNum;
            public int nNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_BIND_PARAM_MAX_NUM)]
            public IMVS_BIND_GLOBALVAR_PARAM_INFO[] astBindGlobalVarList;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GET_BIND_MODULE_PARAM_INFO_LIST
        {
            /// <summary>
            /// Likewise 4 + 4 + 128 × 520 = 66568 bytes, four more than
            /// IMVS_BIND_MODULE_PARAM_INFO_LIST.
            /// </summary>
            public int nTotalNum;
            public int nNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_BIND_PARAM_MAX_NUM)]
            public IMVS_BIND_MODULE_PARAM_INFO[] astBindModuVarList;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GET_CUSTOM_SUBSCRIBE_INFO_LIST
        {
            /// <summary>
            /// Capacity 32, written as a literal: 4 + 4 + 32 × 264 = 8456 bytes in native memory.
            /// </summary>
            public int nTotalNum;
            public int nNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public IMVS_CUSTOM_SUBSCRIBE_INFO[] astCustomSubInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GLOBALSCRIPT_CRASH_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GLOBALSCRIPT_REPORTDATA_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GLOBALVAR_MODULE_PARAM
        {
            /// <summary>
            /// Marshals to 260 bytes, a 4-byte id and a 256-byte name; the id is a signed int here,
            /// unlike the uint ids of the other records.
            /// </summary>
            public int nModuleId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] byParamName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GLOBALVAR_VARIABLE_VALUE
        {
            /// <summary>
            /// Marshals to 520 bytes: 4 for eIndexType, 256 for strIndexConstant and 260 for
            /// stModuleParam.
            /// </summary>
            public IMVS_ENUM_SUBSCRIBE_INDEX_TYPE eIndexType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public byte[] strIndexConstant;
            public IMVS_GLOBALVAR_MODULE_PARAM stModuleParam;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GLOBALVAR_BIND_VALUE
        {
            /// <summary>
            /// Marshals to 4 + 520 = 524 bytes, the size counted into
            /// IMVS_BIND_GLOBALVAR_PARAM_INFO's 788.
            /// </summary>
            public IMVS_ENUM_SUBSCRIBE_VAR_TYPE eVarType;
            public IMVS_GLOBALVAR_VARIABLE_VALUE stVariableValue;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GLOBAL_PROCESS_UI_OBJECT_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GROUP_IMPORT_INTERFACE_FILE_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GROUP_IO_INFO_LIST
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GROUP_IO_REPORT_MODE_INFO_LIST
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GROUP_MODULE_INFO
        {
            /// <summary>
            /// Marshals to 4 + 4 + 4112 × 4 + 4 × 4 = 16472 bytes, almost all of it the inline id
            /// array.
            /// </summary>
            public uint nGroupId;
            public uint nSonModuNum;
            /// <summary>
            /// Must be allocated with exactly 4112 elements before marshalling, whatever
            /// nSonModuNum holds.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4112)]
            public uint[] anModuleId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public uint[] nReserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_GROUP_NEW_MODULEID_NAME_INFO_LIST
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_GROUP_BEGIN_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_GROUP_END_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_GROUP_GET_UIDATA_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_GROUP_PROGRESS_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_MODULE_DATA_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_MODULE_DATA_INPUT
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_PROCESS_BEGIN_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_PROCESS_END_INFO
        {
            /// <summary>
            /// Marshals to 264 bytes: a 4-byte id, a 256-byte ANSI name, then the 4-byte signed
            /// error code.
            /// </summary>
            public uint nProcessId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IMVS_STRING_LENGTH_256_BYTE)]
            public string strProcessName;
            public int nErrorCode;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_PROCESS_GET_UIDATA_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_PROCESS_IGNOREGLOBALVAR_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_PROCESS_MODULE_ID_INFO_LIST
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_IMPORT_PROCESS_PROGRESS_INFO
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_INPUT_FLOAT_INFO
        {
            /// <summary>
            /// A 128-byte name (IMVS_PARAM_NAME_LENGTH), not 256; on a 64-bit process 4 padding
            /// bytes after nValueNum put pFloatValue at offset 136 and make the struct 144 bytes,
            /// on a 32-bit one it is 136.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_PARAM_NAME_LENGTH)]
            public byte[] strParamName;
            public int nValueNum;
            /// <summary>
            /// Only the address is marshalled, so the float values sit in separately allocated
            /// native memory; 3 floats there take 12 bytes.
            /// </summary>
            public IntPtr pFloatValue;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_INPUT_FLOAT_LIST_INFO
        {
            /// <summary>
            /// Marshals to an int and a pointer, 16 bytes on a 64-bit process and 8 on a 32-bit
            /// one; the records behind pstFloatValueList are not copied with it.
            /// </summary>
            public int nNum;
            public IntPtr pstFloatValueList;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_INPUT_INT_INFO
        {
            /// <summary>
            /// Same layout as IMVS_INPUT_FLOAT_INFO: 144 bytes on a 64-bit process, 136 on a 32-bit
            /// one.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_PARAM_NAME_LENGTH)]
            public byte[] strParamName;
            public int nValueNum;
            /// <summary>
            /// Address only; 5 ints behind it would take 20 bytes of separately allocated memory.
            /// </summary>
            public IntPtr pIntValue;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_INPUT_INT_LIST_INFO
        {
            /// <summary>
            /// Same 16- or 8-byte shape as IMVS_INPUT_FLOAT_LIST_INFO.
            /// </summary>
            public int nNum;
            public IntPtr pstIntValueList;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_INPUT_STRING_INFO
        {
            /// <summary>
            /// Again a 128-byte name followed by a count and an address, 144 or 136 bytes in total.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IMVS_PARAM_NAME_LENGTH)]
            public byte[] strParamName;
            public int nValueNum;
            public IntPtr pstStringValue;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IMVS_INPUT_STRING_LIST_INFO
        {
            public int nNum;
            /// <summary>
            /// Marshals as an int and a pointer like the int and float lists; only the address is
            /// copied.
            /// </summary>
            public IntPtr pstStringValueList;
        }
    }
}
