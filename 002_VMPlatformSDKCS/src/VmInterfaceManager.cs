/*
 * Wraps the native platform calls for settings and status: build date, takeover, platform details,
 * custom output subscriptions, processors, run policies, auto-loading, advanced parameters,
 * solution saving, handle release, result buffering, reentrancy and file suffix checks. Nearly
 * every method passes the shared static CVmObjectBase.mhandle and compares the returned code with
 * IMVS_SDK_SUCCESS. On failure it throws a VmException built from that code. Getters return
 * structs filled by reference, and their nullable return types never come back null, because
 * failure throws instead.
 */
using System;
using System.Runtime.InteropServices;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 平台算法接口管理类
    /// </summary>
    public class VmInterfaceManager
    {
        /// <summary>
        /// 获取SDK编译日期，包含年月日，年份为4位数，月份从1开始，日期从1开始。
        /// </summary>
        /// <param name="nYear"></param>
        /// <param name="nMonth"></param>
        /// <param name="nDay"></param>
        public void GetBuildVersion(ref uint nYear, ref uint nMonth, ref uint nDay)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            // The only call here that takes no handle; the date parts come back through the
            // caller's ref variables.
            errorcode = ServerSDKAPI.IMVS_GetBuildVersion(ref nYear, ref nMonth, ref nDay);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }

        /// <summary>
        /// 获取接管状态
        /// </summary>
        /// <param name="nRet"></param>
        /// <returns></returns>
        public ImvsSdkDefine.IMVS_STATUS_TAKEOVER_INFO? GetTakeoverStatus(ref int nRet, bool isThrow = true)
        {
            ImvsSdkDefine.IMVS_STATUS_TAKEOVER_INFO takeOverInfo = new ImvsSdkDefine.IMVS_STATUS_TAKEOVER_INFO();
            // The code is written to nRet before any check, so the caller sees it even when
            // nothing is thrown.
            nRet = ServerSDKAPI.IMVS_GetTakeoverStatus(CVmObjectBase.mhandle, ref takeOverInfo);
            // With isThrow false, a failure returns the struct as the native side left it, which
            // may still hold only default values, so callers must check nRet.
            if ((int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS!=nRet
                && isThrow)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

            return takeOverInfo;
        }


        /// <summary>
        /// 获取解决平台详细信息
        /// </summary>
        public ImvsSdkDefine.IMVS_PLATFORM_DETAILED_INFO? GetPlatformDetailedInfo()
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_PLATFORM_DETAILED_INFO platform_detailed_info =new ImvsSdkDefine.IMVS_PLATFORM_DETAILED_INFO();
            // The struct starts with default values and is filled in place by the native call.
            errorcode = ServerSDKAPI.IMVS_GetPlatformDetailedInfo(CVmObjectBase.mhandle, ref platform_detailed_info);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }

            return platform_detailed_info;
          
        }


        /// <summary>
        /// 获取自定义输出订阅信息
        /// </summary>
        /// <param name="nProcessID"></param>
        /// <param name="nIndexNum"></param>
        public ImvsSdkDefine.IMVS_GET_CUSTOM_SUBSCRIBE_INFO_LIST? GetCustomOutputSubscribeInfo(UInt32 nProcessID, UInt32 nIndexNum)
        {
            ImvsSdkDefine.IMVS_GET_CUSTOM_SUBSCRIBE_INFO_LIST customSubInfo = new ImvsSdkDefine.IMVS_GET_CUSTOM_SUBSCRIBE_INFO_LIST();

            // The native call takes a raw pointer rather than a ref, so the list is copied into
            // HGlobal memory sized with Marshal.SizeOf, filled there and copied back with
            // PtrToStructure.
            IntPtr pSubInfo = Marshal.AllocHGlobal(Marshal.SizeOf(customSubInfo));
            if (IntPtr.Zero != pSubInfo)
            {
                Marshal.StructureToPtr(customSubInfo, pSubInfo, false);

                int errorcode = ServerSDKAPI.IMVS_GetCustomOutputSubscribeInfo(CVmObjectBase.mhandle, nProcessID, nIndexNum, pSubInfo);

                // The buffer is freed on both paths, before returning on success and before
                // throwing on failure.
                if (errorcode == (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
                {
                    customSubInfo = (ImvsSdkDefine.IMVS_GET_CUSTOM_SUBSCRIBE_INFO_LIST)Marshal.PtrToStructure(pSubInfo, typeof(ImvsSdkDefine.IMVS_GET_CUSTOM_SUBSCRIBE_INFO_LIST));

                    Marshal.FreeHGlobal(pSubInfo);
                }
                else
                {
                    Marshal.FreeHGlobal(pSubInfo);
                    VmException ex = new VmException(errorcode);
                    throw ex;
                }
            }
            return customSubInfo;

        }

        public void SetCustomOutputSubscribeInfo(ImvsSdkDefine.IMVS_CUSTOM_SUBSCRIBE_INFO stCustomSubInfo)
        {
            // The subscription entry goes in by reference, and any failing code throws like the
            // other setters.
            int errorcode = ServerSDKAPI.IMVS_SetCustomOutputSubscribeInfo(CVmObjectBase.mhandle, ref stCustomSubInfo);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }


        public void ClearCustomOutputInfo(UInt32 nProcessID)
        {
            // Only the process ID is sent along with the handle, and a failing code throws.
            int errorcode = ServerSDKAPI.IMVS_ClearCustomOutputInfo(CVmObjectBase.mhandle, nProcessID);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }
        /// <summary>
        /// 获取计算资源
        /// </summary>
        /// <returns>返回查询结果</returns>
        public ImvsSdkDefine.IMVS_PROCESSOR_INFO? GetProcessOrInfo()
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_PROCESSOR_INFO processorInfo = new ImvsSdkDefine.IMVS_PROCESSOR_INFO();
            // Filled in place by the native call; only a success code lets the struct reach the
            // caller.
            errorcode = ServerSDKAPI.IMVS_GetProcessorInfo(CVmObjectBase.mhandle, ref processorInfo);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }

            return processorInfo;
        }

        /// <summary>
        /// 运行策略设置
        /// </summary>
        /// <param name="stProcRunPolicyInfo"></param>
        public void SetProcedureRunPolicy(ImvsSdkDefine.IMVS_PROCEDURE_RUN_POLICY stProcRunPolicyInfo)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            // The policy is passed by value, unlike in the getter, so the native side reads it but
            // cannot change the caller's copy.
            errorcode = ServerSDKAPI.IMVS_SetProcedureRunPolicy(CVmObjectBase.mhandle, stProcRunPolicyInfo);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }

        /// <summary>
        /// 获取运行策略
        /// </summary>
        /// <param name="nCustomIndex"></param>
        public ImvsSdkDefine.IMVS_PROCEDURE_RUN_POLICY? GetProcedureRunPolicy(int nCustomIndex)
        {
            ImvsSdkDefine.IMVS_PROCEDURE_RUN_POLICY stProcRunPolicyInfo = new ImvsSdkDefine.IMVS_PROCEDURE_RUN_POLICY();
            // nCustomIndex is the only field set before the call, so the native side receives it
            // inside the same struct it then fills.
            stProcRunPolicyInfo.nCustomIndex = nCustomIndex;
            int errorcode = ServerSDKAPI.IMVS_GetProcedureRunPolicy(CVmObjectBase.mhandle, ref stProcRunPolicyInfo);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
            return stProcRunPolicyInfo;
        }

        /// <summary>
        /// 自动加载方案属性获取
        /// </summary>
        public ImvsSdkDefine.IMVS_AUTO_LOAD_SOLUTION_INFO? GetAutoLoadSolution()
        {
            ImvsSdkDefine.IMVS_AUTO_LOAD_SOLUTION_INFO solInfo = new ImvsSdkDefine.IMVS_AUTO_LOAD_SOLUTION_INFO();
            // Filled in place; failure throws before anything is returned.
            int errorcode = ServerSDKAPI.IMVS_GetAutoLoadSolution(CVmObjectBase.mhandle, ref solInfo);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
            return solInfo;
        }

        /// <summary>
        /// 获取模块最大数目
        /// </summary>
        public uint GetMaxModuleNum()
        {

            int errorcode = VmError.IMVS_ERR_UNKOWN;

            uint maxModuleNum = 0;          // 单点方案中允许的模块个数
            uint useLicenseSoleCode = 0;    // 已使用的License码
            bool silenceRunEnable = false;  // 客户端关闭后是否允许方案继续运行
            uint silenceMode = 0;           // 客户端关闭后方案运行模式：1-继续执行、2-暂停执行、4-停止执行

            // One native call returns all four advanced parameters, and this method keeps only
            // maxModuleNum. The license code is read but never exposed by this class.
            errorcode = ServerSDKAPI.IMVS_GetAdvancedParam(CVmObjectBase.mhandle, ref useLicenseSoleCode, ref maxModuleNum, ref silenceRunEnable, ref silenceMode);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }

            return maxModuleNum;
        }

        /// <summary>
        /// 设置模块最大数目
        /// </summary>
        /// <param name="nMaxModuleNum"></param>
        public void SetMaxModuleNum(uint nMaxModuleNum)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;

            // The native setter writes three values at once, so the current run flag and mode are
            // read first and sent back unchanged, and only the module limit changes. Those two
            // extra native reads may each throw before anything is written.
            bool silenceRunEnable = GetSlientRunEnable();
            uint silenceMode = GetSilenceExecuteMode();

            errorcode = ServerSDKAPI.IMVS_SetAdvancedParam(CVmObjectBase.mhandle, nMaxModuleNum, silenceRunEnable, silenceMode);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }


        /// <summary>
        /// 获取客户端关闭后方案运行模式：1-继续执行、2-暂停执行、4-停止执行
        /// </summary>
        public uint GetSilenceExecuteMode()
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;

            uint maxModuleNum = 0;          // 单点方案中允许的模块个数
            uint useLicenseSoleCode = 0;    // 已使用的License码
            bool silenceRunEnable = false;  // 客户端关闭后是否允许方案继续运行
            uint silenceMode = 0;           // 客户端关闭后方案运行模式：1-继续执行、2-暂停执行、4-停止执行

            // Same four-value native read as in GetMaxModuleNum, returning only the mode.
            errorcode = ServerSDKAPI.IMVS_GetAdvancedParam(CVmObjectBase.mhandle, ref useLicenseSoleCode, ref maxModuleNum, ref silenceRunEnable, ref silenceMode);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }

            return silenceMode;
        }

        /// <summary>
        /// 设置客户端关闭后方案运行模式：1-继续执行、2-暂停执行、4-停止执行
        /// </summary>
        /// <param name="slientMode"></param>
        public void SetSlientExecuteMode(uint slientMode)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;

            // Reads the module limit and run flag first so the write keeps them. slientMode is
            // sent as given, without checking it against the values listed above.
            uint maxModuleNum = GetMaxModuleNum();
            bool silenceRunEnable = GetSlientRunEnable();
            errorcode = ServerSDKAPI.IMVS_SetAdvancedParam(CVmObjectBase.mhandle, maxModuleNum, silenceRunEnable, slientMode);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }

        /// <summary>
        /// 获取客户端关闭后是否允许方案继续运行
        /// </summary>
        public bool GetSlientRunEnable()
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;

            uint maxModuleNum = 0;          // 单点方案中允许的模块个数
            uint useLicenseSoleCode = 0;    // 已使用的License码
            bool silenceRunEnable = false;  // 客户端关闭后是否允许方案继续运行
            uint silenceMode = 0;           // 客户端关闭后方案运行模式：1-继续执行、2-暂停执行、4-停止执行
            // Same read again, keeping only the run flag.
            errorcode = ServerSDKAPI.IMVS_GetAdvancedParam(CVmObjectBase.mhandle, ref useLicenseSoleCode, ref maxModuleNum, ref silenceRunEnable, ref silenceMode);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }

            return silenceRunEnable;
        }

        /// <summary>
        /// 设置客户端关闭后是否允许方案继续运行
        /// </summary>
        /// <param name="silenceRunEnable"></param>
        public void SetSlientRunEnable(bool silenceRunEnable)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;

            // Keeps the module limit and mode as they are and replaces only the flag.
            uint maxModuleNum = GetMaxModuleNum();
            uint silenceMode = GetSilenceExecuteMode();
            errorcode = ServerSDKAPI.IMVS_SetAdvancedParam(CVmObjectBase.mhandle, maxModuleNum, silenceRunEnable, silenceMode);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }


        /// <summary>
        /// 自动加载方案属性设置
        /// </summary>
        /// <param name="solInfo"></param>
        public void SetAutoLoadSolution(ImvsSdkDefine.IMVS_AUTO_LOAD_SOLUTION_INFO solInfo)
        {
            // solInfo is a by-value parameter, so anything the native side writes through the ref
            // stays in this local copy and never reaches the caller.
            int errorcode = ServerSDKAPI.IMVS_SetAutoLoadSolution(CVmObjectBase.mhandle, ref solInfo);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }


        /// <summary>
        /// 保存当前退出应用程序继续运行的解决方案
        /// </summary>
        /// <param name="nRecvWaitTime"></param>
        public void LightSaveSolution(uint nRecvWaitTime)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            // nRecvWaitTime is passed through unchanged; LightSaveSolutionEx uses a separate
            // native entry that takes only the handle.
            errorcode = ServerSDKAPI.IMVS_LightSaveSolution(CVmObjectBase.mhandle, nRecvWaitTime);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }

        /// <summary>
        /// 保存当前退出应用程序继续运行的解决方案
        /// </summary>
        public void LightSaveSolutionEx()
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            errorcode = ServerSDKAPI.IMVS_LightSaveSolutionEx(CVmObjectBase.mhandle);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void DestoryHandle(int nTakeOverType = 0)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            // nTakeOverType is cast to uint, so a negative value arrives as a large unsigned
            // number; with no argument, 0 is sent.
            errorcode = ServerSDKAPI.IMVS_DestroyHandle(CVmObjectBase.mhandle, (uint)nTakeOverType);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void DestoryThirdHandle()
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            // Uses the IMVS_PF entry rather than IMVS_DestroyHandle, and sends no takeover type.
            errorcode = ServerSDKAPI.IMVS_PF_DestroyHandle(CVmObjectBase.mhandle);

            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }

        /// <summary>
        /// 是否使能内部存储图像结果
        /// </summary>
        public void SetModuleResultBuffer(bool bBufferEnable, uint nBufferNum)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            // Both values are passed through, and nBufferNum is sent even when bBufferEnable is
            // false.
            errorcode = ServerSDKAPI.IMVS_PF_SetModuleResultBuffer(CVmObjectBase.mhandle, bBufferEnable, nBufferNum);
            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }

        /// <summary>
        /// 获取是否使能内部存储图像结果
        /// </summary>
        public void GetModuleResultBuffer(ref bool bBufferEnable, ref uint nBufferNum)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            // Results come back through the caller's ref variables. On failure the method throws,
            // so the caller should not rely on what those variables then hold.
            errorcode = ServerSDKAPI.IMVS_PF_GetModuleResultBuffer(CVmObjectBase.mhandle, ref bBufferEnable, ref nBufferNum);
            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }

        /// <summary>
        /// 是否使能重入方案
        /// </summary>
        public void SetSetProcedureReentrant(bool bReentrantEnable, uint nReentrantNum)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            // Both values are passed through, and nReentrantNum is sent even when bReentrantEnable
            // is false.
            errorcode = ServerSDKAPI.IMVS_SetProcedureReentrant(CVmObjectBase.mhandle, bReentrantEnable, nReentrantNum);
            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }

        /// <summary>
        /// 获取是否使能重入方案
        /// </summary>
        public void GetSetProcedureReentrant(ref bool bReentrantEnable, ref uint nReentrantNum)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            // As in GetModuleResultBuffer, the values arrive through ref variables and failure
            // throws.
            errorcode = ServerSDKAPI.IMVS_GetProcedureReentrant(CVmObjectBase.mhandle, ref bReentrantEnable, ref nReentrantNum);
            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }


        /// <summary>
        /// 开启图片重命名(后缀校验开关)
        /// </summary>
        public void SetFileSuffixVerify(bool bVerifyEnable = true)
        {
            int errorcode = VmError.IMVS_ERR_UNKOWN;
            // bVerifyEnable defaults to true, so a call with no argument turns the check on.
            errorcode = ServerSDKAPI.IMVS_PF_SetFileSuffixVerify(CVmObjectBase.mhandle, bVerifyEnable);
            if (errorcode != (int)ImvsSdkDefine.IMVS_SDK_ERROR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException ex = new VmException(errorcode);
                throw ex;
            }
        }
        /// <summary>
        /// 获得狗的序列号
        /// </summary>
        /// <returns></returns>
        public int GetDongleInfo()
        {
            // The native result is returned as is, with no success check and no exception, so the
            // caller must treat it as a raw value.
            return ServerSDKAPI.IMVS_GetDongleInfo();
        }
    }
}
