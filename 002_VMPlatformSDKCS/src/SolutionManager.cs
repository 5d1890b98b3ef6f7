/*
 * Wraps a native vision-platform SDK for solution loading and saving, run control, result
 * reporting, dongle access and configuration. Every native call here passes the static
 * CVmObjectBase.mhandle. Most public methods turn a non-success native code into a VmException,
 * while the dongle, global-config and lookup methods return the raw code instead. The constructor
 * attaches private handlers to static CVmObjectBase notifications, and each handler re-raises a
 * public event of this class when that event has subscribers. The synchronous load and save clear
 * a status field and a wait flag, start the native operation, then call SyncWaitor.Wait on the
 * flag. The matching end handler stores the reported status first and sets the flag after it.
 */
using System;
using System.Runtime.InteropServices;
using PlatformDefine;
using Dorderix.Util;
using DorderixExternalCall.Common;

using Apps.Log;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// Every method passes the same static handle, CVmObjectBase.mhandle, so all instances of this
    /// class address one native session. The only per-instance state is the four load/save fields
    /// below and the event subscriber lists. Methods that marshal data allocate unmanaged memory or
    /// pin managed arrays around each call, and most of them release it within the same method.
    /// </summary>
    public class SolutionManager
    {
        /// <summary>
        /// Holds the status from the most recent load-end notification, cast to int.
        /// SyncLoadSolution sets it to 0 before starting a load, and in SDK mode it throws it as a
        /// VmException when it is nonzero. LoadSolution does not reset it, but its end notification
        /// still overwrites it.
        /// </summary>
        private int nSolutionLoadErrorCode = 0;
        /// <summary>
        /// Holds the status from the most recent save-end notification. SyncSaveSolution clears it
        /// before the native save and, in SDK mode, throws it when it is nonzero after the wait.
        /// </summary>
        private int nSolutionSaveErrorCode = 0;
        /// <summary>
        /// In this class, only GetSolutionLoadEndCallBackInfo sets this to true, and only
        /// SyncLoadSolution sets it back to false. That pairing is what lets the synchronous load
        /// wait for the end notification of the load it started.
        /// </summary>
        private bool mWaitLoadSolutionFlag = false;
        /// <summary>
        /// The save counterpart of mWaitLoadSolutionFlag. GetSolutionSaveEndCallBackInfo sets it to
        /// true, and SyncSaveSolution clears it before each save.
        /// </summary>
        private bool mWaitSaveSolutionFlag = false;

        /// <summary>
        /// Attaches one private forwarder to each static CVmObjectBase notification. Nothing in
        /// this class detaches them. A second instance therefore adds a second set, and every
        /// native notification then reaches the events of both instances and writes both instances'
        /// load/save fields.
        /// </summary>
        public SolutionManager()
        {
            // The save and load end handlers registered here are the only code that sets the wait
            // flags. The synchronous load and save depend on these subscriptions being in place.
            CVmObjectBase.OnModuleSolutionSaveBeginCallBack += new ModuleSolutionSaveBeginCallBack(GetSolutionSaveBeginCallBackInfo);
            CVmObjectBase.OnModuleSolutionSaveProcessCallBack += new ModuleSolutionSaveProcessCallBack(GetSolutionSaveProgressCallBackInfo);
            CVmObjectBase.OnModuleSolutionSaveEndCallBack += new ModuleSolutionSaveEndCallBack(GetSolutionSaveEndCallBackInfo);
            CVmObjectBase.OnModuleSolutionLoadBeginCallBack += new ModuleSolutionLoadBeginCallBack(GetSolutionLoadBeginCallBackInfo);
            CVmObjectBase.OnModuleSolutionLoadProcessCallBack += new ModuleSolutionLoadProcessCallBack(GetSolutionLoadProgressCallBackInfo);
            CVmObjectBase.OnModuleSolutionLoadEndCallBack += new ModuleSolutionLoadEndCallBack(GetSolutionLoadEndCallBackInfo);
            CVmObjectBase.OnModuleSolutionInterfaceFileCallBack += new ModuleSolutionInterfaceFileCallBack(GetSolutionInterfaceFileCallBackInfo);
            CVmObjectBase.OnUIGlobalProcessObjectIDCallBack += new UIGlobalProcessObjectIDCallBack(GetUIGlobalProcessObjectIDCallBackInfo);
            // Global-script data, report data, resource usage, dongle and server-status
            // notifications are passed on unchanged. Resource usage is re-raised as
            // OnResourceUsagePushCallBack, a name that differs from the source event.
            CVmObjectBase.OnGlobalScriptRecvDataCallBack += new GlobalScriptReportCallBack(GlobalScriptReceiveDataCallBackInfo);
            CVmObjectBase.OnReportDataToVM += new ReportDataCallBack(CVmObjectBase_OnReportDataToVM);
            CVmObjectBase.OnResourceUsagePush += new ResourceUsageCallBack(CVmObjectBase_OnResourceUsagePush);
            CVmObjectBase.OnDongleCallBack += new DongleCallBack(CVmObjectBase_OnDongleCallBack);
            CVmObjectBase.OnServerStatusCallBack += new ServerStatusCallBack(CVmObjectBase_OnServerStatusCallBack);

            // Proxy and global-script crash notices are forwarded to OnProxyCrashNotice and
            // OnGlobalScriptCrashNotice.
            CVmObjectBase.OnProxyCrashNotice += new ProxyCrashNotice(CVmObjectBase_OnProxyCrashCallBack);
            CVmObjectBase.OnGlobalScriptCrashNotice += new GlobalScriptCrashMotice(CVmObjectBase_OnGlobalScriptCrashCallBack);

            // The execute state after a load and the module load warnings are passed on to
            // OnExecuteAfterLoad and OnModelLoadWarn without change.
            CVmObjectBase.OnExecuteAfterLoad += new ExecuteAfterLoad(CVmObjectBase_ExecuteAfterLoad);
            CVmObjectBase.OnModelLoadWarn += new ModelLoadWarn(CVmObjectBase_OnModelLoadWarn);

            // Procedure-unregister, close-solution and continuous-run-status notifications. The
            // last one is re-raised as OnModuleContinousRunStatusCallBack.
            CVmObjectBase.OnProcedureUnRegisterCallBack += new ProcedureUnRegisterCallBack(GetProcedureUnRegisterCallBackInfo);
            CVmObjectBase.OnCloseSolutionCallBack += new CloseSolutionCallBack(GetCloseSolutionCallBackInfo);
            CVmObjectBase.OnModuleContinousRunStatusCallBack += new ModuleContinousRunStatusCallBack(GetPlatformContinousRunStatusCallBack);

            // Data-queue reports are forwarded as they arrive to OnDataQueueReportDataCallBack.
            CVmObjectBase.OnDataQueueReportDataCallBack += new DataQueueReportDataCallBack(GetDataQueueReportDataCallBack);

            // Both communication notifications use the CommunicationDataCallBack delegate type.
            // They are told apart only by the handler attached to each, and they are re-raised as
            // OnCommunicationRecvCallBack and OnCommunicationStatusCallBack.
            CVmObjectBase.OnCommuRecvDataCallBack += new CommunicationDataCallBack(GetCommuRecvDataCallBack);
            CVmObjectBase.OnCommuStatusCallBack += new CommunicationDataCallBack(GetCommuStatusCallBack);

            // Camera collect and collect-start also share one delegate type,
            // CameraCollectCallBack. Each goes to its own public event.
            CVmObjectBase.OnCameraCollectCallBack += new CameraCollectCallBack(GetCameraCollectCallBack);
            CVmObjectBase.OnCameraCollectStartCallBack += new CameraCollectCallBack(GetCameraCollectStartCallBack);

            // Camera and communication connect-status notifications are forwarded to events of the
            // same names.
            CVmObjectBase.OnCameraConnectStatusCallBack += new CameraConnectStatusCallBack(GetCameraConnectStatusCallBack);
            CVmObjectBase.OnCommuConnectCallBack += new CommuConnectCallBack(GetCommuConnectCallBack);

            // Variable changes, end of a solution run and history clearing complete the set. The
            // run-end notification carries no data.
            CVmObjectBase.OnVarValueChangeCallBack += new VarValueChangedCallBack(GetVarValueChangeCallBack);
            CVmObjectBase.OnSolutionRunEndCallBack += new SolutionRunEndCallBack(GetSolutionRunEndCallBack);
            CVmObjectBase.OnClearHistoryResultCallBack += new ClearHistoryResultCallBack(GetClearHistoryResultCallBack);
        }

        /// <summary>
        /// Re-raises the module load error list on OnModelLoadWarn. With no subscriber attached,
        /// the list is dropped.
        /// </summary>
        private void CVmObjectBase_OnModelLoadWarn(ImvsSdkDefine.IMVS_LOAD_MODULE_ERROR_INFO_LIST stErrorInfo)
        {
            if (OnModelLoadWarn != null)
            {
                OnModelLoadWarn(stErrorInfo);
            }
        }

        /// <summary>
        /// Passes the execute state reported after a load on to OnExecuteAfterLoad. With no
        /// subscriber attached, it is discarded.
        /// </summary>
        private void CVmObjectBase_ExecuteAfterLoad(ImvsSdkDefine.IMVS_EXECUTE_STATE_AFTER_LOAD_INFO stExecuteState)
        {
            if (OnExecuteAfterLoad != null)
            {
                OnExecuteAfterLoad(stExecuteState);
            }
            
        }
        /// <summary>
        /// 全局函数进程奔溃回调方法
        /// </summary>
        /// <param name="gloabalScriptCrashInfo">全局脚本奔溃信息</param>
        private void CVmObjectBase_OnGlobalScriptCrashCallBack(ImvsSdkDefine.IMVS_GLOBALSCRIPT_CRASH_INFO gloabalScriptCrashInfo)
        {
            // Forwards the crash information only when OnGlobalScriptCrashNotice has at least one
            // subscriber.
            if (OnGlobalScriptCrashNotice != null)
            {
                OnGlobalScriptCrashNotice(gloabalScriptCrashInfo);
            }
        }
        /// <summary>
        /// Re-raises a proxy crash notice on OnProxyCrashNotice. Nothing else in this class reacts
        /// to the crash.
        /// </summary>
        private void CVmObjectBase_OnProxyCrashCallBack(ImvsSdkDefine.IMVS_PROXY_CRASH_SP_INFO proxyCrashInfo)
        {
            if (OnProxyCrashNotice != null)
            {
                OnProxyCrashNotice(proxyCrashInfo);
            }
        }
        /// <summary>
        /// Forwards the server status structure unchanged to OnServerStatusCallBack.
        /// </summary>
        private void CVmObjectBase_OnServerStatusCallBack(ImvsSdkDefine.IMVS_SERVER_INFO serverInfo)
        {
            if (OnServerStatusCallBack != null)
            {
                OnServerStatusCallBack(serverInfo);
            }
        }
        /// <summary>
        /// Forwards the IMVS_DONGLE_INFO payload, held in the parameter moduleInfo, to
        /// OnDongleCallBack.
        /// </summary>
        private void CVmObjectBase_OnDongleCallBack(ImvsSdkDefine.IMVS_DONGLE_INFO moduleInfo)
        {
            if (OnDongleCallBack != null)
            {
                OnDongleCallBack(moduleInfo);
            }
        }
        /// <summary>
        /// The source notification is OnResourceUsagePush, but the public event raised is
        /// OnResourceUsagePushCallBack.
        /// </summary>
        private void CVmObjectBase_OnResourceUsagePush(ImvsSdkDefine.IMVS_RESOURCE_USAGE_INFO resourceInfo)
        {
            if (OnResourceUsagePushCallBack != null)
            {
                OnResourceUsagePushCallBack(resourceInfo);
            }
        }
        /// <summary>
        /// Re-raises a procedure-unregister notification on OnProcedureUnRegister when that event
        /// has subscribers.
        /// </summary>
        private void GetProcedureUnRegisterCallBackInfo(ImvsSdkDefine.IMVS_PROCEDURE_UNREGISTER_INFO procUnregisterInfo)
        {
            if (OnProcedureUnRegister != null)
            {
                OnProcedureUnRegister(procUnregisterInfo);
            }
        }

        /// <summary>
        /// Forwards the close-solution status to OnCloseSolutionCallBack. CloseSolution itself does
        /// not wait for this notification.
        /// </summary>
        private void GetCloseSolutionCallBackInfo(ImvsSdkDefine.IMVS_CLOSE_SOLUTION_STATUS_INFO closeSolInfo)
        {
            if (OnCloseSolutionCallBack != null)
            {
                OnCloseSolutionCallBack(closeSolInfo);
            }
        }

        #region 解决方案设置相关接口

        /// <summary>
        /// These public events are raised by the handlers in the callback region near the end of
        /// the class. The load-end and save-end events fire before the wait flags of the
        /// synchronous methods are set.
        /// </summary>
        public event ModuleSolutionSaveBeginCallBack OnSolutionSaveBeginCallBack;
        public event ModuleSolutionSaveProcessCallBack OnSolutionSaveProgressCallBack;
        public event ModuleSolutionSaveEndCallBack OnSolutionSaveEndCallBack;
        public event ModuleSolutionLoadBeginCallBack OnSolutionLoadBeginCallBack;
        public event ModuleSolutionLoadEndCallBack OnSolutionLoadEndCallBack;
        public event ModuleSolutionLoadProcessCallBack OnSolutionLoadProgressCallBack;
        public event ModuleSolutionInterfaceFileCallBack OnSolutionInterfaceFileCallBack;
        /// <summary>
        /// 加载解决方案
        /// </summary>
        /// <param name="strPath">解决方案路径</param>
        /// <param name="strPassword">解决方案密码</param>
        /// <exception cref="VmException">类型为VmException的异常,采用异步加载解决方案时捕获此异常,需要先注册ModuleSolutionLoadEndCallBack的回调函数,然后判断ModuleSolutionLoadEndCallBack回调数据的Status字段,如果为IMVS_LOAD_SOLUTION_OK则说明加载解决方案成功,其他情况则说明出现错误.采用同步加载解决方案时捕获异常,SDK都已经处理好错误.可以直接根据异常的处理方式进行异常处理</exception>
        public void LoadSolution(string strPath, string strPassword)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Mirrors CVmObjectBase.GetIsSDKMode() and is passed as the fourth argument of
            // IMVS_LoadSolution. The other arguments do not depend on the mode.
            bool bCheckSolFlag;

            if (CVmObjectBase.GetIsSDKMode())
            {
                bCheckSolFlag = true;
            }
            else
            {
                bCheckSolFlag = false;
            }

            // The last argument is fixed to true, the same value as SyncLoadSolution's
            // isReportSilent default. The method returns right after this call without touching
            // the wait fields. The outcome of the load therefore reaches the caller only through
            // OnSolutionLoadEndCallBack.
            nRetValue = ServerSDKAPI.IMVS_LoadSolution(CVmObjectBase.mhandle, strPath, strPassword, bCheckSolFlag, true);

            // A non-success code throws before ParamSeted is reset, so the module manager's flag
            // is cleared only after the native call has accepted the load.
            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }

            //复位参数
            ServerSDKManager.serverSDKManager.mModuleManager.ParamSeted = false;
        }


        /// <summary>
        /// 同步加载解决方案
        /// </summary>
        /// <param name="strPath">解决方案路径</param>
        /// <param name="strPassword">解决方案密码</param>
        /// <exception cref="VmException">类型为VmException的异常</exception>
        public void SyncLoadSolution(string strPath, string strPassword ,bool isReportSilent = true)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;
            // This initial true does not matter, because both branches below assign the flag from
            // the SDK-mode check.
            bool bCheckSolFlag = true;

            // Both fields are cleared before the native call, not after it. An end notification
            // that arrives while the call is still returning therefore keeps its status and flag.
            // Clearing also drops any status left by an earlier asynchronous LoadSolution.
            nSolutionLoadErrorCode = 0;
            mWaitLoadSolutionFlag = false;

            if (CVmObjectBase.GetIsSDKMode())
            {
                bCheckSolFlag = true;
            }
            else
            {
                bCheckSolFlag = false;
            }

            // Unlike LoadSolution, the caller's isReportSilent is passed through here instead of a
            // fixed true.
            nRetValue = ServerSDKAPI.IMVS_LoadSolution(CVmObjectBase.mhandle, strPath, strPassword, bCheckSolFlag, isReportSilent);

            // If the native call itself fails, the method throws at once. It skips both the wait
            // and the ParamSeted reset.
            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }

            //复位参数
            ServerSDKManager.serverSDKManager.mModuleManager.ParamSeted = false;

            // Wait receives the field by reference. The only code in this class that sets the
            // field to true is the load-end handler, and it stores nSolutionLoadErrorCode and
            // resets the process manager's execute flag before doing so.
            SyncWaitor.Wait(ref mWaitLoadSolutionFlag);

            // The reported status becomes an exception only in SDK mode. Outside SDK mode, a
            // nonzero status stays in nSolutionLoadErrorCode and the method returns normally.
            if (CVmObjectBase.GetIsSDKMode())
            {
                if (0 != nSolutionLoadErrorCode)
                {
                    VmException vmException = new VmException(nSolutionLoadErrorCode);
                    throw vmException;
                }
            }

        }

        /// <summary>
        /// 保存加载解决方案
        /// </summary>
        /// <param name="strPath">解决方案路径</param>
        /// <param name="strPassword">解决方案密码</param>
        /// <exception cref="VmException">类型为VmException的异常</exception>
        public void SaveSolution(string strPath, string strPassword, IntPtr pData, UInt32 nDataLen)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // pData and nDataLen go straight to the native save. This method neither reads nor
            // frees pData, so the buffer stays the caller's to manage.
            nRetValue = ServerSDKAPI.IMVS_SaveSolution(CVmObjectBase.mhandle, strPath, strPassword, pData, nDataLen);

            // A failed call throws here, so ParamSeted is reset only when the save was accepted.
            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }

            //复位参数
            ServerSDKManager.serverSDKManager.mModuleManager.ParamSeted = false;
        }


        /// <summary>
        /// 同步保存加载解决方案
        /// </summary>
        /// <param name="strPath">解决方案路径</param>
        /// <param name="strPassword">解决方案密码</param>
        /// <exception cref="VmException">类型为VmException的异常</exception>
        public void SyncSaveSolution(string strPath, string strPassword, IntPtr pData, UInt32 nDataLen)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Both fields are cleared before the native save starts, so the end notification of
            // this save cannot be overwritten by the reset.
            nSolutionSaveErrorCode = 0;
            mWaitSaveSolutionFlag = false;

            // This is the same native entry point SaveSolution uses. The two methods differ only
            // in the wait and status check that follow.
            nRetValue = ServerSDKAPI.IMVS_SaveSolution(CVmObjectBase.mhandle, strPath, strPassword, pData, nDataLen);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }

            //复位参数

            ServerSDKManager.serverSDKManager.mModuleManager.ParamSeted = false;

            // Wait receives the field by reference. Only the save-end handler sets it to true,
            // after recording nSolutionSaveErrorCode.
            SyncWaitor.Wait(ref mWaitSaveSolutionFlag);

            // As with loading, a nonzero save status raises a VmException only in SDK mode.
            // Otherwise it is only kept in the field.
            if (CVmObjectBase.GetIsSDKMode())
            {
                if (0 != nSolutionSaveErrorCode)
                {
                    VmException vmException = new VmException(nSolutionSaveErrorCode);
                    throw vmException;
                }
            }

        }

        /// <summary>
        /// 获得算法列表
        /// </summary>
        /// <returns>获得包含所有算法列表结构体,类型为IMVS_PROCESS_INFO_LIST;失败返回null</returns>
        public ImvsSdkDefine.IMVS_PROCESS_INFO_LIST? GetAllProcessList()
        {
            // The unknown-error default is always overwritten by the native call below.
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Returned unchanged, at its default values, when the native side answers with the
            // error code treated as empty further down.
            ImvsSdkDefine.IMVS_PROCESS_INFO_LIST stProcessInfoList = new ImvsSdkDefine.IMVS_PROCESS_INFO_LIST();

            // An unmanaged buffer the size of one IMVS_PROCESS_INFO_LIST, for the native call to
            // fill.
            IntPtr pdata = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_PROCESS_INFO_LIST)));

            // A zero pointer makes the method return null without calling the native side.
            if (pdata == IntPtr.Zero)
            {
                return null;
            }

            // The native call writes the list directly into pdata.
            nRetValue = ServerSDKAPI.IMVS_GetAllProcessList(CVmObjectBase.mhandle, pdata);

            // On any failure the buffer is freed first, so both the return below and the throw
            // leave nothing allocated.
            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                Marshal.FreeHGlobal(pdata);
                pdata = IntPtr.Zero;
                VmException vmException = new VmException(nRetValue);

                // This one error code is treated as an empty result: the default-initialized list
                // is returned instead of an exception. Any other failure code throws the
                // VmException built above.
                if (nRetValue == -536870122)
                {
                    return stProcessInfoList;
                }
                else
                {
                    throw vmException;
                }
            }

            // Copies the filled buffer into the managed struct through
            // ExternalCallHelper.PtrToStructure. This method calls no FreeHGlobal on pdata
            // afterwards. The PtrToStructureWithoutFree calls elsewhere in this class are each
            // followed by an explicit release.
            ExternalCallHelper.PtrToStructure(pdata, ref stProcessInfoList);

            return stProcessInfoList;
        }

        /// <summary>
        ///  检查解决方案
        /// </summary>
        /// <param name="strPath">解决方案全路径</param>
        /// <param name="nHasPwd">0表示此解决方案有密码,1表示此解决方案没有密码,2表示文件打开失败</param>
        /// <param name="nValidFormat">1表示此解决方案为有效解决方案,0表示不同的解决方案格式</param>
        public void CheckSolution(string strPath, ref UInt32 nHasPwd, ref UInt32 nValidFormat)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Works from the file path alone, without CVmObjectBase.mhandle. The findings come
            // back through the two ref parameters, and only the call status decides whether the
            // method throws. A call that reports a file that cannot be opened can still return
            // normally.
            nRetValue = ServerSDKAPI.IMVS_CheckSolution(strPath, ref nHasPwd, ref nValidFormat);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        ///  检查密码
        /// </summary>
        /// <param name="strPath">解决方案全路径</param>
        /// <param name="strPassWord">密码</param>
        /// <param name="nIsCorrect">1表示密码正确,0则不正确</param>
        public void CheckPassword(string strPath, string strPassWord, ref int nIsCorrect)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Also independent of the handle. A wrong password is reported through nIsCorrect, and
            // the method throws only when the call itself fails.
            nRetValue = ServerSDKAPI.IMVS_CheckPassword(strPath, strPassWord, ref nIsCorrect);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 获取解决方案的版本信息
        /// </summary>
        /// <param name="strPath">解决方案路径</param>
        /// <param name="strPassWord">密码</param>
        /// <returns>返回版本信息;返回null表示未获取到</returns>
        public string GetSolutionVersion(string strPath, string strPassWord)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Filled by reference by the native call. Only its strTargetSolutionInfo string is
            // returned, and a failure throws before that field is read.
            ImvsSdkDefine.IMVS_SOLUTION_VERSION_INFO stTargetSolutionInfo = new ImvsSdkDefine.IMVS_SOLUTION_VERSION_INFO();

            nRetValue = ServerSDKAPI.IMVS_GetSolutionVersion(CVmObjectBase.mhandle, strPath, strPassWord, ref stTargetSolutionInfo);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }

            return stTargetSolutionInfo.strTargetSolutionInfo;
        }

        #endregion

        #region 方案运行相关

        /// <summary>
        /// 单次运行
        /// </summary>
        /// <exception cref="VmException">类型为VmException的异常</exception>
        public void ExecuteOnce()
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Like the other run-control methods below, this makes one native call on the shared
            // handle and throws on failure. It does not use the load/save wait fields, so it
            // returns as soon as the native call does.
            nRetValue = ServerSDKAPI.IMVS_ExecuteOnce(CVmObjectBase.mhandle);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 开始连续运行
        /// </summary>
        /// <exception cref="VmException">类型为VmException的异常</exception>
        public void ContinousRunStart()
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Starts continuous running. Status changes come back later through
            // OnModuleContinousRunStatusCallBack, not as a return value.
            nRetValue = ServerSDKAPI.IMVS_ContinousRunStart(CVmObjectBase.mhandle);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 停止运行
        /// </summary>
        /// <exception cref="VmException">类型为VmException的异常</exception>
        /// <param name="nWaitTime">默认参数为3s</param>
        public void StopExecute(UInt32 nWaitTime = 3)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // nWaitTime is passed to the native call unchanged. This method does no waiting of its
            // own.
            nRetValue = ServerSDKAPI.IMVS_StopExecute(CVmObjectBase.mhandle, nWaitTime);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 设置方案连续运行时间间隔
        /// </summary>
        /// <param name="nMillSecond">每两次方案运行之间相隔的毫秒数</param>
        public void SetcontinousRunInterval(UInt32 nMillSecond)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // The interval is passed as given. This method does not reject zero or any other
            // value.
            nRetValue = ServerSDKAPI.IMVS_SetContinousRunInterval(CVmObjectBase.mhandle, nMillSecond);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 单次运行全局脚本
        /// </summary>
        public void GlobalScriptExecuteOnce()
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // The global-script counterparts of run once, start and stop use separate native entry
            // points with the same error handling.
            nRetValue = ServerSDKAPI.IMVS_ExecuteOnce4GlobalScript(CVmObjectBase.mhandle);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 开始运行全局脚本
        /// </summary>
        public void GlobalScriptContinousRunStart()
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Starts continuous running of the global script. Crashes of that script are reported
            // later through OnGlobalScriptCrashNotice.
            nRetValue = ServerSDKAPI.IMVS_ContinousRunStart4GlobalScript(CVmObjectBase.mhandle);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 停止运行全局脚本
        /// </summary>
        public void GlobalScriptStopExecute()
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Stops the global script. The main solution run is controlled separately by
            // StopExecute.
            nRetValue = ServerSDKAPI.IMVS_StopExecute4GlobalScript(CVmObjectBase.mhandle);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }
        /// <summary>
        /// 启动全局函数
        /// </summary>
        public void StartGlobalScript()
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;
            // A 2048-byte scratch buffer is passed to the native call together with its size. Its
            // contents are never read afterwards.
            IntPtr pInfoLen = Marshal.AllocHGlobal(2048);
            nRetValue = NativeMethods.IMVS_StartGlobalScript(CVmObjectBase.mhandle, 2048u, pInfoLen);
            // The buffer is freed before the result is checked, so it is released whether or not
            // the call failed.
            if (pInfoLen != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pInfoLen);
            }

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 获取加密锁权限
        /// </summary>
        public void GetDongleAuthority()
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Any failure reported by the native call becomes a VmException. A success gives no
            // data back to the caller.
            nRetValue = ServerSDKAPI.IMVS_PF_GetDongleAuthority(CVmObjectBase.mhandle);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }


        /// <summary>
        /// 关闭解决方案(停止全局脚本、方案运行、关闭常驻进程、关闭具有硬件资源的模块,释放内存资源)
        /// </summary>
        public void CloseSolution()
        {
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // A failure throws. The close-solution notification that may follow is forwarded
            // separately to OnCloseSolutionCallBack.
            nRetValue = ServerSDKAPI.IMVS_CloseSolution(CVmObjectBase.mhandle);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        #endregion

        #region 模块绑定UI参数结果相关接口

        /// <summary>
        /// 设置模块UI参数值
        /// </summary>
        /// <param name="nObjectID">模块ID</param>
        /// <param name="strParamName">模块参数名称</param>
        /// <param name="pData">数据指针</param>
        /// <param name="nDataLen">数据长度</param>
        /// <param name="nRecvWaitTime">此参数已废弃不用,直接用默认值10000</param>
        public void SetUIParamValue(UInt32 nObjectID, string strParamName, IntPtr pData, UInt32 nDataLen, UInt32 nRecvWaitTime = 10000)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // nRecvWaitTime is forwarded to the native call exactly as passed. pData is only
            // handed over, not copied or freed here, so the caller keeps ownership of the buffer.
            nRetValue = ServerSDKAPI.IMVS_SetUIParamValue(CVmObjectBase.mhandle, nObjectID, strParamName, pData, nDataLen, nRecvWaitTime);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 删除模块UI参数值
        /// </summary>
        /// <param name="nObjectID">模块ID</param>
        /// <param name="strParamName">模块参数名称</param>
        /// <param name="nBlurDelete">0表示精确删除(删除具体的模块参数名称);非0大于0表示根据前nBlurDelete个字符的匹配删除</param>
        public void DeleteUIParamValue(UInt32 nObjectID, string strParamName, UInt32 nBlurDelete = 0)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // strParamName and nBlurDelete go to the native call unchanged. This method does no
            // matching of its own.
            nRetValue = ServerSDKAPI.IMVS_DeleteUIParamValue(CVmObjectBase.mhandle, nObjectID, strParamName, nBlurDelete);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 删除模块所有UI参数值
        /// </summary>
        /// <param name="nObjectID">模块ID</param>
        public void DeleteAllUIParamValue(UInt32 nObjectID)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Removes every UI parameter value of one module in a single native call.
            nRetValue = ServerSDKAPI.IMVS_DeleteAllUIParamValue(CVmObjectBase.mhandle, nObjectID);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 释放UI控制模块参数指针
        /// </summary>
        public void ReleaseUIParamData()
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Acts on the whole handle rather than on one module ID.
            nRetValue = ServerSDKAPI.IMVS_ReleaseUIParamData(CVmObjectBase.mhandle);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        #endregion

        #region 回叠模块返回结果是否允许相关接口

        /// <summary>
        /// 配置应用程序模式下需要回传的结果(配置各个模块的结果回调)
        /// </summary>
        /// <param name="stReportModuInfoList">应用程序模式下需要回传的结果类型,类型为IMVS_REPORT_MODULE_RES_INFO_LIST</param>
        public void SetReportModuleResult(ImvsSdkDefine.IMVS_REPORT_MODULE_RES_INFO_LIST stReportModuInfoList)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Starts as a zero pointer so the finally block can tell whether the struct buffer was
            // ever allocated.
            IntPtr pData = new IntPtr(0);

            // The EX form carries a count and a pointer to an unmanaged int array. This is the
            // layout handed to native code in place of the managed array inside
            // stReportModuInfoList.
            ImvsSdkDefine.IMVS_REPORT_MODULE_RES_INFO_LIST_EX IMVS_REPORT_MODULE_RES_INFO_LIST_EX = new ImvsSdkDefine.IMVS_REPORT_MODULE_RES_INFO_LIST_EX();

            try
            {
                // A null anReportModuIds throws here, before anything is allocated. The finally
                // block then finds both pointers still zero and frees nothing.
                IMVS_REPORT_MODULE_RES_INFO_LIST_EX.nNum = stReportModuInfoList.anReportModuIds.Length;

                if (IMVS_REPORT_MODULE_RES_INFO_LIST_EX.nNum > 0)
                {
                    // Each ID is cast to int and copied into a fresh unmanaged array of nNum × 4
                    // bytes. For IDs {3, 7, 9}, nNum is 3 and 12 bytes are allocated and filled.
                    int[] anGetAllResultModuId = Array.ConvertAll(stReportModuInfoList.anReportModuIds, x => (int)x);
                    IMVS_REPORT_MODULE_RES_INFO_LIST_EX.pnReportModuIds = Marshal.AllocHGlobal(IMVS_REPORT_MODULE_RES_INFO_LIST_EX.nNum * sizeof(int));
                    Marshal.Copy(anGetAllResultModuId, 0, IMVS_REPORT_MODULE_RES_INFO_LIST_EX.pnReportModuIds, stReportModuInfoList.anReportModuIds.Length);
                }
                else
                {
                    // An empty ID list is sent as nNum 0 with a zero pointer, so nothing extra is
                    // allocated.
                    IMVS_REPORT_MODULE_RES_INFO_LIST_EX.pnReportModuIds = IntPtr.Zero;
                }

                // The struct itself is marshalled into a second unmanaged buffer, and the address
                // of that buffer is what the native call receives.
                pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_REPORT_MODULE_RES_INFO_LIST_EX)));                
                Marshal.StructureToPtr(IMVS_REPORT_MODULE_RES_INFO_LIST_EX, pData, true);

                // The native call reads the struct through pData. The embedded pnReportModuIds
                // pointer is still live at this point because both buffers are freed only in the
                // finally block.
                nRetValue = ServerSDKAPI.IMVS_SetReportModuleResult(CVmObjectBase.mhandle, pData);

                if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
                {
                    VmException vmException = new VmException(nRetValue);
                    throw vmException;
                }
            }

            finally
            {
                //free pnReportModuIds内存
                if (IntPtr.Zero != IMVS_REPORT_MODULE_RES_INFO_LIST_EX.pnReportModuIds)
                {
                    // The ID array and the struct buffer are freed here on every exit, including
                    // when the VmException above propagates. Each pointer is zeroed after freeing.
                    Marshal.FreeHGlobal(IMVS_REPORT_MODULE_RES_INFO_LIST_EX.pnReportModuIds);
                    IMVS_REPORT_MODULE_RES_INFO_LIST_EX.pnReportModuIds = IntPtr.Zero;
                }

                //free 分配的内存
                if (IntPtr.Zero != pData)
                {
                    Marshal.FreeHGlobal(pData);
                    pData = IntPtr.Zero;
                }
            }
        }


        /// <summary>
        /// 配置应用程序模式下需要回传的结果(配置单个模块的结果回调)
        /// </summary>
        /// <param name="nMode">应用程序模式下需要回传的结果类型,类型为IMVS_REPORT_RESULT_TYPE</param>
        /// <param name="nModuId">模块ID,仅当配置单个模块生效时有效</param>
        /// <param name="bIsEnable">使能标志,仅当配置单个模块生效时有效,true为允许,false为不允许</param>
        public void SetReportModuleResult_V2(ImvsSdkDefine.IMVS_REPORT_RESULT_TYPE nMode, UInt32 nModuId = 0, bool bIsEnable = false)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // The defaults for nModuId and bIsEnable are passed even in modes where the native
            // side ignores them. This method does no validation.
            nRetValue = ServerSDKAPI.IMVS_SetReportModuleResult_V2(CVmObjectBase.mhandle, nMode, nModuId, bIsEnable);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 配置所有模块结果回传
        /// </summary>
        public void SetAllReportModuleResult()
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Turns on reporting for all modules with one call. No ID list is built, unlike
            // SetReportModuleResult.
            nRetValue = ServerSDKAPI.IMVS_SetAllReportModuleResult(CVmObjectBase.mhandle);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }


        /// <summary>
        /// 配置所有模块结果不回传
        /// </summary>
        public void SetNoneReportModuleResult()
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // The opposite of SetAllReportModuleResult, done with one native call on the handle.
            nRetValue = ServerSDKAPI.IMVS_SetNoneReportModuleResult(CVmObjectBase.mhandle);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        #endregion

        #region 图像缓冲区数量

        /// <summary>
        /// 获得缓冲区图像的个数
        /// </summary>
        /// <param name="nNodeNum">图像节点总数</param>
        public void GetDefaultImageBufferNodeNum(ref UInt32 nNodeNum)
        {
            // Starts at 0 rather than the unknown-error default, but it is overwritten by the call
            // below.
            int nRetValue = 0;

            // The count is written straight into the caller's variable through the ref parameter.
            nRetValue = ServerSDKAPI.IMVS_GetDefaultImageBufferNodeNum(CVmObjectBase.mhandle, ref nNodeNum);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 设置缓冲区图像的个数
        /// </summary>
        /// <param name="nNodeNum">图像节点总数</param>
        public void SetDefaultImageBufferNodeNum(UInt32 nNodeNum)
        {
            int nRetValue = 0;

            // The node count is passed to the native side as given. This method does no range
            // check.
            nRetValue = ServerSDKAPI.IMVS_SetDefaultImageBufferNodeNum(CVmObjectBase.mhandle, nNodeNum);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        #endregion

        #region 运行相关配置

        /// <summary>
        /// 设置模块运行延时时间
        /// </summary>
        /// <param name="nDelayTime">自由延时的时间</param>
        public void SetExecuteDelayTime(UInt32 nDelayTime)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // The delay value is passed through unchanged to IMVS_SetExecuteDelayTime.
            nRetValue = ServerSDKAPI.IMVS_SetExecuteDelayTime(CVmObjectBase.mhandle, nDelayTime);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        #endregion

        #region 模块获取

        /// <summary>
        /// 获得模块列表
        /// </summary>
        /// <return>获得包含所有模块列表结构体,类型为IMVS_MODULE_INFO_LIST</return>
        public ImvsSdkDefine.IMVS_MODULE_INFO_LIST? GetAllModuleList()
        {
            // Holds the converted result. It is returned only on the success path.
            ImvsSdkDefine.IMVS_MODULE_INFO_LIST stProcessInfoList = new ImvsSdkDefine.IMVS_MODULE_INFO_LIST();

            IntPtr pdata = IntPtr.Zero;

            // Here the native side allocates the memory and returns its address through pdata,
            // unlike the methods above that allocate with AllocHGlobal.
            int nRetValue = ServerSDKAPI.IMVS_GetAllModuleList(CVmObjectBase.mhandle, ref pdata);

            // A success code and a non-zero pointer are both required. A success code with a zero
            // pointer also ends in the throwing branch.
            if (nRetValue == (int)PlatformErrDefine.IMVS_ERR_NONE && pdata != IntPtr.Zero)
            {
                ImvsSdkDefine.IMVS_MODULE_INFO_LIST_EX IM;

                IM = new ImvsSdkDefine.IMVS_MODULE_INFO_LIST_EX();

                // Copied out without freeing, because this memory came from the native allocator
                // and is handed back through IMVS_ReleaseDynamicMemory below.
                ExternalCallHelper.PtrToStructureWithoutFree(pdata, ref IM);

                // The conversion to IMVS_MODULE_INFO_LIST happens before the release below, so it
                // runs while pdata still refers to the native allocation.
                stProcessInfoList = new ImvsSdkDefine.IMVS_MODULE_INFO_LIST(IM);

                // The release names the memory type explicitly. A failed release throws even
                // though the list has already been built, so the caller gets no result in that
                // case.
                int nFreeRetValue = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_INFO_LIST, pdata);
                if (nFreeRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
                {
                    VmException vmException = new VmException(nFreeRetValue);
                    throw vmException;
                }
                pdata = IntPtr.Zero;

                return stProcessInfoList;
            }
            else
            {
                // Carries the native return code. When the call succeeded but returned a zero
                // pointer, this is the success code.
                throw new VmException(nRetValue);
            }
        }

        #endregion

        #region 加载解决方案后,通知服务器已经准备就绪

        /// <summary>
        /// 通知服务器已经准备就绪
        /// </summary>
        public void SetServerReadyEvent()
        {
            // A non-success code throws. Success returns nothing.
            int nRetValue = ServerSDKAPI.IMVS_SetServerReadyEvent(CVmObjectBase.mhandle);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        #endregion

        #region 静默运行

        /// <summary>
        /// 根据标志位, 控制算法是否进行执行
        /// </summary>
        /// <param name="bIfAllModu">0:为所有算法执行，非0：仅执行与本次设置时间匹配上的算法</param>
        public void SilentExecute(System.Int32 bIfAllModu = 0)
        {
            // Only nIsAllModuRun is set. Every other field of the list keeps its default value
            // when the struct is passed by value to IMVS_MakeModulesPrepared.
            ImvsSdkDefine.IMVS_CAMERA_PIC_INFO_LIST stPicInfoList;
            stPicInfoList = new ImvsSdkDefine.IMVS_CAMERA_PIC_INFO_LIST();
            stPicInfoList.nIsAllModuRun = bIfAllModu;

            // The prepared list goes to IMVS_MakeModulesPrepared, and a non-success code throws.
            int nRetValue = ServerSDKAPI.IMVS_MakeModulesPrepared(CVmObjectBase.mhandle, stPicInfoList);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 是否脏标志位
        /// </summary>
        /// <return>true:已修改 false:无修改</return>
        public bool IsSolModifyInfo()
        {
            UInt32 nIsModifyFlag = 0;

            // The native call writes the raw modify flag into nIsModifyFlag. A failed call throws
            // before the flag is examined.
            int nRetValue = ServerSDKAPI.IMVS_GetSolModifyInfo(CVmObjectBase.mhandle, ref nIsModifyFlag);
            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }

            // Any nonzero flag counts as modified, so values 1 and 2 both give true and only 0
            // gives false.
            if (nIsModifyFlag != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 设置脏标志位
        /// </summary>
        public void SetSolModifyFlag(UInt32 nModifyFlag)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // The flag value is passed through as given, so values other than 0 and 1 are not
            // rejected here.
            nRetValue = ServerSDKAPI.IMVS_SetSolModifyFlag(CVmObjectBase.mhandle, nModifyFlag);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        #endregion

        #region 屏蔽模块结果回调通知

        /// <summary>
        /// 屏蔽模块结果回调通知,主要控制模块结果通知，当有一个模块或者多个模块没有进行结果设置时，会出现host收到无消息的标志。
        /// </summary>
        public void ShieldModuleCbResult()
        {
            // Always passes 0u as the second argument. Callers cannot choose another value through
            // this method.
            int nRetValue = ServerSDKAPI.IMVS_ShieldModuleCbResult(CVmObjectBase.mhandle, 0u);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        #endregion

        #region 解决方案是否自动保存状态

        /// <summary>
        /// GetAutoSaveSolState
        /// </summary>
        /// <return>0:允许自动保存, 1:不允许自动保存</return>
        public UInt32 GetAutoSaveSolState()
        {
            UInt32 pnCurState = 0;

            // The native state is returned unchanged, with no mapping to bool. The values are
            // described in the return note above.
            int nRetValue = ServerSDKAPI.IMVS_GetAutoSaveSolState(CVmObjectBase.mhandle, ref pnCurState);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }

            return pnCurState;
        }

        /// <summary>
        /// 设置解决方案是否自动保存状态
        /// </summary>
        /// <param name="nStatus">0:允许自动保存, 1:不允许自动保存</param>
        public void SetAutoSaveSolState(UInt32 nStatus)
        {
            // nStatus is passed on without a range check.
            int nRetValue = ServerSDKAPI.IMVS_SetAutoSaveSolState(CVmObjectBase.mhandle, nStatus);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }


        /// <summary>
        /// 获取解决方案路径及其密码
        /// </summary>
        /// <param name="strPassword">输出解决方案密码</param>
        /// <return>返回解决方案路径</return>
        public String GetSolutionPath(out String strPassword)
        {
            // Overwritten by the native call. The default matters only if the call is skipped,
            // which never happens here.
            int nRetValue = VmError.IMVS_ERR_UNKOWN;
            String strSolPath = "";
            // Fixed buffer sizes: 1024 bytes for the path and, below, 32 for the password. Both
            // sizes are passed to the native call alongside their buffers.
            const UInt32 nPathBuffSize = 1024;
            UInt32 nActualPathSize = 0;

            IntPtr pSolutionPath = Marshal.AllocHGlobal((int)nPathBuffSize);

            const UInt32 nPassWordBuffSize = 32;
            IntPtr pStrPassWord = Marshal.AllocHGlobal((int)nPassWordBuffSize);

            UInt32 nActualPasswordSize = 0;

            // The native call fills both buffers and reports the actual byte count of each string
            // in nActualPathSize and nActualPasswordSize.
            nRetValue = ServerSDKAPI.IMVS_GetSolutionPath(CVmObjectBase.mhandle,
                nPathBuffSize,
                pSolutionPath,
                ref nActualPathSize,
        nPassWordBuffSize,
        pStrPassWord,
        ref nActualPasswordSize);

            // A zero path size counts as failure even when the call returned success. Both buffers
            // are freed before the VmException is thrown.
            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE || nActualPathSize <= 0)
            {
                Marshal.FreeHGlobal(pSolutionPath);
                Marshal.FreeHGlobal(pStrPassWord);
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }

            // Exactly nActualPathSize bytes are copied, decoded with StringUtil.UTF8GetString, and
            // stripped of NUL characters at both ends. For example, a reported size of 10 for a
            // 9-character path plus its terminator gives a 9-character string.
            byte[] byTemp = new byte[nActualPathSize];
            Marshal.Copy(pSolutionPath, byTemp, 0, (int)nActualPathSize);
            strSolPath = StringUtil.UTF8GetString(byTemp).Trim('\0');

            if (pSolutionPath != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pSolutionPath);
            }

            // A password size of 0 yields null, not an empty string.
            if (nActualPasswordSize > 0)
            {
                byte[] byTempPass = new byte[nActualPasswordSize];
                Marshal.Copy(pStrPassWord, byTempPass, 0, (int)nActualPasswordSize);
                strPassword = StringUtil.UTF8GetString(byTempPass).Trim('\0');
            }
            else
            {
                strPassword = null;
            }

            // The password buffer is freed only after its bytes have been copied into the managed
            // array.
            if (pStrPassWord != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pStrPassWord);
            }

            return strSolPath;
        }

        #endregion

        #region 第三方软件运行状态

        /// <summary>
        /// 平台是否有第三方软件在运行
        /// </summary>
        /// <returns>true:有第三方软件运行;false:表示平台没有第三方软件运行</returns>
        public bool bIsThirdSoftwareRun()
        {
            // Log lines bracket the native query, so a stall inside it shows up as a begin entry
            // with no matching end.
            LogHelper.Info("bIsThirdSoftwareRun----begin");
            ImvsSdkDefine.IMVS_THIRD_SOFTWARE_INFO_LIST stSoftwareInfoList = new ImvsSdkDefine.IMVS_THIRD_SOFTWARE_INFO_LIST();
            int nRetValue;
            // The struct gets a 16-element array before it is passed by reference to the native
            // query.
            stSoftwareInfoList.astSoftwareInfo = new ImvsSdkDefine.IMVS_THIRD_SOFTWARE_INFO[16];

            nRetValue = ServerSDKAPI.IMVS_GetThirdSoftwareInfo(CVmObjectBase.mhandle, ref stSoftwareInfoList);

            LogHelper.Info("bIsThirdSoftwareRun----end");

            // Unlike most methods here, a failed query returns false instead of throwing. A
            // failure therefore looks the same as no third-party software running.
            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                return false;
            }

            // The answer depends only on nNum. The entries in astSoftwareInfo are not inspected.
            if (stSoftwareInfoList.nNum > 0)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 获取运行结果

        /// <summary>
        /// 获得处理节点
        /// </summary>
        /// <param name="stProcessInfoList">结构体,类型为IMVS_PROCESS_INFO_LIST</param>
        /// <exception cref="VmException">类型为VmException的异常</exception>
        public void GetAllExecutableProcedure(ref ImvsSdkDefine.IMVS_PROCESS_INFO_LIST stProcessInfoList)
        {
            int nRetValue = 0;

            IntPtr pData = IntPtr.Zero;
            // An unmanaged buffer the size of one IMVS_PROCESS_INFO_LIST, owned and freed by this
            // method.
            pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_PROCESS_INFO_LIST)));

            if (IntPtr.Zero != pData)
            {
                nRetValue = ServerSDKAPI.IMVS_GetAllExecutableProcedure(CVmObjectBase.mhandle, pData);

                // On failure the buffer is freed before the VmException is thrown, so nothing is
                // left allocated.
                if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
                {
                    Marshal.FreeHGlobal(pData);//释放已分配内存
                    pData = IntPtr.Zero;

                    VmException vmException = new VmException(nRetValue);
                    throw vmException;
                }

                // Copies into the caller's struct without freeing, then releases the buffer with
                // FreeHGlobal on the next line.
                ExternalCallHelper.PtrToStructureWithoutFree(pData, ref stProcessInfoList);

                Marshal.FreeHGlobal(pData);
                pData = IntPtr.Zero;
            }
            else
            {
                // A fixed error code is thrown when the buffer pointer is zero, before any native
                // call.
                nRetValue = -536870909;
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        #endregion

        #region 检测加密锁信息状态

        /// <summary>
        /// 检测要保存的数据是否是加密数据
        /// </summary>
        /// <param name="dataByte">图像数据</param>       
        /// <param name="isEncrypted">是否是加密图像数据(1:加密数据，0：明文数据)</param>    
        public int CheckDataEncryptByDongle(byte[] dataByte, ref bool isEncrypted)
        {

            // The dongle methods from here on return native codes instead of throwing VmException.
            // Callers must test the returned value.
            int nRetValue = VmError.IMVS_ERR_UNKOWN;//默认值

            // Pinning keeps the array at a fixed address while native code reads it. The finally
            // block unpins it on every exit.
            GCHandle dataHandle = GCHandle.Alloc(dataByte, GCHandleType.Pinned);

            try
            {
                IntPtr dataHandlePtr = dataHandle.AddrOfPinnedObject();
                if (dataHandle.IsAllocated)
                {
                    // The array length is passed as the data size. isEncrypted is written by the
                    // native call, and the raw code is returned whether it succeeded or not.
                    nRetValue = ServerSDKAPI.IMVS_CheckDataEncryptByDongle(CVmObjectBase.mhandle, dataHandlePtr, (uint)dataByte.Length, ref isEncrypted);
                    if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
                    {
                        return nRetValue;
                    }
                }
                else
                {
                    return (int)ErrorCode.ERR_INVALID_PARAM;
                }
            }
            catch (Exception)
            {
                // The catch only rethrows, so managed exceptions still propagate, after the
                // finally block has released the handle.
                throw;
            }
            finally
            {
                if (dataHandle.IsAllocated)
                    dataHandle.Free();
            }
            return nRetValue;
        }

        #endregion

        #region 从加密锁获取秘钥

        /// <summary>
        /// 从加密锁获取秘钥
        /// </summary>
        /// <param name="keyBuff">秘钥</param>       
        /// <param name="bIsContainKey">是否包含秘钥</param>    
        public int GetEncryptionFromDongle(ref byte[] keyBuff, ref bool bIsContainKey)
        {

            int nRetValue = VmError.IMVS_ERR_UNKOWN;//默认值

            // The caller's array is replaced by a new 16-byte buffer before the call. Whatever was
            // passed in is discarded, and the caller receives this buffer on every return, failing
            // ones included.
            keyBuff = new byte[16];
            GCHandle keyHandle = GCHandle.Alloc(keyBuff, GCHandleType.Pinned);

            try
            {
                IntPtr keyHandlePtr = keyHandle.AddrOfPinnedObject();
                if (keyHandle.IsAllocated)
                {
                    // The length 16 given to the native call matches the buffer allocated above.
                    // bIsContainKey is set through its ref parameter.
                    nRetValue = ServerSDKAPI.IMVS_GetEncryptionFromDongle(CVmObjectBase.mhandle, keyHandlePtr, 16, ref bIsContainKey);
                    if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
                    {
                        return nRetValue;
                    }
                }
                else
                {
                    return (int)ErrorCode.ERR_INVALID_PARAM;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (keyHandle.IsAllocated)
                    keyHandle.Free();
            }
            return nRetValue;
        }

        #endregion

        #region 数据到加密锁的接口

        /// <summary>
        /// 数据到加密锁的接口
        /// </summary>
        /// <param name="dataIn">源数据</param>       
        /// <param name="keyBuff">密钥</param> 
        /// <param name="dataOut">加密后数据</param> 
        public int DataEncryptByDongle(byte[] dataIn, byte[] keyBuff, ref byte[] dataOut)
        {
            // The output buffer is sized to the input length plus 84 bytes and replaces the
            // caller's dataOut. For example, 100 input bytes give a 184-byte array.
            int nRetValue = VmError.IMVS_ERR_UNKOWN;//默认值

            // 需分配的内存大小
            int nOutDataLen = dataIn.Length + 84;

            // 输出数据预计内存分配
            dataOut = new byte[nOutDataLen];

            // All three arrays are pinned for the call. keyBuff is passed only by address, so its
            // length never reaches the native side.
            GCHandle datainHandle = GCHandle.Alloc(dataIn, GCHandleType.Pinned);
            GCHandle keyHandle = GCHandle.Alloc(keyBuff, GCHandleType.Pinned);
            GCHandle dataoutHandle = GCHandle.Alloc(dataOut, GCHandleType.Pinned);
            // nEncryptedLen receives the length reported by the native call but stays local.
            // dataOut comes back at its full preallocated size.
            UInt32 nEncryptedLen = 0;
            try
            {
                IntPtr dataInPtr = datainHandle.AddrOfPinnedObject();
                IntPtr keyPtr = keyHandle.AddrOfPinnedObject();
                IntPtr dataOutPtr = dataoutHandle.AddrOfPinnedObject();
                if (datainHandle.IsAllocated && keyHandle.IsAllocated && dataoutHandle.IsAllocated)
                {
                    // The output capacity passed to the native call is nOutDataLen, the same size
                    // as the dataOut array.
                    nRetValue = ServerSDKAPI.IMVS_DataEncryptByDongle(CVmObjectBase.mhandle,
                        dataInPtr,
                        (uint)dataIn.Length,
                        keyPtr,
                        dataOutPtr, (uint)nOutDataLen, ref nEncryptedLen);

                    if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
                    {
                        return nRetValue;
                    }
                }
                else
                {
                    return (int)ErrorCode.ERR_INVALID_PARAM;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Each handle is released separately, so every pinned array is unpinned on every
                // exit path.
                if (datainHandle.IsAllocated)
                    datainHandle.Free();
                if (keyHandle.IsAllocated)
                    keyHandle.Free();
                if (dataoutHandle.IsAllocated)
                    dataoutHandle.Free();
            }

            return nRetValue;

        }

        #endregion

        #region 设置图像保存目录及大文件落盘机制

        /// <summary>
        /// 设置保存图像模块大文件接口
        /// </summary>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strPath">图像保存路径</param>
        /// <param name="bIsEnableSetBigFile">是否开启大文件</param>
        /// <exception cref="System.Exception">异常:IMVSSDK错误码</exception>
        public int SetSaveImageModuBigFile(uint nModuleID, string strPath, bool bIsEnableSetBigFile)
        {
            // A failure throws, so a normal return always carries the success code.
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            nRetValue = ServerSDKAPI.IMVS_SetSaveImageModuBigFile(CVmObjectBase.mhandle, nModuleID, strPath, bIsEnableSetBigFile);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }

            return nRetValue;
        }

        /// <summary>
        /// 获取保存图像模块大文件接口
        /// </summary>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strPath">图像保存路径</param>
        /// <param name="bIsEnableSetBigFile">是否开启大文件</param>
        /// <exception cref="System.Exception">异常:IMVSSDK错误码</exception>
        public int GetSaveImageModuBigFile(uint nModuleID, ref string strPath, ref bool bIsEnableSetBigFile)
        {
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // strPath and bIsEnableSetBigFile are filled in by the native call through their ref
            // parameters. A failure throws before the caller sees them.
            nRetValue = ServerSDKAPI.IMVS_GetSaveImageModuBigFile(CVmObjectBase.mhandle, nModuleID, ref strPath, ref bIsEnableSetBigFile);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
            return nRetValue;
        }

        #endregion

        #region 从加密锁解密数据

        /// <summary>
        /// 从加密锁解密数据
        /// </summary>
        /// <param name="dataIn">源数据</param>       
        /// <param name="keyBuff">密钥</param> 
        /// <param name="dataOut">解密后数据</param> 
        public int DataDecryptByDongle(byte[] dataIn, byte[] keyBuff, ref byte[] dataOut)
        {
            // The output buffer is the input length minus 84. For example, a 184-byte input gives
            // 100 bytes. An input shorter than 84 bytes makes the length negative, and the array
            // allocation throws before anything is pinned.
            int nRetValue = VmError.IMVS_ERR_UNKOWN;//默认值

            // 需分配的内存大小
            int nOutDataLen = dataIn.Length - 84;

            // 输出数据预计内存分配
            dataOut = new byte[nOutDataLen];

            GCHandle datainHandle = GCHandle.Alloc(dataIn, GCHandleType.Pinned);
            GCHandle keyHandle = GCHandle.Alloc(keyBuff, GCHandleType.Pinned);
            GCHandle dataoutHandle = GCHandle.Alloc(dataOut, GCHandleType.Pinned);
            // Like nEncryptedLen in the encrypt path, this reported length stays local, and
            // dataOut keeps its computed size.
            UInt32 nDecryptLen = 0;

            try
            {
                IntPtr dataInPtr = datainHandle.AddrOfPinnedObject();
                IntPtr keyPtr = keyHandle.AddrOfPinnedObject();
                IntPtr dataOutPtr = dataoutHandle.AddrOfPinnedObject();
                if (datainHandle.IsAllocated && keyHandle.IsAllocated && dataoutHandle.IsAllocated)
                {
                    nRetValue = ServerSDKAPI.IMVS_DataDecryptByDongle(CVmObjectBase.mhandle,
                        dataInPtr,
                        (uint)dataIn.Length, keyPtr, dataOutPtr, (uint)nOutDataLen, ref nDecryptLen);

                    if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
                    {
                        return nRetValue;
                    }
                }
                else
                {
                    return (int)ErrorCode.ERR_INVALID_PARAM;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // All three handles are released in the finally block, so no array stays pinned
                // after a failure or an exception.
                if (datainHandle.IsAllocated)
                    datainHandle.Free();
                if (keyHandle.IsAllocated)
                    keyHandle.Free();
                if (dataoutHandle.IsAllocated)
                    dataoutHandle.Free();
            }

            return nRetValue;
        }

        #endregion

        #region 获取加密锁信息


        /// <summary>
        /// 获取dongle型号信息
        /// </summary>
        /// <return>返回加密锁型号</return>
        public int GetDongleSeries()
        {
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            int nDongleSeries = 0;

            // The series value is written into nDongleSeries by the native call. A failure throws
            // before it is returned.
            nRetValue = ServerSDKAPI.GetDongleSeries(CVmObjectBase.mhandle, ref nDongleSeries);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }

            return nDongleSeries;
        }


        #endregion

        #region 历史结果的最大值相关接口

        /// <summary>
        /// 获取历史结果的最大值
        /// </summary>
        /// <param name="nNormalNum">普通历史结果的最大个数</param>
        /// <param name="nGroupNum">起始和结束结果的最大个数</param>
        /// <exception cref="VmException">类型为VmException的异常</exception>
        public void GetHistoryResultMaxNum(ref UInt32 nNormalNum, ref UInt32 nGroupNum)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // Both maxima come back through the ref parameters. Their values are defined only when
            // no exception is thrown.
            nRetValue = ServerSDKAPI.IMVS_GetHistoryResultMaxNum(CVmObjectBase.mhandle, ref nNormalNum, ref  nGroupNum);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        /// <summary>
        /// 设置历史结果的最大值
        /// </summary>
        /// <param name="nNormalNum">普通历史结果的最大个数</param>
        /// <param name="nGroupNum">起始和结束结果的最大个数</param>
        /// <exception cref="VmException">类型为VmException的异常</exception>
        public void SetHistoryResultMaxNum(UInt32 nNormalNum, UInt32 nGroupNum)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // The two maxima are passed as given, and this method does not check them against each
            // other.
            nRetValue = ServerSDKAPI.IMVS_SetHistoryResultMaxNum(CVmObjectBase.mhandle, nNormalNum, nGroupNum);

            if (nRetValue != (int)PlatformErrDefine.IMVS_ERR_NONE)
            {
                VmException vmException = new VmException(nRetValue);
                throw vmException;
            }
        }

        #endregion

        #region 设置节点名称全局配置

        /// <summary>
        /// Returns the raw native code without throwing. nModuleId is set only by the call, so
        /// callers must check the code before using it.
        /// </summary>
        public int GetModuleIDByFullName(string strFullName, bool bIsIndependentGro, ref UInt32 nModuleId)
        {
            //默认值
            int nRetValue = VmError.IMVS_ERR_UNKOWN;

            // 根据全名获取模块ID
            nRetValue = ServerSDKAPI.IMVS_PF_GetModuleIDByFullName(CVmObjectBase.mhandle, strFullName, bIsIndependentGro, ref nModuleId);

            return nRetValue;

        }
        #endregion

        #region 设置全局配置项

        /// <summary>
        /// No exception is raised here. The native code is the caller's only sign of failure.
        /// </summary>
        public int SetGlobalConfig(uint nModuleID, string strName, string strValue)
        {
            // 调用接口设置全局配置项
            int nRetValue = ServerSDKAPI.IMVS_SetGlobalConfig(CVmObjectBase.mhandle, nModuleID, strName, strValue);

            return nRetValue;
        }

        /// <summary>
        /// strValue is filled by reference. The code returned is the caller's only indication of
        /// whether it was set.
        /// </summary>
        public int GetGlobalConfig(uint nModuleID, string strName, ref string strValue)
        {
            // 调用接口获取全局配置项
            int nRetValue = ServerSDKAPI.IMVS_GetGlobalConfig(CVmObjectBase.mhandle, nModuleID, strName, ref strValue);

            return nRetValue;
        }

        #endregion

        #region 查询授权

        /// <summary>
        /// The dongle information is filled by reference, and the native code is returned
        /// unchanged.
        /// </summary>
        public int MakeServerReportDongleInfo(ref ImvsSdkDefine.IMVS_DONGLE_INFO pstDongleInfo)
        {

            int nRetValue = ServerSDKAPI.IMVS_MakeServerReportDongleInfo(CVmObjectBase.mhandle, ref pstDongleInfo);

            return nRetValue;
        }

        #endregion

        #region 回调函数

        /// <summary>
        /// Forwards save-begin notifications to OnSolutionSaveBeginCallBack. Nothing else happens
        /// at the start of a save.
        /// </summary>
        private void GetSolutionSaveBeginCallBackInfo(ImvsSdkDefine.IMVS_SOLUTION_SAVE_BEGEIN_INFO saveSolBeginInfo)
        {
            if (OnSolutionSaveBeginCallBack != null)
            {
                OnSolutionSaveBeginCallBack(saveSolBeginInfo);
            }
        }

        /// <summary>
        /// Save progress is passed on unchanged. No state is kept here.
        /// </summary>
        private void GetSolutionSaveProgressCallBackInfo(ImvsSdkDefine.IMVS_SOLUTION_SAVE_PROCESS_INFO saveSolProcessInfo)
        {
            if (OnSolutionSaveProgressCallBack != null)
            {
                OnSolutionSaveProgressCallBack(saveSolProcessInfo);
            }
        }

        /// <summary>
        /// Runs for saves started by either SaveSolution or SyncSaveSolution, so it overwrites the
        /// save status in both cases.
        /// </summary>
        private void GetSolutionSaveEndCallBackInfo(ImvsSdkDefine.IMVS_SOLUTION_SAVE_END_INFO saveSolSaveEndInfo)
        {
            if (OnSolutionSaveEndCallBack != null)
            {
                OnSolutionSaveEndCallBack(saveSolSaveEndInfo);
            }

            // The status is stored and the flag set only after subscribers have returned, and in
            // that order. A waiting SyncSaveSolution therefore reads the status of this
            // notification.
            nSolutionSaveErrorCode = (int)saveSolSaveEndInfo.nStatus;
            mWaitSaveSolutionFlag = true;
        }

        /// <summary>
        /// Forwards load-begin notifications. No wait state is touched here.
        /// </summary>
        private void GetSolutionLoadBeginCallBackInfo(ImvsSdkDefine.IMVS_SOLUTION_LOAD_BEGEIN_INFO loadSolBeginInfo)
        {
            if (OnSolutionLoadBeginCallBack != null)
            {
                OnSolutionLoadBeginCallBack(loadSolBeginInfo);
            }
        }

        /// <summary>
        /// Load progress is forwarded unchanged to OnSolutionLoadProgressCallBack.
        /// </summary>
        private void GetSolutionLoadProgressCallBackInfo(ImvsSdkDefine.IMVS_SOLUTION_LOAD_PROCESS_INFO loadSolProgressInfo)
        {
            if (OnSolutionLoadProgressCallBack != null)
            {
                OnSolutionLoadProgressCallBack(loadSolProgressInfo);
            }
        }

        /// <summary>
        /// Runs for loads started by either LoadSolution or SyncLoadSolution.
        /// </summary>
        private void GetSolutionLoadEndCallBackInfo(ImvsSdkDefine.IMVS_SOLUTION_LOAD_END_INFO loadSolEndInfo)
        {
            if (OnSolutionLoadEndCallBack != null)
            {
                OnSolutionLoadEndCallBack(loadSolEndInfo);
            }

            // Records the status, calls ResetExecuteNormalFlag on the shared process manager, and
            // sets the flag last. Once SyncLoadSolution's flag is true, both the status and the
            // reset are already done.
            nSolutionLoadErrorCode = (int)loadSolEndInfo.nStatus;
            ServerSDKManager.serverSDKManager.mProcessManager.ResetExecuteNormalFlag();
            mWaitLoadSolutionFlag = true;
        }

        /// <summary>
        /// Forwards the interface-file information reported during loading. It has no effect on the
        /// wait fields.
        /// </summary>
        private void GetSolutionInterfaceFileCallBackInfo(ImvsSdkDefine.IMVS_SOLUTION_LOAD_INTERFACE_FILE_INFO loadSolInterfaceInfo)
        {
            if (OnSolutionInterfaceFileCallBack != null)
            {
                OnSolutionInterfaceFileCallBack(loadSolInterfaceInfo);
            }
        }

        public event UIGlobalProcessObjectIDCallBack OnUIGlobalProcessObjectIDCallBack;

        /// <summary>
        /// Re-raises the global process UI object information when
        /// OnUIGlobalProcessObjectIDCallBack has subscribers.
        /// </summary>
        private void GetUIGlobalProcessObjectIDCallBackInfo(ImvsSdkDefine.IMVS_GLOBAL_PROCESS_UI_OBJECT_INFO globalProcessUiObjInfo)
        {
            if (OnUIGlobalProcessObjectIDCallBack != null)
            {
                OnUIGlobalProcessObjectIDCallBack(globalProcessUiObjInfo);
            }
        }



        public event GlobalScriptReportCallBack OnGlobalScriptRecvDataCallBack;

        /// <summary>
        /// Forwards data reported by the global script to OnGlobalScriptRecvDataCallBack.
        /// </summary>
        private void GlobalScriptReceiveDataCallBackInfo(ImvsSdkDefine.IMVS_GLOBALSCRIPT_REPORTDATA_INFO globalScrptReportInfo)
        {
            if (OnGlobalScriptRecvDataCallBack != null)
            {
                OnGlobalScriptRecvDataCallBack(globalScrptReportInfo);
            }
        }

        public event ReportDataCallBack OnReportDataToVM;

        /// <summary>
        /// The payload is an IMVS_ALGORITHM_INIT_RESULT_INFO, forwarded unchanged to
        /// OnReportDataToVM.
        /// </summary>
        private void CVmObjectBase_OnReportDataToVM(ImvsSdkDefine.IMVS_ALGORITHM_INIT_RESULT_INFO algResultInfor)
        {
            if (OnReportDataToVM != null)
            {
                OnReportDataToVM(algResultInfor);
            }
        }
        /// <summary>
        /// Raised by CVmObjectBase_OnResourceUsagePush, not by a handler of the same name.
        /// </summary>
        public event ResourceUsageCallBack OnResourceUsagePushCallBack;

        public event DongleCallBack OnDongleCallBack;

        public event ServerStatusCallBack OnServerStatusCallBack;

        public event ClientHeartNotice OnClientHeartNotice;

        /// <summary>
        /// proxy 崩溃事件
        /// </summary>
        public event ProxyCrashNotice OnProxyCrashNotice;

        /// <summary>
        /// 全局脚本崩溃事件
        /// </summary>
        public event GlobalScriptCrashMotice OnGlobalScriptCrashNotice;

        /// <summary>
        /// 后台加载解决方案之后的状态
        /// </summary>
        public event ExecuteAfterLoad OnExecuteAfterLoad;

        /// <summary>
        /// 模块载入警告
        /// </summary>
        public event ModelLoadWarn OnModelLoadWarn;

        #endregion


        public event ProcedureUnRegisterCallBack OnProcedureUnRegister;

        public event CloseSolutionCallBack OnCloseSolutionCallBack;
        /// <summary>
        /// Forwards continuous-run status to OnModuleContinousRunStatusCallBack, the event declared
        /// just below.
        /// </summary>
        private void GetPlatformContinousRunStatusCallBack(ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO statusInfo)
        {
            if (OnModuleContinousRunStatusCallBack != null)
            {
                OnModuleContinousRunStatusCallBack(statusInfo);
            }
        }

        public event ModuleContinousRunStatusCallBack OnModuleContinousRunStatusCallBack;

        public event DataQueueReportDataCallBack OnDataQueueReportDataCallBack;
        /// <summary>
        /// Data-queue reports go to OnDataQueueReportDataCallBack only when it has subscribers.
        /// </summary>
        private void GetDataQueueReportDataCallBack(ImvsSdkDefine.IMVS_REPORT_DATAQUEUE_INFO dataQueueReportInfo)
        {
            if (OnDataQueueReportDataCallBack != null)
            {
                OnDataQueueReportDataCallBack(dataQueueReportInfo);
            }
        }

        public event CommunicationDataCallBack OnCommunicationRecvCallBack;
        /// <summary>
        /// Fed by CVmObjectBase.OnCommuRecvDataCallBack. The payload is forwarded unchanged.
        /// </summary>
        private void GetCommuRecvDataCallBack(ImvsSdkDefine.IMVS_COMMU_REPORT_DATA_INFO reportDataInfo)
        {
            if (OnCommunicationRecvCallBack != null)
            {
                OnCommunicationRecvCallBack(reportDataInfo);
            }
        }

        public event CommunicationDataCallBack OnCommunicationStatusCallBack;
        /// <summary>
        /// Fed by CVmObjectBase.OnCommuStatusCallBack, with the same payload type as the receive
        /// notification.
        /// </summary>
        private void GetCommuStatusCallBack(ImvsSdkDefine.IMVS_COMMU_REPORT_DATA_INFO reportDataInfo)
        {
            if (OnCommunicationStatusCallBack != null)
            {
                OnCommunicationStatusCallBack(reportDataInfo);
            }
        }

        public event CameraCollectCallBack OnCameraCollectCallBack;
        /// <summary>
        /// Fed by CVmObjectBase.OnCameraCollectCallBack.
        /// </summary>
        private void GetCameraCollectCallBack(ImvsSdkDefine.IMVS_CAMERA_COLLECT_INFO cameraCollectInfo)
        {
            if (OnCameraCollectCallBack != null)
            {
                OnCameraCollectCallBack(cameraCollectInfo);
            }
        }

        public event CameraCollectCallBack OnCameraCollectStartCallBack;
        /// <summary>
        /// Uses the same payload type as the collect notification but raises the separate start
        /// event.
        /// </summary>
        private void GetCameraCollectStartCallBack(ImvsSdkDefine.IMVS_CAMERA_COLLECT_INFO cameraCollectStartInfo)
        {
            if (OnCameraCollectStartCallBack != null)
            {
                OnCameraCollectStartCallBack(cameraCollectStartInfo);
            }
        }

        public event CameraConnectStatusCallBack OnCameraConnectStatusCallBack;
        /// <summary>
        /// Camera connect status is forwarded unchanged.
        /// </summary>
        private void GetCameraConnectStatusCallBack(ImvsSdkDefine.IMVS_CAMERA_CONNECT_STATUS_INFO cameraConnectStatusInfo)
        {
            if (OnCameraConnectStatusCallBack != null)
            {
                OnCameraConnectStatusCallBack(cameraConnectStatusInfo);
            }
        }

        public event CommuConnectCallBack OnCommuConnectCallBack;
        /// <summary>
        /// Communication connect information goes to OnCommuConnectCallBack.
        /// </summary>
        private void GetCommuConnectCallBack(ImvsSdkDefine.IMVS_COMMUNICATION_CONNECT_INFO connectCollectInfo)
        {
            if (OnCommuConnectCallBack != null)
            {
                OnCommuConnectCallBack(connectCollectInfo);
            }
        }

        public event VarValueChangedCallBack OnVarValueChangeCallBack;
        /// <summary>
        /// Variable value changes are forwarded to OnVarValueChangeCallBack.
        /// </summary>
        private void GetVarValueChangeCallBack(ImvsSdkDefine.IMVS_VAR_REPORT_VALUE_INFO varChangeInfo)
        {
            if (OnVarValueChangeCallBack != null)
            {
                OnVarValueChangeCallBack(varChangeInfo);
            }
        }

        /// <summary>
        /// 运行完成
        /// </summary>
        public event SolutionRunEndCallBack OnSolutionRunEndCallBack;
        /// <summary>
        /// Takes no arguments and forwards none, matching the SolutionRunEndCallBack delegate.
        /// </summary>
        private void GetSolutionRunEndCallBack()
        {
            if (OnSolutionRunEndCallBack != null)
            {
                OnSolutionRunEndCallBack();
            }
        }

        public event ClearHistoryResultCallBack OnClearHistoryResultCallBack;
        /// <summary>
        /// History-clear information is forwarded to OnClearHistoryResultCallBack when it has
        /// subscribers.
        /// </summary>
        private void GetClearHistoryResultCallBack(ImvsSdkDefine.IMVS_CLEAR_HISTORY_RESULT_INFO clearInfo)
        {
            if (OnClearHistoryResultCallBack != null)
            {
                OnClearHistoryResultCallBack(clearInfo);
            }
        }
    }
}
