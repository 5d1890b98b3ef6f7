using System;
using System.Runtime.InteropServices;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 声明API函数
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// PlatformSdk库adress
        /// </summary>
        const String platformSDK_lib = @".\iMVS-6000PlatformSDK.dll";

        /// <summary>
        /// 修改输入
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">当前模块ID</param>
        /// <param name="strNameOld">形参名称</param>
        /// <param name="strNameNew">新形参名称</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_ModifyModuleSubInputName(IntPtr handle, uint nModuleID, String strNameOld, String strNameNew);

        /// <summary>
        /// 获取编译日期信息
        /// </summary>
        /// <param name="nYear">日期年</param>
        /// <param name="nMonth">日期月</param>
        /// <param name="nDay">日期日</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetBuildVersion(ref uint nYear, ref uint nMonth, ref uint nDay);

        /// <summary>
        /// 创建sdk句柄
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstPlatformBasicInfo">创建句柄所需输入参数</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_CreateHandle(ref IntPtr handle, ref ImvsSdkDefine.IMVS_PLATFORM_BASIC_INFO pstPlatformBasicInfo);

        /// <summary>
        /// 销毁句柄
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nTakeoverType">接管类型</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_DestroyHandle(IntPtr handle, uint nTakeoverType = 0);

        /// <summary>
        /// 注册信息输出回调函数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pOutputCallBack">注册的信息输出回调函数指针</param>
        /// <param name="user">用户数据</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CharSet = CharSet.Ansi)]
        public static extern int IMVS_RegisterOutputPlatformInfoCallBack(IntPtr handle, delegateOutputCallBack pOutputCallBack, IntPtr user);

        /// <summary>
        /// 注册信息输出回调函数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pOutputCallBack">注册的信息输出回调函数指针</param>
        /// <param name="user">用户数据</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CharSet = CharSet.Ansi)]
        public static extern int IMVS_RegisterOutputPlatformInfoCallBack_V32(IntPtr handle, delegateOutputCallBack pOutputCallBack, IntPtr user);

        /// <summary>
        /// 清除自定义输出信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_ClearCustomOutputInfo(IntPtr handle, uint nProcessID);

        /// <summary>
        /// 获取平台详细信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstPlatformDetailedInfo">平台详细信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetPlatformDetailedInfo(IntPtr handle, IntPtr pstPlatformDetailedInfo);

        /// <summary>
        /// 增加订阅结果与注册回调函数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstSubscribeInfo">输入输出订阅信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_SubscribeResultEx(IntPtr handle, IntPtr pstSubscribeInfo);

        /// <summary>
        /// 取消订阅结果与注册回调函数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstSubscribeInfo">输入输出订阅信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_UnSubscribeResultEx(IntPtr handle, IntPtr pstSubscribeInfo);

        /// <summary>
        /// 提前终止当前执行
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程标识ID</param>
        /// <param name="nWaitTime">执行接口最大等待时间</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_StopExecute_V30(IntPtr handle, uint nProcessID, uint nWaitTime);

        /// <summary>
        /// 提前终止当前执行
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nWaitTime">执行接口最大等待时间</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_StopExecute(IntPtr handle, uint nWaitTime);

        /// <summary>
        /// 模块连接
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nPreModuleId">前一模块ID</param>
        /// <param name="nNextModuleId">后一模块ID</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_ConnectOneModule(IntPtr handle, uint nPreModuleId, uint nNextModuleId);

        /// <summary>
        /// 断开连接
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nPreModuleId">前一模块ID</param>
        /// <param name="nNextModuleId">后一模块ID</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_DisConnectOneModule(IntPtr handle, uint nPreModuleId, uint nNextModuleId);

        /// <summary>
        /// 关闭指定模块
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleId">指定模块ID</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_CloseOneModule(IntPtr handle, uint nModuleId);

        /// <summary>
        /// 模块使能
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">指定模块ID</param>
        /// <param name="nEnableFlag">使能状态标志</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_EnableModule(IntPtr handle, uint nModuleID, uint nEnableFlag = 0);

        /// <summary>
        /// 获取指定模块执行一次或者连续执行的运行状态
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">指定模块ID</param>
        /// <param name="nModuleState">使能状态标志</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetModuleState(IntPtr handle, uint nModuleID, ref uint nModuleState);

        /// <summary>
        /// 单步执行一次
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="p">二进制数据</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_ExecuteOnce(IntPtr handle, IntPtr p);

        /// <summary>
        /// 开始执行
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_ContinousRunStart(IntPtr handle);

        /// <summary>
        /// 按类型获取模块列表
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleType">模块类型,0-所有，1-图像源相机，2-图像源数据，3-算法模块，4-文件，新流程可以通过接口IMVS_GetAllProcedureList不依赖此接口获取所有流程，但此接口还继续保留依赖</param>
        /// <param name="pstModuleInfoList">输出结构体</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetModuleListByType(IntPtr handle, uint nModuleType, ref IntPtr pstModuleInfoList);

        /// <summary>
        /// 获取模块列表
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstModuleInfoList">输出结构体</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetAllModuleList(IntPtr handle, ref IntPtr pstModuleInfoList);

        /// <summary>
        /// 获取指定流程中的模块列表
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <param name="pstModuleInfoList">输出结构体</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetModuleListInProcess(IntPtr handle, uint nProcessID, ref IntPtr pstModuleInfoList);

        /// <summary>
        /// 指定流程进行单步执行一次
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <param name="strCommand">命令ID：Null</param>
        /// <param name="bIsP2P">是否大数据传输</param> 
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_ExecuteOnce_V30(IntPtr handle, uint nProcessID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strCommand, bool bIsP2P = false);

        /// <summary>
        /// 开始执行
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_ContinousRunStart_V30(IntPtr handle, uint nProcessID);

        /// <summary>
        /// 关闭解决方案
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_CloseSolution(IntPtr handle);

        /// <summary>
        /// 设置连续运行间隔时间 仅单步执行、外部触发有效
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="millSecond">设置值,单位毫秒[1,3600000],设为0时（不生效）</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_SetContinousRunInterval(IntPtr handle, uint millSecond);

        /// <summary>
        /// 设置连续运行间隔时间 仅单步执行、外部触发有效
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="processID">流程ID</param>
        /// <param name="millSecond">设置值,单位毫秒[1,3600000],设为0时（不生效）</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_SetContinousRunInterval_V30(IntPtr handle, uint processID, uint millSecond);

        /// <summary>
        /// 获取连续运行间隔时间 仅单步执行、外部触发有效
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="processID">流程ID</param>
        /// <param name="millSecond">设置值,单位毫秒[1,3600000],设为0时（不生效）</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetProcContinousRunInterval(IntPtr handle, uint processID, ref uint millSecond);

        /// <summary>
        /// 执行指定模块
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleId">模块Id</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_SelfExecuteOneModule(IntPtr handle, uint nModuleId);

        /// <summary>
        /// 同步执行指定模块
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleId">模块Id</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_SyncSelfExecuteOneModule(IntPtr handle, uint nModuleId);

        /// <summary>
        /// 获取错误码对应的错误信息
        /// </summary>
        /// <returns>返回错误信息String</returns>
        public static string IMVS_GetLastError()
        {
            return Marshal.PtrToStringAnsi(IMVS_GetLastErrorPtr());
        }

        [DllImport(platformSDK_lib, EntryPoint = "IMVS_GetLastError")]
        private static extern IntPtr IMVS_GetLastErrorPtr();

        /// <summary>
        /// 添加一个模块
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstSyncAddModuInput">同步添加模块输入结构体</param>
        /// <param name="pstModuleInfo">模块信息的输出</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_AddOneModule(IntPtr handle, ref ImvsSdkDefine.IMVS_SYNC_ADD_ONE_MODULE_INFO pstSyncAddModuInput, ref ImvsSdkDefine.IMVS_MODULE_INFO pstModuleInfo);

        /// <summary>
        /// 获取流程列表
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstProcessInfoList">输出指指针</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetAllProcessList(IntPtr handle, IntPtr pstProcessInfoList);

        /// <summary>
        /// 修改流程名称
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">流程ID</param>
        /// <param name="strDisplayName">显示名称</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_SetModuDisplayName(IntPtr handle, uint nModuleID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strDisplayName);

        /// <summary>
        /// 控制回调结果
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="nCallbackStatus">回调状态</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_CtrlCallBackModuResult(IntPtr handle, uint nModuleID, uint nCallbackStatus);

        /// <summary>
        /// 保存解决方案
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strPath">解决方案完整路径</param>
        /// <param name="strPassWord">保存解决方案的密码,解决方案加密功能未启用时，方案加密密码长度最大为23字节；解决方案加密功能启用时，方案加密密码长度不限</param>
        /// <param name="pData">给客户保留的特殊数据，不包括二进制数据</param>
        /// <param name="nDataLen">保留数据的长度</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_SaveSolution(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath, String strPassWord, IntPtr pData, uint nDataLen);

        /// <summary>
        /// 检查解决方案的合法性
        /// </summary>
        /// <param name="strPath">解决方案路径</param>
        /// <param name="pnHasPwd">solution是否有密码(0-solution有密码，1-solution没密码，2-文件打开失败)</param>
        /// <param name="pnValidFormat">文件的合法性(0-solution非法，1-solution合法)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_CheckSolution(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath, ref uint pnHasPwd, ref uint pnValidFormat);

        /// <summary>
        /// 加载解决方案
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strPath">解决方案完整保存路径</param>
        /// <param name="strPassWord">解决方案的密码</param>
        /// <param name="bCheckSolFlag">solution合法性检验标志（true检验solution合法性，false不检验solution合法性）</param>
        /// <param name="bReportSilenceRunFlag">bReportSilenceRunFlag（true上传静默运行报警，false取消上传静默运行报警）</param>
        /// <returns>返回错误码，0为成功，非0时调用IMVS_GetLastError获取错误内容</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_LoadSolution(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath, String strPassWord, bool bCheckSolFlag, bool bReportSilenceRunFlag);

        /// <summary>
        /// 检验解决方案密码是否正确
        /// </summary>
        /// <param name="strPath">解决方案路径</param>
        /// <param name="strPassWord">解决方案密码</param>
        /// <param name="pnIsCorrect">密码是否正确(0-密码不正确,1-密码正确,2-解决方案打开失败)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_CheckPassword(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath, String strPassWord, ref int pnIsCorrect);

        /// <summary>
        /// 获取解决方案版本信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strPath">解决方案路径</param>
        /// <param name="strPassWord">解决方案密码</param>
        /// <param name="pstSolutionVersionInfo">解决方案的版本信息结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetSolutionVersion(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath, String strPassWord, ref ImvsSdkDefine.IMVS_SOLUTION_VERSION_INFO pstSolutionVersionInfo);

        /// <summary>
        /// 设置自定义输出协议
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstCustomSubInfo">自定义协议结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_SetCustomOutputSubscribeInfo(IntPtr handle, ref ImvsSdkDefine.IMVS_CUSTOM_SUBSCRIBE_INFO pstCustomSubInfo);

        /// <summary>
        /// 获取自定义输出协议
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程号</param>
        /// <param name="nIndexNum">自定义协议索引号（一个流程最多支持32个）</param>
        /// <param name="pstCustomSubInfoList">自定义协议结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetCustomOutputSubscribeInfo(IntPtr handle,
            uint nProcessID, 
            uint nIndexNum,
            IntPtr pstCustomSubInfoList);

        /// <summary>
        /// 打开或切换全局脚本
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_OpenGlobalScriptInteface(IntPtr handle);

        /// <summary>
        /// 执行全局脚本
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_ExecuteOnce4GlobalScript(IntPtr handle);

        /// <summary>
        /// 查找所有可执行流程（流程包含了图像源流程、算法流程输出流程）
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstProcessInfoList">流程信息结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetAllExecutableProcedure(IntPtr handle, IntPtr pstProcessInfoList);

        /// <summary>
        /// 连续执行全局脚本
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_ContinousRunStart4GlobalScript(IntPtr handle);

        /// <summary>
        /// 提前终止全局脚步运行
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_StopExecute4GlobalScript(IntPtr handle);

        /// <summary>
        /// 设置全局DLL的交互参数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strTransData">交互参数</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_SetParamValue4GlobalScript(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strTransData);

        /// <summary>
        /// 获取全局DLL的反馈参数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strReqData">反馈参数</param>
        /// <param name="nTransDataSize">交互参数的长度</param>
        /// <param name="strTransData">交互参数</param>
        /// <param name="nDataSize">实际获取交互参数的长度</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetParamValue4GlobalScript(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strReqData,
            uint nTransDataSize,
            IntPtr strTransData,
            ref int nDataSize);

        /// <summary>
        /// 启动全局DLL并传递一个参数，即全局DLL入口参数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nTransDataSize">交互数据的长度</param>
        /// <param name="strTransData">交互数据</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_StartGlobalScript(IntPtr handle, uint nTransDataSize, IntPtr strTransData);

        /// <summary>
        /// 按模块分组的方式，获取指定模块交互参数数据
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strName">变量名</param>
        /// <param name="nStrValueSize">变量长度</param>
        /// <param name="strValue">变量值</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GetParamValue(IntPtr handle, uint nModuleID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName, uint nStrValueSize, IntPtr strValue);

        /// <summary>
        /// 设置除图像源/文件输出模块/图像合成/条码解析/图像保存外的所有模块参数信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strName">变量名</param>
        /// <param name="strValue">变量值</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetParamValue(IntPtr handle, uint nModuleID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strValue);

        /// <summary>
        /// 设置特定模块图像源的参数信息:图像源(仅限图像源模块)/文件输出模块/图像合成/条码解析/图像保存
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strName">变量名</param>
        /// <param name="strPath">变量值</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetParamValueForImageSource(IntPtr handle, uint nModuleID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath);

        /// <summary>
        /// 按模块分组的方式，获取指定模块交互参数数据长度
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strValue">获取数据长度的结构体</param>
        /// <param name="nRecvWaitTime">执行接口最大等待时间</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetBinaryLength(IntPtr handle, uint nModuleID, ref ImvsSdkDefine.IMVS_GET_BINARY_LENGTH_INFO strValue, uint nRecvWaitTime);

        /// <summary>
        /// 模块的二进制数据，输出模块/图像合成/条码解析/图像保存未实现
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strValue">获取模块二进制数据相关信息</param>
        /// <param name="nRecvWaitTime">执行接口最大等待时间</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetBinaryData(IntPtr handle, uint nModuleID, ref ImvsSdkDefine.IMVS_GET_BINARY_DATA_INFO strValue, uint nRecvWaitTime);

        /// <summary>
        /// 获取算法输出的二进制数据 支持算法模块、输出模块到盒子 输出模块接收端实现
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strValue">模块二进制数据相关信息</param>
        /// <param name="nRecvWaitTime">执行接口最大等待时间</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetBinaryDataEx(IntPtr handle, uint nModuleID, ref ImvsSdkDefine.IMVS_GET_BINARY_DATA_INFO strValue, uint nRecvWaitTime);

        /// <summary>
        /// 按模块分组的方式，设置指定模块交互参数数据
        /// 支持算法模块与图像源 输出模块仅支持盒子到盒子
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strValue">模块二进制数据相关信息</param>
        /// <param name="nRecvWaitTime">执行接口最大等待时间</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetBinaryData(IntPtr handle, uint nModuleID, ref ImvsSdkDefine.IMVS_SET_BINARY_DATA_INFO strValue, uint nRecvWaitTime);

        /// <summary>
        /// 添加流程
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strDisplayName">流程显示名称</param>
        /// <param name="pstPrcInfo">增加流程返回的结果</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_AddOneProcess(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strDisplayName,
            ref ImvsSdkDefine.IMVS_PROCESS_INFO pstPrcInfo);

        /// <summary>
        /// 修改流程名称
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">流程ID</param>
        /// <param name="strName">流程新名称</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetProcName(IntPtr handle, uint nModuleID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName);

        /// <summary>
        /// 删除指定流程
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_DeleteOneProcess(IntPtr handle, uint nProcessID);

        /// <summary>
        /// 添加一个模块 模块名称可在Task.xml里面配置
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strModuleName">新创建模块的名字</param>
        /// <param name="nProcessID">流程ID</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_AddOneModuleWithProcId(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strModuleName, uint nProcessID);

        /// <summary>
        /// 获取接管状态的详细信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="stTakeoverInfo">接管状态的详细信息结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetTakeoverStatus(IntPtr handle, ref ImvsSdkDefine.IMVS_STATUS_TAKEOVER_INFO stTakeoverInfo);

        /// <summary>
        /// 获取平台相关的系统信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="stPlatformInfo">平台系统详细信息结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetPlatformDetailedInfo(IntPtr handle, 
            ref ImvsSdkDefine.IMVS_PLATFORM_DETAILED_INFO stPlatformInfo);

        /// <summary>
        /// 获取平台启动时是否自动加载解决方案
        /// 盒子功能，上位机增加相应接口，目的是平台启动时加载解决方案
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="stSolInfo">自动加载解决方案结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetAutoLoadSolution(IntPtr handle, ref ImvsSdkDefine.IMVS_AUTO_LOAD_SOLUTION_INFO stSolInfo);

        /// <summary>
        /// 设置平台启动时是否自动加载解决方案
        /// 盒子功能，上位机增加相应接口，目的是平台启动时加载解决方案
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="stSolInfo">自动加载解决方案结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetAutoLoadSolution(IntPtr handle, ref ImvsSdkDefine.IMVS_AUTO_LOAD_SOLUTION_INFO stSolInfo);

        /// <summary>
        /// 屏蔽/取消屏蔽模块回调结果
        /// 一键屏蔽功能对应接口
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nShiledFlag">是否屏蔽回调数据（0-取消屏蔽，1-开启屏蔽） </param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ShieldModuleCbResult(IntPtr handle, uint nShiledFlag = 0);

        /// <summary>
        /// 屏蔽/取消屏蔽流程回调
        /// 一键屏蔽功能对应接口
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID（流程ID为0-屏蔽所有，大于0-屏蔽指定ID的流程）</param>
        /// <param name="nShiledFlag">是否屏蔽回调数据（0-取消屏蔽，1-开启屏蔽）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ShieldProcess(IntPtr handle, uint nProcessID, uint nShiledFlag);

        /// <summary>
        /// 查询指定ID的流程是否被屏蔽
        /// 一键屏蔽功能对应接口
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <param name="nShiledFlag">是否屏蔽回调数据（0-取消屏蔽，1-开启屏蔽）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetProcedureShieldGlobalCtrl(IntPtr handle, uint nProcessID, ref uint nShiledFlag);

        /// <summary>
        /// 模块间一键复制功能
        /// 复制原理：把源模块的参数复制到目的模块的相关参数中
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nSrcModuleId">源模块ID</param>
        /// <param name="nDstModuleId">目的模块ID</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_CopyModuleParam(IntPtr handle, uint nSrcModuleId, uint nDstModuleId);

        /// <summary>
        /// 设置软重启完成事件
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetServerReadyEvent(IntPtr handle);

        /// <summary>
        /// 当相机数目小于全部相机时, 根据已有的相机上传的图片,后续执行将优先拿已有图片进行算法计算
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstCamPicInfoList">相机ID和图片完整访问路径结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_MakeModulesPrepared(IntPtr handle, IntPtr pstCamPicInfoList);

        /// <summary>
        /// 当图片不通过其他方式(相机引擎)进行上传,由调用单步执行模块接口IMVS_SelfExecuteOneModule来促使本地待计算处理
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstCamPicInfoList">相机ID和图片完整访问路径结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_MakeModulesPreparedBySelfRun(IntPtr handle, IntPtr pstCamPicInfoList);

        /// <summary>
        /// 设置流程运行策略
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="stProcRunPolicyInfo">流程运行策略</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetProcedureRunPolicy(IntPtr handle, ref ImvsSdkDefine.IMVS_PROCEDURE_RUN_POLICY stProcRunPolicyInfo);

        /// <summary>
        /// 获取流程运行策略
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="stProcRunPolicyInfo">流程运行策略</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetProcedureRunPolicy(IntPtr handle, ref ImvsSdkDefine.IMVS_PROCEDURE_RUN_POLICY stProcRunPolicyInfo);

        /// <summary>
        /// 获取解决方案路径
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nPathSize">解决方案路径长度</param>
        /// <param name="strSolPath">解决方案路径</param>
        /// <param name="nRealPathSize">真实解决方案路径长度</param>
        /// <param name="nPasswordSize">解决方案密码长度</param>
        /// <param name="strPassword">解决方案密码</param>
        /// <param name="nRealPwdSize">解决方案密码真实长度</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetSolutionPath(IntPtr handle, uint nPathSize,
            IntPtr strSolPath,
            ref uint nRealPathSize,
            uint nPasswordSize,
            IntPtr strPassword,
            ref uint nRealPwdSize);

        /// <summary>
        /// 获取平台主机的信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstProcessorInfo">主机信息结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetProcessorInfo(IntPtr handle, ref ImvsSdkDefine.IMVS_PROCESSOR_INFO pstProcessorInfo);

        /// <summary>
        /// 模块参数复制功能，若是目的模块与源模块的算法模块类型一样，则只复制模块算法相关的参数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nSrcModuID">源模块ID</param>
        /// <param name="nDstModuID">目的模块ID</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_CopyModuleAlgParam(IntPtr handle, uint nSrcModuID, uint nDstModuID);

        /// <summary>
        /// 设置默认参数值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetDefaultParamList(IntPtr handle, uint nModuleID);

        /// <summary>
        /// 添加一个模块至其他模块组，若其他模块不是模块组，则将该模块转变为模块组并添加该模块至新的模块组中
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstGroupModuInfo">模块信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_AddGroupSonModule(IntPtr handle, ref ImvsSdkDefine.IMVS_GROUP_MODULE_INFO pstGroupModuInfo);

        /// <summary>
        /// 移除一个组(模块组或者自由组)内的模块
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstGroupModuInfo">模块信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_RemoveGroupSonModule(IntPtr handle, ref ImvsSdkDefine.IMVS_GROUP_MODULE_INFO pstGroupModuInfo);

        /// <summary>
        /// 移除指定组(模块组或者自由组)内的所有模块或者删除指定的自由组但是保留自由组所包含模块
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nGroupModuleID">组id 针对模块组可以有0，针对自由组不能为0</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_DeleteGroupModule(IntPtr handle, uint nGroupModuleID);

        /// <summary>
        /// 导出一个模块组
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nGroupId">组ID</param>
        /// <param name="nGroupLevel">组层级 （1-一级模块组，2-二级模块组）</param>
        /// <param name="strPath">完整组文件路径</param>
        /// <param name="strPassword">解决方案的密码</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ExportGroupModule(IntPtr handle,
            uint nGroupId,
            uint nGroupLevel,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath,
            String strPassword);

        /// <summary>
        /// 导出一个模块组
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nGroupId">组ID</param>
        /// <param name="nGroupLevel">组层级 （1-一级模块组，2-二级模块组）</param>
        /// <param name="strPath">完整组文件路径</param>
        /// <param name="strPassword">解决方案的密码</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SyncExportGroupModule(IntPtr handle,
            uint nGroupId,
            uint nGroupLevel,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath,
            String strPassword);

        /// <summary>
        /// 在指定流程中，引入模块组
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <param name="nGroupID">模块组ID</param>
        /// <param name="strPath">模块组的完整路径</param>
        /// <param name="strPassword">模块组的密码</param>
        /// <param name="nIdAllocateWay">ID的分发方式</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ImportGroupModule(IntPtr handle,
            uint nProcessID,
            uint nGroupID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath,
            String strPassword,
            uint nIdAllocateWay);

        /// <summary>
        /// 指定新平台组件工具是否加载平台和组件的版本文件
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="bToolFlag">bToolFlag（true-加载版本文件，false-不加载版本文件）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_VersionUpgradeFlag(IntPtr handle, bool bToolFlag);

        /// <summary>
        /// 导入独立组
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <param name="strPath">组文件完整路径</param>
        /// <param name="strPassword">密码</param>
        /// <param name="nIdAllocateWay">独立组内模块ID的分发方式</param>
        /// <param name="pstModuleInfo">模块信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ImportIndependentGroup(IntPtr handle,
            uint nProcessID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath,
            String strPassword,
            uint nIdAllocateWay,
            ref ImvsSdkDefine.IMVS_MODULE_INFO pstModuleInfo);

        /// <summary>
        /// 在指定流程中，引入模块组
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <param name="nGroupID">模块组ID</param>
        /// <param name="strPath">模块组的完整路径</param>
        /// <param name="strPassword">模块组的密码</param>
        /// <param name="nIdAllocateWay">ID的分发方式</param>
        /// <param name="pstModuleInfo">导入组的类型</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SyncImportGroupModule(IntPtr handle,
            uint nProcessID,
            uint nGroupID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath,
            String strPassword,
            uint nIdAllocateWay,
            ref ImvsSdkDefine.IMVS_MODULE_INFO pstModuleInfo);

        /// <summary>
        /// 批量设置组匹配模式信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstGroupIOInfoList">输入输出的交互设置组匹配信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetGroupIO(IntPtr handle, IntPtr pstGroupIOInfoList);

        /// <summary>
        /// 组全局变量的绑定
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pGlobalVarInfo">组全局变量绑定相关参数</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_BindGlobalVarParam(IntPtr handle, IntPtr pGlobalVarInfo);

        /// <summary>
        /// 解除组全局变量的绑定
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstGlobalVarInfo">需要解绑的结构体组</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_UnBindGlobalVarParam(IntPtr handle, IntPtr pstGlobalVarInfo);
        /// <summary>
        /// 获取组全局变量的绑定
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleId">模块ID</param>
        /// <param name="nIndex">当前查询索引位置</param>
        /// <param name="nQueNum">希望查询的数量</param>
        /// <param name="pGlobalVarInfo">组全局变量绑定相关参数的结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetBindGlobalVarParam(IntPtr handle, uint nModuleId, int nIndex, int nQueNum, IntPtr pGlobalVarInfo);

        /// <summary>
        /// 轻量化保存解决方案，仅保存最后查询执行结果、最后修改时间、当前算法模块年龄
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nRecvWaitTime">执行接口最大等待时间</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_LightSaveSolution(IntPtr handle, uint nRecvWaitTime);

        /// <summary>
        /// 通知服务端，客户端启动并加载解决方案结束
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nClientType">客户端类型（0-vm.exe，1-vmtool.exe，2-vmtester.exe）</param>
        /// <param name="nErrorCode">当前加载操作返回的错误码</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_NotifyLoadSolutionEnd(IntPtr handle, uint nClientType, int nErrorCode);

        /// <summary>
        /// 导出一个流程
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessId">流程ID</param>
        /// <param name="strPath">完整流程文件路径</param>
        /// <param name="strPassword">解决方案的密码</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ExportProcess(IntPtr handle, uint nProcessId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath, String strPassword);

        /// <summary>
        /// 异步导出一个流程
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessId">流程ID</param>
        /// <param name="strPath">完整流程文件路径</param>
        /// <param name="strPassword">解决方案的密码</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SyncExportProcess(IntPtr handle, uint nProcessId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath,
            String strPassword);

        /// <summary>
        /// 导入流程
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strPath">完整解决方案文件路径</param>
        /// <param name="strPassword">解决方案的密码</param>
        /// <param name="nIsIgnoreGlobal">bOverrideGlobal: 导入时，是否忽略流程中的全局ID，如果忽略则采用导入的ID分发方式。 （0-不忽略，以源文件的ID分配;1-忽略，以导入的ID分配）</param>
        /// <param name="nIdAllocateWay">ID的分发方式</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ImportProcess(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath,
            String strPassword, uint nIsIgnoreGlobal, uint nIdAllocateWay);

        /// <summary>
        /// 异步导入流程
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strPath">完整解决方案文件路径</param>
        /// <param name="strPassword">解决方案的密码</param>
        /// <param name="nIsIgnoreGlobal">bOverrideGlobal: 导入时，是否忽略流程中的全局ID，如果忽略则采用导入的ID分发方式。 （0-不忽略，以源文件的ID分配;1-忽略，以导入的ID分配）</param>
        /// <param name="nIdAllocateWay">ID的分发方式</param>
        /// <param name="pstProcessInfo">流程的一些属性值</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SyncImportProcess(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath,
            String strPassword, uint nIsIgnoreGlobal, uint nIdAllocateWay, ref ImvsSdkDefine.IMVS_PROCESS_INFO pstProcessInfo);

        /// <summary>
        /// 设置流程运行参数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <param name="nStopNGAction">某模块执行结果为NG时，整个流程的执行状态（0-流程停止,1-继续执行）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetProcRunParam(IntPtr handle, uint nProcessID, uint nStopNGAction);

        /// <summary>
        /// 获取流程运行参数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <param name="pnStopNGAction">某模块执行结果为NG时，整个流程的执行状态（0-流程停止,1-继续执行）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetProcRunParam(IntPtr handle, uint nProcessID, ref uint pnStopNGAction);

        /// <summary>
        /// 获取高级参数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pnMaxProcessNum">流程管理器最大支持流程个数</param>
        /// <param name="pnMaxModuleNum">模块管理器最大支持模块个数</param>
        /// <param name="pbSilenceRunEnable">是否使能静默运行</param>
        /// <param name="pnSilenceMode">静默运行模式：1-标准静默运行模式，2-严格的静默运行模式，静默运行模式严格程度：标准模式＜严格模式</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetAdvancedParam(IntPtr handle, ref uint pnMaxProcessNum, ref uint pnMaxModuleNum, ref bool pbSilenceRunEnable, ref uint pnSilenceMode);


        /// <summary>
        /// 解决方案设置高级参数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pnMaxModuleNum">模块管理器最大支持模块个数</param>
        /// <param name="bSilenceRunEnable">是否使能静默运行</param>
        /// <param name="nSilenceMode">静默运行模式：1-标准静默运行模式，2-严格的静默运行模式，静默运行模式严格程度：标准模式＜严格模式</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetAdvancedParam(IntPtr handle, uint pnMaxModuleNum, bool bSilenceRunEnable, uint nSilenceMode);


        /// <summary>
        /// 检查指定UI相关参数值是否已经存在
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectID">模块ID 若传入的模块ID存在返回0，不存在返回非0，需要通过IMVS_GetLastError()获取失败原因</param>
        /// <param name="strParamName">相关参数名称KEY值（绑定变量：以bind开头 动态参数：以runtime开头 UI参数：以ui开头）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_CheckUIParamExist(IntPtr handle, uint nObjectID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strParamName);

        /// <summary>
        /// 根据key来设置UI参数，ui参数主要用于流程工具与可视化工具的界面效果需要做的交互结果
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectID">模块ID</param>
        /// <param name="strParamName">相关参数名称KEY值</param>
        /// <param name="pData">指向数据buff的指针</param>
        /// <param name="nDataLen">数据长度</param>
        /// <param name="nRecvWaitTime">执行接口最大等待时间</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetUIParamValue(IntPtr handle, uint nObjectID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strParamName,
            IntPtr pData, uint nDataLen, uint nRecvWaitTime);


        /// <summary>
        /// 根据参数名称KEY获取相应的值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectID">模块ID</param>
        /// <param name="strParamName">相关参数名称KEY值（绑定变量：以bind开头 动态参数：以runtime开头 UI参数：以ui开头）</param>
        /// <param name="pData">指向数据指针的指针</param>
        /// <param name="nDataLen">数据长度</param>
        /// <param name="nRecvWaitTime">执行接口最大等待时间</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetUIParamValueByKey(IntPtr handle, uint nObjectID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strParamName,
            ref IntPtr pData, ref uint nDataLen, uint nRecvWaitTime);

        /// <summary>
        /// 获取一个模块所有UI相关参数值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectID">模块ID</param>
        /// <param name="pUIObjParamInfoList">模块参数信息结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetUIParamValueByObject(IntPtr handle, uint nObjectID, ref IntPtr pUIObjParamInfoList);

        /// <summary>
        /// 获取第一层节点关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectID">所要请求对象（模块ID/流程ID）</param>
        /// <param name="nObjectType">所要查询类型（1-模块 2-流程）</param>
        /// <param name="pNodeTreeInfoList">返回的节点信息数组指针</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetFirstLayerModuleTree(IntPtr handle, uint nObjectID, uint nObjectType, ref IntPtr pNodeTreeInfoList);

        /// <summary>
        /// 获取第一层模块连接的关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">所要请求流程ID</param>
        /// <param name="nObjectType">所要查询类型（1-模块 2-流程）</param>
        /// <param name="pModuConnectInfoList">模块连接关系信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetFirstLayerModuleConnect(IntPtr handle, uint nProcessID, uint nObjectType, ref IntPtr pModuConnectInfoList);

        /// <summary>
        /// 获取第一层模块订阅的关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">所要请求的流程信息</param>
        /// <param name="nObjectType">所要查询类型（1-模块 2-流程）</param>
        /// <param name="pModuSubInfoList">模块订阅的对象</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetFirstLayerModuleSubscribe(IntPtr handle, uint nProcessID, uint nObjectType, ref IntPtr pModuSubInfoList);

        /// <summary>
        /// 释放由指针数组申请的内存
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ReleaseUIParamData(IntPtr handle);

        /// <summary>
        /// 设置模块上报操作
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pReportModuInfoList">模块上报操作结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetReportModuleResult(IntPtr handle, IntPtr pReportModuInfoList);

        /// <summary>
        /// 设置模块上报操作,需先使能上报模式
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nMode">设置模式（IMVS_REPORT_RESULT_TYPE_NONE 0x8002-不上报，IMVS_REPORT_RESULT_TYPE_ALL   0x8003-全部上报，IMVS_REPORT_RESULT_TYPE_SINGLE 0x8004-按模块设置）</param>
        /// <param name="nModuId">模块ID 若模式为IMVS_REPORT_RESULT_TYPE_NONE/IMVS_REPORT_RESULT_TYPE_ALL nModuId参数值无效 给0</param>
        /// <param name="bIsEnable">true-上报 false-不上报 若模式为IMVS_REPORT_RESULT_TYPE_NONE/IMVS_REPORT_RESULT_TYPE_ALL bIsEnable参数值无效 给false</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetReportModuleResult_V2(IntPtr handle, ImvsSdkDefine.IMVS_REPORT_RESULT_TYPE nMode, uint nModuId = 0, bool bIsEnable = false);

        /// <summary>
        /// 设置全部的模块都上报
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetAllReportModuleResult(IntPtr handle);

        /// <summary>
        /// 设置全部的模块都不上报
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetNoneReportModuleResult(IntPtr handle);

        /// <summary>
        /// 获取默认图片节点个数(如需保存更多历史，请通过修改文件Task.xml节点num,最大100)
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nNodeNum">图片节点个数</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetDefaultImageBufferNodeNum(IntPtr handle, ref uint nNodeNum);

        /// <summary>
        /// 设置默认图片节点个数(需要调用IMVS_SaveSolution保存生效)
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nNodeNum">图片节点个数</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetDefaultImageBufferNodeNum(IntPtr handle, uint nNodeNum);

        /// <summary>
        /// 模块不作改变用将上一次的算法执行结果再执行一次直接上报模块结果
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="bIsUnchanged">false-表示未改变直接上报模块结果</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_KeepModuleLastResult(IntPtr handle, uint nModuleID, bool bIsUnchanged);

        /// <summary>
        /// 查询模块运行状态
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pastModuleId">模块列表类型输入参数</param>
        /// <param name="pQueryModuStaInfoList">模块状态列表类型的返回参数</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_QueryModuleRunningState(IntPtr handle, ref ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX pastModuleId, ref IntPtr pQueryModuStaInfoList);

        /// <summary>
        /// 按模块查询历史结果
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="nIndex">历史结果的查询索引</param>
        /// <param name="nRequestNum">查询历史结果个数</param>
        /// <param name="pQueryModuResInfoList">模块结果信息列表类型接收查询到的历史结果</param>
        /// <param name="bResBuffFirst">是否优先获取模块结果历史列表中的数据（图像/系统消息历史结果不在此列表）</param>
        /// <param name="bNeedImage">是否需要返回图像类模块播图数据，若需要返回播图数据，将会消耗较长时间，raw格式图像会返回整张大小的数据，jpeg格式会返回起播点数据的大图像，起播小图像，结尾小图像</param>
        /// <param name="bUseResStructMap">是否启用算法模块结果结构体映射</param>
        /// <param name="bQueryByRunCount">是否通过runCount查询指定历史结果</param>
        /// <param name="nRunCount">查询历史结果的索引号</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_QueryModuleHistoryResult(IntPtr handle, uint nModuleID, int nIndex, uint nRequestNum, ref IntPtr pQueryModuResInfoList,
            [MarshalAs(UnmanagedType.Bool)]
            bool bResBuffFirst, 
            [MarshalAs(UnmanagedType.Bool)]
            bool bNeedImage, 
            [MarshalAs(UnmanagedType.Bool)]
            bool bUseResStructMap, 
            [MarshalAs(UnmanagedType.Bool)]
            bool bQueryByRunCount, uint nRunCount);

        /// <summary>
        /// 批量获取模块last/history查询结果
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pastModuleId">模块列表类型输入参数</param>
        /// <param name="pDataBuff">返回的模块结果数据</param>
        /// <param name="nBuffSize">模块结果数据缓冲区大小</param>
        /// <param name="nDataLen">实际缓冲区使用长度</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetDataForExportOperator(IntPtr handle, ref ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX pastModuleId, IntPtr pDataBuff, uint nBuffSize, ref uint nDataLen);

        /// <summary>
        /// 测试工具110返回数据适配
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strModuDisplayName">模块显示名称</param>
        /// <param name="nWaitTime">等待时间微秒</param>
        /// <param name="pstModuExportData">模块导出数据</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetModuleExportData(IntPtr handle, uint nModuleID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strModuDisplayName, uint nWaitTime, ref IntPtr pstModuExportData);

        /// <summary>
        /// 模块数据导入功能，目前支持的导入数据的模块类型有：保存图像模块，合成图像模块，图像对比模块，文件导入模块
        /// (1)保存图像模块支持导入数据类型为:图像类型
        /// (2)合成图像模块支持导入数据类型为:列表类型（以“;”隔开图像路径的字符串）
        /// (3)图像对比模块支持导入数据类型为:类型列表（输入保存对比两张图像的路径）
        /// (4)文件导入模块支持导入数据类型为:字符串类型（文件的完整路径）
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstImportData">导入的模块数据</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ImportModuleData(IntPtr handle, ref ImvsSdkDefine.IMVS_IMPORT_MODULE_DATA_INPUT pstImportData);

        /// <summary>
        /// 导出模块数据功能、用来为三方应用程序组件开发提供数据
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstExportData">可导出模块列表</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ExportModuleData(IntPtr handle, ref ImvsSdkDefine.IMVS_PF_EXPORT_MODULE_DATA_LIST pstExportData);

        /// <summary>
        ///模块数据导入功能，目前支持的导入数据的模块类型有：保存图像模块，文件导入模块，合成图像模块，
        ///模块数据导入扩展接口，目前支持的导入数据的模块如下：
        ///(1) 保存图像模块支持导入图像类型数据(图像源，算法模块的结果，以及其他保存图像模块)
        ///(2) 合成图像模块支持导入各种类型的数据(图像源，算法模块的结果等)
        ///(3) 文件导入模块支持导入文件输出模块
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstModuImportData">将要导入的模块数据信息</param>
        /// <param name="pstModuleInfo">输出模块输入接口</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ImportModuleDataEx(IntPtr handle, 
            ref ImvsSdkDefine.IMVS_IMPORT_MODULE_DATA_INFO pstModuImportData, 
            ref ImvsSdkDefine.IMVS_MODULE_INFO pstModuleInfo);

        /// <summary>
        /// 外部设置算法模块输入 "整型" 变量的值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID,只能送算法模块ID</param>
        /// <param name="pstIntListInfo">需要设置的挂载的整型变量列表</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetInputInt(IntPtr handle, uint nModuleID, ref ImvsSdkDefine.IMVS_INPUT_INT_LIST_INFO pstIntListInfo);

        /// <summary>
        /// 外部设置算法模块输入 "浮点型" 变量的值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID,只能送算法模块ID</param>
        /// <param name="pstFloatListInfo">需要设置的挂载的浮点型变量列表</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetInputFloat(IntPtr handle, uint nModuleID, ref ImvsSdkDefine.IMVS_INPUT_FLOAT_LIST_INFO pstFloatListInfo);

        /// <summary>
        /// 外部设置算法模块输入 "字符串" 变量的值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID,只能送算法模块ID</param>
        /// <param name="pstStringListInfo">需要设置的挂载的字符串变量列表</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetInputString(IntPtr handle, uint nModuleID, ref ImvsSdkDefine.IMVS_INPUT_STRING_LIST_INFO pstStringListInfo);

        /// <summary>
        /// 外部设置算法模块输入 "图像" 变量的值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID,只能送算法模块ID</param>
        /// <param name="pstImageInfo">需要设置的挂载的图像变量图像路径</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetInputImage(IntPtr handle, uint nModuleID, ref ImvsSdkDefine.IMVS_MODULE_INPUT_DATA_INFO pstImageInfo);

        /// <summary>
        /// 外部设置算法模块输入 "点集" 变量的值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID,只能送算法模块ID</param>
        /// <param name="pstPointsetInfo">需要设置的挂载的点集变量点集坐标</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetInputPointset(IntPtr handle, uint nModuleID, ref ImvsSdkDefine.IMVS_MODULE_INPUT_DATA_INFO pstPointsetInfo);

        /// <summary>
        /// 外部设置算法模块输入 "二进制" 变量的值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID,只能送算法模块ID</param>
        /// <param name="pstBytesInfo">需要设置的挂载的二进制变量数据</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetInputBytes(IntPtr handle, uint nModuleID, ref ImvsSdkDefine.IMVS_MODULE_INPUT_DATA_INFO pstBytesInfo);

        /// <summary>
        /// 删除模块ID所对应的参数和键
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectID">模块ID</param>
        /// <param name="strParamName">模块对应的key值相关参数(区分大小写，成功则返回0)</param>
        /// <param name="nBlurDelete">模糊删除若为1，只在bind/dynamic/ui下查找包含strParamName的值，找到则删除全删除 若为0，在全范围查找与strParamName相等的值</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_DeleteUIParamValue(IntPtr handle, uint nObjectID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strParamName,
            uint nBlurDelete);

        /// <summary>
        /// 模块数据多重导出功能，目前仅支持可选模块的数据的导出
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pastModuleId">模块列表类型输入参数</param>
        /// <param name="nWaitTime">等待时间微秒</param>
        /// <param name="pstModuExportData">模块导出数据</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ExportMultiModuleData(IntPtr handle, ref ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX pastModuleId, uint nWaitTime, ref IntPtr pstModuExportData);

        /// <summary>
        /// 多重获取模块连接关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pastModuleId">多重</param>
        /// <param name="pstModuConnectInfoList">输出</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetMultiModuleConnect(IntPtr handle, ref ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX pastModuleId, ref IntPtr pstModuConnectInfoList);

        /// <summary>
        /// 多重获取模块订阅关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pastModuleId">多重</param>
        /// <param name="pstModuSubInfoList">输出</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetMultiModuleSubscribe(IntPtr handle, ref ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX pastModuleId, ref IntPtr pstModuSubInfoList);

        /// <summary>
        /// 获取流程中所有全局模块
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstModuleInfoList">输出</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetAllGlobalModule(IntPtr handle, ref IntPtr pstModuleInfoList);

        /// <summary>
        /// 获取指定模块参数列表
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="pstModuleParamList">模块参数列表</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetParamList(IntPtr handle, uint nModuleID, IntPtr pstModuleParamList);

        /// <summary>
        /// 设置指定模块参数列表
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="pstModuleParamList">模块参数列表</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetParamList(IntPtr handle, uint nModuleID, IntPtr pstModuleParamList);

        /// <summary>
        /// 获取解决方案是否被修改过且未保存
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nSolModify">解决方案修改状态</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetSolModifyInfo(IntPtr handle, ref uint nSolModify);

        /// <summary>
        /// 模糊查询UI参数值，查询接口，根据查询的条件、查询指定的模块的符合要求的键值对
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pastModuleId">模块列表信息</param>
        /// <param name="strParamName">相关参数名称KEY值（绑定变量：以bind开头 动态参数：以runtime开头 UI参数：以ui开头）</param>
        /// <param name="bIsFuzzyQuery">是否模糊查询（true-模糊查询，false-精确查询）</param>
        /// <param name="pUiParamInfoList">模块基础信息数组的指针类型的输出结果</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_FuzzyQueryUIParamValue(IntPtr handle, ref ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX pastModuleId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strParamName,
            [MarshalAs(UnmanagedType.Bool)]
            bool bIsFuzzyQuery, ref IntPtr pUiParamInfoList);

        /// <summary>
        /// 删除指定模块下所有的UI参数值（支持模块ID=-1时，删除全部模块的UI参数值）
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectID">模块ID</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_DeleteAllUIParamValue(IntPtr handle, uint nObjectID);

        /// <summary>
        /// 设置解决方案修改状态为已修改或未修改，在文件保存完成和平台开启时，相关的修改状态都会被设置未修改，若需要告知平台解决方案修改了，可使用此接口
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModifyFlag">nModifyFlag（0-文件没有修改，1-文件已经修改）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetSolModifyFlag(IntPtr handle, uint nModifyFlag);

        /// <summary>
        /// 查询是否被订阅
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleId">模块ID</param>
        /// <param name="strIOName">需要查询的IO名称</param>
        /// <param name="eIsIoBeSubscribed">是否在进行请求时IO已被订阅（输出/输入）</param>
        /// <param name="pstIOSubInfoList">被占用的IO订阅的信息结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_QueryIOBeSubscribed(IntPtr handle, uint nModuleId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strIOName, 
            ImvsSdkDefine.IMVS_IO_BE_SUBSCRIBED_TYPE eIsIoBeSubscribed, 
            ref IntPtr pstIOSubInfoList);

        /// <summary>
        /// 解除绑定后，指定模块间的订阅变为无连接状态
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleId">模块ID</param>
        /// <param name="strIOName">strIOName</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_DeleteIOBeSubscribedByParams(IntPtr handle, uint nModuleId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strIOName);

        /// <summary>
        /// 人为对历史结果进行清除
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleId">模块ID</param>
        /// <param name="bIsCallback">是否回调（true-需要回调，false-不需要回调）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ClearModuleHistoryResult(IntPtr handle, uint nModuleId, bool bIsCallback);

        /// <summary>
        /// 获取最大历史数量
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nNormalNum">普通默认最大历史数量</param>
        /// <param name="nGroupNum">组系统设置和获取为固定值,值为(9)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetHistoryResultMaxNum(IntPtr handle, ref uint nNormalNum, ref uint nGroupNum);

        /// <summary>
        /// 设置最大历史数量
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nNormalNum">普通默认最大历史数量</param>
        /// <param name="nGroupNum">组系统设置和获取为固定值,值为(9)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetHistoryResultMaxNum(IntPtr handle, uint nNormalNum, uint nGroupNum);

        /// <summary>
        /// 获取全部流程的屏蔽状态
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nShiledFlag">屏蔽（0-不屏蔽，1-屏蔽）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetAllProcedureShieldState(IntPtr handle, ref uint nShiledFlag);

        /// <summary>
        /// 获取模块使能状态
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pastModuleId">模块ID（多个以‘|’相连）</param>
        /// <param name="pstModuStateInfo">模块使能状态</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetMultiModuEnableState(IntPtr handle, ref ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX pastModuleId, ref IntPtr pstModuStateInfo);

        /// <summary>
        /// 获取指定模块加载相图像源机状态
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pastModuleId">模块ID</param>
        /// <param name="pstModuStateInfo">模块加载状态</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetMultiObjectLoadState(IntPtr handle, ref ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX pastModuleId, ref IntPtr pstModuStateInfo);

        /// <summary>
        /// 批量设置流程IO输入输出的映射/绑定关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstPrcIOInfoList">设置流程IO参数结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetProcedureIO(IntPtr handle, IntPtr pstPrcIOInfoList);

        /// <summary>
        /// 获取解决方案自动保存功能状态
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pnStatus">流程自动保存功能状态（0-关闭自动保存,1-开启自动保存）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetAutoSaveSolState(IntPtr handle, ref uint pnStatus);

        /// <summary>
        /// 修改解决方案自动保存状态
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nStatus">修改自动保存功能状态（0-关闭自动保存,1-开启自动保存）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetAutoSaveSolState(IntPtr handle, uint nStatus);

        /// <summary>
        /// 轻量化保存解决方案
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_LightSaveSolutionEx(IntPtr handle);

        /// <summary>
        /// 获取三方软件信息（主要是客户组件开发引入的第三方软件dll文件）
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstThirdSoftwareInfo">第三方软件信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetThirdSoftwareInfo(IntPtr handle, ref ImvsSdkDefine.IMVS_THIRD_SOFTWARE_INFO_LIST pstThirdSoftwareInfo);

        /// <summary>
        /// 设置流程执行等待时间
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <param name="nWaitTime">等待时间微秒（值为0的情况下一定立即返回，不等待执行接口返回）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetProcedureWaitTime(IntPtr handle, uint nProcessID, uint nWaitTime);

        /// <summary>
        /// 获取流程执行等待时间（当等待时间设置为0时，执行接口立即返回，不等待结果的返回，下次执行成功的异步结果在回调函数返回，异步类型：事件，步骤变动消息，平台消息）
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <param name="nWaitTime">等待时间微秒</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetProcedureWaitTime(IntPtr handle, uint nProcessID, ref uint nWaitTime);

        /// <summary>
        /// 设置同步执行（single run\trigger run）流程的延时时间
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nDelayTime">等待时间微秒(调用平台提供的功能接口/运行软件前的等待时间)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetExecuteDelayTime(IntPtr handle, uint nDelayTime);

        /// <summary>
        /// 获取流程版本号
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strPath">流程完整路径</param>
        /// <param name="strPassWord">解决方案密码(无密码给null)</param>
        /// <param name="pstVersionInfo">文件的版本号信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetPrcVersion(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath, String strPassWord, ref ImvsSdkDefine.IMVS_FILE_VERSION_INFO pstVersionInfo);

        /// <summary>
        /// 获取组版本号
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strPath">组完整路径</param>
        /// <param name="strPassWord">解决方案密码(无密码给null)</param>
        /// <param name="pstVersionInfo">文件的版本号信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetGroVersion(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath, String strPassWord, ref ImvsSdkDefine.IMVS_FILE_VERSION_INFO pstVersionInfo);

        /// <summary>
        /// 获取算法模块输入接口IO(算法模块)
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuId">模块ID</param>
        /// <param name="pstModuIOInfo">模块IO信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetModuInputIOInfo(IntPtr handle, uint nModuId, ref IntPtr pstModuIOInfo);

        /// <summary>
        /// 获取算法模块的输出接口IO
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuId">模块ID</param>
        /// <param name="nDataType">数据类型</param>
        /// <param name="pstModuIOInfo">模块IO信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetModuOutputIOInfo(IntPtr handle, uint nModuId, uint nDataType, ref IntPtr pstModuIOInfo);


        /// <summary>
        /// 新增算法模块的输入接口信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID</param>
        /// <param name="pstModuInfo">模块IO信息列表</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetModuInputIOInfo(IntPtr handle, uint nObjectId, IntPtr pstModuInfo);

        /// <summary>
        /// 新增算法模块的输出接口信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID</param>
        /// <param name="pstModuInfo">模块IO信息列表</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetModuOutputIOInfo(IntPtr handle, uint nObjectId, IntPtr pstModuInfo);

        /// <summary>
        /// 添加模块与组的subInput/subOutput之间的绑定关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstModuParamInfo">模块绑定结构体列表信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetModuleParamBinding(IntPtr handle, IntPtr pstModuParamInfo);

        /// <summary>
        /// 解除模块与组的subInput/subOutput之间的绑定关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstModuParamInfo">模块绑定结构体列表信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_DelModuleParamBinding(IntPtr handle, ref ImvsSdkDefine.IMVS_UNBIND_MODULE_PARAM_INFO_LIST pstModuParamInfo);

        /// <summary>
        /// 获取模块与组的subInput/subOutput之间的绑定关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleId">模块ID</param>
        /// <param name="nIndex">当前查询索引位置</param>
        /// <param name="nQueNum">希望查询的数量</param>
        /// <param name="pGlobalVarInfo">模块绑定全局变量信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetModuleParamBindingList(IntPtr handle, uint nModuleId, int nIndex, int nQueNum, IntPtr pGlobalVarInfo);

        /// <summary>
        /// 新增一个动态控制参数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID（算法模块）</param>
        /// <param name="strName">需要新增的动态控制变量名称</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_AddDynamicParam(IntPtr handle, uint nObjectId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName);

        /// <summary>
        /// 修改一个动态控制参数的名称
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID（算法模块）</param>
        /// <param name="strNameOld">需要修改的名称的之前的名称</param>
        /// <param name="strNameNew">需要修改的名称的新名称</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ModifyDynamicParam(IntPtr handle, uint nObjectId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strNameOld,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strNameNew);

        /// <summary>
        /// 删除一个动态控制参数的名称
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID（算法模块）</param>
        /// <param name="strName">需要删除的动态控制变量名称</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_DeleteDynamicParam(IntPtr handle, uint nObjectId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName);

        /// <summary>
        /// 获取模块的所有动态控制参数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID（算法模块）</param>
        /// <param name="pstParamList">所有动态控制参数名称列表</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetAllDynamicParam(IntPtr handle, uint nObjectId, IntPtr pstParamList);

        /// <summary>
        /// 给动态控制参数节点向上关联关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nDestinID">目的模块ID指定控制UI控件ID号</param>
        /// <param name="strDestinName">目的手动绑定变量或者动态控制参数的名称-允许为（UI控件-目前是像素产品）希望获取INFO</param>
        /// <param name="nSourceID">源模块ID与图像引擎关联表中模块ID，不可作为控制源</param>
        /// <param name="strSourceName">源手动绑定变量或者动态控制参数的名称</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_AddDynamicParamRelation(IntPtr handle,
            uint nDestinID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strDestinName,
            uint nSourceID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strSourceName);

        /// <summary>
        /// 获取动态控制参数的节点向上关联关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectID">模块ID</param>
        /// <param name="strName">会话名称</param>
        /// <param name="pstRelationList">UI控件列表</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetDynamicParamRelationByKey(IntPtr handle,
            uint nObjectID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName, IntPtr pstRelationList);

        /// <summary>
        /// 给动态控制参数节点删除向上关联关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nDestinID">目的模块ID指定控制UI控件ID号</param>
        /// <param name="strDestinName">目的手动绑定变量或者动态控制参数的名称-允许为（UI控件-目前是像素产品）希望获取INFO</param>
        /// <param name="nSourceID">源模块ID与图像引擎关联表中模块ID，不可作为控制源</param>
        /// <param name="strSourceName">源手动绑定变量或者动态控制参数的名称</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_DeleteDynamicParamRelation(IntPtr handle, uint nDestinID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strDestinName,
            uint nSourceID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strSourceName);

        /// <summary>
        /// 设置动态运行变量值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID</param>
        /// <param name="strName">变量名称</param>
        /// <param name="strValue">变量值</param>
        /// <param name="strOptionalParam">可选参数,固定第二位参数(可根据具体模块功能使用)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetDynamicRunParamValue(IntPtr handle, uint nObjectId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strValue,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strOptionalParam);

        /// <summary>
        /// 获取动态运行变量值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID(算法模块)</param>
        /// <param name="strName">变量名称</param>
        /// <param name="nValueSize">变量长度</param>
        /// <param name="strValue">变量值</param>
        /// <param name="strOptionalParam">可选参数,固定第二位参数(可根据具体模块功能使用)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetDynamicRunParamValue(IntPtr handle, uint nObjectId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName, uint nValueSize, IntPtr strValue,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strOptionalParam);

        /// <summary>
        /// 设置动态控制二进制变量值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID</param>
        /// <param name="strName">变量名称</param>
        /// <param name="pData">二进制BUFF</param>
        /// <param name="nDataLen">二进制长度</param>
        /// <param name="strOptionalParam">可选参数,固定第二位参数(可根据具体模块功能使用)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetDynamicBinaryParamValue(IntPtr handle, uint nObjectId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName, IntPtr pData, uint nDataLen,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strOptionalParam);

        /// <summary>
        /// 获取动态控制二进制变量值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID</param>
        /// <param name="strName">变量名称</param>
        /// <param name="pData">行数据</param>
        /// <param name="pnDataLen">行数据</param>
        /// <param name="strOptionalParam">可选参数,固定第二位参数(可根据具体模块功能使用)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetDynamicBinaryParamValue(IntPtr handle, uint nObjectId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName, ref IntPtr pData, ref uint pnDataLen,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strOptionalParam);
        /// <summary>
        /// 设置动态控制UI变量值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID(UI功能)</param>
        /// <param name="strName">变量名称</param>
        /// <param name="pData">二进制BUFF</param>
        /// <param name="nDataLen">二进制长度</param>
        /// <param name="strOptionalParam">可选参数,固定第二位参数(可根据具体模块功能使用)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetDynamicUIParamValue(IntPtr handle, uint nObjectId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName,
            IntPtr pData, uint nDataLen,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strOptionalParam);

        /// <summary>
        /// 获取动态控制UI变量值
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID(UI变量)</param>
        /// <param name="strName">变量名称</param>
        /// <param name="pData">行数据</param>
        /// <param name="pnDataLen">行长度</param>
        /// <param name="strOptionalParam">可选参数,固定第二位参数(可根据具体模块功能使用)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetDynamicUIParamValue(IntPtr handle, uint nObjectId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName, ref IntPtr pData, ref uint pnDataLen,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strOptionalParam);

        /// <summary>
        /// 删除动态控制参数的关联关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectId">模块ID(动态参数模块)</param>
        /// <param name="strName">变量名称</param>
        /// <param name="eFuzzyMatchType">删除的类型及范围</param>
        /// <param name="strOptionalParam">可选参数,固定第二位参数(可根据具体模块功能使用)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_DeleteDynamicRelateUIParamValue(IntPtr handle, uint nObjectId,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName, ImvsSdkDefine.IMVS_FUZZY_MATCH eFuzzyMatchType,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strOptionalParam);

        /// <summary>
        /// 后动态释放内存
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="eMemType">指针类型</param>
        /// <param name="pData">需要释放的指针</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ReleaseDynamicMemory(IntPtr handle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE eMemType, IntPtr pData);

        /// <summary>
        /// 验证数据是否由加密狗加密
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pData">需要加密的数据</param>
        /// <param name="nDataLen">数据长度</param>
        /// <param name="bIsEncrypted">是否加密：true-已被加密，false-未被加密</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_CheckDataEncryptByDongle(IntPtr handle, IntPtr pData, uint nDataLen, ref bool bIsEncrypted);

        /// <summary>
        /// 获取加密狗内密钥
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pKeyBuff">保存密钥的Buff</param>
        /// <param name="nBuffSize">Buffsize（固定大小为8字节）</param>
        /// <param name="bIsContainKey">是否包含密钥：true-包含密钥，false-不包含密钥</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetEncryptionFromDongle(IntPtr handle, IntPtr pKeyBuff, uint nBuffSize, ref bool bIsContainKey);

        /// <summary>
        /// 使用加密狗对数据进行加工加密
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pDataIn">需要加密的数据</param>
        /// <param name="nDataLenIn">需要加密数据的长度</param>
        /// <param name="pKeyBuff">密钥Buff</param>
        /// <param name="pDataOut">加密后数据</param>
        /// <param name="nDataSizeOut">OutBuffer长度</param>
        /// <param name="nDataLenOut">OutBuffer使用长度</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_DataEncryptByDongle(IntPtr handle, IntPtr pDataIn, uint nDataLenIn, IntPtr pKeyBuff, IntPtr pDataOut, uint nDataSizeOut, ref uint nDataLenOut);

        /// <summary>
        /// 使用加密狗对数据进行解密
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pDataIn">需要解密的数据</param>
        /// <param name="nDataLenIn">需要解密数据的长度</param>
        /// <param name="pKeyBuff">密钥Buff</param>
        /// <param name="pDataOut">解密后数据</param>
        /// <param name="nDataSizeOut">OutBuffer长度</param>
        /// <param name="nDataLenOut">数据解密后长度</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_DataDecryptByDongle(IntPtr handle, IntPtr pDataIn, uint nDataLenIn, IntPtr pKeyBuff, IntPtr pDataOut, uint nDataSizeOut, ref uint nDataLenOut);

        /// <summary>
        /// 添加容器类模块和功能关联模块关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstRelateModuleInfo">容器类模块和功能关联模块结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_AddContainerRelateModule(IntPtr handle, ref ImvsSdkDefine.IMVS_CONTAINER_RELATE_MODULE_INFO pstRelateModuleInfo);

        /// <summary>
        /// 获取容器类模块和功能关联模块关系
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstRelateModuleInfo">容器类模块和功能关联模块关结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetContainerRelateModuleInfo(IntPtr handle, ref ImvsSdkDefine.IMVS_CONTAINER_RELATE_MODULE_INFO pstRelateModuleInfo);

        /// <summary>
        /// 根据影响关联模块ID，获取对应的容器类模块ID和类型
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">影响关联模块ID</param>
        /// <param name="nContainerModuleId">容器类模块ID</param>
        /// <param name="nContainerModuleType">容器类模块类型</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetContainerModuInfoByRelateModuID(IntPtr handle, int nModuleID, ref uint nContainerModuleId, ref int nContainerModuleType);

        /// <summary>
        /// （流程工具特供）获取加密狗系列
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nDongleSeries">加密狗系列</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetDongleSeries(IntPtr handle, ref int nDongleSeries);

        /// <summary>
        /// （流程工具特供）设置变量上报功能
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="nState">设置的状态</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetVarReportState(IntPtr handle, uint nModuleID, int nState);

        /// <summary>
        /// 获取模块运行报错时异常信息列表，可查看模块执行报错的信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nObjectID">工具模块&算法模块ID，图像源/图像源扩展模块ID会导致返回NG</param>
        /// <param name="pstErrorInfoList">模块运行报错异常信息列表</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetModuErrorInfoList(IntPtr handle, uint nObjectID, ref ImvsSdkDefine.IMVS_MODULE_RUN_ERROR_INFO_LIST pstErrorInfoList);

        /// <summary>
        /// 设置图像保存模块大文件保存方式
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strPath">图片保存的根目录</param>
        /// <param name="bIsEnableSetBigFile">是否使能按照快照次数设置图像保存大文件的方式</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetSaveImageModuBigFile(IntPtr handle, uint nModuleID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPath, bool bIsEnableSetBigFile);

        /// <summary>
        /// 获取图像保存模块大文件保存方式
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strPath">图片保存的根目录</param>
        /// <param name="bIsEnableSetBigFile">是否使能按照快照次数设置图像保存大文件的方式</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetSaveImageModuBigFile(IntPtr handle, uint nModuleID, IntPtr strPath, ref bool bIsEnableSetBigFile);

        /// <summary>
        /// 软件设置算法模块或者输出模块的全局配置信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strName">要修改的名称</param>
        /// <param name="strValue">要修改的对应的值</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetGlobalConfig(IntPtr handle, uint nModuleID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strValue);

        /// <summary>
        /// 软件获取算法模块或输出模块的全局配置信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strName">要查询的名称</param>
        /// <param name="nStrValueSize">获取到的值的长度</param>
        /// <param name="strValue">要获取的对应的值</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetGlobalConfig(IntPtr handle, uint nModuleID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strName, uint nStrValueSize, IntPtr strValue);

        /// <summary>
        /// 批量设置组匹配模式信息,支持盒子和工具设置
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstGroupIOInfoList">输入输出的交互设置组匹配信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetGroupIOReportMode(IntPtr handle, IntPtr pstGroupIOInfoList);

        /// <summary>
        /// 批量获取IO上报模式
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstGroupIOInfoList">输入输出的交互设置组匹配信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetGroupIOReportMode(IntPtr handle, IntPtr pstGroupIOInfoList);

        /// <summary>
        /// 设置日志等级，是否开启打印控制台输出等
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="enLogLevel">枚举变量来控制是否输出日志0：info; 1: debug; 2: trace</param>
        /// <param name="bIsOpen">是否开启日志</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetLogConfig(IntPtr handle, ImvsSdkDefine.IMVS_LOG_LEVEL enLogLevel, bool bIsOpen);

        /// <summary>
        /// 与平台交互，输入参数是error code返回值是错误弹窗要显示的数据（仿VMTOOL主界面错误时的弹窗）
        /// </summary>
        /// <param name="nErrorCode">错误码参数</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr IMVS_PF_GetErrorMsg(uint nErrorCode);

        /// <summary>
        /// 创建第三方框架的句柄
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strServerPath">平台路径</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_CreateHandle(ref IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strServerPath);

        /// <summary>
        /// 单步执行一次流程
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nProcessID">流程ID</param>
        /// <param name="strCommand">工具自有的数据结构体</param>
        /// <param name="pnExecuteCount">同步执行时代表运行时间过长报超时的次数</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_ExecuteOnceEX_V30(IntPtr handle, uint nProcessID,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strCommand, ref uint pnExecuteCount);

        /// <summary>
        /// 适合IO上传模式下，第三方软件判断的模块最后执行结果
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="nCallbackStatus">回调状态</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_CtrlCallBackModuResult(IntPtr handle, uint nModuleID, uint nCallbackStatus);

        /// <summary>
        /// Pf版本的导入，及解决不适配的问题
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strImportPath">完整解决方案文件路径</param>
        /// <param name="strPassword">解决方案的密码</param>
        /// <param name="bOverrideGlobal">导入时，是否忽略流程中的全局ID，如果忽略则采用导入的ID分发方式</param>
        /// <param name="nIdAllocateWay">导入模块的ID分配方式</param>
        /// <param name="pstProcessInfo">导入流程的一些属性值</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_ImportProcess(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strImportPath,
            String strPassword,
            [MarshalAs(UnmanagedType.Bool)]
            bool bOverrideGlobal, uint nIdAllocateWay, ref ImvsSdkDefine.IMVS_SYNC_IMPORT_PROCESS_INFO pstProcessInfo);

        /// <summary>
        /// 被调试应用程序给平台图像源程序传递图像，适合三方框架没有帧号的调试；注意输入图像的字节对齐问题
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pInputImageInfo">图像源存储结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_SetImageData(IntPtr handle, IntPtr pInputImageInfo);

        /// <summary>
        /// 设置图像源图像存储buffer节点个数
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="nModuleId">模块ID</param>
        /// <param name="nBufferNodeNum">图像源图像存储buffer节点个数</param>
        /// <param name="nCallerType">调用者类型（0-默认，1-平台，2-第三方）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_SetImageBufferNodeNum(IntPtr handle, uint nModuleId, uint nBufferNodeNum, uint nCallerType);

        /// <summary>
        /// 销毁平台sdk的句柄
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_DestroyHandle(IntPtr handle);

        /// <summary>
        /// 配置平台是否对算法结果增加buffer缓存
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="bBufferEnable">是否增加buffer缓存（true:增加；false:不增加）</param>
        /// <param name="nBufferNum">需要增加的缓存数量</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_SetModuleResultBuffer(IntPtr handle,
            [MarshalAs(UnmanagedType.Bool)]
            bool bBufferEnable, uint nBufferNum);

        /// <summary>
        /// 获取平台算法结果缓存开关和缓存数量
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="bBufferEnable">是否增加buffer缓存（true:增加；false:不增加）</param>
        /// <param name="nBufferNum">已增加的缓存数量</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_GetModuleResultBuffer(IntPtr handle, 
            [MarshalAs(UnmanagedType.Bool)]
            ref bool bBufferEnable, ref uint nBufferNum);

        /// <summary>
        /// 配置流程是否增加缓存队列，加快流程执行的效率
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="bReentrantEnable">是否增流程加缓存队列（true:增加，false:不增加）</param>
        /// <param name="nReentrantNum">需要增加的队列数量</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetProcedureReentrant(IntPtr handle, bool bReentrantEnable, uint nReentrantNum);

        /// <summary>
        /// 获取平台流程缓存队列开关和缓存数量
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="bReentrantEnable">是否增流程加缓存队列（true:增加，false:不增加）</param>
        /// <param name="nReentrantNum">已增加的队列数量</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetProcedureReentrant(IntPtr handle, 
            [MarshalAs(UnmanagedType.Bool)]
            ref bool bReentrantEnable, ref uint nReentrantNum);

        /// <summary>
        /// 获取加密狗授权状态
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib,CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_GetDongleAuthority(IntPtr handle);

        /// <summary>
        /// 设置文件后缀名校验标志位
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="bVerifyEnable">是否进行文件后缀名的校验</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_SetFileSuffixVerify(IntPtr handle, 
            [MarshalAs(UnmanagedType.Bool)]
            bool bVerifyEnable);

        /// <summary>
        /// 根据流程中的模块全名获取模块ID
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strFullName">要查询的模块全名</param>
        /// <param name="bIsIndependentGro">是否是独立组还是模块组的子模块（true:独立组；false:模块组）</param>
        /// <param name="nModuleId">查询到的模块ID</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_GetModuleIDByFullName(IntPtr handle, 
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strFullName, 
            [MarshalAs(UnmanagedType.Bool)]
            bool bIsIndependentGro, ref uint nModuleId);

        /// <summary>
        /// 获取授权加密狗本身的信息及授权状态
        /// </summary>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetDongleInfo();

        /// <summary>
        /// 软件发送加密狗guard授权信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pstDongleInfo">加密狗的详细信息</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_MakeServerReportDongleInfo(IntPtr handle, ref ImvsSdkDefine.IMVS_DONGLE_INFO pstDongleInfo);

        /// <summary>
        /// 被调试应用程序给平台图像源程序传递图像，适合三方框架没有帧号的调试；注意输入图像的字节对齐问题
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pInputImageInfo">图像源存储结构体</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_PF_SetImageData3D(IntPtr handle, IntPtr pInputImageInfo);

        /// <summary>
        /// 初始化ftp链接
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strHost">ftp服务器IP</param>
        /// <param name="uPort">ftp服务器端口</param>
        /// <param name="strLogin">ftp登陆用户名</param>
        /// <param name="strPassword">ftp登陆密码</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpInit(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strHost, uint uPort,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strLogin,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strPassword);

        /// <summary>
        /// 下载文件到本地
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strLocalFile">本地文件路径</param>
        /// <param name="strRemoteFile">远程文件路径</param>
        /// <param name="bCover">是否覆盖</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpDownloadFile(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strLocalFile,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strRemoteFile, bool bCover = false);

        /// <summary>
        /// 下载文件夹到本地
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strLocalDir">本地目录</param>
        /// <param name="strRemoteDir">远程目录</param>
        /// <param name="bCover">是否覆盖</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpDownloadDir(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strLocalDir,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strRemoteDir, bool bCover = false);

        /// <summary>
        /// 上传文件到远程
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strLocalFile">本地文件路径</param>
        /// <param name="strRemoteFile">远程文件路径</param>
        /// <param name="bCreatDir">是否创建目录</param>
        /// <param name="bCover">是否覆盖</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpUploadFile(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strLocalFile,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strRemoteFile, bool bCreatDir = true, bool bCover = false);

        /// <summary>
        /// 上传文件夹到远程
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strLocalFile">本地目录</param>
        /// <param name="strRemoteFile">远程目录</param>
        /// <param name="bCover">是否覆盖</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpUploadDir(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strLocalFile,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strRemoteFile, bool bCover = false);

        /// <summary>
        /// 检查文件名是否合法
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strRemoteFile">远程文件路径</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpCheckFileName(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strRemoteFile);

        /// <summary>
        /// 创建远程目录
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strRemoteDir">远程目录</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpCreateDir(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strRemoteDir);

        /// <summary>
        /// 删除远程文件
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strRemoteFile">远程文件路径</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpRemoveFile(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strRemoteFile);

        /// <summary>
        /// 删除远程目录
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strRemoteDir">远程目录</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpRemoveDir(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strRemoteDir);

        /// <summary>
        /// 远程文件或目录重命名
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strOldName">文件或目录原名</param>
        /// <param name="strNewName">文件或目录新名</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpRename(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strOldName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strNewName);

        /// <summary>
        /// 获取远程目录的文件/目录列表
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strRemoteDir">远程目录</param>
        /// <param name="nDataLength">文件/目录列表数据长度</param>
        /// <param name="pData">返回的文件/目录列表数据</param>
        /// <param name="bOnlyName">是否仅仅填充文件/目录列表值中的Name字段(为了使获取列表更快)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpRemoteList(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strRemoteDir, ref int nDataLength, IntPtr pData, bool bOnlyName = false);

        /// <summary>
        ///  获取远程目录的详细文件信息
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strRemoteDir">远程目录</param>
        /// <param name="struFTPFileInfo">远程文件详细信息结构体</param>
        /// <param name="bOnlyName">是否仅仅填充详细文件信息值中的Name字段(为了使获取列表更快)</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpRemoteFileList(IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strRemoteDir, IntPtr struFTPFileInfo, bool bOnlyName = false);

        /// <summary>
        /// 检查与服务器链接时是否设置密码
        /// </summary>
        /// <param name="serverIP">服务器IP（采用4段式IP地址）</param>
        /// <param name="serverPort">服务器端口</param>
        /// <param name="waitingTime">连接超时时间</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_CheckServerPasswordStatus([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]String serverIP, uint serverPort, ref uint waitingTime);

        /// <summary>
        /// 当检测到未设置服务器密码时，需要设置密码
        /// </summary>
        /// <param name="serverIP">服务器IP（采用4段式IP地址）</param>
        /// <param name="serverPort">服务器端口</param>
        /// <param name="password">设置的新密码</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_SetServerPassword([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]String serverIP, uint serverPort,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]String password);

        /// <summary>
        /// 当检测到服务器已设置密码时，需要修改密码
        /// </summary>
        /// <param name="oldPassword">原密码</param>
        /// <param name="newPassword">新密码</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_ModifyServerPassword([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]String oldPassword,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]String newPassword);

        /// <summary>
        /// 启动linux平台前台窗口（可视化界面）
        /// </summary>
        /// <param name="serverIP">服务器IP（采用4段式IP地址）</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_StartupVmFrontendWindowOnLinux([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]string serverIP);
        /// <summary>
        /// 获取算法库版本信息
        /// </summary>
        /// <param name="versions">指向算法库的指针</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern int IMVS_GetAlgorithmVersion(ref ImvsSdkDefine.IMVS_ALGORITHM_VERSION_INFO versions);

        /// <summary>
        /// 关闭FTP链接
        /// </summary>
        /// <param name="handle">ftp句柄</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IMVS_FtpDeInit(IntPtr handle);

        /// <summary>
        /// 将windows平台的本地文件路径转换为linux平台的路径[仅用于开发人员作参照] 
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="pInputData">模块结果等map类型图像的指针指向的buffer</param>
        /// <param name="strParamName">要取的参数名称</param>
        /// <param name="nModuleID">要存储的模块ID号</param>
        /// <param name="pData">传出的linux路径的数据buffer</param>
        /// <param name="nDataLen">传出的linux路径的数据长度</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_SetFilePathFromWindows(
            IntPtr handle,
            IntPtr pInputData,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strParamName,
            uint nModuleID,
            IntPtr pData,
            ref int nDataLen);

        /// <summary>
        /// 将平台linux平台的文件下载到windows
        /// </summary>
        /// <param name="handle">sdk句柄</param>
        /// <param name="strLocalPath">文件存储目录</param>
        /// <param name="strParamName">要取的参数名称</param>
        /// <param name="nModuleID">要存储的模块ID号</param>
        /// <param name="pTempPath">传出直接可用的windows路径</param>
        /// <param name="bDelTempFile">linux平台的文件下载到windows后是否删除</param>
        /// <returns>返回错误码，若成功则返回0，若有错误则返回错误码</returns>
        [DllImport(platformSDK_lib)]
        public static extern int IMVS_GenerateFileToWindows(
            IntPtr handle,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strLocalPath,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "VM.PlatformSDKCS.UTF8Marshaler")]
            String strParamName,
            uint nModuleID,
            IntPtr pTempPath, bool bDelTempFile = true);
    }
}
