/*
 * Gives managed callers a static facade over the native platform SDK in NativeMethods. Most
 * methods forward their arguments and return the native int status unchanged; some check success
 * against 0 and others against MVAPI_OK. A handle from IMVS_CreateHandle or IMVS_PF_CreateHandle
 * is passed into most calls and is released by IMVS_DestroyHandle or IMVS_PF_DestroyHandle. A
 * smaller group does its own marshaling: it copies caller structs into sized arrays, places them
 * in HGlobal memory, calls native code, reads results back with PtrToStructure or UTF8Marshaler,
 * and frees the block before returning. The FTP helpers return bool instead of a status code.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using static VM.PlatformSDKCS.ImvsSdkDefine;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// The class is static and has no fields, so it keeps no state between calls. All context,
    /// above all the native handle, travels in each call's arguments, which makes the order of
    /// calls entirely the caller's responsibility.
    /// </summary>
    public static class ServerSDKAPI
    {
        #region 修改模块输入名

        /// <summary>
        ///修改模块输入名
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="strNameOld"></param>
        /// <param name="strNameNew"></param>
        /// <returns></returns>
        public static int IMVS_ModifyModuleSubInputName(IntPtr handle, uint nModuleID, string strNameOld, string strNameNew)
        {
            // The module ID and both name strings go to the native side as they are, and the
            // result is the native status. Neither name is checked on the managed side, so an
            // empty or null name is judged only by the native code.
            int nRet = NativeMethods.IMVS_ModifyModuleSubInputName(handle, nModuleID, strNameOld, strNameNew);

            return nRet;
        }
        #endregion

        #region 获取服务端版本信息
        /// <summary>
        /// This is one of the few methods that takes no handle, so it can be called before any
        /// handle exists.
        /// </summary>
        public static int IMVS_GetBuildVersion(ref uint nYear, ref uint nMonth, ref uint nDay)
        {
            // The native call writes year, month and day into the caller's ref variables. The
            // wrapper returns the status without reading them, so callers should test the status
            // before trusting the three values.
            int nRet = NativeMethods.IMVS_GetBuildVersion(ref nYear, ref nMonth, ref nDay);

            return nRet;
        }
        #endregion
        /// <summary>
        /// 初始化基本信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pstPlatformBasicInfo"></param>
        /// <returns></returns>
        public static int IMVS_CreateHandle(ref IntPtr handle, ref ImvsSdkDefine.IMVS_PLATFORM_BASIC_INFO pstPlatformBasicInfo)
        {
            // The handle is passed by ref so the native side can store the new handle in the
            // caller's variable. Almost every later method in this class takes that value by plain
            // IntPtr. The basic-info struct is also passed by ref, so any field the native side
            // writes into it is visible to the caller afterwards.
            int nRet = NativeMethods.IMVS_CreateHandle(ref handle, ref pstPlatformBasicInfo);
            return nRet;
        }


        #region 销毁接口句柄
        /// <summary>
        /// 销毁接口句柄
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public static int IMVS_DestroyHandle(IntPtr handle, uint nTakeoverType = 0)
        {
            // When callers omit nTakeoverType it arrives as 0. Any other value is forwarded
            // untouched, and this wrapper gives it no meaning.
            return NativeMethods.IMVS_DestroyHandle(handle, nTakeoverType);

        }

        /// <summary>
        /// This is the release call paired by name with IMVS_PF_CreateHandle further down. Unlike
        /// IMVS_DestroyHandle, it takes only the handle and no takeover type.
        /// </summary>
        public static int IMVS_PF_DestroyHandle(IntPtr handle)
        {
            // The handle is passed by value, so the caller's variable still holds the old pointer
            // afterwards. Clearing it to avoid reuse is up to the caller.
            return NativeMethods.IMVS_PF_DestroyHandle(handle);

        }
        #endregion


        #region 注册自定义消息回调
        /// <summary>
        /// 注册输出平台消息回调
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pOutputCallBack"></param>
        /// <returns></returns>
        public static int IMVS_RegisterOutputPlatformInfoCallBack(IntPtr handle, delegateOutputCallBack pOutputCallBack, IntPtr user)
        {
            // The delegate is marshaled to a native function pointer. Nothing in this class stores
            // the delegate, so the caller must keep its own reference alive for as long as native
            // code may call back. Otherwise the garbage collector can reclaim it while the pointer
            // is still in use. The user pointer is handed back to native code untouched.
            int nRet = NativeMethods.IMVS_RegisterOutputPlatformInfoCallBack(handle, pOutputCallBack, user);

            return nRet;
        }

        /// <summary>
        /// 注册输出平台信息回调
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pOutputCallBack"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public static int IMVS_RegisterOutputPlatformInfoCallBack_V32(IntPtr handle, delegateOutputCallBack pOutputCallBack, IntPtr user)
        {
            // This has the same signature and the same delegate lifetime rule as the previous
            // method, but it calls the separate _V32 native entry point.
            int nRet = NativeMethods.IMVS_RegisterOutputPlatformInfoCallBack_V32(handle, pOutputCallBack, user);
            return nRet;
        }
        #endregion

        #region 清除自定义输出内容
        /// <summary>
        /// 清除自定义输出内容（已失效，暂未删除）
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nProcessID"></param>
        /// <returns></returns>
        public static int IMVS_ClearCustomOutputInfo(IntPtr handle, UInt32 nProcessID)
        {
            // The process ID is forwarded as the only argument besides the handle, and the status
            // comes back unchanged.
            return NativeMethods.IMVS_ClearCustomOutputInfo(handle, nProcessID);

        }
        #endregion


        #region 获得平台信息
        /// <summary>
        /// 获得平台信息
        /// </summary>
        /// <param name="pHandle"></param>
        /// <param name="pstPlatformDetailedInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetPlatformDetailedInfo(IntPtr pHandle, IntPtr pstPlatformDetailedInfo)
        {
            // Nothing here reads the buffer after the call. The caller converts it with
            // PtrToStructure or an equivalent once the status is confirmed.
            int nRet = NativeMethods.IMVS_GetPlatformDetailedInfo(pHandle, pstPlatformDetailedInfo);

            return nRet;
        }
        #endregion


        #region 订阅模块输出

        /// <summary>
        /// 订阅模块输出
        /// </summary>
        /// <param name="pHandle"></param>
        /// <param name="pstSubscribeInfo"></param>
        /// <returns></returns>
        public static int IMVS_SubscribeResultEx(IntPtr pHandle, IntPtr pstSubscribeInfo)
        {
            // The subscribe info is an unmanaged pointer that the caller prepares. The wrapper
            // does not allocate, fill or free it.
            int nRet = NativeMethods.IMVS_SubscribeResultEx(pHandle, pstSubscribeInfo);

            return nRet;
        }
        /// <summary>
        /// This takes the same kind of pointer as IMVS_SubscribeResultEx, so one prepared
        /// subscription block can serve both the subscribe and the unsubscribe call.
        /// </summary>
        public static int IMVS_UnSubscribeResultEx(IntPtr pHhandle, IntPtr pstSubscribeInfo)
        {
            int nRet = NativeMethods.IMVS_UnSubscribeResultEx(pHhandle, pstSubscribeInfo);
            return nRet;
        }
        #endregion


        #region 退出方案执行
        /// <summary>
        /// 退出方案执行
        /// </summary>
        /// <param name="pHandle"></param>
        /// <param name="waitTime"></param>
        /// <returns></returns>
        public static int IMVS_StopExecute(IntPtr pHandle, UInt32 waitTime)
        {
            // waitTime is forwarded as given. Its unit and the meaning of 0 are set by the native
            // side, not here.
            int nRet = NativeMethods.IMVS_StopExecute(pHandle, waitTime);

            return nRet;
        }

        /// <summary>
        /// This variant adds a processID, so it targets one process instead of the whole solution
        /// that IMVS_StopExecute addresses.
        /// </summary>
        public static int IMVS_StopExecute_V30(IntPtr pHandle,UInt32 processID, UInt32 waitTime)
        {
            int nRet = NativeMethods.IMVS_StopExecute_V30(pHandle, processID, waitTime);

            return nRet;
        }

        #endregion


        #region 销毁过程/模块单元接口

        #region 销毁模块单元接口
        /// <summary>
        /// 销毁模块单元接口
        /// </summary>
        /// <param name="pHandle"></param>
        /// <param name="nModuleId"></param>
        /// <returns></returns>
        public static int IMVS_CloseOneModule(IntPtr pHandle, uint nModuleId)
        {
            // Only the module ID is forwarded. Whether connections to the module are removed with
            // it is decided natively.
            int nRet = NativeMethods.IMVS_CloseOneModule(pHandle, nModuleId);

            return nRet;
        }
        #endregion

        #region 启用/禁用模块

        /// <summary>
        /// 启用模块/禁用模块
        /// </summary>
        /// <param name="pHandle"></param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="nEnableFlag">启用模块标记，0 启用 1 禁用</param>
        /// <returns>成功 0，失败 返回错误码</returns>
        public static int IMVS_EnableModule(IntPtr pHandle, UInt32 nModuleID, UInt32 nEnableFlag = 0)
        {
            // Values other than 0 and 1 are not filtered here and reach the native side unchanged.
            int nRet = NativeMethods.IMVS_EnableModule(pHandle, nModuleID, nEnableFlag);

            return nRet;
        }
        #endregion

        #region 获取对象状态

        /// <summary>
        /// 获取对象状态
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="nModuleState"></param>
        /// <returns></returns>
        public static int IMVS_GetModuleState(IntPtr handle, UInt32 nModuleID, ref UInt32 nModuleState)
        {
            // The module state is written into the caller's ref variable by native code. The
            // wrapper returns the status only, so the state should be read after a success check.
            int nRet = NativeMethods.IMVS_GetModuleState(handle, nModuleID, ref nModuleState);

            return nRet;
        }
        #endregion



        #region 连接模块

        /// <summary>
        /// 连接模块
        /// </summary>
        /// <param name="pHandle"></param>
        /// <param name="nPreModuleId"></param>
        /// <param name="nNextModuleId"></param>
        /// <returns></returns>
        public static int IMVS_ConnectOneModule(IntPtr pHandle, uint nPreModuleId, uint nNextModuleId)
        {
            // The two IDs are ordered as predecessor then successor. Swapping them asks for the
            // opposite connection direction.
            int nRet = NativeMethods.IMVS_ConnectOneModule(pHandle, nPreModuleId, nNextModuleId);

            return nRet;
        }
        #endregion


        #region 断开模块连接
        /// <summary>
        /// 断开模块连接
        /// </summary>
        /// <param name="pHandle"></param>
        /// <param name="nPreModuleId"></param>
        /// <param name="nNextModuleId"></param>
        /// <returns></returns>
        public static int IMVS_DisConnectOneModule(IntPtr pHandle, uint nPreModuleId, uint nNextModuleId)
        {
            // This takes the same predecessor/successor pair as IMVS_ConnectOneModule, so the
            // arguments of a previous connect can be replayed to undo it.
            int nRet = NativeMethods.IMVS_DisConnectOneModule(pHandle, nPreModuleId, nNextModuleId);

            return nRet;
        }
        #endregion
        #endregion


        #region 运行方案
        #region 单次运行方案
        /// <summary>
        /// 单次运行方案
        /// </summary>
        /// <param name="pHandle">接口句柄</param>
        /// <returns></returns>
        public static int IMVS_ExecuteOnce(IntPtr pHandle)
        {
            // A null pointer (IntPtr.Zero) is passed as the second native argument, so this
            // overload never supplies that parameter. Callers that need a process ID or a command
            // string use IMVS_ExecuteOnce_V30 instead.
            int nRet = NativeMethods.IMVS_ExecuteOnce(pHandle, IntPtr.Zero);

            return nRet;
        }
        #endregion


        #region 对象启动连续运行
        /// <summary>
        /// 对象启动连续运行
        /// </summary>
        /// <returns></returns>
        public static int IMVS_ContinousRunStart(IntPtr pHandle)
        {
            // Only the handle is sent. Stopping continuous running is a separate call such as
            // IMVS_StopExecute.
            int nRet = NativeMethods.IMVS_ContinousRunStart(pHandle);

            return nRet;
        }
        #endregion


        #region 执行命令
        /// <summary>
        /// strCommand defaults to null, which marshals as a null pointer, and bIsP2P defaults to
        /// false. A call with only handle and process ID therefore sends no command text.
        /// </summary>
        public static int IMVS_ExecuteOnce_V30(IntPtr pHandle, UInt32 nProcessID, string strCommand = null, bool bIsP2P = false)
        {
            // The native status is returned directly, without storing it in a local first.
            return NativeMethods.IMVS_ExecuteOnce_V30(pHandle, nProcessID, strCommand, bIsP2P);
        }
        #endregion


        #region 连续执行
        public static int IMVS_ContinousRunStart_V30(IntPtr pHandle, UInt32 nProcessID)
        {
            // This is the per-process counterpart of IMVS_ContinousRunStart. The process ID goes
            // through unchanged.
            int nRet = NativeMethods.IMVS_ContinousRunStart_V30(pHandle, nProcessID);

            return nRet;
        }
        #endregion


        #endregion



        #region 关闭解决方案
        /// <summary>
        /// 关闭解决方案
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public static int IMVS_CloseSolution(IntPtr handle)
        {
            // Only the handle is sent. Saving first, for example with IMVS_SaveSolution, is the
            // caller's job if unsaved changes matter.
            int nRet = NativeMethods.IMVS_CloseSolution(handle);

            return nRet;
        }
        #endregion

        #region 设置连续执行间隔接口

        /// <summary>
        /// 可设置指定过程连续执行间隔
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="processID"></param>
        /// <param name="millSecond"></param>
        /// <returns></returns>
        public static int IMVS_SetContinousRunInterval_V30(IntPtr handle, UInt32 processID, UInt32 millSecond)
        {
            // The interval value is sent unchanged. Per its name it is in milliseconds, and 0 is
            // not treated specially on the managed side.
            int nRet = NativeMethods.IMVS_SetContinousRunInterval_V30(handle, processID, millSecond);

            return nRet;
        }

        #endregion


        #region 获取指定过程执行间隔时间
        /// <summary>
        /// 获取指定过程执行间隔时间
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="processID"></param>
        /// <param name="millSecond"></param>
        /// <returns></returns>
        public static int IMVS_GetProcContinousRunInterval(IntPtr handle, UInt32 processID, ref UInt32 millSecond)
        {
            // The native call fills millSecond through the ref parameter. This reads back what
            // IMVS_SetContinousRunInterval_V30 stores for the same processID.
            int nRet = NativeMethods.IMVS_GetProcContinousRunInterval(handle, processID, ref millSecond);

            return nRet;
        }
        #endregion

        #region 设置解决方案连续执行间隔

        /// <summary>
        /// 设置解决方案连续执行间隔
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="millSecond"></param>
        /// <returns></returns>
        public static int IMVS_SetContinousRunInterval(IntPtr handle, UInt32 millSecond)
        {
            // This is the solution-wide form of the interval setter and has no process ID.
            int nRet = NativeMethods.IMVS_SetContinousRunInterval(handle, millSecond);

            return nRet;
        }
        #endregion


        #region 触发指定模块运行

        /// <summary>
        /// 自主触发指定模块运行
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleId"></param>
        /// <returns></returns>
        public static int IMVS_SelfExecuteOneModule(IntPtr handle, UInt32 nModuleId)
        {
            // Only the module ID is sent. The synchronous form is IMVS_SyncSelfExecuteOneModule
            // below.
            int nRet = NativeMethods.IMVS_SelfExecuteOneModule(handle, nModuleId);

            return nRet;
        }
        #endregion

        #region 自主运行模式下同步运行指定模块

        /// <summary>
        /// 自主运行模式下同步运行指定模块
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleId"></param>
        /// <returns></returns>
        public static int IMVS_SyncSelfExecuteOneModule(IntPtr handle, UInt32 nModuleId)
        {
            // This has the same arguments as IMVS_SelfExecuteOneModule but calls the separate Sync
            // native entry point.
            int nRet = NativeMethods.IMVS_SyncSelfExecuteOneModule(handle, nModuleId);

            return nRet;
        }

        #endregion

        #region 获取所有模块-列表
        /// <summary>
        /// 获取所有模块-列表
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pstModuleInfoList"></param>
        /// <returns></returns>
        public static int IMVS_GetAllModuleList(IntPtr handle, ref IntPtr pstModuleInfoList)
        {
            // pstModuleInfoList is ref IntPtr: the native side writes a pointer into the caller's
            // variable. The block it points to is neither read nor released by this wrapper.
            int nRet = NativeMethods.IMVS_GetAllModuleList(handle, ref pstModuleInfoList);
            return nRet;
        }
        #endregion

        /// <summary>
        /// 获取所有过程信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pstProcessInfoList"></param>
        /// <returns></returns>
        public static int IMVS_GetAllProcessList(IntPtr handle, IntPtr pstProcessInfoList)
        {
            // Unlike IMVS_GetAllModuleList, this passes the pointer by value. The caller supplies
            // a buffer and the native side fills it in place.
            int nRet = NativeMethods.IMVS_GetAllProcessList(handle, pstProcessInfoList);

            return nRet;
        }


        #region 设置模块显示名

        /// <summary>
        /// 设置模块显示名
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="strDisplayName"></param>
        /// <returns></returns>
        public static int IMVS_SetModuDisplayName(IntPtr handle, UInt32 nModuleID, String strDisplayName)
        {
            // The display name is passed as a managed string, so conversion to the native string
            // form follows the NativeMethods declaration.
            return NativeMethods.IMVS_SetModuDisplayName(handle, nModuleID, strDisplayName);

        }
        #endregion


        #region 设置过程名

        /// <summary>
        /// 设置过程名
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nProcessID"></param>
        /// <param name="strProcName"></param>
        /// <returns></returns>
        public static int IMVS_SetProcName(IntPtr handle, UInt32 nProcessID, String strProcName)
        {
            // The process ID and new name are forwarded. Duplicate or empty names are left to
            // native code.
            return NativeMethods.IMVS_SetProcName(handle, nProcessID, strProcName);

        }
        #endregion 

        #region 设置回调属性
        /// <summary>
        /// 设置回调属性
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="nCallbackStatus"></param>
        /// <returns></returns>
        public static int IMVS_CtrlCallBackModuResult(IntPtr handle, UInt32 nModuleID, UInt32 nCallbackStatus)
        {
            // nCallbackStatus is forwarded as a raw uint. Its legal values are not enforced here.
            return NativeMethods.IMVS_CtrlCallBackModuResult(handle, nModuleID, nCallbackStatus);

        }
        #endregion



        #region  保存解决方案

        /// <summary>
        /// 保存解决方案
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="strPath"></param>
        /// <param name="strPassWord"></param>
        /// <param name="pData"></param>
        /// <param name="nDataLen"></param>
        /// <returns></returns>
        public static int IMVS_SaveSolution(IntPtr handle, String strPath, String strPassWord, IntPtr pData, UInt32 nDataLen)
        {
            // pData and nDataLen describe a caller-owned unmanaged buffer that is passed alongside
            // the path and password. The wrapper neither copies nor frees it.
            int nRet = NativeMethods.IMVS_SaveSolution(handle, strPath, strPassWord, pData, nDataLen);

            return nRet;
        }
        #endregion

        #region 检查解决方案

        /// <summary>
        /// 检查解决方案
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="pnHasPwd"></param>
        /// <param name="pnValidFormat"></param>
        /// <returns></returns>
        public static int IMVS_CheckSolution(string strPath, ref UInt32 pnHasPwd, ref UInt32 pnValidFormat)
        {
            // No handle is needed. Both flags come back through ref variables that the native side
            // writes, so this can run before a handle exists.
            int nRet = NativeMethods.IMVS_CheckSolution(strPath, ref pnHasPwd, ref pnValidFormat);

            return nRet;

        }
        #endregion

        /// <summary>
        /// 检查解决方案密码
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="strPassWord"></param>
        /// <param name="pnIsCorrect"></param>
        /// <returns></returns>
        public static int IMVS_CheckPassword(string strPath, string strPassWord, ref int pnIsCorrect)
        {
            // pnIsCorrect is an int result flag written by the native side. The returned int is a
            // separate status, so both must be checked.
            int nRet = NativeMethods.IMVS_CheckPassword(strPath, strPassWord, ref pnIsCorrect);

            return nRet;
        }


        #region 获得解决方案的版本信息
        /// <summary>
        /// 获得解决方案的版本信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="strPath"></param>
        /// <param name="strPassWord"></param>
        /// <param name="pstSolutionVersionInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetSolutionVersion(IntPtr handle, String strPath, String strPassWord, ref IMVS_SOLUTION_VERSION_INFO pstSolutionVersionInfo)
        {
            // The version info struct is passed by ref and filled in place. A success status is
            // what makes its fields meaningful.
            int nRet = NativeMethods.IMVS_GetSolutionVersion(handle, strPath, strPassWord, ref pstSolutionVersionInfo);

            return nRet;
        }
        #endregion


        /// <summary>
        /// 加载解决方案
        /// </summary> 
        /// <param name="handle"></param>
        /// <param name="strPath">方案路径</param>
        /// <param name="strPassWord">方案秘钥</param>
        /// <param name="bCheckSolFlag">是否检查方案</param>
        /// <param name="bReportSilenceRunFlag">是否上报无窗体运行标记</param>
        /// <returns></returns>
        public static int IMVS_LoadSolution(IntPtr handle, String strPath, String strPassWord, bool bCheckSolFlag = true, bool bReportSilenceRunFlag = true)
        {
            // Both flags default to true, so a call with only handle, path and password asks for
            // the solution check and for the silent-run report.
            int nRet = NativeMethods.IMVS_LoadSolution(handle, strPath, strPassWord, bCheckSolFlag, bReportSilenceRunFlag);

            return nRet;
        }
        #region 获取错误码
        /// <summary>
        /// // 获取当前线程错误码信息
        /// </summary>
        /// <returns>返回错误码</returns>
        public static String IMVS_GetLastError()
        {
            // The string comes straight from the NativeMethods declaration's return marshaling.
            // Per its description it reflects the calling thread, so call it on the thread whose
            // call failed.
            return NativeMethods.IMVS_GetLastError();
        }
        #endregion


        #region 增加模块



        #region 增加模块
        /// <summary>
        /// 增加模块
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pstSyncAddModuInput"></param>
        /// <param name="pstModuleInfo"></param>
        /// <returns></returns>
        public static int IMVS_AddOneModule(IntPtr handle, ref IMVS_SYNC_ADD_ONE_MODULE_INFO pstSyncAddModuInput, ref IMVS_MODULE_INFO pstModuleInfo)
        {
            // Both structs are passed by ref. The input describes the module to add, and
            // pstModuleInfo receives what native code writes back about the new module.
            int nRet = NativeMethods.IMVS_AddOneModule(handle, ref pstSyncAddModuInput, ref pstModuleInfo);
            return nRet;
        }
        #endregion



        #region 同步增加模块

        /// <summary>
        /// 同步增加模块
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="strModuleName"></param>
        /// <param name="nProcessId"></param>
        /// <returns></returns>
        public static int IMVS_AddOneModule(IntPtr handle, String strModuleName, UInt32 nProcessId)
        {

            int nRet = NativeMethods.IMVS_AddOneModuleWithProcId(handle, strModuleName, nProcessId);

            return nRet;
        }

        #endregion




        #region 增加新过程

        /// <summary>
        /// 增加新过程
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="strDisplayName"></param>
        /// <param name="stPrcInfo"></param>
        /// <returns></returns>
        public static int IMVS_AddOneProcess(IntPtr handle, String strDisplayName, ref  IMVS_PROCESS_INFO stPrcInfo)
        {
            // stPrcInfo is by ref, so information the native side writes about the created process
            // is visible to the caller after a success status.
            int nRet = NativeMethods.IMVS_AddOneProcess(handle, strDisplayName, ref stPrcInfo);
            return nRet;

        }
        #endregion
        #endregion

        #region 获取模块参数值
        /// <summary>
        /// 获取模块参数值
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="strName"></param>
        /// <param name="nStrValueSize"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static int IMVS_GetParamValue(IntPtr handle, UInt32 nModuleID, String strName, int nStrValueSize, ref String strValue)
        {
            // The caller chooses the byte size of the unmanaged receive buffer. The same figure,
            // cast to uint, is passed to native code as the buffer capacity. A negative
            // nStrValueSize would make AllocHGlobal throw before any native call.
            IntPtr p = Marshal.AllocHGlobal(nStrValueSize);
            int nRet = NativeMethods.IMVS_GetParamValue(handle, nModuleID, strName, (uint)nStrValueSize, p);
            // strValue is only replaced on status 0. On failure the caller's previous string is
            // left in place.
            if (0 == nRet)
            {
                // The received bytes are decoded as UTF-8 into a managed string through
                // UTF8Marshaler.
                strValue = (String)UTF8Marshaler.GetInstance("cookie").MarshalNativeToManaged(p);
            }
            // The block is freed on both the success and the failure path, once the string has
            // been copied out.
            Marshal.FreeHGlobal(p);
            return nRet;
        }
        /// <summary>
        /// This convenience overload fixes the buffer at 4096 bytes. For example, a call here
        /// allocates 4096 bytes, tells the native side the capacity is 4096, and decodes the result
        /// on status 0.
        /// </summary>
        public static int IMVS_GetParamValue(IntPtr handle, UInt32 nModuleID, String strName, ref String strValue)
        {
            return IMVS_GetParamValue(handle, nModuleID, strName, 4096, ref strValue);

        }
        #endregion


        /// <summary>
        /// 设置模块参数值
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="strName"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static int IMVS_SetParamValue(IntPtr handle, UInt32 nModuleID, String strName, String strValue)
        {
            // Both name and value go over as managed strings. Any parsing of the value into a
            // number or other type happens natively.
            int nRet = NativeMethods.IMVS_SetParamValue(handle, nModuleID, strName, strValue);
            return nRet;

        }


        /// <summary>
        /// 设置全局配置参数值
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="strName"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static int IMVS_SetGlobalConfig(IntPtr handle, UInt32 nModuleID, String strName, String strValue)
        {
            // This has the same shape as IMVS_SetParamValue, but the call goes to the native
            // global-configuration setter.
            int nRet = NativeMethods.IMVS_SetGlobalConfig(handle, nModuleID, strName, strValue);
            return nRet;

        }

        /// <summary>
        /// 获取全局配置参数值
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="strName"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static int IMVS_GetGlobalConfig(IntPtr handle, UInt32 nModuleID, String strName, ref String strValue)
        {

            // The buffer size is fixed at 4096 bytes here, with no overload to change it.
            IntPtr p = Marshal.AllocHGlobal(4096);
            // The capacity is given as 4096u, which matches the allocation above, so the native
            // side is told the true buffer size.
            int nRet = NativeMethods.IMVS_GetGlobalConfig(handle, nModuleID, strName, 4096u, p);
            // As in IMVS_GetParamValue, the out string is touched only when the status is 0.
            if (0 == nRet)
            {
                // The contents are decoded as UTF-8 before the block is released.
                strValue = (String)UTF8Marshaler.GetInstance("cookie").MarshalNativeToManaged(p);
            }
            // The block is released on every path that reaches this point, success or failure.
            Marshal.FreeHGlobal(p);

            return nRet;
        }


        #region  增加/设置图片源模块参数
        /// <summary>
        ///  增加/设置图片源模块参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="strParam"></param>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static int IMVS_SetParamValueForImageSource(IntPtr handle, UInt32 nModuleID, String strParam, String strPath)
        {
            // The parameter name and the file path are forwarded as two separate strings. The path
            // is not checked for existence on the managed side.
            int nRet = NativeMethods.IMVS_SetParamValueForImageSource(handle, nModuleID, strParam, strPath);
            return nRet;

        }
        #endregion

        #region 删除过程

        /// <summary>
        /// 删除过程
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nProcessID"></param>
        /// <returns></returns>
        public static int IMVS_DeleteOneProcess(IntPtr handle, UInt32 nProcessID)
        {

            // Only the process ID is sent. Closing modules inside that process individually is not
            // needed here.
            return NativeMethods.IMVS_DeleteOneProcess(handle, nProcessID);

        }
        #endregion  删除过程



        #region 运行全局控制器
        /// <summary>
        /// 运行全局控制器
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public static int IMVS_ExecuteOnce4GlobalScript(IntPtr handle)
        {
            // This is a single run of the global controller. The continuous form and the stop call
            // are the next two methods.
            return NativeMethods.IMVS_ExecuteOnce4GlobalScript(handle);

        }
        #endregion

        #region 连续运行全局控制器
        /// <summary>
        /// 连续运行全局控制器
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public static int IMVS_ContinousRunStart4GlobalScript(IntPtr handle)
        {
            // The run continues until IMVS_StopExecute4GlobalScript is called.
            return NativeMethods.IMVS_ContinousRunStart4GlobalScript(handle);

        }
        #endregion  

        #region 退出全局控制器接口
        /// <summary>
        /// 退出全局控制器接口
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public static int IMVS_StopExecute4GlobalScript(IntPtr handle)
        {
            // This ends what IMVS_ContinousRunStart4GlobalScript or IMVS_ExecuteOnce4GlobalScript
            // started. It takes no wait time, unlike IMVS_StopExecute.
            return NativeMethods.IMVS_StopExecute4GlobalScript(handle);

        }
        #endregion


        /// <summary>
        /// 获取某过程的所有模块列表
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nProcessID"></param>
        /// <param name="pModuList"></param>
        /// <returns></returns>
        public static int IMVS_GetModuleListInProcess(IntPtr handle, uint nProcessID, ref IntPtr pModuList)
        {
            // The native side writes a pointer to the module list into pModuList. Reading and
            // releasing that block is left to the caller.
            return NativeMethods.IMVS_GetModuleListInProcess(handle, nProcessID, ref pModuList);
        }



        #region 根据模块类型获取所有已创建的模块
        /// <summary>
        /// 根据模块类型获取所有已创建的模块
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleType"></param>
        /// <param name="pstModuleInfoList"></param>
        /// <returns></returns>
        public static int IMVS_GetModuleListByType(IntPtr handle, uint nModuleType, ref IntPtr pstModuleInfoList)
        {
            // nModuleType is a raw uint filter. As with the other list getters, the result pointer
            // is written through ref.
            return NativeMethods.IMVS_GetModuleListByType(handle, nModuleType, ref pstModuleInfoList);
        }
        #endregion




        #region 获取二次接管状态信息

        /// <summary>
        /// 获取二次接管状态信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="takeoverInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetTakeoverStatus(IntPtr handle, ref IMVS_STATUS_TAKEOVER_INFO takeoverInfo)
        {
            // takeoverInfo is filled in place through ref. It is read independently of
            // IMVS_DestroyHandle's nTakeoverType.
            return NativeMethods.IMVS_GetTakeoverStatus(handle, ref takeoverInfo);
        }

        #endregion



        #region 获取平台的详细信息
        /// <summary>
        /// 获取平台的详细信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="platformInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetPlatformDetailedInfo(IntPtr handle, ref IMVS_PLATFORM_DETAILED_INFO platformInfo)
        {
            // This overload passes the struct by ref, so the marshaler copies it in and out. It is
            // the managed-friendly alternative to the raw-pointer overload near the top.
            return NativeMethods.IMVS_GetPlatformDetailedInfo(handle, ref platformInfo);
        }
        #endregion

        #region 获取/设置自动加载解决方案信息

        /// <summary>
        /// 获取自动加载解决方案信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="solInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetAutoLoadSolution(IntPtr handle, ref IMVS_AUTO_LOAD_SOLUTION_INFO solInfo)
        {
            // The struct is filled in place, so the caller sees the stored auto-load settings
            // after a success status.
            return NativeMethods.IMVS_GetAutoLoadSolution(handle, ref solInfo);
        }

        /// <summary>
        /// 设置自动加载解决方案信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="solInfo"></param>
        /// <returns></returns>
        public static int IMVS_SetAutoLoadSolution(IntPtr handle, ref IMVS_AUTO_LOAD_SOLUTION_INFO solInfo)
        {
            // The struct goes by ref, so any native change to it is visible to the caller after
            // the call.
            return NativeMethods.IMVS_SetAutoLoadSolution(handle, ref solInfo);
        }

        #endregion

        #region 屏蔽模块回调结果接口
        /// <summary>
        /// 屏蔽模块回调结果接口
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="shieldFlag">true：屏蔽回调 false：不屏蔽回调</param>
        /// <returns></returns>
        public static int IMVS_ShieldModuleCbResult(IntPtr handle, UInt32 shieldFlag = 0)
        {
            // The flag goes to native code unchanged, so values above 1 are not normalised to 1.
            return NativeMethods.IMVS_ShieldModuleCbResult(handle, shieldFlag);
        }

        /// <summary>
        /// 屏蔽过程接口
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nProcessID"></param>
        /// <param name="nShieldFlag"></param>
        /// <returns></returns>
        public static int IMVS_ShieldProcess(IntPtr handle, UInt32 nProcessID, UInt32 nShieldFlag)
        {
            // This shields a single process by ID. The whole-solution shield state can be read
            // with IMVS_GetAllProcedureShieldState.
            return NativeMethods.IMVS_ShieldProcess(handle, nProcessID, nShieldFlag);
        }



        /// <summary>
        /// 获取过程屏蔽状态
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nProcessID"></param>
        /// <param name="nShieldFlag"></param>
        /// <returns></returns>
        public static int IMVS_GetProcedureShieldGlobalCtrl(IntPtr handle, UInt32 nProcessID, ref UInt32 nShieldFlag)
        {
            // The per-process shield flag is written back through ref. It reads the state set by
            // IMVS_ShieldProcess.
            return NativeMethods.IMVS_GetProcedureShieldGlobalCtrl(handle, nProcessID, ref nShieldFlag);
        }

        #endregion


        #region 拷贝模块参数
        /// <summary>
        /// 同类型模块拷贝模块参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nSrcModuleId"></param>
        /// <param name="nDstModuleId"></param>
        /// <returns></returns>
        public static int IMVS_CopyModuleParam(IntPtr handle, UInt32 nSrcModuleId, UInt32 nDstModuleId)
        {
            // Source and destination come in that order. Per the summary, both must be modules of
            // the same type, but nothing on this side checks that.
            return NativeMethods.IMVS_CopyModuleParam(handle, nSrcModuleId, nDstModuleId);
        }
        #endregion


        #region 设置模块self运行的触发信号
        /// <summary>
        /// 设置模块self运行的触发信号
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public static int IMVS_SetServerReadyEvent(IntPtr handle)
        {
            // Only the handle is forwarded. The event it raises is used by the self-run calls such
            // as IMVS_SelfExecuteOneModule.
            return NativeMethods.IMVS_SetServerReadyEvent(handle);
        }
        #endregion

        /// <summary>
        /// 工具端模块自主运行函数，调用之前请先加载方案。
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stCameraInfoList"></param>
        /// <returns></returns>
        public static int IMVS_MakeModulesPrepared(IntPtr handle, IMVS_CAMERA_PIC_INFO_LIST stCameraInfoList)
        {
            // A fresh struct is built rather than marshaling the caller's struct, so the marshaled
            // copy has exactly the array lengths this method sets.
            IMVS_CAMERA_PIC_INFO_LIST stCameraInfoList4Inner = default(IMVS_CAMERA_PIC_INFO_LIST);
            // The inner list has 256 slots. Entries the caller does not supply stay at their
            // default values.
            stCameraInfoList4Inner.stCamPicInfoList = new IMVS_CAMERA_PIC_INFO[256];
            // The count and the all-modules flag are copied from the caller unchanged, even when
            // the caller's array is null.
            stCameraInfoList4Inner.nNum = stCameraInfoList.nNum;
            stCameraInfoList4Inner.nIsAllModuRun = stCameraInfoList.nIsAllModuRun;

            Int32 i = 0;

            // If the caller's list array is null, no entries are copied and every slot of the
            // inner array stays default.
            if (stCameraInfoList.stCamPicInfoList != null)
            {
                if (stCameraInfoList.nNum > 0 )
                {
                    // Only the first nNum entries are copied. For example, nNum = 3 copies entries
                    // 0, 1 and 2 and leaves 3 through 255 at their defaults.
                    for (i = 0; i < stCameraInfoList.nNum; i++)
                    {
                        stCameraInfoList4Inner.stCamPicInfoList[i] = stCameraInfoList.stCamPicInfoList[i];

                    }
                }
            }

            // The reserved field is copied only when the caller set it. Otherwise the inner struct
            // keeps its default value.
            if (stCameraInfoList.nReserved != null)
            {
                // Array.Resize on the default (null) reference creates a new four-element array,
                // so the inner struct always ends up with four reserved values here.
                Array.Resize(ref stCameraInfoList4Inner.nReserved, 4);
                // The loop reads exactly four elements from the caller's reserved array, whatever
                // length that array has.
                for (i = 0; i < 4; i++)
                {
                    stCameraInfoList4Inner.nReserved[i] = stCameraInfoList.nReserved[i];

                }
            }

            IntPtr pstCameraInfoList = new IntPtr(0);

            // The unmanaged block is sized by Marshal.SizeOf of the list type, so it matches the
            // fixed layout the marshaler writes.
            pstCameraInfoList = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMVS_CAMERA_PIC_INFO_LIST)));

            // The managed struct, including the 256-entry array, is serialised into the unmanaged
            // block before the native call sees it.
            Marshal.StructureToPtr(stCameraInfoList4Inner, pstCameraInfoList, true);

            // The native function receives a pointer instead of a ref struct, which is why this
            // wrapper does the marshaling itself.
            int nRet = NativeMethods.IMVS_MakeModulesPreparedBySelfRun(handle, pstCameraInfoList);

            // The block is freed right after the call returns. The native side must not keep the
            // pointer past this call.
            Marshal.FreeHGlobal(pstCameraInfoList);

            // The local is reset to zero after freeing, so it no longer refers to released memory.
            pstCameraInfoList = IntPtr.Zero;

            return nRet;
        }

        /// <summary>
        /// 设置过程运行策略接口
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stProcRunPolicyInfo"></param>
        /// <returns></returns>
        public static int IMVS_SetProcedureRunPolicy(IntPtr handle, IMVS_PROCEDURE_RUN_POLICY stProcRunPolicyInfo)
        {
            // The struct is taken by value and then passed by ref to native code. Anything the
            // native side writes lands in the local copy and is not returned to the caller.
            return NativeMethods.IMVS_SetProcedureRunPolicy(handle, ref stProcRunPolicyInfo);

        }

        /// <summary>
        ///  获取过程运行策略接口
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stProcRunPolicyInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetProcedureRunPolicy(IntPtr handle, ref IMVS_PROCEDURE_RUN_POLICY stProcRunPolicyInfo)
        {
            // Here the parameter is ref all the way through, so the caller receives the run policy
            // that native code writes.
            return NativeMethods.IMVS_GetProcedureRunPolicy(handle, ref stProcRunPolicyInfo);


        }

        #region 获取解决方案路径与密码
        /// <summary>
        /// 获取解决方案路径与密码
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nPathSize"></param>
        /// <param name="strSolPath"></param>
        /// <param name="nRealPathSize"></param>
        /// <param name="nPasswordSize"></param>
        /// <param name="strPassword"></param>
        /// <param name="nRealPwdSize"></param>
        /// <returns></returns>
        public static int IMVS_GetSolutionPath(IntPtr handle, uint nPathSize, IntPtr strSolPath, ref uint nRealPathSize, uint nPasswordSize, IntPtr strPassword, ref uint nRealPwdSize)
        {
            // Both string buffers belong to the caller, with nPathSize and nPasswordSize as their
            // capacities. The native side reports the real lengths through nRealPathSize and
            // nRealPwdSize, and nothing is decoded here.
            return NativeMethods.IMVS_GetSolutionPath(handle, nPathSize, strSolPath, ref nRealPathSize, nPasswordSize, strPassword, ref nRealPwdSize);

        }
        #endregion

        /// <summary>
        /// 获取处理器基本信息接口 
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stProcessorInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetProcessorInfo(IntPtr handle, ref IMVS_PROCESSOR_INFO stProcessorInfo)
        {
            // The processor info struct is filled in place through ref.
            return NativeMethods.IMVS_GetProcessorInfo(handle, ref stProcessorInfo);


        }

        /// <summary>
        /// 拷贝算法模块参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nSrcModuID"></param>
        /// <param name="nDstModuID"></param>
        /// <returns></returns>
        public static int IMVS_CopyModuleAlgParam(IntPtr handle, uint nSrcModuID, uint nDstModuID)
        {
            // Source then destination, as in IMVS_CopyModuleParam, but this calls the separate
            // native entry point for the algorithm parameters.
            return NativeMethods.IMVS_CopyModuleAlgParam(handle, nSrcModuID, nDstModuID);


        }

        /// <summary>
        /// 设置默认参数值-恢复默认
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <returns></returns>
        public static int IMVS_SetDefaultParamList(IntPtr handle, uint nModuleID)
        {
            // Only the module ID is sent. Any parameter the module had is reset by the native
            // side, with nothing kept on the managed side.
            return NativeMethods.IMVS_SetDefaultParamList(handle, nModuleID);
        }



        /// <summary>
        /// 设置group模块输入输出(新接口)
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stGroupIOInfoList"></param>
        /// <returns></returns>
        public static int IMVS_SetGroupIO(IntPtr handle, IMVS_GROUP_IO_INFO_LIST stGroupIOInfoList)
        {

            // The local is first set to a zero pointer and then immediately replaced by the
            // allocation.
            IntPtr pstGroupIOInfoList = new IntPtr(0);
            // The block size comes from the declared struct layout, not from the number of entries
            // the caller filled in.
            pstGroupIOInfoList = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMVS_GROUP_IO_INFO_LIST)));
            // Unlike IMVS_MakeModulesPrepared, the caller's struct is marshaled as it stands, with
            // no copy into a sized array. Its arrays must already fit the layout the marshaler
            // expects.
            Marshal.StructureToPtr(stGroupIOInfoList, pstGroupIOInfoList, true);
            int nRet = NativeMethods.IMVS_SetGroupIO(handle, pstGroupIOInfoList);
            // The block is released as soon as the native call returns, on both the success and
            // the error status.
            Marshal.FreeHGlobal(pstGroupIOInfoList);
            pstGroupIOInfoList = IntPtr.Zero;
            return nRet;
        }

        /// <summary>
        ///设置process模块输入输出接口
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stPrcIOInfoList"></param>
        /// <returns></returns>
        public static int IMVS_SetProcedureIO(IntPtr handle, IMVS_PROCEDURE_IO_INFO_LIST stPrcIOInfoList)
        {
            // This follows the same allocate, marshal, call and free sequence as IMVS_SetGroupIO,
            // applied to the procedure IO list.
            IntPtr pstPrcIOInfoList = new IntPtr(0);
            pstPrcIOInfoList = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMVS_PROCEDURE_IO_INFO_LIST)));
            // The caller's struct is written directly into unmanaged memory. No entry count is
            // checked here.
            Marshal.StructureToPtr(stPrcIOInfoList, pstPrcIOInfoList, true);
            int nRet = NativeMethods.IMVS_SetProcedureIO(handle, pstPrcIOInfoList);
            // The block is freed right after the native call, so the native side must finish with
            // it during the call.
            Marshal.FreeHGlobal(pstPrcIOInfoList);
            pstPrcIOInfoList = IntPtr.Zero;
            return nRet;
        }






        /// <summary>
        /// 绑定全局变量参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stGlobalVarInfo"></param>
        /// <returns></returns>
        public static int IMVS_BindGlobalVarParam(IntPtr handle, IMVS_BIND_GLOBALVAR_PARAM_INFO_LIST stGlobalVarInfo)
        {
            // A fresh inner struct is built so its binding array has a known length before
            // marshaling.
            IMVS_BIND_GLOBALVAR_PARAM_INFO_LIST stGlobalVarInfo4Inner = default(IMVS_BIND_GLOBALVAR_PARAM_INFO_LIST);
            // The binding array holds 128 entries. Unused slots stay default and only nNum tells
            // the native side how many are real.
            stGlobalVarInfo4Inner.astBindGlobalVarList = new IMVS_BIND_GLOBALVAR_PARAM_INFO[128];
            // The count comes from the caller even when the caller's array is null, in which case
            // every slot stays default.
            stGlobalVarInfo4Inner.nNum = stGlobalVarInfo.nNum;

            if (stGlobalVarInfo.astBindGlobalVarList != null)
            {
                // The loop copies entries 0 up to nNum − 1. For example, nNum = 2 copies two
                // bindings and leaves 126 default slots.
                for (UInt32 i = 0; i < stGlobalVarInfo.nNum; i++)
                {
                    stGlobalVarInfo4Inner.astBindGlobalVarList[i] = stGlobalVarInfo.astBindGlobalVarList[i];
                }
            }

            IntPtr pstgetGlobalVar4BindParam = new IntPtr(0);
            // The size is taken from the list type's declared layout, which includes all 128
            // slots.
            pstgetGlobalVar4BindParam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMVS_BIND_GLOBALVAR_PARAM_INFO_LIST)));
            // Passing true releases any marshaled sub-allocations the block holds before it is
            // overwritten.
            Marshal.StructureToPtr(stGlobalVarInfo4Inner, pstgetGlobalVar4BindParam, true);
            int ret = NativeMethods.IMVS_BindGlobalVarParam(handle, pstgetGlobalVar4BindParam);
            // The block is freed before returning, so the native side must not hold on to the
            // list.
            Marshal.FreeHGlobal(pstgetGlobalVar4BindParam);
            pstgetGlobalVar4BindParam = IntPtr.Zero;
            return ret;
        }

        //解除全局变量绑定
        public static int IMVS_UnBindGlobalVarParam(IntPtr handle, IMVS_UNBIND_GLOBALVAR_PARAM_INFO_LIST stGlobalVarInfo)
        {
            IMVS_UNBIND_GLOBALVAR_PARAM_INFO_LIST stGlobalVarInfo4Inner = default(IMVS_UNBIND_GLOBALVAR_PARAM_INFO_LIST);
            // This uses the same 128-slot layout as the bind call, so one list shape describes
            // both binding and unbinding.
            stGlobalVarInfo4Inner.astBindGlobalVarList = new IMVS_UNBIND_GLOBALVAR_PARAM_INFO[128];
            stGlobalVarInfo4Inner.nNum = stGlobalVarInfo.nNum;

            if (stGlobalVarInfo.astBindGlobalVarList != null)
            {
                // Only nNum entries are copied across. The rest of the 128 slots stay at their
                // default values.
                for (UInt32 i = 0; i < stGlobalVarInfo.nNum; i++)
                {
                    stGlobalVarInfo4Inner.astBindGlobalVarList[i] = stGlobalVarInfo.astBindGlobalVarList[i];
                }
            }
            IntPtr pstgetGlobalVar4UnBindParam = new IntPtr(0);
            // The block is allocated with Marshal.SizeOf of the bind list type and then receives
            // the unbind list.
            pstgetGlobalVar4UnBindParam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMVS_BIND_GLOBALVAR_PARAM_INFO_LIST)));
            // The padded inner struct is written, not the caller's original, so the marshaled
            // array length is the fixed 128.
            Marshal.StructureToPtr(stGlobalVarInfo4Inner, pstgetGlobalVar4UnBindParam, true);
            int ret = NativeMethods.IMVS_UnBindGlobalVarParam(handle, pstgetGlobalVar4UnBindParam);
            // Freed right after the native call, whatever status it returns.
            Marshal.FreeHGlobal(pstgetGlobalVar4UnBindParam);
            pstgetGlobalVar4UnBindParam = IntPtr.Zero;
            return ret;
        }

        //获取全局变量绑定列表
        public static int IMVS_GetBindGlobalVarParam(IntPtr handle, UInt32 nModuleId, Int32 nIndex, Int32 nQueNum, ref IMVS_GET_BIND_GLOBALVAR_PARAM_INFO_LIST stGlobalVarInfo)
        {

            IntPtr pstgetGlobalVar4GetBindParam = new IntPtr(0);

            // The unmanaged block is sized from the declared list layout, so the native side has
            // room for a full list.
            pstgetGlobalVar4GetBindParam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMVS_GET_BIND_GLOBALVAR_PARAM_INFO_LIST)));


            // The caller's struct is marshaled in first, so any fields it set are present in the
            // block when the native side reads it.
            Marshal.StructureToPtr(stGlobalVarInfo, pstgetGlobalVar4GetBindParam, true);

            // nIndex and nQueNum are forwarded as they are. Negative values are not rejected here.
            int nRet = NativeMethods.IMVS_GetBindGlobalVarParam(handle, nModuleId, nIndex, nQueNum, pstgetGlobalVar4GetBindParam);
            // The block is read back into the caller's struct whether or not the status is a
            // success, so on failure the struct holds whatever the block contains.
            stGlobalVarInfo = (IMVS_GET_BIND_GLOBALVAR_PARAM_INFO_LIST)Marshal.PtrToStructure(pstgetGlobalVar4GetBindParam, typeof(IMVS_GET_BIND_GLOBALVAR_PARAM_INFO_LIST));

            // The block is freed only after the read-back, which is the order needed for the
            // results to survive.
            Marshal.FreeHGlobal(pstgetGlobalVar4GetBindParam);
            pstgetGlobalVar4GetBindParam = IntPtr.Zero;
            return nRet;

        }


        /// <summary>
        /// 创建模块参数间绑定关系
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stModuleVarInfo"></param>
        /// <returns></returns>
        public static int IMVS_SetModuleParamBinding(IntPtr handle, IMVS_BIND_MODULE_PARAM_INFO_LIST stModuleVarInfo)
        {
            // A fresh inner struct is built so the module binding array has a known length of 128
            // before marshaling.
            IMVS_BIND_MODULE_PARAM_INFO_LIST stModuleVarInfo4Inner = default(IMVS_BIND_MODULE_PARAM_INFO_LIST);
            // As with the global variable bindings, 128 slots are created and only the first nNum
            // are filled from the caller.
            stModuleVarInfo4Inner.astBindModuVarList = new IMVS_BIND_MODULE_PARAM_INFO[128];
            stModuleVarInfo4Inner.nNum = stModuleVarInfo.nNum;

            // A null caller array leaves all 128 slots default while nNum is still forwarded.
            if (stModuleVarInfo.astBindModuVarList != null)
            {
                for (UInt32 i = 0; i < stModuleVarInfo.nNum; i++)
                {
                    stModuleVarInfo4Inner.astBindModuVarList[i] = stModuleVarInfo.astBindModuVarList[i];
                }
            }

            IntPtr pstModuleVarInfo = new IntPtr(0);
            pstModuleVarInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMVS_BIND_MODULE_PARAM_INFO_LIST)));
            // The padded inner struct, not the caller's, is written to unmanaged memory.
            Marshal.StructureToPtr(stModuleVarInfo4Inner, pstModuleVarInfo, true);
            int ret = NativeMethods.IMVS_SetModuleParamBinding(handle, pstModuleVarInfo);
            // The block is freed immediately after the native call.
            Marshal.FreeHGlobal(pstModuleVarInfo);
            pstModuleVarInfo = IntPtr.Zero;
            return ret;
        }


        /// <summary>
        /// 删除模块参数间绑定关系
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stModuleVarInfo"></param>
        /// <returns></returns>
        public static int IMVS_DelModuleParamBinding(IntPtr handle, IMVS_UNBIND_MODULE_PARAM_INFO_LIST stModuleVarInfo)
        {
            // The struct arrives by value and then goes to native code by ref, so the marshaler
            // handles it and native writes do not reach the caller.
            return NativeMethods.IMVS_DelModuleParamBinding(handle, ref stModuleVarInfo);
        }

        /// <summary>
        /// 获取模块参数绑定列表
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleId"></param>
        /// <param name="nIndex"></param>
        /// <param name="nQueNum"></param>
        /// <param name="stModuleVarInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetModuleParamBindingList(IntPtr handle, UInt32 nModuleId, Int32 nIndex, Int32 nQueNum, ref IMVS_GET_BIND_MODULE_PARAM_INFO_LIST stModuleVarInfo)
        {
            // This follows the same round-trip pattern as IMVS_GetBindGlobalVarParam, for
            // module-to-module bindings.
            IntPtr pstModuleVarInfo = new IntPtr(0);

            pstModuleVarInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMVS_GET_BIND_MODULE_PARAM_INFO_LIST)));
            // The caller's struct is copied in so any preset fields are visible to the native
            // side.
            Marshal.StructureToPtr(stModuleVarInfo, pstModuleVarInfo, true);
            // nIndex and nQueNum pick the window of bindings and are forwarded without range
            // checks.
            int nRet = NativeMethods.IMVS_GetModuleParamBindingList(handle, nModuleId, nIndex, nQueNum, pstModuleVarInfo);
            // The read-back happens before the free and regardless of the status value.
            stModuleVarInfo = (IMVS_GET_BIND_MODULE_PARAM_INFO_LIST)Marshal.PtrToStructure(pstModuleVarInfo, typeof(IMVS_GET_BIND_MODULE_PARAM_INFO_LIST));
            Marshal.FreeHGlobal(pstModuleVarInfo);
            // The local is reset to zero after the free, so it does not refer to released memory.
            pstModuleVarInfo = IntPtr.Zero;
            return nRet;
        }

        /// <summary>
        ///  轻量级存盘
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nRecvWaitTime"></param>
        /// <returns></returns>
        public static int IMVS_LightSaveSolution(IntPtr handle, UInt32 nRecvWaitTime)
        {
            // nRecvWaitTime is forwarded as given. Its unit is defined natively.
            return NativeMethods.IMVS_LightSaveSolution(handle, nRecvWaitTime);
        }



        /// <summary>
        /// 通知服务端加载解决方案完毕
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nClientType">0x10代表非加密狗工具端（指VM.exe），0x20代表加密狗版工具端（指VM_Dongle.exe）,0x30代表服务端工具（包含非加密狗工具端、加密狗工具端以及服务端独立运行框架）</param>
        /// <param name="nErrorCode">出错码分为客户端自定义和服务端自定义，服务端自定义包含0和IMVS_ERROR_LOAD_SHIELD。削减001、003和004</param>
        /// <returns></returns>
        public static int IMVS_NotifyLoadSolutionEnd(IntPtr handle, uint nClientType, int nErrorCode)
        {
            // nClientType and nErrorCode go through raw. The accepted codes listed in the
            // parameter description are not checked here.
            return NativeMethods.IMVS_NotifyLoadSolutionEnd(handle, nClientType, nErrorCode);
        }

        /// <summary>
        /// 导出过程
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nProcessId"></param>
        /// <param name="strPath"></param>
        /// <param name="strPassword"></param>
        /// <returns></returns>
        public static int IMVS_ExportProcess(IntPtr handle, uint nProcessId, String strPath, string strPassword)
        {
            // This is the asynchronous export. IMVS_SyncExportProcess below takes identical
            // arguments.
            return NativeMethods.IMVS_ExportProcess(handle, nProcessId, strPath, strPassword);
        }


        /// <summary>
        /// 同步导出过程
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nProcessId"></param>
        /// <param name="strPath"></param>
        /// <param name="strPassword"></param>
        /// <returns></returns>
        public static int IMVS_SyncExportProcess(IntPtr handle, uint nProcessId, String strPath, string strPassword)
        {
            // This has the same arguments as IMVS_ExportProcess but binds to the Sync native entry
            // point.
            return NativeMethods.IMVS_SyncExportProcess(handle, nProcessId, strPath, strPassword);

        }

        /// <summary>
        /// 导入过程
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="strPath"></param>
        /// <param name="strPassword"></param>
        /// <param name="nIsIgnoreGlobal"></param>
        /// <param name="nIdAllocateWay"></param>
        /// <returns></returns>
        public static int IMVS_ImportProcess(IntPtr handle, String strPath, string strPassword, uint nIsIgnoreGlobal, uint nIdAllocateWay)
        {
            // Both flags are raw uints. Unlike IMVS_SyncImportProcess, no process info comes back
            // to the caller.
            return NativeMethods.IMVS_ImportProcess(handle, strPath, strPassword, nIsIgnoreGlobal, nIdAllocateWay);

        }
        /// <summary>
        /// 同步导入过程
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="strPath"></param>
        /// <param name="strPassword"></param>
        /// <param name="nIsIgnoreGlobal"></param>
        /// <param name="nIdAllocateWay"></param>
        /// <param name="stProcessInfo"></param>
        /// <returns></returns>
        public static int IMVS_SyncImportProcess(IntPtr handle, String strPath, string strPassword, uint nIsIgnoreGlobal, uint nIdAllocateWay, ref IMVS_PROCESS_INFO stProcessInfo)
        {
            // This is the synchronous import, so the new process's info is written into the
            // caller's struct through ref.
            return NativeMethods.IMVS_SyncImportProcess(handle, strPath, strPassword, nIsIgnoreGlobal, nIdAllocateWay, ref stProcessInfo);

        }


        /// <summary>
        /// 设置过程停止运行参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nProcessId"></param>
        /// <param name="nStopAction"></param>
        /// <returns></returns>
        public static int IMVS_SetProcRunParam(IntPtr handle, uint nProcessId, uint nStopAction)
        {
            // nStopAction is forwarded without interpretation. The getter below returns what was
            // stored.
            return NativeMethods.IMVS_SetProcRunParam(handle, nProcessId, nStopAction);

        }

        /// <summary>
        /// 获取过程停止运行参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nProcessId"></param>
        /// <param name="nStopAction"></param>
        /// <returns></returns>
        public static int IMVS_GetProcRunParam(IntPtr handle, uint nProcessId, ref uint nStopAction)
        {
            // This reads back the value written by IMVS_SetProcRunParam for the same process ID.
            return NativeMethods.IMVS_GetProcRunParam(handle, nProcessId, ref nStopAction);

        }

        /// <summary>
        /// 获取高级参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nMaxProcessNum"></param>
        /// <param name="nMaxModuleNum"></param>
        /// <param name="pbSilenceRunEnable"></param>
        /// <param name="pnSilenceMode"></param>
        /// <returns></returns>
        public static int IMVS_GetAdvancedParam(IntPtr handle, ref uint nMaxProcessNum, ref uint nMaxModuleNum, ref bool pbSilenceRunEnable, ref uint pnSilenceMode)
        {
            // All four values come back through ref. The bool is marshaled according to the
            // NativeMethods declaration.
            return NativeMethods.IMVS_GetAdvancedParam(handle, ref nMaxProcessNum, ref nMaxModuleNum, ref pbSilenceRunEnable, ref pnSilenceMode);

        }

        /// <summary>
        /// 设置高级参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nMaxModuleNum"></param>
        /// <param name="bSilenceRunEnable"></param>
        /// <param name="nSilenceMode"></param>
        /// <returns></returns>
        public static int IMVS_SetAdvancedParam(IntPtr handle, uint nMaxModuleNum, bool bSilenceRunEnable, uint nSilenceMode)
        {
            // The setter has no max-process-number argument, unlike the getter, so that value can
            // only be read here.
            return NativeMethods.IMVS_SetAdvancedParam(handle, nMaxModuleNum, bSilenceRunEnable, nSilenceMode);

        }

        /// <summary>
        /// 获取自定义订阅接口
        /// </summary>
        /// <param name="handle"> 接口句柄 </param>
        /// <param name="nProcessID">过程id</param>
        /// <param name="nIndexNum">自定义IO索引编号</param>
        /// <param name="pstCustomSubInfoList">自定义输出输出列表</param>
        /// <returns>成功，返回MVAPI_OK;失败，返回错误码</returns>
        public static int IMVS_GetCustomOutputSubscribeInfo(IntPtr handle, uint nProcessID, uint nIndexNum, IntPtr pstCustomSubInfoList)
        {
            // The caller owns the list buffer at pstCustomSubInfoList. nIndexNum selects which
            // custom IO index to fetch.
            return NativeMethods.IMVS_GetCustomOutputSubscribeInfo(handle, nProcessID, nIndexNum, pstCustomSubInfoList);
        }

        /// <summary>
        /// 设置自定义订阅接口
        /// </summary>
        /// <param name="handle">接口句柄 </param>
        /// <param name="pstCustomSubInfo">自定义订阅信息结构体</param>
        /// <returns>成功，返回MVAPI_OK;失败，返回错误码</returns>
        public static int IMVS_SetCustomOutputSubscribeInfo(IntPtr handle, ref IMVS_CUSTOM_SUBSCRIBE_INFO pstCustomSubInfo)
        {
            // The struct goes by ref, so changes the native side makes to it are visible after the
            // call.
            return NativeMethods.IMVS_SetCustomOutputSubscribeInfo(handle, ref pstCustomSubInfo);

        }


        /// <summary>
        /// 获取过程屏蔽状态。
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nShieldFlag">方案中过程屏蔽状态:
        /// nShieldFlag[31:16]:
        /// bit[31] 代表ID为0的屏蔽状态: 置为1代表屏蔽，置为0代表不屏蔽;
        /// ……
        /// bit[17] 代表ID为14的屏蔽状态: 置为1代表屏蔽，置为0代表不屏蔽;
        /// bit[16] 代表ID为15的屏蔽状态: 置为1代表屏蔽，置为0代表不屏蔽。
        /// nShieldFlag[15:0]: 
        /// bit[15] 代表ID为16的屏蔽状态: 置为1代表屏蔽，置为0代表不屏蔽;
        /// ……
        /// bit[1] 代表ID为30的屏蔽状态: 置为1代表屏蔽，置为0代表不屏蔽;
        /// bit[0] 代表ID为31的屏蔽状态: 置为1代表屏蔽，置为0代表不屏蔽。</param>
        /// <returns></returns>
        public static int IMVS_GetAllProcedureShieldState(IntPtr handle, ref uint nShieldFlag)
        {
            // Only one uint comes back, so the layout covers process IDs 0 to 31.
            return NativeMethods.IMVS_GetAllProcedureShieldState(handle, ref nShieldFlag);

        }

        /// <summary>
        /// 获取方案中过程的版本信息，过程版本信息为过程绑定模块的版本信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="strPath"></param>
        /// <param name="strPassWord"></param>
        /// <param name="pstVersionInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetPrcVersion(IntPtr handle, String strPath, String strPassWord, ref IMVS_FILE_VERSION_INFO pstVersionInfo)
        {
            // The path and password refer to a solution file. The version info struct is filled in
            // place through ref.
            return NativeMethods.IMVS_GetPrcVersion(handle, strPath, strPassWord, ref pstVersionInfo);

        }

        /// <summary>
        /// // 获取方案中独立模块组的版本信息（含组合模块）
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="strPath"></param>
        /// <param name="strPassWord"></param>
        /// <param name="pstVersionInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetGroVersion(IntPtr handle, String strPath, String strPassWord, ref IMVS_FILE_VERSION_INFO pstVersionInfo)
        {

            // This has the same shape as IMVS_GetPrcVersion and uses the same
            // IMVS_FILE_VERSION_INFO type, but queries the independent group version.
            return NativeMethods.IMVS_GetGroVersion(handle, strPath, strPassWord, ref pstVersionInfo);

        }

        /// <summary>
        /// 设置模块输入信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectId"></param>
        /// <param name="pstModuInfo"></param>
        /// <returns></returns>
        public static int IMVS_SetModuInputIOInfo(IntPtr handle, uint nObjectId, IntPtr pstModuInfo)
        {
            // The IO info pointer is caller-owned unmanaged memory and is forwarded without
            // copying.
            return NativeMethods.IMVS_SetModuInputIOInfo(handle, nObjectId, pstModuInfo);
        }

        /// <summary>
        /// 设置模块输出信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectId"></param>
        /// <param name="pstModuInfo"></param>
        /// <returns></returns>
        public static int IMVS_SetModuOutputIOInfo(IntPtr handle, uint nObjectId, IntPtr pstModuInfo)
        {
            // This is the output-side twin of IMVS_SetModuInputIOInfo and takes the same pointer
            // contract.
            return NativeMethods.IMVS_SetModuOutputIOInfo(handle, nObjectId, pstModuInfo);
        }

        /// <summary>
        /// 获取模块输入信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuId"></param>
        /// <param name="pstModuIOInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetModuInputIOInfo(IntPtr handle, uint nModuId, ref IntPtr pstModuIOInfo)
        {
            // The native side writes a pointer into pstModuIOInfo. Releasing that memory is not
            // done here.
            return NativeMethods.IMVS_GetModuInputIOInfo(handle, nModuId, ref pstModuIOInfo);

        }


        /// <summary>
        /// 获取模块输出信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuId"></param>
        /// <param name="nDataType"></param>
        /// <param name="pstModuIOInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetModuOutputIOInfo(IntPtr handle, uint nModuId, uint nDataType, ref IntPtr pstModuIOInfo)
        {

            // nDataType filters the outputs. The result pointer is written back through ref, as
            // with the input getter.
            return NativeMethods.IMVS_GetModuOutputIOInfo(handle, nModuId, nDataType, ref pstModuIOInfo);

        }

        /// <summary>
        /// 增加模块动态参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectId"></param>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static int IMVS_AddDynamicParam(IntPtr handle, uint nObjectId, string strName)
        {
            // Only the object ID and the new parameter name are sent. Duplicate names are judged
            // natively.
            return NativeMethods.IMVS_AddDynamicParam(handle, nObjectId, strName);
        }

        /// <summary>
        /// 修改模块动态参数名称
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectId"></param>
        /// <param name="strNameOld"></param>
        /// <param name="strNameNew"></param>
        /// <returns></returns>
        public static int IMVS_ModifyDynamicParam(IntPtr handle, UInt32 nObjectId, string strNameOld, string strNameNew)
        {
            // Old and new names are forwarded in that order.
            return NativeMethods.IMVS_ModifyDynamicParam(handle, nObjectId, strNameOld, strNameNew);

        }

        /// <summary>
        /// 删除模块动态参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectId"></param>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static int IMVS_DeleteDynamicParam(IntPtr handle, uint nObjectId, string strName)
        {
            // This removes by name. The parameter's relations are handled by
            // IMVS_DeleteDynamicParamRelation separately.
            return NativeMethods.IMVS_DeleteDynamicParam(handle, nObjectId, strName);

        }

        /// <summary>
        /// 获取模块动态参数配置列表
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectId"></param>
        /// <param name="pstParamList"></param>
        /// <returns></returns>
        public static int IMVS_GetAllDynamicParam(IntPtr handle, uint nObjectId, IntPtr pstParamList)
        {
            // The caller supplies the list buffer by value, and native code fills it.
            return NativeMethods.IMVS_GetAllDynamicParam(handle, nObjectId, pstParamList);

        }

        /// <summary>
        /// 添加动态参数关联关系
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nDestinID"></param>
        /// <param name="strDestinName"></param>
        /// <param name="nSourceID"></param>
        /// <param name="strSourceName"></param>
        /// <returns></returns>
        public static int IMVS_AddDynamicParamRelation(IntPtr handle, uint nDestinID, string strDestinName, uint nSourceID, string strSourceName)
        {
            // Destination comes before source in both the argument order and the native call.
            return NativeMethods.IMVS_AddDynamicParamRelation(handle, nDestinID, strDestinName, nSourceID, strSourceName);
        }

        /// <summary>
        ///  获取动态参数关联关系
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectID"></param>
        /// <param name="strName"></param>
        /// <param name="pstRelationList"></param>
        /// <returns></returns>
        public static int IMVS_GetDynamicParamRelationByKey(IntPtr handle, uint nObjectID, string strName, IntPtr pstRelationList)
        {
            // The relation list buffer is caller-owned. strName selects the parameter on the given
            // object.
            return NativeMethods.IMVS_GetDynamicParamRelationByKey(handle, nObjectID, strName, pstRelationList);

        }

        /// <summary>
        /// This takes the same destination/source argument order as IMVS_AddDynamicParamRelation,
        /// so the same four values undo a relation.
        /// </summary>
        public static int IMVS_DeleteDynamicParamRelation(IntPtr handle, UInt32 nDestinID, string strDestinName, uint nSourceID, string strSourceName)
        {
            return NativeMethods.IMVS_DeleteDynamicParamRelation(handle, nDestinID, strDestinName, nSourceID, strSourceName);
        }


        /// <summary>
        /// strOptionalParam is forwarded as given. A null string marshals as a null pointer.
        /// </summary>
        public static int IMVS_SetDynamicRunParamValue(IntPtr handle, uint nObjectId, string strName, String strValue, String strOptionalParam)
        {
            return NativeMethods.IMVS_SetDynamicRunParamValue(handle, nObjectId, strName, strValue, strOptionalParam);

        }

        public static int IMVS_GetDynamicRunParamValue(IntPtr handle, uint nObjectId, string strName, ref String strValue, string strOptionalParam)
        {
            // The receive buffer is fixed at 4096 bytes, and 4096u is passed as its capacity just
            // below.
            IntPtr p = Marshal.AllocHGlobal(4096);
            int nRet = NativeMethods.IMVS_GetDynamicRunParamValue(handle, nObjectId, strName, 4096u, p, strOptionalParam);
            // strValue is replaced only on status 0. The optional parameter is sent even on calls
            // that fail.
            if (0 == nRet)
            {
                // The bytes are decoded as UTF-8 before the block is freed.
                strValue = (String)UTF8Marshaler.GetInstance("cookie").MarshalNativeToManaged(p);
            }
            // The buffer is freed on both the success and the failure path.
            Marshal.FreeHGlobal(p);

            return nRet;

        }

        /// <summary>
        /// 设置动态算法参数临时值
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectId"></param>
        /// <param name="strName"></param>
        /// <param name="pData"></param>
        /// <param name="nDataLen"></param>
        /// <returns></returns>
        public static int IMVS_SetDynamicBinaryParamValue(IntPtr handle, UInt32 nObjectId, string strName, IntPtr pData, uint nDataLen, string strOptionalParam)
        {
            // pData and nDataLen describe caller-owned memory that is passed straight through.
            return NativeMethods.IMVS_SetDynamicBinaryParamValue(handle, nObjectId, strName, pData, nDataLen, strOptionalParam);
        }



        /// <summary>
        /// 获取算法模块的动态参数值
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectId"></param>
        /// <param name="strName"></param>
        /// <param name="data"></param>
        /// <param name="nDataLen"></param>
        /// <returns></returns>
        public static Int32 IMVS_GetDynamicBinaryParamValue(IntPtr handle, UInt32 nObjectId, string strName, ref Byte[] data, ref UInt32 nDataLen, string strOptionalParam)
        {
            // The unknown-error default is overwritten by the native call on the next line, so it
            // only shows the intended initial state.
            int nRet = VmError.IMVS_ERR_UNKOWN;
            IntPtr pBinaryData = IntPtr.Zero;
            // The native side supplies both a pointer to its own buffer and the byte count,
            // through ref.
            nRet = NativeMethods.IMVS_GetDynamicBinaryParamValue(handle, nObjectId, strName, ref pBinaryData, ref nDataLen, strOptionalParam);
            // A fresh array is created only on MVAPI_OK. On failure data keeps the caller's
            // previous array.
            if (MVAPI_OK == nRet)
            {
                // The array is sized from the native length. For example, nDataLen = 512 gives a
                // 512-byte array even before any copy.
                data = new Byte[nDataLen];
                // If the native pointer is zero, data stays zero-filled and no release call is
                // made.
                if (IntPtr.Zero != pBinaryData && null != data)
                {
                    try
                    {
                        // The cast to Int32 is used because Marshal.Copy takes an int length.
                        Marshal.Copy(pBinaryData, data, 0, (Int32)nDataLen);
                    }
                    catch (Exception)
                    {

                    }

                    // The native buffer is handed back through this class's release wrapper with
                    // the base-array memory type, after the bytes have been copied.
                    nRet = IMVS_ReleaseDynamicMemory(handle, IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_BASE_ARRAY, pBinaryData);
                    // If the release fails, its status is returned instead of MVAPI_OK, even
                    // though data has already been filled.
                    if (MVAPI_OK != nRet)
                    {
                        return nRet;
                    }
                    pBinaryData = IntPtr.Zero;
                }

            }
            // On the normal path this is the release status, MVAPI_OK. Otherwise it is the
            // original failure from the native getter.
            return nRet;

        }

        /// <summary>
        /// 设置动态界面参数临时值
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectId"></param>
        /// <param name="strName"></param>
        /// <param name="pData"></param>
        /// <param name="nDataLen"></param>
        /// <returns></returns>
        public static int IMVS_SetDynamicUIParamValue(IntPtr handle, uint nObjectId, string strName, IntPtr pData, uint nDataLen, string strOptionalParam)
        {
            // This has the same contract as IMVS_SetDynamicBinaryParamValue: the caller owns pData
            // and nDataLen is its length.
            return NativeMethods.IMVS_SetDynamicUIParamValue(handle, nObjectId, strName, pData, nDataLen, strOptionalParam);
        }


        /// <summary>
        /// 获取算法模块的动态界面参数值
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectId"></param>
        /// <param name="strName"></param>
        /// <param name="data"></param>
        /// <param name="nDataLen"></param>
        /// <returns></returns>
        public static Int32 IMVS_GetDynamicUIParamValue(IntPtr handle, UInt32 nObjectId, string strName, ref Byte[] data, ref UInt32 nDataLen, string strOptionalParam)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            IntPtr pBinaryData = IntPtr.Zero;
            // This follows the same pattern as IMVS_GetDynamicBinaryParamValue, for the UI
            // parameter value.
            nRet = NativeMethods.IMVS_GetDynamicUIParamValue(handle, nObjectId, strName, ref pBinaryData, ref nDataLen, strOptionalParam);

            if (MVAPI_OK == nRet)
            {
               
                // The array is sized from nDataLen only after a success status.
                data = new Byte[nDataLen];
                if (IntPtr.Zero != pBinaryData && null != data)
                {
                    try
                    {
                        // The copy length is cast to Int32 for Marshal.Copy.
                        Marshal.Copy(pBinaryData, data, 0, (Int32)nDataLen);
                    }
                    catch (Exception)
                    {

                    }
                    // Unlike the binary variant, this calls NativeMethods directly instead of the
                    // IMVS_ReleaseDynamicMemory wrapper. The effect is the same call with the
                    // base-array type.
                    nRet = NativeMethods.IMVS_ReleaseDynamicMemory(handle, IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_BASE_ARRAY, pBinaryData);
                    // A failed release is reported as the method's result, overriding the earlier
                    // success.
                    if (MVAPI_OK != nRet)
                    {
                        return nRet;
                    }
                    pBinaryData = IntPtr.Zero;
                }
            }
            return nRet;
        }


        /// <summary>
        /// 删除关联参数的临时值
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectId"></param>
        /// <param name="strName"></param>
        /// <param name="eFuzzyMatchType"></param>
        /// <param name="strModuParamName"></param>
        /// <returns></returns>
        public static int IMVS_DeleteDynamicRelateUIParamValue(IntPtr handle, uint nObjectId, string strName, IMVS_FUZZY_MATCH eFuzzyMatchType, string strModuParamName)
        {
            // eFuzzyMatchType is an enum forwarded as given. It controls name matching on the
            // native side.
            return NativeMethods.IMVS_DeleteDynamicRelateUIParamValue(handle, nObjectId, strName, eFuzzyMatchType, strModuParamName);

        }

        /// <summary>
        /// 释放动态内存接口
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="eMemType"></param>
        /// <param name="pData"></param>
        /// <returns></returns>
        public static int IMVS_ReleaseDynamicMemory(IntPtr handle, IMVS_RELEASE_MEMORY_TYPE eMemType, IntPtr pData)
        {
            // Both dynamic getters above use this call with the base-array type to return native
            // buffers after copying them.
            return NativeMethods.IMVS_ReleaseDynamicMemory(handle, eMemType, pData);

        }

        /// <summary>
        /// 获取所有过程动态链接库信息列表接口
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pstProcessInfoList"></param>
        /// <returns></returns>
        public static int IMVS_GetAllExecutableProcedure(IntPtr handle, IntPtr pstProcessInfoList)
        {
            // The list buffer is caller-owned and passed by value.
            return NativeMethods.IMVS_GetAllExecutableProcedure(handle, pstProcessInfoList);

        }

        /// <summary>
        /// 判断数据是否加密
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pData"></param>
        /// <param name="nDataLen"></param>
        /// <param name="bIsEncrypted"></param>
        /// <returns></returns>
        public static int IMVS_CheckDataEncryptByDongle(IntPtr handle, IntPtr pData, UInt32 nDataLen, ref bool bIsEncrypted)
        {
            // The caller's buffer and length go in, and the result comes back through the ref
            // bool.
            return NativeMethods.IMVS_CheckDataEncryptByDongle(handle, pData, nDataLen, ref bIsEncrypted);

        }

        /// <summary>
        /// 读取加密狗内部存储的密钥
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pKeyBuff"></param>
        /// <param name="nBuffSize"></param>
        /// <param name="bIsContainKey"></param>
        /// <returns></returns>
        public static int IMVS_GetEncryptionFromDongle(System.IntPtr handle, System.IntPtr pKeyBuff, uint nBuffSize, ref bool bIsContainKey)
        {
            // nBuffSize is the caller's buffer capacity. bIsContainKey reports through ref whether
            // a key was present.
            return NativeMethods.IMVS_GetEncryptionFromDongle(handle, pKeyBuff, nBuffSize, ref bIsContainKey);
        }


        /// <summary>
        /// 加密函数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pDataIn"></param>
        /// <param name="nDataLenIn"></param>
        /// <param name="pKeyBuff"></param>
        /// <param name="pDataOut"></param>
        /// <param name="nDataSizeOut"></param>
        /// <param name="nDataLenOut"></param>
        /// <returns></returns>
        public static int IMVS_DataEncryptByDongle(IntPtr handle, IntPtr pDataIn, uint nDataLenIn, IntPtr pKeyBuff, IntPtr pDataOut, uint nDataSizeOut, ref uint nDataLenOut)
        {
            // Input and output buffers both belong to the caller. nDataSizeOut is the output
            // capacity, and nDataLenOut receives the length actually written.
            return NativeMethods.IMVS_DataEncryptByDongle(handle, pDataIn, nDataLenIn, pKeyBuff, pDataOut, nDataSizeOut, ref nDataLenOut);
        }


        /// <summary>
        /// 解密函数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pDataIn"></param>
        /// <param name="nDataLenIn"></param>
        /// <param name="pKeyBuff"></param>
        /// <param name="pDataOut"></param>
        /// <param name="nDataSizeOut"></param>
        /// <param name="nDataLenOut"></param>
        /// <returns></returns>
        public static int IMVS_DataDecryptByDongle(IntPtr handle, IntPtr pDataIn, uint nDataLenIn, IntPtr pKeyBuff, IntPtr pDataOut, uint nDataSizeOut, ref uint nDataLenOut)
        {
            // This uses the same buffer contract as IMVS_DataEncryptByDongle, in the decrypt
            // direction.
            return NativeMethods.IMVS_DataDecryptByDongle(handle, pDataIn, nDataLenIn, pKeyBuff, pDataOut, nDataSizeOut, ref nDataLenOut);
        }

        /// <summary>
        /// 添加容器模块和其相关模块的信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pstRelateModuleInfo"></param>
        /// <returns></returns>
        public static int AddContainerRelateModule(IntPtr handle, ref IMVS_CONTAINER_RELATE_MODULE_INFO pstRelateModuleInfo)
        {
            // The struct goes by ref, so native writes are visible to the caller after the call.
            return NativeMethods.IMVS_AddContainerRelateModule(handle, ref pstRelateModuleInfo);

        }

        /// <summary>
        /// 获取容器模块和其相关模块的信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pstRelateModuleInfo"></param>
        /// <returns></returns>
        public static int GetContainerRelateModuleInfo(IntPtr handle, ref IMVS_CONTAINER_RELATE_MODULE_INFO pstRelateModuleInfo)
        {
            // This reads the info into the caller's struct through ref.
            return NativeMethods.IMVS_GetContainerRelateModuleInfo(handle, ref pstRelateModuleInfo);

        }

        /// <summary>
        /// 通过容器相关模块ID获得容器ID和容器模块
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="nContainerModuleId"></param>
        /// <param name="nContainerModuleType"></param>
        /// <returns></returns>
        public static int GetContainerModuInfoByRelateModuID(IntPtr handle, int nModuleID, ref uint nContainerModuleId, ref int nContainerModuleType)
        {
            // The module ID is an int here, not the uint used elsewhere, and is forwarded
            // unchanged. Both results come back through ref.
            return NativeMethods.IMVS_GetContainerModuInfoByRelateModuID(handle, nModuleID, ref nContainerModuleId, ref nContainerModuleType);

        }

        /// <summary>
        /// 获取加密狗系列
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nDongleSeries"></param>
        /// <returns></returns>
        public static int GetDongleSeries(IntPtr handle, ref int nDongleSeries)
        {
            // The series value is written through ref as an int.
            return NativeMethods.IMVS_GetDongleSeries(handle, ref nDongleSeries);

        }
        /// <summary>
        /// 设置变量值是否上报，主要用于容器模块
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="state"> 0-200是bit位，> 200是数值  
        ///  0-禁止所有变量上报
        ///  1-启用所有变量上报
        /// 高低20位代表相应的位置0是禁止变量上报，1是启用变量上报。 
        /// 20-200代表是否禁止每个模块的变量上报，0是禁止变量上报，1是启用变量上报。             
        /// >200表示对某个模块变量上报做设置，只设置一个模块，下一次上报状态自动变回默认（与第一点中相同）         
        /// 200 位表示最大值 如：IM配方100000万         
        /// </param>
        /// <returns></returns>
        public static int SetVarReportState(System.IntPtr handle , uint nModuleID,int nState)
        {
            // nState covers both the bitmask and the single-module forms described in the
            // parameter text. This wrapper forwards it without interpretation.
            return NativeMethods.IMVS_SetVarReportState(handle, nModuleID ,nState);

        }

        /// <summary>
        /// 获取单个模块错误信息列表接口
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectID"></param>
        /// <param name="pstErrorInfoList"></param>
        /// <returns></returns>
        public static int IMVS_GetModuErrorInfoList(IntPtr handle, uint nObjectID, ref IMVS_MODULE_RUN_ERROR_INFO_LIST pstErrorInfoList)
        {
            // The error list struct is filled in place through ref.
            return NativeMethods.IMVS_GetModuErrorInfoList(handle, nObjectID, ref pstErrorInfoList);

        }

        /// <summary>
        /// 设置图片保存大文件参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="strPath"></param>
        /// <param name="bIsEnableSetBigFile"></param>
        /// <returns></returns>
        public static int IMVS_SetSaveImageModuBigFile(IntPtr handle, uint nModuleID, string strPath, bool bIsEnableSetBigFile)
        {
            // The path and enable flag are forwarded. The getter below reads them back.
            return NativeMethods.IMVS_SetSaveImageModuBigFile(handle, nModuleID, strPath, bIsEnableSetBigFile);

        }

        /// <summary>
        /// 获取图片保存大文件参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID">图像保存模块ID</param>
        /// <param name="strPath">大文件保存路径</param>
        /// <param name="bIsEnableSetBigFile">图片保存大文件是否开启</param>
        /// <returns></returns>
        public static int IMVS_GetSaveImageModuBigFile(IntPtr handle, uint nModuleID, ref string strPath, ref bool bIsEnableSetBigFile)
        {
            // The buffer is not initialised, so its contents before the native write are
            // undefined.
            IntPtr pStr;
            // 260 bytes are reserved. The native signature takes no size argument, so both sides
            // rely on this fixed figure.
            pStr = Marshal.AllocHGlobal(260);
            int nRet = NativeMethods.IMVS_GetSaveImageModuBigFile(handle, nModuleID, pStr, ref bIsEnableSetBigFile);

            // strPath is replaced only on status 0. bIsEnableSetBigFile is written by the native
            // side regardless of this check.
            if (0 == nRet)
            {
                // The returned path is decoded as UTF-8 from the 260-byte block.
                strPath = (string)UTF8Marshaler.GetInstance("cookie").MarshalNativeToManaged(pStr);

            }
            // The block is freed on both outcomes.
            Marshal.FreeHGlobal(pStr);

            return nRet;

        }


        /// <summary>
        /// 设置组合模块输出信息上报模式
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stGroupIOInfoList"></param>
        /// <returns></returns>
        public static int IMVS_SetGroupIOReportMode(IntPtr handle, IntPtr pstGroupIOInfoList)
        {
            // The caller owns the report-mode buffer, which is passed by value.
            return NativeMethods.IMVS_SetGroupIOReportMode(handle, pstGroupIOInfoList);

        }

        /// <summary>
        /// 获取组合模块输出信息上报模式
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pstGroupIOInfoList"></param>
        /// <returns></returns>
        public static int IMVS_GetGroupIOReportMode(IntPtr handle, IntPtr pstGroupIOInfoList)
        {
            // This reads into the caller's buffer, the same pointer shape as the setter.
            return NativeMethods.IMVS_GetGroupIOReportMode(handle, pstGroupIOInfoList);

        }


        /// <summary>
        /// 设置日志配置
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="enLogLevel"></param>
        /// <param name="bIsOpen"></param>
        /// <returns></returns>
        public static int IMVS_SetLogConfig(IntPtr handle, IMVS_LOG_LEVEL enLogLevel, bool bIsOpen)
        {
            // The level enum and the on/off flag are forwarded as given.
            return NativeMethods.IMVS_SetLogConfig(handle, enLogLevel, bIsOpen);
        }


        /// <summary>
        /// 设置界面参数值
        /// </summary>
        public static int IMVS_SetUIParamValue(IntPtr handle, uint nObjectID, string strParamName, IntPtr pData, uint nDataLen, uint nRecvWaitTime)
        {
            // pData and nDataLen describe caller memory. nRecvWaitTime is forwarded without
            // interpretation.
            return NativeMethods.IMVS_SetUIParamValue(handle, nObjectID, strParamName, pData, nDataLen, nRecvWaitTime);
        }


        /// <summary>
        /// 检测界面参数是否存在
        /// </summary>
        /// <returns></returns>
        public static int IMVS_CheckUIParamExist(IntPtr handle, uint nObjectID, string strParamName)
        {
            // The existence result is carried in the returned int, since there is no out
            // parameter.
            return NativeMethods.IMVS_CheckUIParamExist(handle, nObjectID, strParamName);
        }



        /// <summary>
        /// 获取参数值
        /// </summary>
        public static int IMVS_GetUIParamValueByKey(IntPtr handle, uint nObjectID, string strParamName, ref IntPtr pData, ref uint nDataLen, uint nRecvWaitTime)
        {
            // Both the data pointer and its length are written by the native side through ref. The
            // pointed-to data is neither copied nor freed here.
            return NativeMethods.IMVS_GetUIParamValueByKey(handle, nObjectID, strParamName, ref pData, ref nDataLen, nRecvWaitTime);
        }


        /// <summary>
        /// 框模糊查询界面参数值
        /// </summary>
        public static int IMVS_FuzzyQueryUIParamValue(IntPtr handle, ref IMVS_MODULE_ID_LIST_EX astModuleId, String strParamName,
                                              bool bIsFuzzyQuery, ref IntPtr pUiParamInfoList)
        {
            // The ID list is passed by ref and a result list pointer is written back.
            // bIsFuzzyQuery selects fuzzy or exact matching of strParamName.
            return NativeMethods.IMVS_FuzzyQueryUIParamValue(handle, ref astModuleId, strParamName, bIsFuzzyQuery, ref pUiParamInfoList);
        }



        /// <summary>
        /// 删除此ID的所有界面参数
        /// </summary>
        public static int IMVS_DeleteAllUIParamValue(IntPtr handle, uint nObjectID)
        {
            // This removes every UI parameter for the object. The per-name form is
            // IMVS_DeleteUIParamValue.
            return NativeMethods.IMVS_DeleteAllUIParamValue(handle, nObjectID);
        }



        /// <summary>
        /// 按ID查询所有界面参数
        /// </summary>
        public static int IMVS_GetUIParamValueByObject(IntPtr handle, uint nObjectID, ref IntPtr pUIObjParamInfoList)
        {
            // The native side writes a list pointer into the caller's variable.
            return NativeMethods.IMVS_GetUIParamValueByObject(handle, nObjectID, ref pUIObjParamInfoList);
        }



        /// <summary>
        /// 获取Process的第一层结构以及所有Module的信息
        /// </summary>
        public static int IMVS_GetFirstLayerModuleTree(IntPtr handle, uint nObjectID, uint nObjectType, ref IntPtr pNodeTreeInfoList)
        {
            // nObjectType is forwarded as a raw uint. The tree pointer comes back through ref.
            return NativeMethods.IMVS_GetFirstLayerModuleTree(handle, nObjectID, nObjectType, ref pNodeTreeInfoList);
        }



        /// <summary>
        /// 获取方案中的全局模块的信息
        /// </summary>
        public static int IMVS_GetAllGlobalModule(IntPtr handle, ref IntPtr pstModuleInfoList)
        {
            // This returns a pointer through ref, following the same convention as the other list
            // getters.
            return NativeMethods.IMVS_GetAllGlobalModule(handle, ref pstModuleInfoList);
        }

        /// <summary>
        /// 获取工具端传递的第一层连接关系
        /// </summary>
        public static int IMVS_GetFirstLayerModuleConnect(IntPtr handle, uint nProcessID, uint nObjectType, ref IntPtr pModuConnectInfoList)
        {
            // The connection list pointer is written back through ref for the given process and
            // object type.
            return NativeMethods.IMVS_GetFirstLayerModuleConnect(handle, nProcessID, nObjectType, ref pModuConnectInfoList);
        }



        /// <summary>
        /// 获取Process的第一层结构以及所有Module间的订阅信息
        /// </summary>
        public static int IMVS_GetFirstLayerModuleSubscribe(IntPtr handle, uint nProcessID, uint nObjectType, ref IntPtr pModuSubInfoList)
        {
            // This takes the same arguments as IMVS_GetFirstLayerModuleConnect but returns
            // subscription info.
            return NativeMethods.IMVS_GetFirstLayerModuleSubscribe(handle, nProcessID, nObjectType, ref pModuSubInfoList);
        }



        /// <summary>
        /// 释放获取方案结构信息内存
        /// </summary>
        public static int IMVS_ReleaseUIParamData(IntPtr handle)
        {
            // This takes only the handle, so it is a single release call for the
            // solution-structure data fetched by the getters above.
            return NativeMethods.IMVS_ReleaseUIParamData(handle);
        }



        /// <summary>
        /// 设置模块回调属性
        /// </summary>
        public static int IMVS_SetReportModuleResult(IntPtr handle, IntPtr pReportModuInfoList)
        {
            // The caller owns the report info list and passes it as a raw pointer.
            return NativeMethods.IMVS_SetReportModuleResult(handle, pReportModuInfoList);
        }


        /// <summary>
        /// 设置模块回调属性
        /// </summary>
        public static int IMVS_SetReportModuleResult_V2(IntPtr handle, IMVS_REPORT_RESULT_TYPE nMode, UInt32 nModuId = 0, bool bIsEnable = false)
        {
            // With only handle and mode, this sends module ID 0 and false.
            return NativeMethods.IMVS_SetReportModuleResult_V2(handle, nMode, nModuId, bIsEnable);
        }



        /// <summary>
        /// 设置所有模块回调属性
        /// </summary>
        public static int IMVS_SetAllReportModuleResult(IntPtr handle)
        {
            // This takes only the handle and applies to all modules. The opposite is
            // IMVS_SetNoneReportModuleResult.
            return NativeMethods.IMVS_SetAllReportModuleResult(handle);
        }

        /// <summary>
        /// This is the counterpart of IMVS_SetAllReportModuleResult and also takes only the handle.
        /// </summary>
        public static int IMVS_SetNoneReportModuleResult(IntPtr handle)
        {
            return NativeMethods.IMVS_SetNoneReportModuleResult(handle);
        }

        /// <summary>
        /// 获取设置当前缓存结点个数
        /// </summary>
        public static int IMVS_GetDefaultImageBufferNodeNum(IntPtr handle, ref uint nNodeNum)
        {
            // The node count is written through ref.
            return NativeMethods.IMVS_GetDefaultImageBufferNodeNum(handle, ref nNodeNum);
        }

        /// <summary>
        /// This is the setter paired with IMVS_GetDefaultImageBufferNodeNum. A count of 0 is
        /// forwarded without a check.
        /// </summary>
        public static int IMVS_SetDefaultImageBufferNodeNum(IntPtr handle, uint nNodeNum)
        {
            return NativeMethods.IMVS_SetDefaultImageBufferNodeNum(handle, nNodeNum);
        }



        /// <summary>
        /// 保持模块上次运行结果
        /// </summary>
        public static int IMVS_KeepModuleLastResult(IntPtr handle, uint nModuleID, bool bIsUnchanged)
        {
            // bIsUnchanged is forwarded to native code as given.
            return NativeMethods.IMVS_KeepModuleLastResult(handle, nModuleID, bIsUnchanged);
        }

        /// <summary>
        /// 查询模块运行状态
        /// </summary>
        public static int IMVS_QueryModuleRunningState(IntPtr handle, ref IMVS_MODULE_ID_LIST_EX pastModuleId, ref IntPtr pQueryModuStaInfoList)
        {
            // The module ID list goes by ref. The state info list pointer is written back.
            return NativeMethods.IMVS_QueryModuleRunningState(handle, ref pastModuleId, ref pQueryModuStaInfoList);
        }


        /// <summary>
        /// 查询历史结果
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleID"></param>
        /// <param name="nIndex"></param>
        /// <param name="nRequestNum"></param>
        /// <param name="tagResQueryInfo"></param>
        /// <param name="bResBuffFirst"></param>
        /// <param name="bNeedImage"></param>
        /// <returns></returns>
        public static int IMVS_QueryModuleHistoryResult(IntPtr handle, uint nModuleID, int nIndex, uint nRequestNum, ref IntPtr pQueryModuResInfoList,
                                bool bResBuffFirst = true, bool bNeedImage = true, bool bUseResStructMap = true, bool bQueryByRunCount = false, uint nRunCount = 0)
        {
            // With only the first five arguments, the defaults are: result buffer first, with
            // image, with result struct map, no query by run count, run count 0. nRunCount is only
            // meaningful when bQueryByRunCount is true per its name.
            return NativeMethods.IMVS_QueryModuleHistoryResult(handle, nModuleID, nIndex, nRequestNum, ref pQueryModuResInfoList, bResBuffFirst, bNeedImage, bUseResStructMap, bQueryByRunCount, nRunCount);
        }

        /// <summary>
        /// 同步状态下获取模块导出数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="astModuleId"></param>
        /// <param name="pDataBuff"></param>
        /// <param name="nBuffSize"></param>
        /// <param name="nDataLen"></param>
        /// <returns></returns>
        public static int IMVS_GetDataForExportOperator(IntPtr handle, ref IMVS_MODULE_ID_LIST_EX pastModuleId,
                                                         IntPtr pDataBuff, uint nBuffSize, ref uint nDataLen)
        {
            // pDataBuff and nBuffSize describe a caller buffer. nDataLen receives the length
            // written.
            return NativeMethods.IMVS_GetDataForExportOperator(handle, ref pastModuleId, pDataBuff, nBuffSize, ref nDataLen);
        }

        public static int IMVS_GetModuleExportData(IntPtr handle, uint nModuleID, string strModuDisplayName,
                                                      uint nWaitTime, ref IntPtr pstModuExportData)
        {
            // nWaitTime and the display name are forwarded. The export data pointer comes back
            // through ref.
            return NativeMethods.IMVS_GetModuleExportData(handle, nModuleID, strModuDisplayName, nWaitTime, ref pstModuExportData);
        }

        public static int IMVS_ImportModuleData(IntPtr handle, IMVS_IMPORT_MODULE_DATA_INPUT pstImportData)
        {
            // The struct arrives by value and goes to native code by ref, so native writes are not
            // returned to the caller.
            return NativeMethods.IMVS_ImportModuleData(handle, ref pstImportData);
        }

        public static int IMVS_ExportModuleData(IntPtr handle, IMVS_PF_EXPORT_MODULE_DATA_LIST pstExportData)
        {
            // This has the same by-value-then-ref pattern as IMVS_ImportModuleData.
            return NativeMethods.IMVS_ExportModuleData(handle, ref pstExportData);
        }


        /// <summary>
        /// (同步接口)
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pstModuImportData"></param>
        /// <param name="pstModuleInfo"></param>
        /// <returns></returns>
        public static int IMVS_ImportModuleDataEx(IntPtr handle, IMVS_IMPORT_MODULE_DATA_INFO pstModuImportData, ref IMVS_MODULE_INFO pstModuleInfo)
        {
            // The import input is a value copy. pstModuleInfo stays ref, so the imported module's
            // info reaches the caller.
            return NativeMethods.IMVS_ImportModuleDataEx(handle, ref pstModuImportData, ref pstModuleInfo);
        }

        /// <summary>
        /// 启动全局控制器
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nTransDataSize"></param>
        /// <param name="strTransData"></param>
        /// <returns></returns>
        public static int IMVS_StartGlobalScript(IntPtr handle, uint nTransDataSize, IntPtr strTransData)
        {
            // strTransData is a caller-owned pointer whose length is nTransDataSize. Both are
            // forwarded as they are.
            int nRet = NativeMethods.IMVS_StartGlobalScript(handle, nTransDataSize, strTransData);
            return nRet;
        }


        #region 组合模块操作接口

        /// <summary>
        /// The group/son info is passed to native code by ref from a local copy, so changes do not
        /// reach the caller.
        /// </summary>
        public static int IMVS_AddGroupSonModule(IntPtr handle, IMVS_GROUP_MODULE_INFO pstGroupModuInfo)
        {
            return NativeMethods.IMVS_AddGroupSonModule(handle, ref pstGroupModuInfo);
        }

        /// <summary>
        /// This takes the same struct as IMVS_AddGroupSonModule, so one filled struct can add and
        /// later remove the same son module.
        /// </summary>
        public static int IMVS_RemoveGroupSonModule(IntPtr handle, IMVS_GROUP_MODULE_INFO pstGroupModuInfo)
        {
            return NativeMethods.IMVS_RemoveGroupSonModule(handle, ref pstGroupModuInfo);
        }


        /// <summary>
        /// Only the group module ID is sent.
        /// </summary>
        public static int IMVS_DeleteGroupModule(IntPtr handle, uint nGroupModuleID)
        {
            return NativeMethods.IMVS_DeleteGroupModule(handle, nGroupModuleID);
        }


        /// <summary>
        /// The asynchronous export. nGroupLevel is forwarded as a raw uint.
        /// </summary>
        public static int IMVS_ExportGroupModule(IntPtr handle, uint nGroupId, uint nGroupLevel, String strPath, String strPassword)
        {
            return NativeMethods.IMVS_ExportGroupModule(handle, nGroupId, nGroupLevel, strPath, strPassword);
        }


        /// <summary>
        /// This takes the same arguments as IMVS_ExportGroupModule but calls the Sync native entry
        /// point.
        /// </summary>
        public static int IMVS_SyncExportGroupModule(IntPtr handle, uint nGroupId, uint nGroupLevel, String strPath, String strPassword)
        {
            return NativeMethods.IMVS_SyncExportGroupModule(handle, nGroupId, nGroupLevel, strPath, strPassword);
        }


        /// <summary>
        /// Unlike the Sync variant below, this returns no module info.
        /// </summary>
        public static int IMVS_ImportGroupModule(IntPtr handle, uint nProcessID, uint nGroupID, String strPath, String strPassword, uint nIdAllocateWay)
        {
            return NativeMethods.IMVS_ImportGroupModule(handle, nProcessID, nGroupID, strPath, strPassword, nIdAllocateWay);
        }

        /// <summary>
        /// 版本升级标记
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="bToolFlag"></param>
        /// <returns></returns>
        public static int IMVS_VersionUpgradeFlag(IntPtr handle, bool bToolFlag)
        {
            // bToolFlag goes through as given.
            return NativeMethods.IMVS_VersionUpgradeFlag(handle, bToolFlag);
        }


        /// <summary>
        /// 异步导入独立组合模块
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nProcessID"></param>
        /// <param name="strPath"></param>
        /// <param name="strPassword"></param>
        /// <param name="nIdAllocateWay"></param>
        /// <param name="pstModuleInfo"></param>
        /// <returns></returns>
        public static int IMVS_ImportIndependentGroup(IntPtr handle, uint nProcessID, String strPath, String strPassword, uint nIdAllocateWay, ref IMVS_MODULE_INFO pstModuleInfo)
        {
            // The module info is written back through ref, so the caller can read the imported
            // group's info.
            return NativeMethods.IMVS_ImportIndependentGroup(handle, nProcessID, strPath, strPassword, nIdAllocateWay, ref pstModuleInfo);
        }

        /// <summary>
        /// This has the same arguments as IMVS_ImportGroupModule plus a ref module info that native
        /// code fills.
        /// </summary>
        public static int IMVS_SyncImportGroupModule(IntPtr handle, uint nProcessID, uint nGroupID, String strPath, String strPassword, uint nIdAllocateWay, ref IMVS_MODULE_INFO pstModuleInfo)
        {
            return NativeMethods.IMVS_SyncImportGroupModule(handle, nProcessID, nGroupID, strPath, strPassword, nIdAllocateWay, ref pstModuleInfo);
        }
        #endregion





        /// <summary>
        /// 获取BINARY字符串的长度
        /// </summary>
        public static int IMVS_GetBinaryLength(IntPtr handle, uint nModuleID, ref IMVS_GET_BINARY_LENGTH_INFO strValue, uint nRecvWaitTime)
        {
            // The length info struct is filled in place through ref. It is typically read before
            // fetching the data itself.
            return NativeMethods.IMVS_GetBinaryLength(handle, nModuleID, ref strValue, nRecvWaitTime);
        }



        /// <summary>
        /// 根据模块ID值和参数名称获取参数BINARY数据
        /// </summary>
        public static int IMVS_GetBinaryData(IntPtr handle, uint nModuleID, ref IMVS_GET_BINARY_DATA_INFO strValue, uint nRecvWaitTime)
        {
            // The data info struct goes by ref, so native writes to it reach the caller.
            return NativeMethods.IMVS_GetBinaryData(handle, nModuleID, ref strValue, nRecvWaitTime);
        }

        /// <summary>
        /// This takes the same struct and wait time as IMVS_GetBinaryData but calls the Ex native
        /// entry point.
        /// </summary>
        public static int IMVS_GetBinaryDataEx(IntPtr handle, uint nModuleID, ref IMVS_GET_BINARY_DATA_INFO strValue, uint nRecvWaitTime)
        {
            return NativeMethods.IMVS_GetBinaryDataEx(handle, nModuleID, ref strValue, nRecvWaitTime);
        }

        /// <summary>
        /// This setter's struct is the same IMVS_SET_BINARY_DATA_INFO that SetFilePathFromWindows
        /// builds by hand below.
        /// </summary>
        public static int IMVS_SetBinaryData(IntPtr handle, uint nModuleID, ref IMVS_SET_BINARY_DATA_INFO strValue, uint nRecvWaitTime)
        {
            return NativeMethods.IMVS_SetBinaryData(handle, nModuleID, ref strValue, nRecvWaitTime);
        }


        /// <summary>
        /// The int list struct is passed by ref.
        /// </summary>
        public static int IMVS_SetInputInt(IntPtr handle, uint nModuleID, ref IMVS_INPUT_INT_LIST_INFO pstIntListInfo)
        {
            return NativeMethods.IMVS_SetInputInt(handle, nModuleID, ref pstIntListInfo);
        }

        /// <summary>
        /// This takes the same by-ref pattern as IMVS_SetInputInt, with float values.
        /// </summary>
        public static int IMVS_SetInputFloat(IntPtr handle, uint nModuleID, ref IMVS_INPUT_FLOAT_LIST_INFO pstFloatListInfo)
        {
            return NativeMethods.IMVS_SetInputFloat(handle, nModuleID, ref pstFloatListInfo);
        }

        /// <summary>
        /// This takes the same by-ref pattern, with string values.
        /// </summary>
        public static int IMVS_SetInputString(IntPtr handle, uint nModuleID, ref IMVS_INPUT_STRING_LIST_INFO pstStringListInfo)
        {
            return NativeMethods.IMVS_SetInputString(handle, nModuleID, ref pstStringListInfo);
        }

        /// <summary>
        /// The image, pointset and bytes setters all share IMVS_MODULE_INPUT_DATA_INFO. The native
        /// function chosen decides how it is read.
        /// </summary>
        public static int IMVS_SetInputImage(IntPtr handle, uint nModuleID, ref IMVS_MODULE_INPUT_DATA_INFO pstImageInfo)
        {
            return NativeMethods.IMVS_SetInputImage(handle, nModuleID, ref pstImageInfo);
        }

        /// <summary>
        /// This uses the same struct type as IMVS_SetInputImage, with the pointset native entry
        /// point.
        /// </summary>
        public static int IMVS_SetInputPointset(IntPtr handle, uint nModuleID, ref IMVS_MODULE_INPUT_DATA_INFO pstPointsetInfo)
        {
            return NativeMethods.IMVS_SetInputPointset(handle, nModuleID, ref pstPointsetInfo);
        }

        /// <summary>
        /// This uses the same struct type, with the bytes native entry point.
        /// </summary>
        public static int IMVS_SetInputBytes(IntPtr handle, uint nModuleID, ref IMVS_MODULE_INPUT_DATA_INFO pstBytesInfo)
        {
            return NativeMethods.IMVS_SetInputBytes(handle, nModuleID, ref pstBytesInfo);
        }



        /// <summary>
        /// 删除模块界面参数
        /// </summary>
        public static int IMVS_DeleteUIParamValue(IntPtr handle, uint nObjectID, string strParamName, uint nBlurDelete)
        {
            // nBlurDelete is a raw uint flag forwarded as given, in contrast to
            // IMVS_DeleteAllUIParamValue, which removes every parameter.
            return NativeMethods.IMVS_DeleteUIParamValue(handle, nObjectID, strParamName, nBlurDelete);
        }


        /// <summary>
        /// 获取多个模块通用数据
        /// </summary>
        public static int IMVS_ExportMultiModuleData(IntPtr handle, ref IMVS_MODULE_ID_LIST_EX pastModuleId, uint nWaitTime,
                                                      ref IntPtr pstModuExportData)
        {
            // The ID list goes by ref. The export data pointer is written back.
            return NativeMethods.IMVS_ExportMultiModuleData(handle, ref pastModuleId, nWaitTime, ref pstModuExportData);
        }


        /// <summary>
        /// 获取多个模块之间的连接关系
        /// </summary>
        public static int IMVS_GetMultiModuleConnect(IntPtr handle, ref IMVS_MODULE_ID_LIST_EX pastModuleId, ref IntPtr pstModuConnectInfoList)
        {
            // The multi-module form of the connection query returns a list pointer through ref.
            return NativeMethods.IMVS_GetMultiModuleConnect(handle, ref pastModuleId, ref pstModuConnectInfoList);
        }

        /// <summary>
        /// 获取多个模块之间的订阅关系
        /// </summary>
        public static int IMVS_GetMultiModuleSubscribe(IntPtr handle, ref IMVS_MODULE_ID_LIST_EX pastModuleId, ref IntPtr pstModuSubInfoList)
        {
            // This takes the same shape as IMVS_GetMultiModuleConnect, for subscriptions.
            return NativeMethods.IMVS_GetMultiModuleSubscribe(handle, ref pastModuleId, ref pstModuSubInfoList);
        }



        /// <summary>
        /// 获取模块的参数值
        /// </summary>
        public static int IMVS_GetParamList(IntPtr handle, uint nModuleID, IntPtr pstModuleParamList)
        {
            // The caller owns the parameter list buffer, which native code fills.
            return NativeMethods.IMVS_GetParamList(handle, nModuleID, pstModuleParamList);
        }


        /// <summary>
        /// 设置模块的参数值
        /// </summary>
        public static int IMVS_SetParamList(IntPtr handle, uint nModuleID, IntPtr pstModuleParamList)
        {
            // This takes the same buffer shape as IMVS_GetParamList, in the set direction.
            return NativeMethods.IMVS_SetParamList(handle, nModuleID, pstModuleParamList);
        }


        /// <summary>
        /// 获取解决方案修改标志信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nSolModify"></param>
        /// <returns></returns>
        public static int IMVS_GetSolModifyInfo(IntPtr handle, ref uint nSolModify)
        {
            // The modify flag is written through ref.
            return NativeMethods.IMVS_GetSolModifyInfo(handle, ref nSolModify);

        }


        /// <summary>
        /// 设置解决方案修改标志信息
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public static int IMVS_SetSolModifyFlag(IntPtr handle, uint nModifyFlag)
        {
            // The flag is forwarded as given. Values are not normalised.
            return NativeMethods.IMVS_SetSolModifyFlag(handle, nModifyFlag);
        }


        /// <summary>
        /// 查询模块中的输出信息订阅关系
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleId"></param>
        /// <param name="strIOName"></param>
        /// <param name="pstIOSubInfoList"></param>
        /// <returns></returns>
        public static int IMVS_QueryIOBeSubscribed(IntPtr handle, uint nModuleId, string strIOName,
                                  IMVS_IO_BE_SUBSCRIBED_TYPE eIsIoBeSubscribed, ref IntPtr pstIOSubInfoList)
        {
            // The enum selects the query kind. The result list pointer is written back.
            return NativeMethods.IMVS_QueryIOBeSubscribed(handle, nModuleId, strIOName, eIsIoBeSubscribed, ref pstIOSubInfoList);
        }


        /// <summary>
        /// 模块取消输出信息关系订阅
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleId"></param>
        /// <param name="strIOName"></param>
        /// <returns></returns>
        public static int IMVS_DeleteIOBeSubscribedByParams(IntPtr handle, uint nModuleId, string strIOName)
        {
            // This removes subscriptions by module ID and IO name.
            return NativeMethods.IMVS_DeleteIOBeSubscribedByParams(handle, nModuleId, strIOName);
        }


        /// <summary>
        /// 清除模块历史结果
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nModuleId"></param>
        /// <param name="bIsNeedCallBack"></param>
        /// <returns></returns>
        public static int IMVS_ClearModuleHistoryResult(IntPtr handle, uint nModuleId, bool bIsCallback)
        {
            // bIsCallback is forwarded. Its parameter description names it bIsNeedCallBack.
            return NativeMethods.IMVS_ClearModuleHistoryResult(handle, nModuleId, bIsCallback);
        }


        /// <summary>
        /// 获取历史结果最大值
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nNormalNum"></param>
        /// <param name="nGroupNum"></param>
        /// <returns></returns>
        public static int IMVS_GetHistoryResultMaxNum(IntPtr handle, ref uint nNormalNum, ref uint nGroupNum)
        {
            // Both maximums are written through ref.
            return NativeMethods.IMVS_GetHistoryResultMaxNum(handle, ref nNormalNum, ref nGroupNum);
        }


        /// <summary>
        /// 设置历史结果最大值
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nNormalNum"></param>
        /// <param name="nGroupNum"></param>
        /// <returns></returns>
        public static int IMVS_SetHistoryResultMaxNum(IntPtr handle, uint nNormalNum, uint nGroupNum)
        {
            // This is the setter for the two values read above. 0 is forwarded without a check.
            return NativeMethods.IMVS_SetHistoryResultMaxNum(handle, nNormalNum, nGroupNum);
        }


        /// <summary>
        /// 获取多个模块的启用状态
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="nObjectID"></param>
        /// <param name="pstModuStateInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetMultiModuEnableState(IntPtr handle, ref IMVS_MODULE_ID_LIST_EX pastModuleId, ref IntPtr pstModuStateInfo)
        {
            // The ID list goes by ref. The state info pointer comes back through ref.
            return NativeMethods.IMVS_GetMultiModuEnableState(handle, ref pastModuleId, ref pstModuStateInfo);
        }


        /// <summary>
        /// 获取多个对象的对象加载状态
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="pastModuleId"></param>
        /// <param name="pstModuStateInfo"></param>
        /// <returns></returns>
        public static int IMVS_GetMultiObjectLoadState(IntPtr handle, ref IMVS_MODULE_ID_LIST_EX pastModuleId, ref IntPtr pstModuStateInfo)
        {
            // This takes the same shape as IMVS_GetMultiModuEnableState, for load state.
            return NativeMethods.IMVS_GetMultiObjectLoadState(handle, ref pastModuleId, ref pstModuStateInfo);
        }


        /// <summary>
        /// 获取自动保存状态开关
        /// </summary>
        /// <param name="nSwitch">是否开启自动保存标志位，开启:true,未开启:false</param>
        public static int IMVS_GetAutoSaveSolState(IntPtr handle, ref uint pnStatus)
        {
            // The uint is written by native code. The wrapper does not convert it to bool.
            return NativeMethods.IMVS_GetAutoSaveSolState(handle, ref pnStatus);
        }


        /// <summary>
        /// 设置自动保存状态开关
        /// </summary>
        /// <param name="nSwitch">是否开启自动保存标志位，开启:true,未开启:false</param>
        public static int IMVS_SetAutoSaveSolState(IntPtr handle, uint nStatus)
        {
            // nStatus is a uint forwarded unchanged, so any nonzero value reaches native code as
            // given.
            return NativeMethods.IMVS_SetAutoSaveSolState(handle, nStatus);
        }


        /// <summary>
        /// 轻量级保存解决方案接口（加密狗）
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public static int IMVS_LightSaveSolutionEx(IntPtr handle)
        {
            // This takes only the handle, unlike IMVS_LightSaveSolution, which takes a wait time.
            return NativeMethods.IMVS_LightSaveSolutionEx(handle);
        }

        /// <summary>
        /// 获取第三方软件版本信息
        /// </summary>
        public static int IMVS_GetThirdSoftwareInfo(IntPtr handle, ref IMVS_THIRD_SOFTWARE_INFO_LIST stThirdSoftwareInfo)
        {
            // The info list struct is filled in place through ref.
            return NativeMethods.IMVS_GetThirdSoftwareInfo(handle, ref stThirdSoftwareInfo);
        }


        /// <summary>
        /// 设置过程运行前等待时间
        /// </summary>
        public static int IMVS_SetProcedureWaitTime(IntPtr handle, uint nProcessID, uint nWaitTime)
        {
            // nWaitTime is forwarded as given for that process.
            return NativeMethods.IMVS_SetProcedureWaitTime(handle, nProcessID, nWaitTime);
        }


        /// <summary>
        /// 获取过程运行前等待时间
        /// </summary>
        public static int IMVS_GetProcedureWaitTime(IntPtr handle, uint nProcessID, ref uint nWaitTime)
        {
            // This reads back the wait time that IMVS_SetProcedureWaitTime stored for the same
            // process.
            return NativeMethods.IMVS_GetProcedureWaitTime(handle, nProcessID, ref nWaitTime);
        }


        /// <summary>
        /// 设置全局父子对象间最大延长等待时间（含同步过程）
        /// </summary>
        public static int IMVS_SetExecuteDelayTime(IntPtr handle, uint nDelayTime)
        {
            // This is a single global value, with no process or module ID.
            return NativeMethods.IMVS_SetExecuteDelayTime(handle, nDelayTime);
        }


        /// <summary>
        /// 获取加密狗权限
        /// </summary>
        public static int IMVS_PF_GetDongleAuthority(IntPtr handle)
        {
            // The result is carried only in the returned int.
            return NativeMethods.IMVS_PF_GetDongleAuthority(handle);
        }


        /// <summary>
        /// 根据错误码获取错误信息
        /// </summary>
        public static String IMVS_PF_GetErrorMsg_CS(Int32 nErrorCode)
        {
            IntPtr pErrorMsg = new IntPtr(0);

            // The cast is unchecked in the default C# context, so the bits are kept. For example,
            // −1 becomes 0xFFFFFFFF.
            uint niErrorCode = (UInt32)nErrorCode;

            // The native side returns a pointer to the message text. It is not freed here.
            pErrorMsg = NativeMethods.IMVS_PF_GetErrorMsg(niErrorCode);

            // The text is read as an ANSI string. A zero pointer yields null, which
            // Marshal.PtrToStringAnsi returns for IntPtr.Zero.
            return Marshal.PtrToStringAnsi(pErrorMsg);
        }


        /// <summary>
        /// 检查服务端登录密码
        /// 注意:本接口功能依赖服务端
        /// </summary>
        /// <param name="serverIP">机器的IP地址</param>
        /// <param name="serverPort">端口号</param>
        /// <param name="waitingTime">等待服务端回复密码的超时时间,如果服务端回复超时代表服务端有登录密码，如果未超时代表无密码，可不输入密码直接登录，单位为秒, 默认为2秒</param>
        public static int CheckServerPasswordStatus(string serverIP, UInt32 serverPort, ref UInt32 waitingTime)
        {
            // waitingTime is by ref, so the native side can write a value back into the caller's
            // variable.
            return NativeMethods.IMVS_CheckServerPasswordStatus(serverIP, serverPort, ref waitingTime);
        }


        /// <summary>
        /// 设置服务端登录密码，仅在服务端无密码时调用有效，已有密码的情况下调用修改密码接口
        /// </summary>
        /// <param name="serverIP">机器的IP地址</param>
        /// <param name="serverPort">端口号</param>
        /// <param name="password">新设置密码</param>
        public static int SetServerPassword(string serverIP, UInt32 serverPort, string password)
        {
            // No handle is involved. The target server is given by IP and port.
            return NativeMethods.IMVS_SetServerPassword(serverIP, serverPort, password);
        }


        /// <summary>
        /// 修改服务端登录密码，原服务器必须已经有密码，否则请先调设置密码接口设置原密码
        /// </summary>
        /// <param name="oldPassword">原服务端登录密码</param>
        /// <param name="newPassword">新登录密码</param>
        public static int ModifyServerPassword(string oldPassword, string newPassword)
        {
            // This takes no IP or port, unlike the two calls above, and forwards only the two
            // passwords.
            return NativeMethods.IMVS_ModifyServerPassword(oldPassword, newPassword);
        }

        public static int StartupVmFrontendWindowOnLinux(string strAddress)
        {
            // The address string is forwarded as given.
            return NativeMethods.IMVS_StartupVmFrontendWindowOnLinux(strAddress);
        }

        public static int GetAlgorithmVersion(ref IMVS_ALGORITHM_VERSION_INFO versions)
        {
            // No handle is needed. The version struct is filled through ref.
            return NativeMethods.IMVS_GetAlgorithmVersion(ref versions);
        }



        ///////////////////////////////////外部编辑接口///////////////////////////////////////////////
        /// <summary>
        /// 创建外部编辑控制器平台接口句柄
        /// </summary>
        /// <param name="handle">输出句柄</param>
        /// <param name="strServerPath">服务端启动路径(已弃用)</param>
        /// <returns>成功返回MVAPI_OK,失败返回错误码</returns>
        public static int IMVS_PF_CreateHandle(ref IntPtr handle, String strServerPath = "")
        {
            // The handle is written through ref. It is released with IMVS_PF_DestroyHandle.
            int nRet = NativeMethods.IMVS_PF_CreateHandle(ref handle, strServerPath);
            return nRet;
        }



        /// <summary>
        /// 执行某个过程
        /// </summary>
        public static int IMVS_PF_ExecuteOnceEX_V30(IntPtr handle, UInt32 nProcessID, String strCommand, ref UInt32 pnExecuteCount)
        {
            // pnExecuteCount comes back through ref alongside the status.
            int nRet = NativeMethods.IMVS_PF_ExecuteOnceEX_V30(handle, nProcessID, strCommand, ref pnExecuteCount);
            return nRet;
        }



        /// <summary>
        /// 设置模块回调属性
        /// </summary>
        public static int IMVS_PF_CtrlCallBackModuResult(IntPtr handle, UInt32 nModuleID, UInt32 nCallbackStatus)
        {
            // This takes the same arguments as IMVS_CtrlCallBackModuResult but calls the PF native
            // entry point.
            return NativeMethods.IMVS_PF_CtrlCallBackModuResult(handle, nModuleID, nCallbackStatus);
        }


        /// <summary>
        /// 导入过程
        /// </summary>
        public static int IMVS_PF_ImportProcess(IntPtr handle, String strImportPath, String strPassword, bool bOverrideGlobal, uint nIdAllocateWay,
                                                ref IMVS_SYNC_IMPORT_PROCESS_INFO pstProcessInfo)
        {
            // bOverrideGlobal is a bool here, where IMVS_ImportProcess uses a uint flag. The
            // process info is written back through ref.
            return NativeMethods.IMVS_PF_ImportProcess(handle, strImportPath, strPassword, bOverrideGlobal, nIdAllocateWay, ref pstProcessInfo);
        }



        /// <summary>
        /// 设置模块缓存结点个数
        /// </summary>
        public static int IMVS_PF_SetImageBufferNodeNum(IntPtr handle, uint nModuleId, uint nBufferNodeNum, uint nCallerType)
        {
            // nCallerType is forwarded as a raw uint.
            return NativeMethods.IMVS_PF_SetImageBufferNodeNum(handle, nModuleId, nBufferNodeNum, nCallerType);
        }



        /// <summary>
        /// 设置图像源模块图像数据
        /// </summary>
        public static int IMVS_PF_SetImageData(IntPtr handle, IMVS_PF_INPUT_IMAGE_INFO stInputImageInfo)
        {
            // The local starts at zero and is then replaced by the allocation.
            IntPtr pImageInfo = new IntPtr(0);
            // The block size comes from the struct layout of the image info type.
            pImageInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMVS_PF_INPUT_IMAGE_INFO)));
            // The caller's struct is marshaled directly. Any image buffer pointers inside it stay
            // owned by the caller.
            Marshal.StructureToPtr(stInputImageInfo, pImageInfo, true);
            int nRet = NativeMethods.IMVS_PF_SetImageData(handle, pImageInfo);
            // Only the info block is freed here. Image memory referenced from it is untouched.
            Marshal.FreeHGlobal(pImageInfo);
            pImageInfo = IntPtr.Zero;
            return nRet;
        }




        /// <summary>
        /// 设置历史结果存储数量
        /// </summary>
        public static int IMVS_PF_SetModuleResultBuffer(IntPtr handle, bool bBufferEnable, UInt32 nBufferNum)
        {
            // The enable flag and count are forwarded together. A count of 0 is not rejected.
            int nRet = NativeMethods.IMVS_PF_SetModuleResultBuffer(handle, bBufferEnable, nBufferNum);
            return nRet;
        }



        /// <summary>
        /// 查询历史结果存储数
        /// </summary>
        public static int IMVS_PF_GetModuleResultBuffer(IntPtr handle, ref bool bBufferEnable, ref UInt32 nBufferNum)
        {
            // Both values come back through ref.
            int nRet = NativeMethods.IMVS_PF_GetModuleResultBuffer(handle, ref bBufferEnable, ref nBufferNum);
            return nRet;
        }



        /// <summary>
        /// 设置全局重入机制
        /// </summary>
        public static int IMVS_SetProcedureReentrant(IntPtr handle, bool bReentrantEnable, UInt32 nReentrantNum)
        {
            // The flag and the count are sent as one setting.
            int nRet = NativeMethods.IMVS_SetProcedureReentrant(handle, bReentrantEnable, nReentrantNum);
            return nRet;
        }



        /// <summary>
        /// 获取全局重入机制
        /// </summary>
        public static int IMVS_GetProcedureReentrant(IntPtr handle, ref bool bReentrantEnable, ref UInt32 nReentrantNum)
        {
            // This reads back both values set by IMVS_SetProcedureReentrant.
            int nRet = NativeMethods.IMVS_GetProcedureReentrant(handle, ref bReentrantEnable, ref nReentrantNum);
            return nRet;
        }



        /// <summary>
        /// 设置文件后缀校验机制
        /// </summary>
        public static int IMVS_PF_SetFileSuffixVerify(IntPtr handle, bool bVerifyEnable)
        {
            // The bool is forwarded as given.
            int nRet = NativeMethods.IMVS_PF_SetFileSuffixVerify(handle, bVerifyEnable);
            return nRet;
        }




        /// <summary>
        /// 获取模块ID号通过全名称
        /// </summary>
        public static int IMVS_PF_GetModuleIDByFullName(IntPtr handle, String strFullName, Boolean bIsIndependentGro, ref UInt32 nModuleId)
        {
            // bIsIndependentGro tells the native side how to resolve strFullName. The ID is
            // written back through ref.
            int nRet = NativeMethods.IMVS_PF_GetModuleIDByFullName(handle, strFullName, bIsIndependentGro, ref nModuleId);
            return nRet;
        }



        /// <summary>
        /// 获取加密狗ID以及有效期限
        /// </summary>
        public static int IMVS_GetDongleInfo()
        {
            // This takes no handle and no arguments. The result is the returned int.
            return NativeMethods.IMVS_GetDongleInfo();
        }



        /// <summary>
        /// 设置组合模块输出信息上报模式
        /// </summary>
        public static int IMVS_MakeServerReportDongleInfo(IntPtr handle, ref IMVS_DONGLE_INFO pstDongleInfo)
        {
            // The dongle info struct is passed by ref, so native writes are visible after the
            // call.
            return NativeMethods.IMVS_MakeServerReportDongleInfo(handle, ref pstDongleInfo);
        }





        /// <summary>
        /// 初始化FTP相关参数
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="strHost"></param>
        /// <param name="uPort"></param>
        /// <param name="strLogin"></param>
        /// <param name="strPassword"></param>
        /// <returns></returns>
        public static bool FtpInit(IntPtr handle, string strHost, Int32 uPort, String strLogin, string strPassword)
        {
            bool bRet = false;
            // The signed port is cast unchecked to UInt32, so a negative value wraps. For example,
            // −1 becomes 4294967295.
            bRet = NativeMethods.IMVS_FtpInit(handle, strHost, (UInt32)uPort, strLogin, strPassword);
            return bRet;
        }

        /// <summary>
        /// 下载FTP文件
        /// </summary>
        /// <param name="strPath">本地文件路径</param>
        /// <param name="strRemoteFile">远程FTP文件，如：/video/xx.avi</param>
        /// <param name="bCover">是否覆盖，true是覆盖原文件，false则不下载，直接返回</param>
        /// <returns></returns>
        public static bool FtpDownloadFile(IntPtr handle, string strOutputfile, String strPath, bool bCover = false)
        {
            bool bRet = false;
            // Argument order is handle, then strOutputfile, then strPath, passed as given. bCover
            // defaults to false.
            bRet = NativeMethods.IMVS_FtpDownloadFile(handle, strOutputfile, strPath, bCover);

            return bRet;
        }

        /// <summary>
        /// 批量下载指定目录下所有文件
        /// </summary>
        /// <param name="strPath">本地文件路径</param>
        /// <param name="strRemoteFile">远程FTP文件，如：/video/xx.avi</param>
        /// <returns></returns>
        public static bool FtpDownloadDir(IntPtr handle, string strOutputfile, String strPath, bool bCover = false)
        {
            bool bRet = false;
            // This uses the same argument order and default as FtpDownloadFile, applied to a whole
            // directory.
            bRet = NativeMethods.IMVS_FtpDownloadDir(handle, strOutputfile, strPath, bCover);

            return bRet;
        }

        /// <summary>
        /// 上传FTP文件
        /// </summary>
        /// <param name="strPath">本地文件路径</param>
        /// <param name="strRemoteFile">远程FTP文件，如：/video/xx.avi</param>
        /// <param name="bCreatDir">是否生成目录，true是生成，目录不存在则自动生成，false则直接返回失败</param>
        /// <param name="bCover">是否覆盖，true是覆盖原文件，false则不上传，直接返回</param>
        /// <returns></returns>
        public static bool FtpUploadFile(IntPtr handle, string strLocalFile, String strRemoteFile, bool bCreatDir = true, bool bCover = false)
        {
            // With defaults, missing remote directories are created and existing files are not
            // overwritten.
            return NativeMethods.IMVS_FtpUploadFile(handle, strLocalFile, strRemoteFile, bCreatDir, bCover);
        }


        /// <summary>
        /// 上传FTP文件夹
        /// </summary>
        /// <param name="strPath">本地文件路径</param>
        /// <param name="strRemoteDir">远程FTP文件夹，如：/video/</param>
        /// <param name="bCover">是否覆盖</param>
        /// <returns></returns>
        public static bool FtpUploadDir(IntPtr handle, string strLocalDir, String strRemoteDir, bool bCover = false)
        {
            // bCover defaults to false. The local and remote directories are forwarded as given.
            return NativeMethods.IMVS_FtpUploadDir(handle, strLocalDir, strRemoteDir, bCover);
        }

        /// <summary>
        /// 判断FTP路径文件或文件夹是否存在
        /// </summary>
        /// <param name="strRemoteFile">远程文件或文件夹(以“/”结尾)</param>
        /// <returns>存在true,不存在false</returns>
        public static bool FtpCheckFileName(IntPtr handle, String strRemoteFile)
        {
            // Per the parameter description, a trailing "/" marks the path as a directory.
            return NativeMethods.IMVS_FtpCheckFileName(handle, strRemoteFile);
        }

        /// <summary>
        /// ftp创建子目录及其父目录
        /// </summary>
        /// <example>
        /// FtpCreatDir("/aaa/bb/cc") aaa目录下没有bb目录，也没有cc目录，FtpCreatDir函数会先在aaa目录下创建bb目录，再在bb目录下创建cc目录
        /// FtpCreatDir("/aaa") 在当前目录下直接创建aaa目录
        /// </example>
        /// <param name="remoteDir">远程目录名</param>
        /// <returns> 成功返回true,失败返回false</returns>
        public static bool FtpCreatDir(IntPtr handle, String strRemoteDir)
        {
            // Intermediate directories are created on the native side, as the example in the
            // summary shows.
            return NativeMethods.IMVS_FtpCreateDir(handle, strRemoteDir);
        }

        /// <summary>
        /// 删除ftp文件
        /// </summary>
        /// <param name="strRemoteFile">远程文件路径</param>
        /// <returns>成功true ,失败 false</returns>
        public static bool FtpRemoveFile(IntPtr handle, String strRemoteFile)
        {
            // Only the remote path is forwarded. The result is the bool from native code.
            return NativeMethods.IMVS_FtpRemoveFile(handle, strRemoteFile);
        }

        /// <summary>
        /// 删除ftp目录(该目录为空)
        /// </summary>
        /// <param name="strRemoteFile">远程目录</param>
        /// <returns>成功true ,失败 false</returns>
        public static bool FtpRemoveDir(IntPtr handle, String strRemoteDir)
        {
            // Per the summary, the directory must be empty for removal.
            return NativeMethods.IMVS_FtpRemoveDir(handle, strRemoteDir);
        }

        /// <summary>
        /// ftp重命名
        /// </summary>
        /// <param name="strOldName">当前的文件路径</param>
        /// <param name="strNewName">重命名文件路径</param>
        /// <returns>成功true ,失败 false</returns>
        public static bool FtpRename(IntPtr handle, String strOldName, String strNewName)
        {
            // Old and new paths are forwarded in that order.
            return NativeMethods.IMVS_FtpRename(handle, strOldName, strNewName);
        }




        /// <summary>
        /// 上传FTP文件
        /// </summary>
        /// <param name="strPath">本地文件路径</param>
        /// <param name="strRemoteFile">远程FTP文件，如：/video/xx.avi</param>
        /// <param name="bCreatDir">是否生成目录，true是生成，目录不存在则自动生成，false则直接返回失败</param>
        /// <param name="bCover">是否覆盖，true是覆盖原文件，false则不上传，直接返回</param>
        /// <returns></returns>
        public static bool FtpUploadFile(IntPtr handle, string strLocalFile, ref string strRemoteFile, bool bCreatDir = true, bool bCover = false)
        {

            // A null strRemoteFile throws here, because EndsWith is called on it.
            if (strRemoteFile.EndsWith("/"))
            {
                // When the remote path names a directory, the local file's name is appended. For
                // example, local "C:\img\a.bmp" with remote "/video/" becomes "/video/a.bmp".
                string strFileName = System.IO.Path.GetFileName(strLocalFile);
                strRemoteFile = strRemoteFile + strFileName;
            }

            // With the adjusted path, the native upload uses the same flags as the overload above.
            if (NativeMethods.IMVS_FtpUploadFile(handle, strLocalFile, strRemoteFile, bCreatDir, bCover))
            {

                // On success the caller's path gains a "/root" prefix. In the example above it
                // becomes "/root/video/a.bmp".
                strRemoteFile = string.Format("/root{0}", strRemoteFile);
                return true;
            }
            else
                return false;

        }


        //获取ftp文件列表信息
        public static bool FtpRemoteFileList(IntPtr handle, string strRemoteDir, ref FTP_REMOTE_FILE_LIST_INFO ftpFileInfo, bool bOnlyName = false)
        {
            // The caller's struct is copied into unmanaged memory by ExternalCallHelper before the
            // first native call.
            IntPtr pTemp = DorderixExternalCall.Common.ExternalCallHelper.StructureToPtr(ftpFileInfo);
            bool bRet = NativeMethods.IMVS_FtpRemoteFileList(handle, strRemoteDir, pTemp, bOnlyName);

            // When the first call returns false, the struct is read back and its FileNum decides
            // whether a second, buffered call is made.
            if (!bRet)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructure(pTemp, ref ftpFileInfo);

                // FileNum is taken as the number of entries the native side reports for the
                // directory.
                int iCount = ftpFileInfo.FileNum;

                // A count of 0 or less ends the method with false.
                if (iCount <= 0)
                {
                    return false;
                }

                //动态分配内存
                FTP_REMOTE_FILE_INFO[] fileInfos = new FTP_REMOTE_FILE_INFO[iCount];
                //分配内存
                IntPtr pBuffer = Marshal.AllocHGlobal(iCount * Marshal.SizeOf(typeof(FTP_REMOTE_FILE_INFO)));
                if (IntPtr.Zero == pBuffer)
                {
                    return false;
                }

                // The address is held as a 64-bit integer so it can be advanced by the entry size
                // for each element.
                Int64 iTemp = pBuffer.ToInt64();

                for (int i = 0; i < iCount; i++)
                {
                    IntPtr pDst = new IntPtr(iTemp);
                    // Each default entry is written at its offset, for example 0, S and 2·S for
                    // three entries, so the block starts in a defined state.
                    Marshal.StructureToPtr(fileInfos[i], pDst, false);
                    iTemp += Marshal.SizeOf(typeof(FTP_REMOTE_FILE_INFO));
                }

                // The struct now points at the prepared block, which the native side fills during
                // the second call.
                ftpFileInfo.FTPFileInfos = pBuffer;

                //获取所有ftp文件信息
                pTemp = DorderixExternalCall.Common.ExternalCallHelper.StructureToPtr(ftpFileInfo);
                // The second call uses a fresh unmanaged copy of the struct that includes the
                // buffer pointer.
                bRet = NativeMethods.IMVS_FtpRemoteFileList(handle, strRemoteDir, pTemp, bOnlyName);

            }

            // The read-back happens on every path, so the caller's struct reflects the last native
            // call.
            DorderixExternalCall.Common.ExternalCallHelper.PtrToStructure(pTemp, ref ftpFileInfo);

            return bRet;
        }



        /// <summary>
        /// 获取ftp文件列表信息列表
        /// </summary>
        /// <param name="strRemoteFile">远程文件</param>
        /// <param name="nDataLength">数据长度(第一次传入为0,之后传入得数据长度值)</param>
        /// <param name="strDataOut">获取到的数据</param>
        /// <returns>成功 true ,失败 false</returns>
        public static bool FtpRemoteList(IntPtr handle, string strRemoteDir, ref int nDataLength, ref Byte[] dataByte, bool bOnlyName = false)
        {
            // pData stays zero on the first phase, so the finally block frees nothing then.
            IntPtr pData = IntPtr.Zero;
            bool bRet = false;
            try
            {
                // Phase one: with nDataLength 0 the native side gets a zero pointer and reports
                // the needed length through nDataLength. For example, it may set 1200, and the
                // caller then allocates byte[1200] and calls again.
                if (0 == nDataLength)
                {
                    // Returning inside try still runs the finally block, which finds pData zero
                    // and skips the free.
                    return NativeMethods.IMVS_FtpRemoteList(handle, strRemoteDir, ref nDataLength, pData, bOnlyName);
                }

                // Phase two: an unmanaged buffer of the caller-given length receives the listing.
                pData = Marshal.AllocHGlobal(nDataLength);
                bRet = NativeMethods.IMVS_FtpRemoteList(handle, strRemoteDir, ref nDataLength, pData, bOnlyName);
                if (bRet)
                {
                    // dataByte must be allocated by the caller with at least nDataLength bytes.
                    // nDataLength may have been updated by the native call just before.
                    Marshal.Copy(pData, dataByte, 0, nDataLength);
                }
            }
            catch (Exception)
            {
                // Any exception, from the allocation or the copy, turns into false, and the buffer
                // is still freed in finally.
                bRet = false;
            }
            finally
            {
                if (pData != IntPtr.Zero)
                {
                    // The buffer is released on every path that allocated it.
                    Marshal.FreeHGlobal(pData);
                    pData = IntPtr.Zero;
                }
            }
            return bRet;
        }

        /// <summary>
        /// 去初始化ftp
        /// </summary>
        public static bool FtpDeInit(IntPtr handle)
        {
            // This takes only the handle and returns the native bool.
            return NativeMethods.IMVS_FtpDeInit(handle);
        }

        public static int SetFilePathFromWindows(IntPtr handle, Byte[] dataByte, String strParamName, UInt32 nModuleID, IntPtr dataPtr, ref int nDataLen)
        {
            int nRet = -1;
            // The byte array is copied into unmanaged memory first. A null dataByte throws here,
            // before the try, so it is not turned into −1.
            IntPtr binaryParam = Marshal.AllocHGlobal(dataByte.Length);
            Marshal.Copy(dataByte, 0, binaryParam, dataByte.Length);
            IntPtr pstValue = new IntPtr(0);
            try
            {
                // With nDataLen 0, the bytes are wrapped in a binary-data struct together with the
                // parameter name. Otherwise the raw byte block itself is passed.
                if (0 == nDataLen)
                {
                    IMVS_SET_BINARY_DATA_INFO stBinaryValue = new IMVS_SET_BINARY_DATA_INFO
                    {
                        pBinaryData = binaryParam,
                        nBinaryLenth = (UInt32)dataByte.Length,
                        strName = StringUtil.UTF8GetFixLenBytes(strParamName, IMVS_STRING_LENGTH_256_BYTE)
                    };
                    //申请本地内存
                    pstValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMVS_SET_BINARY_DATA_INFO)));
                    if (IntPtr.Zero != pstValue)
                    {
                        Marshal.StructureToPtr(stBinaryValue, pstValue, true);
                    }

                    // nDataLen is passed by ref, so the native side can report a length back to
                    // the caller.
                    nRet = NativeMethods.IMVS_SetFilePathFromWindows(handle, pstValue, strParamName, nModuleID, dataPtr, ref nDataLen);
                }
                else
                {
                    // This branch passes binaryParam directly, not a struct, so the native side
                    // reads the raw bytes.
                    nRet = NativeMethods.IMVS_SetFilePathFromWindows(handle, binaryParam, strParamName, nModuleID, dataPtr, ref nDataLen);
                }
            }
            catch (Exception)
            {
                // Returning −1 from the catch still runs the finally block, so both blocks are
                // freed.
                return -1;
            }
            finally
            {
                // The byte block is freed on every path.
                if (IntPtr.Zero != binaryParam)
                {
                    Marshal.FreeHGlobal(binaryParam);
                    binaryParam = IntPtr.Zero;
                }
                // pstValue is only nonzero on the nDataLen 0 branch, so the free is skipped
                // otherwise.
                if (IntPtr.Zero != pstValue)
                {
                    Marshal.FreeHGlobal(pstValue);
                    pstValue = IntPtr.Zero;
                }
            }
            return nRet;
        }

        public static int GenerateFileToWindows(IntPtr handle, string strLocalPath, String strParamName, uint nModuleID, IntPtr pTempPath, bool bDeleteTempFile = true)
        {
            int nRet = -1;

            // pTempPath is a caller pointer forwarded as given. bDeleteTempFile defaults to true.
            nRet = NativeMethods.IMVS_GenerateFileToWindows(handle, strLocalPath, strParamName, nModuleID, pTempPath, bDeleteTempFile);

            return nRet;
        }

        #region 设置3D图像数据
        /// <summary>
        /// 设置图像源模块3D图像数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stInputImageInfo"></param>
        /// <returns></returns>
        public static int IMVS_PF_SetImageData3D(IntPtr handle, IMVS_PF_INPUT_IMAGE_3D_INFO stInputImageInfo)
        {
            IntPtr pImageInfo = new IntPtr(0);
            // The block size comes from the 3D image info layout.
            pImageInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMVS_PF_INPUT_IMAGE_3D_INFO)));
            // The caller's struct is serialised directly. Image data it points to stays
            // caller-owned.
            Marshal.StructureToPtr(stInputImageInfo, pImageInfo, true);
            int nRet = NativeMethods.IMVS_PF_SetImageData3D(handle, pImageInfo);
            // Only the info block is freed, right after the native call, as in
            // IMVS_PF_SetImageData.
            Marshal.FreeHGlobal(pImageInfo);
            pImageInfo = IntPtr.Zero;
            return nRet;
        }

        #endregion
    }
}
