/*
 * Wraps the native ServerSDKAPI parameter calls for one module, identified by ModuleID and
 * combined with the shared handle CVmObjectBase.mhandle. GetParamValue, SetParamValue and the two
 * binary-data methods hand back the native status code to the caller. The SetInput* methods throw
 * VmException when the status is not success. Those methods also wrap the parameter name in % for
 * three module-ID ranges. Before each native call they pack the managed values into unmanaged
 * memory, and they free that memory before checking the result. GetBinaryData makes two native
 * calls in order: it first asks for the data length, then fetches the data into the caller's
 * buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using System.Drawing.Imaging;



namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 模块参数，所有有参数的输入输出通过该类进行设置和获取
    /// </summary>
    public class CModuleParamBase
    {
        /// <summary>
        /// 模块普通型ID组最小ID
        /// </summary>
        private const UInt32 NORMAL_MIN_ID_GROUP = 21000;

        /// <summary>
        /// 模块普通型ID组最大ID
        /// </summary>
        private const UInt32 NORMAL_MAX_ID_GROUP = 21999;

        /// <summary>
        /// 模块独立型ID组最小ID
        /// </summary>
        private const UInt32 INDEPENDENT_MIN_ID_GROUP = 101000;

        /// <summary>
        /// 模块独立型ID组最大ID
        /// </summary>
        private const UInt32 INDEPENDENT_MAX_ID_GROUP = 105999;

        /// <summary>
        /// 所选模块ID
        /// </summary>
        public UInt32 ModuleID { get; set; }

        /// <summary>
        /// 模块参数类初始化
        /// </summary>
        public CModuleParamBase()
        {

        }
        /// <summary>
        /// Binds the object to one module. Every method below sends ModuleID together with the
        /// shared handle, so the ID must be set here or through the property before any call.
        /// </summary>
        public CModuleParamBase(UInt32 moduleID)
        {
            ModuleID = moduleID;
        }

        /// <summary>
        /// 获得算法中显示型整形/浮点参数值
        /// </summary>
        /// <param name="strName">
        /// [in]输入参数，参数名
        /// </param>
        /// <param name="strValue">
        /// [out]输出参数，参数值(类型强转详见参数列表)
        /// 整型数转换成字符串输出；
        /// 浮点数转换成字符串输出，字符串默认显示6位小数；
        /// 参数值为enum枚举型时，返回的是枚举对应的int值,详见《DH_SDK_MD工程参数》；
        /// 参数值为bool值，返回true/false代表可见/不可见;
        /// 参数值为字符串时，返回的是字符串本身; 
        /// 参数值为复杂数值类型(ROI/Rect/Laser)，返回的是xml格式；
        /// </param>
        /// <returns>
        /// [out]函数执行状态（成功：0，失败：错误码）
        /// </returns>
        public int GetParamValue(string strName, ref string strValue)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;

            // strValue is passed by ref, so the native call writes the value into the caller's
            // string. The starting IMVS_ERR_UNKOWN value is always replaced by the status this
            // call returns.
            nRet = ServerSDKAPI.IMVS_GetParamValue(CVmObjectBase.mhandle, ModuleID, strName, ref strValue);

            // Failure is reported only through this status (0 on success). No exception is thrown,
            // which differs from the SetInput* methods.
            return nRet;
        }

        /// <summary>
        /// 设置算法中int类型和float类型参数值
        /// </summary>
        /// <param name="strName">
        /// [in]输入参数，参数名
        /// </param>
        /// <param name="strValue">
        /// [in]输入参数，参数值(类型强转详见参数列表)
        /// 字符串输入，函数内部自动转换为整型数或者浮点数；
        /// 参数值为enum枚举型时，输入的为int值,详见《DH_SDK_MD工程参数》；
        /// 参数值为bool值时，输入 true/false;
        /// 参数值为ROI/Rect/laser复杂数据类型时，必须输入的是xml格式的数据
        /// </param>
        /// <returns>函数执行状态（成功：0，失败：错误码）</returns>
        public int SetParamValue(string strName, string strValue)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;

            // The value goes to the native side as text, and the status is returned to the caller
            // rather than thrown.
            nRet = ServerSDKAPI.IMVS_SetParamValue(CVmObjectBase.mhandle, ModuleID, strName, strValue);

            return nRet;
        }

        /// <summary>
        /// 获取二进制参数数据
        /// </summary>
        /// <param name="strName">[in]输入参数，参数名</param>
        /// <param name="pBinData">[in,out]输入&输出参数，用于接收二进制数据的缓存的起始地址(pBinData由客户端申请和释放)</param>
        /// <param name="nMemSize">[in]输入参数，pBinData申请的缓存空间的大小</param>
        /// <param name="nDataLen">[out]输出参数，输出的二进制数据大小</param>
        /// <returns>函数执行状态（成功：0，失败：错误码）</returns>
        public int GetBinaryData(string strName, IntPtr pBinData, UInt32 nMemSize, ref UInt32 nDataLen)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            // Each of the two native round trips has its own info structure: one for the length
            // query and one for the data fetch.
            ImvsSdkDefine.IMVS_GET_BINARY_LENGTH_INFO stBinaryLengthInfo = new ImvsSdkDefine.IMVS_GET_BINARY_LENGTH_INFO();
            ImvsSdkDefine.IMVS_GET_BINARY_DATA_INFO stBinaryDataInfo = new ImvsSdkDefine.IMVS_GET_BINARY_DATA_INFO();

            // Binary-parameter names are encoded with a length of 256. The SetInput* methods use
            // 128 for their parameter names.
            stBinaryLengthInfo.strName = StringUtil.UTF8GetFixLenBytes(strName, 256);

            // The first call only asks how many bytes the named parameter holds. If it fails, its
            // status is returned at once and nDataLen is left unchanged.
            nRet = ServerSDKAPI.IMVS_GetBinaryLength(CVmObjectBase.mhandle, ModuleID, ref stBinaryLengthInfo, 3000);
            if (nRet != CErrorDefine.MVS_ERR_OK)
            {
                return nRet;
            }

            // nDataLen is set to the required size before the capacity check, so a caller whose
            // buffer is too small still learns how much to allocate. For example, a need of 5000
            // bytes with nMemSize 4096 leaves nDataLen at 5000 and takes the early return below.
            nDataLen = stBinaryLengthInfo.nBinaryLength;
            if (nMemSize < nDataLen)
            {
                // This fixed error code is returned when the caller's buffer is smaller than the
                // required length. In that case nothing is fetched.
                return -536870894;
            }

            stBinaryDataInfo.strName = StringUtil.UTF8GetFixLenBytes(strName, 256);
            // The caller's buffer and its capacity go straight into the request, and the native
            // call writes into that memory. This class neither allocates nor frees pBinData.
            stBinaryDataInfo.pBinaryData = pBinData;
            stBinaryDataInfo.nBinaryDataMallocSize = nMemSize;
            nRet = ServerSDKAPI.IMVS_GetBinaryData(CVmObjectBase.mhandle, ModuleID, ref stBinaryDataInfo, 3000);
            // nDataLen is overwritten with the length from the second call, whatever status that
            // call returned.
            nDataLen = stBinaryDataInfo.nBinaryLength;
            return nRet;
        }

        /// <summary>
        /// 设置二进制参数数据
        /// </summary>
        /// <param name="strName">[in]输入参数，参数名</param>
        /// <param name="pBinData">[in]输入参数，用于存储二进制数据缓存地址</param>
        /// <param name="nDataLen">[in]输入参数，用于存储二进制数据缓存大小</param>
        /// <returns>函数执行状态（成功：0，失败：错误码）</returns>
        public int SetBinaryData(string strName, IntPtr pBinData, UInt32 nDataLen)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;

            // No copy is made here: the caller's pointer and length are placed directly in the
            // request, so pBinData must stay valid until the native call returns.
            ImvsSdkDefine.IMVS_SET_BINARY_DATA_INFO stBinaryDataInfo = new ImvsSdkDefine.IMVS_SET_BINARY_DATA_INFO();
            stBinaryDataInfo.strName = StringUtil.UTF8GetFixLenBytes(strName, 256);
            stBinaryDataInfo.pBinaryData = pBinData;
            stBinaryDataInfo.nBinaryLenth = nDataLen;
            nRet = ServerSDKAPI.IMVS_SetBinaryData(CVmObjectBase.mhandle, ModuleID, ref stBinaryDataInfo, 3000);

            // As with GetBinaryData, failure comes back as a status code, not an exception.
            return nRet;
        }

        /// <summary>
        /// 设置int类型的列表输入参数值
        /// </summary>
        /// <param name="strName">[in]输入参数，参数名</param>
        /// <param name="anIntVal">[in]输入参数，输入参数值列表</param>
        public void SetInputInt(string strName, int[] anIntVal)
        {
            //判断输入参数值是否有效
            if (anIntVal == null || anIntVal.Length == 0)
            {
                // Null or empty arrays are rejected before any unmanaged memory is allocated, so
                // this path has nothing to free.
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            //初始化输入结构体变量
            ImvsSdkDefine.IMVS_INPUT_INT_LIST_INFO stIntListInfo = new ImvsSdkDefine.IMVS_INPUT_INT_LIST_INFO();
            // The list holds exactly one named parameter. All elements of anIntVal become that
            // parameter's values.
            stIntListInfo.nNum = 1;
            string strParamName = strName;
            //模块独立和普通拼接加%
            if ((ModuleID >= NORMAL_MIN_ID_GROUP && ModuleID <= NORMAL_MAX_ID_GROUP) || 
                (ModuleID >= INDEPENDENT_MIN_ID_GROUP && ModuleID <= INDEPENDENT_MAX_ID_GROUP) ||
                (ModuleID >= 10000 && ModuleID <= 10999))
            {
                // Modules with IDs in 21000–21999, 101000–105999 or 10000–10999 expect the name
                // wrapped in percent signs. For example, ModuleID 21005 with "Width" sends
                // "%Width%", while ModuleID 5000 sends "Width" unchanged.
                strParamName = "%" + strName + "%";
            }

            ImvsSdkDefine.IMVS_INPUT_INT_INFO stIntListValue = new ImvsSdkDefine.IMVS_INPUT_INT_INFO();
            stIntListValue.strParamName = StringUtil.UTF8GetFixLenBytes(strParamName, 128);
            if (anIntVal.Length != 0)
            {
                // nValueNum tells the native side how many Int32 values the pIntValue block holds.
                stIntListValue.nValueNum = anIntVal.Length;
                //内部申请内存
                stIntListValue.pIntValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)) * anIntVal.Length);

                //转换类型
                List<byte> bytesList = new List<byte>();
                foreach (var item in anIntVal)
                {
                    // Each value is converted by DataTransf.IntToByte, and the pieces are joined
                    // in array order. The block allocated above is SizeOf(Int32) × Length bytes,
                    // for example 12 bytes for three values, and the copy writes bytesList.Count
                    // bytes into it.
                    bytesList.AddRange(DataTransf.IntToByte(item));
                }
                byte[] listTmp = bytesList.ToArray();
                //初始化结构体
                Marshal.Copy(listTmp, 0, stIntListValue.pIntValue, bytesList.Count);

                //内部申请
                stIntListInfo.pstIntValueList = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_INPUT_INT_INFO)) * stIntListInfo.nNum);
                // The entry holding the name, count and value pointer is itself copied to
                // unmanaged memory so that the outer list can point to it.
                Marshal.StructureToPtr(stIntListValue, stIntListInfo.pstIntValueList, true);
            }

            // The native call reads both unmanaged blocks, so they are freed only after it
            // returns.
            int rVal = ServerSDKAPI.IMVS_SetInputInt(CVmObjectBase.mhandle, ModuleID, ref stIntListInfo);
            // Both blocks are released whatever rVal is, and before any throw, so the failure path
            // does not keep them allocated.
            if (IntPtr.Zero != stIntListValue.pIntValue)
            {
                Marshal.FreeHGlobal(stIntListValue.pIntValue);
                stIntListValue.pIntValue = IntPtr.Zero;
            }
            if (IntPtr.Zero != stIntListInfo.pstIntValueList)
            {
                Marshal.FreeHGlobal(stIntListInfo.pstIntValueList);
                stIntListInfo.pstIntValueList = IntPtr.Zero;
            }

            // A non-success native status becomes a VmException carrying that code.
            if (rVal != CErrorDefine.MVS_ERR_OK)
            {
                throw new VmException(rVal);
            }
        }

        /// <summary>
        /// 设置float类型的列表输入参数值
        /// </summary>
        /// <param name="strName">[in]输入参数，参数名</param>
        /// <param name="anFloatVal">[in]输入参数，float字典序列</param>
        public void SetInputFloat(string strName, float[] anFloatVal)
        {
            //判断输入参数值是否有效
            if (anFloatVal == null || anFloatVal.Length == 0)
            {
                // Like SetInputInt, this rejects null or empty input before allocating anything.
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            //初始化输入结构体变量
            ImvsSdkDefine.IMVS_INPUT_FLOAT_LIST_INFO stSetFloatValueList = new ImvsSdkDefine.IMVS_INPUT_FLOAT_LIST_INFO();
            // This works like SetInputInt, except each float is converted with
            // DataTransf.FloatToByte into a block of SizeOf(float) × Length bytes.
            stSetFloatValueList.nNum = 1;
            string strParamName = strName;
            //模块独立和普通拼接加%
            if ((ModuleID >= NORMAL_MIN_ID_GROUP && ModuleID <= NORMAL_MAX_ID_GROUP) || 
                (ModuleID >= INDEPENDENT_MIN_ID_GROUP && ModuleID <= INDEPENDENT_MAX_ID_GROUP) ||
                (ModuleID >= 10000 && ModuleID <= 10999))
            {
                // This uses the same three module-ID ranges and %name% wrapping as SetInputInt.
                strParamName = "%" + strName + "%";
            }

            ImvsSdkDefine.IMVS_INPUT_FLOAT_INFO stFloatListValue = new ImvsSdkDefine.IMVS_INPUT_FLOAT_INFO();
            stFloatListValue.strParamName = StringUtil.UTF8GetFixLenBytes(strParamName, 128);
            if (anFloatVal.Length != 0)
            {
                stFloatListValue.nValueNum = anFloatVal.Length;
                //内部申请内存
                stFloatListValue.pFloatValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(float)) * anFloatVal.Length);

                List<byte> bytesList = new List<byte>();
                foreach (var item in anFloatVal)
                {
                    bytesList.AddRange(DataTransf.FloatToByte(item));
                }
                byte[] listTmp = bytesList.ToArray();
                //初始化结构体
                Marshal.Copy(listTmp, 0, stFloatListValue.pFloatValue, bytesList.Count);

                //内部申请
                stSetFloatValueList.pstFloatValueList = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_INPUT_FLOAT_INFO)) * stSetFloatValueList.nNum);
                // The single float entry is copied to unmanaged memory, and the list's pointer
                // refers to it.
                Marshal.StructureToPtr(stFloatListValue, stSetFloatValueList.pstFloatValueList, true);
            }

            int rVal = ServerSDKAPI.IMVS_SetInputFloat(CVmObjectBase.mhandle, ModuleID, ref stSetFloatValueList);
            // Both blocks are freed after the native call and before the status check.
            if (IntPtr.Zero != stFloatListValue.pFloatValue)
            {
                Marshal.FreeHGlobal(stFloatListValue.pFloatValue);
                stFloatListValue.pFloatValue = IntPtr.Zero;
            }
            if (IntPtr.Zero != stSetFloatValueList.pstFloatValueList)
            {
                Marshal.FreeHGlobal(stSetFloatValueList.pstFloatValueList);
                stSetFloatValueList.pstFloatValueList = IntPtr.Zero;
            }

            if (rVal != CErrorDefine.MVS_ERR_OK)
            {
                throw new VmException(rVal);
            }
        }

        /// <summary>
        /// 设置字符串输入参数
        /// </summary>
        /// <param name="strName">[in]输入参数名</param>
        /// <param name="astStrData">[in]字符串输入数据列表</param>
        public void SetInputString(string strName, InputStringData[] astStrData)
        {
            //判断输入参数值是否有效
            if (astStrData == null || astStrData.Length == 0)
            {
                // Null or empty input is rejected before any unmanaged memory is allocated.
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            ImvsSdkDefine.IMVS_INPUT_STRING_LIST_INFO stSetStringList = new ImvsSdkDefine.IMVS_INPUT_STRING_LIST_INFO();
            // One named parameter is sent, and each InputStringData element becomes one of its
            // values.
            stSetStringList.nNum = 1;
            string strParamName = strName;
            //模块独立和普通拼接加%
            if ((ModuleID >= NORMAL_MIN_ID_GROUP && ModuleID <= NORMAL_MAX_ID_GROUP) || 
                (ModuleID >= INDEPENDENT_MIN_ID_GROUP && ModuleID <= INDEPENDENT_MAX_ID_GROUP) ||
                (ModuleID >= 10000 && ModuleID <= 10999))
            {
                strParamName = "%" + strName + "%";
            }

            ImvsSdkDefine.IMVS_INPUT_STRING_INFO stStringListValue = new ImvsSdkDefine.IMVS_INPUT_STRING_INFO();
            stStringListValue.strParamName = StringUtil.UTF8GetFixLenBytes(strParamName, 128);
            if (astStrData.Length != 0)
            {
                stStringListValue.nValueNum = astStrData.Length;

                // One IMVS_STRING_DATA_INFO is built per input string, in array order.
                ImvsSdkDefine.IMVS_STRING_DATA_INFO[] cvStr = new ImvsSdkDefine.IMVS_STRING_DATA_INFO[stStringListValue.nValueNum];
                for (int i = 0; i < astStrData.Length; ++i)
                {
                    // Each string value is encoded with a length of 4096.
                    cvStr[i].strValue = StringUtil.UTF8GetFixLenBytes(astStrData[i].strValue, 4096);
                }

                stStringListValue.pstStringValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_STRING_DATA_INFO)) * astStrData.Length);
                List<byte> bytesList = new List<byte>();
                foreach (ImvsSdkDefine.IMVS_STRING_DATA_INFO item in cvStr)
                {
                    // Each structure is converted by DataTransf.Structure2Bytes and the results
                    // are joined, so the strings lie back to back in unmanaged memory as a native
                    // array. The block is sized as SizeOf(IMVS_STRING_DATA_INFO) × count.
                    bytesList.AddRange(DataTransf.Structure2Bytes(item));
                }
                Marshal.Copy(bytesList.ToArray(), 0, stStringListValue.pstStringValue, bytesList.Count);

                stSetStringList.pstStringValueList = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_INPUT_STRING_INFO)) * stSetStringList.nNum);
                // The entry holding the name, count and array pointer is copied into its own
                // unmanaged block for the list.
                Marshal.StructureToPtr(stStringListValue, stSetStringList.pstStringValueList, true);

            }

            int rVal = ServerSDKAPI.IMVS_SetInputString(CVmObjectBase.mhandle, ModuleID, ref stSetStringList);

            // Both unmanaged blocks are freed before the status is checked, whether or not the
            // call succeeded.
            if (IntPtr.Zero != stStringListValue.pstStringValue)
            {
                Marshal.FreeHGlobal(stStringListValue.pstStringValue);
                stStringListValue.pstStringValue = IntPtr.Zero;
            }

            if (IntPtr.Zero != stSetStringList.pstStringValueList)
            {
                Marshal.FreeHGlobal(stSetStringList.pstStringValueList);
                stSetStringList.pstStringValueList = IntPtr.Zero;
            }

            if (rVal != CErrorDefine.MVS_ERR_OK)
            {
                throw new VmException(rVal);
            }
        }
        /// <summary>
        /// 设置bytes类型的输入参数
        /// </summary>
        /// <param name="strName">[in]输入参数，参数名</param>
        /// <param name="stBytesData">[in]字节类型数据及其长度</param>
        public void SetInputBytes(string strName, BytesData stBytesData)
        {
            // Nothing is checked or copied here. The pointer and length from stBytesData are
            // passed as given, so the caller owns that memory and must keep it valid during the
            // call.
            ImvsSdkDefine.IMVS_MODULE_INPUT_DATA_INFO stSetINDataInfo = new ImvsSdkDefine.IMVS_MODULE_INPUT_DATA_INFO();

            string strParamName = strName;
            //模块独立和普通拼接加%
            if ((ModuleID >= NORMAL_MIN_ID_GROUP && ModuleID <= NORMAL_MAX_ID_GROUP) || 
                (ModuleID >= INDEPENDENT_MIN_ID_GROUP && ModuleID <= INDEPENDENT_MAX_ID_GROUP) ||
                (ModuleID >= 10000 && ModuleID <= 10999))
            {
                // This uses the same %name% wrapping rule for the three module-ID ranges as the
                // other SetInput* methods.
                strParamName = "%" + strName + "%";
            }

            stSetINDataInfo.strParamName = StringUtil.UTF8GetFixLenBytes(strParamName, 128);
            stSetINDataInfo.nDataLen = stBytesData.nDataLen;
            stSetINDataInfo.pData = stBytesData.pData;
            int rVal = ServerSDKAPI.IMVS_SetInputBytes(CVmObjectBase.mhandle, ModuleID, ref stSetINDataInfo);
            if (rVal != CErrorDefine.MVS_ERR_OK)
            {
                // A native failure is raised as VmException.
                throw new VmException(rVal);
            }
        }

        /// <summary>
        /// 设置Image类型的输入参数
        /// lWidth,lHeight,pixelformat为INT型变量，
        /// pImageData必须为unsigned char/uchar类型地址， 数据长度必须为sizeof(导入unsigned char)*lDataLen
        /// </summary>
        /// <param name="stImageData">[in]输入图像数据</param>
        public virtual void SetInputImage(InputImageData stImageData)
        {
            // The image is sent in two native calls. The first sets width, height and pixel format
            // as three int parameters in one list. The second passes the image data.
            if (stImageData == null)
            {
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            // If width, height or DataLen is zero, no native call is made and the else branch
            // throws ERR_INVALID_PARAM.
            if (stImageData.Width != 0 && stImageData.Height != 0 && stImageData.DataLen != 0)
            {
                //初始化输入结构体变量
                ImvsSdkDefine.IMVS_INPUT_INT_LIST_INFO stIntListInfo = new ImvsSdkDefine.IMVS_INPUT_INT_LIST_INFO();
                stIntListInfo.nNum = 3;
                // Entry 0 is width, entry 1 is height and entry 2 is pixel format. Each carries
                // one Int32 value.
                ImvsSdkDefine.IMVS_INPUT_INT_INFO[] stIntListValue = new ImvsSdkDefine.IMVS_INPUT_INT_INFO[3];

                //先是Width
                string strParamName1 = stImageData.Names.WidthName;
                //模块独立和普通拼接加%
                if ((ModuleID >= NORMAL_MIN_ID_GROUP && ModuleID <= NORMAL_MAX_ID_GROUP) ||
                    (ModuleID >= INDEPENDENT_MIN_ID_GROUP && ModuleID <= INDEPENDENT_MAX_ID_GROUP) ||
                    (ModuleID >= 10000 && ModuleID <= 10999))
                {
                    // Each of the four names in stImageData.Names gets the same
                    // module-ID-dependent % wrapping as the other methods.
                    strParamName1 = "%" + stImageData.Names.WidthName + "%";
                }

                stIntListValue[0].strParamName = StringUtil.UTF8GetFixLenBytes(strParamName1, 128);
                stIntListValue[0].nValueNum = 1;
                // Each entry gets its own 4-byte unmanaged block holding its single value. The
                // blocks are released in the loop after the native call.
                stIntListValue[0].pIntValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)) * stIntListValue[0].nValueNum);
                //转换类型
                List<byte> bytesList = new List<byte>();
                bytesList.AddRange(DataTransf.IntToByte(stImageData.Width));
                byte[] listTmp = bytesList.ToArray();
                //初始化结构体
                Marshal.Copy(listTmp, 0, stIntListValue[0].pIntValue, bytesList.Count);

                //第二Height
                string strParamName2 = stImageData.Names.HeightName;
                //模块独立和普通拼接加%
                if ((ModuleID >= NORMAL_MIN_ID_GROUP && ModuleID <= NORMAL_MAX_ID_GROUP) ||
                    (ModuleID >= INDEPENDENT_MIN_ID_GROUP && ModuleID <= INDEPENDENT_MAX_ID_GROUP) ||
                    (ModuleID >= 10000 && ModuleID <= 10999))
                {
                    strParamName2 = "%" + stImageData.Names.HeightName + "%";
                }

                stIntListValue[1].strParamName = StringUtil.UTF8GetFixLenBytes(strParamName2, 128);
                stIntListValue[1].nValueNum = 1;
                stIntListValue[1].pIntValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)) * stIntListValue[1].nValueNum);
                //转换类型
                bytesList = new List<byte>();
                bytesList.AddRange(DataTransf.IntToByte(stImageData.Height));
                listTmp = bytesList.ToArray();
                //初始化结构体
                Marshal.Copy(listTmp, 0, stIntListValue[1].pIntValue, bytesList.Count);

                //三 Pixelformat
                string pixelFormatName = stImageData.Names.PixelFormatName;
                //模块独立和普通拼接加%
                if ((ModuleID >= NORMAL_MIN_ID_GROUP && ModuleID <= NORMAL_MAX_ID_GROUP) ||
                    (ModuleID >= INDEPENDENT_MIN_ID_GROUP && ModuleID <= INDEPENDENT_MAX_ID_GROUP) ||
                    (ModuleID >= 10000 && ModuleID <= 10999))
                {
                    pixelFormatName = "%" + stImageData.Names.PixelFormatName + "%";
                }

                stIntListValue[2].strParamName = StringUtil.UTF8GetFixLenBytes(pixelFormatName, 128);
                stIntListValue[2].nValueNum = 1;

                // The managed format is mapped to a native VMPixelFormat value. Only MONO8, RGB24
                // and RGB24_P3 are accepted.
                int nPixelFormat = 0;
                if (stImageData.Pixelformat == ImagePixelFormat.IMAGE_PIXEL_FORMAT_MONO8)
                {
                    nPixelFormat = (int)VMPixelFormat.VM_PIXEL_MONO_08;
                    stIntListValue[2].pIntValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)) * stIntListValue[2].nValueNum);
                    //转换类型
                    bytesList = new List<byte>();
                    bytesList.AddRange(DataTransf.IntToByte(nPixelFormat));
                    listTmp = bytesList.ToArray();
                    //初始化结构体
                    Marshal.Copy(listTmp, 0, stIntListValue[2].pIntValue, bytesList.Count);
                }
                else if (stImageData.Pixelformat == ImagePixelFormat.IMAGE_PIXEL_FORMAT_RGB24)
                {
                    nPixelFormat = (int)VMPixelFormat.VM_PIXEL_RGB24_C3;
                    stIntListValue[2].pIntValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)) * stIntListValue[2].nValueNum);
                    //转换类型
                    bytesList = new List<byte>();
                    bytesList.AddRange(DataTransf.IntToByte(nPixelFormat));
                    listTmp = bytesList.ToArray();
                    //初始化结构体
                    Marshal.Copy(listTmp, 0, stIntListValue[2].pIntValue, bytesList.Count);

                }
                else if (stImageData.Pixelformat == ImagePixelFormat.IMAGE_PIXEL_FORMAT_RGB24_P3)
                {
                    nPixelFormat = (int)VMPixelFormat.VM_PIXEL_RGB24_P3;
                    stIntListValue[2].pIntValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)) * stIntListValue[2].nValueNum);
                    //转换类型
                    bytesList = new List<byte>();
                    bytesList.AddRange(DataTransf.IntToByte(nPixelFormat));
                    listTmp = bytesList.ToArray();
                    //初始化结构体
                    Marshal.Copy(listTmp, 0, stIntListValue[2].pIntValue, bytesList.Count);
                }
                else
                {
                    // For any other format, the width and height blocks allocated above are freed
                    // before the exception. Entry 2 has no block yet, so there is nothing else to
                    // release.
                    Marshal.FreeHGlobal(stIntListValue[0].pIntValue);
                    Marshal.FreeHGlobal(stIntListValue[1].pIntValue);
                    throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
                }

                stIntListInfo.pstIntValueList = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_INPUT_INT_INFO)) * stIntListInfo.nNum);

                // The three entries are converted with Structure2Bytes and copied back to back, so
                // the list pointer refers to a contiguous native array of three elements.
                bytesList = new List<byte>();
                foreach (var item in stIntListValue)
                {
                    bytesList.AddRange(DataTransf.Structure2Bytes(item));
                }
                listTmp = bytesList.ToArray();
                Marshal.Copy(listTmp, 0, stIntListInfo.pstIntValueList, bytesList.Count);

                // Width, height and format must be set successfully before the image data is sent.
                int nRet = ServerSDKAPI.IMVS_SetInputInt(CVmObjectBase.mhandle, ModuleID, ref stIntListInfo);

                //释放内存
                for (int nIndex = 0; nIndex < stIntListInfo.nNum; ++nIndex)
                {
                    // Each per-entry value block is freed, then the list block, whatever nRet is.
                    if (IntPtr.Zero != stIntListValue[nIndex].pIntValue)
                    {
                        Marshal.FreeHGlobal(stIntListValue[nIndex].pIntValue);
                        stIntListValue[nIndex].pIntValue = IntPtr.Zero;
                    }
                }
                if (IntPtr.Zero != stIntListInfo.pstIntValueList)
                {
                    Marshal.FreeHGlobal(stIntListInfo.pstIntValueList);
                    stIntListInfo.pstIntValueList = IntPtr.Zero;
                }

                // If setting the three ints fails, an exception is thrown and the image data call
                // is never made.
                if (nRet != CErrorDefine.MVS_ERR_OK)
                {
                    throw new VmException(nRet);
                }

                ImvsSdkDefine.IMVS_MODULE_INPUT_DATA_INFO stSetInData = new ImvsSdkDefine.IMVS_MODULE_INPUT_DATA_INFO();

                string strParamName4 = stImageData.Names.DataName;
                //模块独立和普通拼接加%
                if ((ModuleID >= NORMAL_MIN_ID_GROUP && ModuleID <= NORMAL_MAX_ID_GROUP) ||
                    (ModuleID >= INDEPENDENT_MIN_ID_GROUP && ModuleID <= INDEPENDENT_MAX_ID_GROUP) ||
                    (ModuleID >= 10000 && ModuleID <= 10999))
                {
                    strParamName4 = "%" + stImageData.Names.DataName + "%";
                }

                stSetInData.strParamName = StringUtil.UTF8GetFixLenBytes(strParamName4, 128);
                stSetInData.nDataLen = stImageData.DataLen;
                // The image buffer pointer and DataLen are passed as given, without a copy. The
                // caller owns that buffer, and it must stay valid during the call.
                stSetInData.pData = stImageData.Data;

                // The data goes under the DataName parameter, and a non-success status is thrown
                // as VmException.
                nRet = ServerSDKAPI.IMVS_SetInputImage(CVmObjectBase.mhandle, ModuleID, ref stSetInData);
                if (nRet != CErrorDefine.MVS_ERR_OK)
                {
                    throw new VmException(nRet);
                }
            }
            else
            {
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }
        }
    }
}
