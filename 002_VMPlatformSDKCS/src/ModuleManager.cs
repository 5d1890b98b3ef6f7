/*
 * Wraps the native module API in ServerSDKAPI for the platform handle CVmObjectBase.mhandle. Most
 * methods forward their arguments to one native call and turn any return code other than
 * IMVS_EC_OK into a VmException. Some Get/Set helpers throw only on request, and others return the
 * code instead. Results that the native side allocates are read into managed copies through
 * ExternalCallHelper and then released with IMVS_ReleaseDynamicMemory and the matching release
 * type. Inputs go into temporary HGlobal buffers that are freed after the call. The constructor
 * hooks the static CVmObjectBase callbacks and re-raises them as this class's events, converting
 * module results with PreProData, and SyncSelfRun shares per-ID-range flag arrays with the status
 * callback so a caller can block until a self-execution is reported.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace VM.PlatformSDKCS
{
    public class ModuleManager
    {

        #region 定义枚举和局部变量
        /// <summary>
        /// 参数类型传递
        /// </summary>
        public enum ParamTypeEnum
        {
            /// <summary>
            /// 整型
            /// </summary>
            IntType = 1,
            /// <summary>
            /// 浮点型
            /// </summary>
            FloatType = 2,
            /// <summary>
            /// 字符串型
            /// </summary>
            StringType = 3,
            /// <summary>
            /// 图像类型
            /// </summary>
            ImageType = 4,
            /// <summary>
            /// CHUNK类型
            /// </summary>
            ChunkType = 5,
            /// <summary>
            /// 二进制数据
            /// </summary>
            ByteType = 6,
            /// <summary>
            /// 双精度数值
            /// </summary>
            DoubleType = 7
        }

        /// <summary>
        /// 算子自执行完成后是否回调
        /// </summary>
        private bool[] mModuSelfExecuteFlag;
        /// <summary>
        /// Self-execution wait flags, one array per module-ID range. SyncSelfRun clears a slot
        /// before starting a run and GetReportModuleStatusCallBackInfo sets it when the run is
        /// reported. Each length is fixed in the constructor to the width of its range.
        /// </summary>
        private bool[] mComGroupSelfExecuteFlag;
        private bool[] mSinGroupSelfExecuteFlag;
        private bool[] mSinModuleSelfExecuteFlag;
        private bool[] mProcSelfExecuteFlag;


        private uint mSelfExecuteId;
        /// <summary>
        /// Page size used by the QueryModuleHistoryResult overload that takes no explicit request
        /// count.
        /// </summary>
        private const int MaxRequestnum = 10000;
        /// <summary>
        /// Page size used by the run-count queries, so QueryModuleRecentlyResult fetches large
        /// result sets in pages of 200 entries.
        /// </summary>
        private const int SplitPageRequestnum = 200;
        private AutoResetEvent mWaitModuRegisterEvent = new AutoResetEvent(false);
        private AutoResetEvent mWaitMoveToGroupEvent = new AutoResetEvent(false);
        #endregion 定义枚举和局部变量

        #region 定义模块管理事件及构造函数

        /// <summary>
        /// 模块注册回调事件
        /// </summary>
        public event ModuleRegisterCallBack OnModuleRegisterCallBack;
        /// <summary>
        /// 模块输出结果回调事件
        /// </summary>
        public event ModuleResultExDataCallBack OnModuleResultCallBack;
        /// <summary>
        /// 模组单组导出开始事件
        /// </summary>
        public event GroupExportBeginCallBack OnExportGroupBeginCallBack;
        /// <summary>
        /// 模组单组导出过程事件
        /// </summary>
        public event GroupExportProcessCallBack OnExportGroupProcessCallBack;
        /// <summary>
        /// 模组导出结束事件
        /// </summary>
        public event GroupExportEndCallBack OnExportGroupEndCallBack;
        /// <summary>
        /// 模组单组导入开始事件
        /// </summary>
        public event GroupImportBeginCallBack OnImportGroupBeginCallBack;
        /// <summary>
        /// 模组单组导入过程事件
        /// </summary>
        public event GroupImportProcessCallBack OnImportGroupProcessCallBack;
        /// <summary>
        /// 模组导入结束事件
        /// </summary>
        public event GroupImportEndCallBack OnImportGroupEndCallBack;
        /// <summary>
        /// 模组单组导入模块ID变化事件
        /// </summary>
        public event GroupImportGuidCallBack OnImportGroupGuidCallBack;
        /// <summary>
        /// 模组单组导入界面图片事件
        /// </summary>
        public event GroupImportInterfaceFileCallBack OnImportGroupInterfaceFileCallBack;
        /// <summary>
        /// 模组单组导入UI数据参数事件
        /// </summary>
        public event GroupImportUiDataCallBack OnImportGroupUiDataCallBack;
        /// <summary>
        /// 模组上报信息事件
        /// </summary>
        public event ReportModuleStatusCallBack OnReportModuleStatusCallBack;

        /// <summary>
        /// Each instance adds its own handlers to the static CVmObjectBase events, so every
        /// constructed ModuleManager receives and re-raises every callback.
        /// </summary>
        public ModuleManager()
        {
            //注册模块注册回调通知
            CVmObjectBase.OnModuleRegisterCallBack += new ModuleRegisterCallBack(GetModuleRegisterCallBackInfo);
            //注册模块结果回调通知
            CVmObjectBase.OnModuleResultExCallBack += new ModuleResultExCallBack(GetModuleResultCallBack);
            //组模块导出开始回调通知
            CVmObjectBase.OnGroupExportBeginCallBack += new GroupExportBeginCallBack(GetGroupExportBeginCallBack);
            //组模块导出过程回调通知
            CVmObjectBase.OnGroupExportProcessCallBack += new GroupExportProcessCallBack(GetGroupExportProcessCallBack);
            //组模块导出结束回调通知
            CVmObjectBase.OnGroupExportEndCallBack += new GroupExportEndCallBack(GetGroupExportEndCallBack);
            //组模块导入开始回调通知
            CVmObjectBase.OnGroupImportBeginCallBack += new GroupImportBeginCallBack(GetGroupImportBeginCallBack);
            //组模块导入过程回调通知
            CVmObjectBase.OnGroupImportProcessCallBack += new GroupImportProcessCallBack(GetGroupImportProgressCallBack);
            //组模块导入结束回调通知
            CVmObjectBase.OnGroupImportEndCallBack += new GroupImportEndCallBack(GetGroupImportEndCallBack);
            //组模块导入模块ID变化回调通知
            CVmObjectBase.OnGroupImportGuidCallBack += new GroupImportGuidCallBack(GetGroupImportGuidCallBack);
            //组模块导入好界面图片回调通知
            CVmObjectBase.OnGroupImportInterfaceFileCallBack += new GroupImportInterfaceFileCallBack(GetGroupImportInterfaceFileCallBack);
            //组模块导入好界面UI数据回调通知
            CVmObjectBase.OnGroupImportUiDataCallBack += new GroupImportUiDataCallBack(GetGroupImportUiDataCallBackInfo);
            //上报模块信息回调事件
            CVmObjectBase.OnReportModuleStatusCallBack += new ReportModuleStatusCallBack(GetReportModuleStatusCallBackInfo);
            // Sized from CVmObjectBase.MaxModuleNum, so any ID below that bound indexes this array
            // directly without an offset.
            mModuSelfExecuteFlag = new bool[CVmObjectBase.MaxModuleNum];

            // Each size equals the width of the ID range SyncSelfRun maps into it. 21000–21999 and
            // 10000–10999 give 1000 entries each, 101000–105999 gives 5000, and 110000–119999
            // gives 10000.
            mComGroupSelfExecuteFlag = new bool[1000];
            mSinGroupSelfExecuteFlag = new bool[5000];
            mSinModuleSelfExecuteFlag = new bool[10000];
            mProcSelfExecuteFlag = new bool[1000];
        }

        /// <summary>
        /// 参数是否已设置
        /// </summary>
        public bool ParamSeted { get; set; }
        #endregion 定义模块管理事件及构造函数

        #region 模块连接操作
        /// <summary>
        /// 修改模块输入签名
        /// </summary>
        /// <param name="nModuleId"></param>
        /// <param name="strNameOld"></param>
        /// <param name="strNameNew"></param>
        /// <returns></returns>
        public void ModifyModuleSubInputName(uint nModuleId, string strNameOld, string strNameNew)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Renames a subscribed input of module nModuleId from strNameOld to strNameNew; any
            // non-OK code is thrown as a VmException.
            retCode = ServerSDKAPI.IMVS_ModifyModuleSubInputName(CVmObjectBase.mhandle, nModuleId, strNameOld, strNameNew);
            if (retCode != VmError.IMVS_EC_OK)
            {
                throw new VmException(retCode);
            }
        }

        /// <summary>
        /// 同步增加模块接口
        /// </summary>
        /// <param name="stSyncAddModuInput"></param>
        /// <returns></returns>
        public ImvsSdkDefine.IMVS_MODULE_INFO SyncAddOneModule(ImvsSdkDefine.IMVS_SYNC_ADD_ONE_MODULE_INFO stSyncAddModuInput)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_MODULE_INFO stOutputModuInfo = new ImvsSdkDefine.IMVS_MODULE_INFO();

            // The native call writes the created module's info into stOutputModuInfo through ref.
            // That value is returned only when the call succeeds.
            retCode = ServerSDKAPI.IMVS_AddOneModule(CVmObjectBase.mhandle, ref stSyncAddModuInput, ref stOutputModuInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            return stOutputModuInfo;
        }

        /// <summary>
        /// 删除模块接口
        /// </summary>
        public void CloseOneModule(uint nModuleId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Removes one module by ID; a failure is thrown rather than returned.
            retCode = ServerSDKAPI.IMVS_CloseOneModule(CVmObjectBase.mhandle, nModuleId);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 连接模块的接口
        /// </summary>
        /// <param name="nPreModuleID">前一个模块的ID</param>
        /// <param name="nNextModuleID">后一个模块的ID</param>
        public void ConnectOneModule(uint nPreModuleId, uint nNextModuleId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Argument order matters: nPreModuleId is passed as the first module of the link and
            // nNextModuleId as the second. DisConnectOneModule takes the same order.
            retCode = ServerSDKAPI.IMVS_ConnectOneModule(CVmObjectBase.mhandle, nPreModuleId, nNextModuleId);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        
        /// <summary>
        /// 模块断开的接口
        /// </summary>
        /// <param name="nPreModuleID">前一个模块的ID</param>
        /// <param name="nNextModuleID">后一个模块的ID</param>
        public void DisConnectOneModule(uint nPreModuleId, uint nNextModuleId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            retCode = ServerSDKAPI.IMVS_DisConnectOneModule(CVmObjectBase.mhandle, nPreModuleId, nNextModuleId);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 订阅参数
        /// </summary>
        /// <param name="stSubInfo">订阅信息</param>
        /// <param name="stPubInfo">发布信息</param>
        /// <returns></returns>
        public void SubscribeResult(ImvsSdkDefine.IMVS_SUBSCRIBE_BASIC_INFO stSubInfo, ImvsSdkDefine.IMVS_PUBLISH_BASIC_INFO stPubInfo)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // AllocSubscribeInfo returns an HGlobal block owned by this method. It is freed before
            // the return code is checked, so the block is released whether the native call
            // succeeded or failed.
            IntPtr subInfoPtr = AllocSubscribeInfo(stSubInfo, stPubInfo);
            retCode = ServerSDKAPI.IMVS_SubscribeResultEx(CVmObjectBase.mhandle, subInfoPtr);
            if (IntPtr.Zero != subInfoPtr)
            {
                Marshal.FreeHGlobal(subInfoPtr);
                subInfoPtr = IntPtr.Zero;
            }
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 解除订阅参数
        /// </summary>
        /// <param name="stSubInfo">订阅信息</param>
        /// <param name="stPubInfo">发布信息</param>
        /// <returns></returns>
        public void UnSubscribeResult(ImvsSdkDefine.IMVS_SUBSCRIBE_BASIC_INFO stSubInfo, ImvsSdkDefine.IMVS_PUBLISH_BASIC_INFO stPubInfo)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            IntPtr subInfoPtr = AllocSubscribeInfo(stSubInfo, stPubInfo);
            // Follows the same allocate, call, free, then check order as SubscribeResult; only the
            // native entry point differs.
            retCode = ServerSDKAPI.IMVS_UnSubscribeResultEx(CVmObjectBase.mhandle, subInfoPtr);
            if (IntPtr.Zero != subInfoPtr)
            {
                Marshal.FreeHGlobal(subInfoPtr);
                subInfoPtr = IntPtr.Zero;
            }
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 内部私有函数
        /// </summary>
        /// <param name="stSubInfo"></param>
        /// <param name="stPubInfo"></param>
        /// <returns></returns>
        private static IntPtr AllocSubscribeInfo(ImvsSdkDefine.IMVS_SUBSCRIBE_BASIC_INFO stSubInfo, ImvsSdkDefine.IMVS_PUBLISH_BASIC_INFO stPubInfo)
        {
            // Builds the native subscription record from the subscriber and publisher
            // descriptions. The caller owns the returned pointer and must free it with
            // Marshal.FreeHGlobal.
            ImvsSdkDefine.IMVS_SUBSCRIBE_INFO stSubscribeInfo = new ImvsSdkDefine.IMVS_SUBSCRIBE_INFO();
            stSubscribeInfo.nSubModuleID = stSubInfo.nSubModuleID;
            // Names are encoded as UTF-8 into fixed 256-byte arrays, the form the byte-array
            // fields of IMVS_SUBSCRIBE_INFO are marshaled from.
            stSubscribeInfo.strSubInput = StringUtil.UTF8GetFixLenBytes(stSubInfo.strParamName, 256);
            stSubscribeInfo.nPubModuleID = stPubInfo.nPubModuleID;
            stSubscribeInfo.strPubOutput = StringUtil.UTF8GetFixLenBytes(stPubInfo.strParamName, 256);

            // 绑定常量：   nIsConstant == 1： 输出参数绑定到 strIndex 写的模块常量
            stSubscribeInfo.nIsPubConstant = stPubInfo.nIsPubConstant;

            //Index模块ID   nIndexModuleID,strIndex;
            stSubscribeInfo.nIndexModuleID = stPubInfo.nIndexModuleID;
            // The index content is encoded the same way as the two parameter names.
            stSubscribeInfo.strIndex = StringUtil.UTF8GetFixLenBytes(stPubInfo.strIndexContent, 256);

            // 索引常量：   nIsIndexConstant == 1： 索引绑定到 strIndex 写的模块常量
            stSubscribeInfo.nIsIndexConstant = stPubInfo.nIsIndexConstant;
            

            // Allocates exactly Marshal.SizeOf bytes and copies the struct in with fDeleteOld
            // false, because the fresh block holds no earlier structure to clean up.
            IntPtr subInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_SUBSCRIBE_INFO)));
            Marshal.StructureToPtr(stSubscribeInfo, subInfoPtr, false);
            return subInfoPtr;
        }

        /// <summary>
        /// 模块自执行接口
        /// </summary>
        public void SelfRun(uint nModuleId)
        {
            // Starts the module's self-execution and returns at once. SyncSelfRun is the variant
            // that waits for completion.
            int retCode = ServerSDKAPI.IMVS_SelfExecuteOneModule(CVmObjectBase.mhandle, nModuleId);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 调用模块自执行接口，并阻塞该调用线程
        /// </summary>
        /// <param name="nModuleId"></param>
        /// <param name="bIsRespondToUI">是否在接收到结果回调后立即返回</param>
        public void SyncSelfRun(uint nModuleId, bool bIsRespondToUI = true)
        {
            // The ID is stored before any range check, so it is recorded even when the call is
            // then rejected.
            mSelfExecuteId = nModuleId;
            uint index = nModuleId;
            bool bIdInRange = false;

            //上锁（只能由自执行本身触线程触发）
            if (nModuleId < CVmObjectBase.MaxModuleNum)
            {
                index = nModuleId;
                // The slot is cleared before the native call, so a completion report that arrives
                // while IMVS_SelfExecuteOneModule is still returning sets it to true and is not
                // overwritten afterwards.
                mModuSelfExecuteFlag[index] = false;
                bIdInRange = true;
            }

            // Range IDs are turned into indexes by subtracting the range start. For example, 10005
            // clears mProcSelfExecuteFlag[5] and 101500 clears mSinGroupSelfExecuteFlag[500].
            if (nModuleId >= 10000u && nModuleId <= 10999u)
            {
                index = nModuleId - 10000u;
                mProcSelfExecuteFlag[index] = false;
                bIdInRange = true;
            }

            if (nModuleId >= 21000u && nModuleId <= 21999u)
            {
                index = nModuleId - 21000u;
                mComGroupSelfExecuteFlag[index] = false;
                bIdInRange = true;
            }

            if (nModuleId >= 101000u && nModuleId <= 105999u)
            {
                index = nModuleId - 101000u;
                mSinGroupSelfExecuteFlag[index] = false;
                bIdInRange = true;
            }

            if (nModuleId >= 110000u && nModuleId <= 119999u)
            {
                // For example, 110123 maps to mSinModuleSelfExecuteFlag[123]; the top of the
                // range, 119999, maps to index 9999, the last slot.
                index = nModuleId - 110000u;
                mSinModuleSelfExecuteFlag[index] = false;
                bIdInRange = true;
            }

            if (!bIdInRange)
            {
                // An ID outside every range would have no flag to wait on, so it is rejected with
                // ERR_INVALID_PARAM before anything is sent to the server.
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            int retCode = ServerSDKAPI.IMVS_SelfExecuteOneModule(CVmObjectBase.mhandle, nModuleId);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }

            //查询模块状态
            uint nOutStatus =0;
            // Reads the module state after launching. A state of 0 ends the call with a fixed
            // error code instead of waiting. If the state query itself fails, the method goes on
            // to wait.
            retCode = ServerSDKAPI.IMVS_GetModuleState(CVmObjectBase.mhandle, nModuleId, ref nOutStatus);
            if(retCode == VmError.IMVS_EC_OK)
            {
                if(nOutStatus == 0)
                {
                    VmException mex = new VmException(-536870905);
                    throw mex;
                }
            }

            // Waits on the same slot that was cleared above. The array element is passed by
            // reference so the write made by GetReportModuleStatusCallBackInfo reaches the waiter,
            // and bIsRespondToUI is forwarded unchanged.
            if (nModuleId < CVmObjectBase.MaxModuleNum)
            {
                index = nModuleId;
                //阻塞线程
                Dorderix.Util.SyncWaitor.PrecisionWait(ref mModuSelfExecuteFlag[index], bIsRespondToUI);
            }

            if (nModuleId >= 10000u && nModuleId <= 10999u)
            {
                index = nModuleId - 10000u;
                // Same wait, on the slot of the process-range array.
                Dorderix.Util.SyncWaitor.PrecisionWait(ref mProcSelfExecuteFlag[index], bIsRespondToUI);
                
            }

            if (nModuleId >= 21000u && nModuleId <= 21999u)
            {
                index = nModuleId - 21000u;
                Dorderix.Util.SyncWaitor.PrecisionWait(ref mComGroupSelfExecuteFlag[index], bIsRespondToUI);
            }

            if (nModuleId >= 101000u && nModuleId <= 105999u)
            {
                index = nModuleId - 101000u;
                Dorderix.Util.SyncWaitor.PrecisionWait(ref mSinGroupSelfExecuteFlag[index], bIsRespondToUI);
            }

            if (nModuleId >= 110000u && nModuleId <= 119999u)
            {
                index = nModuleId - 110000u;
                Dorderix.Util.SyncWaitor.PrecisionWait(ref mSinModuleSelfExecuteFlag[index], bIsRespondToUI);
            }
        }

        /// <summary>
        /// 设置(2D3D)模块显示名
        /// </summary>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="strDisplayName">显示名称</param>
        public void SetModuDisplayName(uint nModuleID, string strDisplayName)
        {
            // Sets the module's display name on the server; a failure throws.
            int retCode = ServerSDKAPI.IMVS_SetModuDisplayName(CVmObjectBase.mhandle, nModuleID, strDisplayName);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 设置默认参数
        /// </summary>
        /// <param name="nModuleID">模块ID</param>
        public void SetDefaultParamList(uint nModuleID)
        {
            // Asks the server to apply default parameters to the module; a failure throws.
            int retCode = ServerSDKAPI.IMVS_SetDefaultParamList(CVmObjectBase.mhandle, nModuleID);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }
        #endregion 模块连接操作

        #region 模块控制
        public void EnableModule(uint nModuleID, uint nEnableFlag)
        {
            // nEnableFlag is forwarded as given. SetUIParamValue calls this with 0 or 1 when the
            // IsForbidden UI parameter is written.
            int retCode = ServerSDKAPI.IMVS_EnableModule(CVmObjectBase.mhandle, nModuleID, nEnableFlag);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }


        /// <summary>
        /// 获取模块状态：禁止/启动
        /// </summary>
        /// <param name="nModuleID">模块ID</param>
        public void GetModuleState(uint nModuleID, ref uint nEnableFlag)
        {
            // The state is written into the caller's variable through ref. SyncSelfRun reads the
            // same native state and treats 0 as a reason not to wait.
            int retCode = ServerSDKAPI.IMVS_GetModuleState(CVmObjectBase.mhandle, nModuleID, ref nEnableFlag);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 获取模块失败状态：禁止/启动
        /// </summary>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="nEnableFlag">0-禁止 1-"启用"</param>
        public void GetModuleFailedState(uint nModuleID, ref uint nEnableFlag)
        {
            // Wraps the single ID in a one-entry list so the multi-object load-state query can be
            // reused for one module.
            ImvsSdkDefine.IMVS_MODULE_ID_LIST moduleIdList = new ImvsSdkDefine.IMVS_MODULE_ID_LIST();
            moduleIdList.nNum = 1;
            moduleIdList.anModuleId = new uint[moduleIdList.nNum];
            moduleIdList.anModuleId[0] = nModuleID;
            // Calls through the shared ServerSDKManager instance's ModuleManager rather than this
            // instance.
            ImvsSdkDefine.IMVS_MODULE_STATE_LIST? moduStateList = ServerSDKManager.serverSDKManager.mModuleManager.GetMultiObjectLoadState(moduleIdList);
            if (moduStateList.Value.nNum > 0)
            {
                ImvsSdkDefine.IMVS_MODULE_STATE_INFO moduState = moduStateList.Value.astModuState[0];
                // Copies nEnable from the first and only requested entry. If the list came back
                // with no entries, nEnableFlag keeps the value the caller passed in.
                nEnableFlag = moduState.nEnable;
            }
        }

        /// <summary>
        /// 清空算子结果缓存接口
        /// </summary>
        /// <param name="nModuleID">模块ID</param>
        /// <param name="bIsCallback">本次设置是否回调给MVS-UI</param>
        public void ClearModuleHistoryResult(uint nModuleID, bool bIsCallback = false)
        {
            // bIsCallback is forwarded to the native call and defaults to false.
            int retCode = ServerSDKAPI.IMVS_ClearModuleHistoryResult(CVmObjectBase.mhandle, nModuleID, bIsCallback);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 获取算子ID对应的出错信息列表
        /// </summary>
        /// <param name="nObjectID">模块ID</param>
        /// <param name="pstErrorInfoList">返回出错信息列表</param>
        public void GetModuErrorInfoList(uint nObjectID, ref ImvsSdkDefine.IMVS_MODULE_RUN_ERROR_INFO_LIST pstErrorInfoList)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // The native call fills the caller's error list in place through ref.
            retCode = ServerSDKAPI.IMVS_GetModuErrorInfoList(CVmObjectBase.mhandle, nObjectID, ref pstErrorInfoList);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }
        #endregion 模块控制

        #region 模块输出
        /// <summary>
        /// 获取注册模块回调给界面的信息
        /// </summary>
        /// <param name="moduleInfo">模块注册信息</param>
        private void GetModuleRegisterCallBackInfo(ImvsSdkDefine.IMVS_MODULE_INFO moduleInfo)
        {
            // Forwards the registration info unchanged; with no subscriber the notification is
            // dropped.
            if (null != OnModuleRegisterCallBack)
            {
                OnModuleRegisterCallBack(moduleInfo);
            }
        }

        /// <summary>
        /// 获取模块输出结果回调给MVS界面
        /// </summary>
        /// <param name="moduleResInfo">模块输出结果信息</param>
        public void GetModuleResultCallBack(ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX moduleResInfo)
        {
            // Conversion runs only when a handler is attached, so with no subscribers the native
            // result data is never copied. isFilter is false here, so image and chunk values are
            // converted as well.
            if(null!= OnModuleResultCallBack)
            {
                //将非托管的数据转化为托管的数据
                OnModuleResultCallBack(PreProData(moduleResInfo, false));
            }
        }

        #endregion 模块输出
        #region 组模块功能的接口
        /// <summary>
        /// 模块回调进度给界面的以及获取回调的信息
        /// </summary>
        /// <param name="moduleInfo">当前组模块导出开始的信息</param>
        private void GetGroupExportBeginCallBack(ImvsSdkDefine.IMVS_EXPORT_GROUP_BEGIN_INFO exportGroupBeginInfo)
        {
            // Like the other group callbacks below, forwards the native notification unchanged and
            // drops it when no handler is attached.
            if (null != OnExportGroupBeginCallBack)
            {
                OnExportGroupBeginCallBack(exportGroupBeginInfo);
            }
        }

        /// <summary>
        /// 模块回调进度给界面的以及获取回调的信息
        /// </summary>
        /// <param name="moduleInfo">当前组模块导出结束的信息</param>
        private void GetGroupExportEndCallBack(ImvsSdkDefine.IMVS_EXPORT_GROUP_END_INFO exportGroupEndInfo)
        {
            if (null != OnExportGroupEndCallBack)
            {
                OnExportGroupEndCallBack(exportGroupEndInfo);
            }
        }

        /// <summary>
        /// 模块回调进度给界面的以及获取回调的信息
        /// </summary>
        /// <param name="moduleInfo">当前模块导出单组过程的信息</param>
        private void GetGroupExportProcessCallBack(ImvsSdkDefine.IMVS_EXPORT_GROUP_PROGRESS_INFO exportGroupProcessInfo)
        {
            if (null != OnExportGroupProcessCallBack)
            {
                OnExportGroupProcessCallBack(exportGroupProcessInfo);
            }
        }

        /// <summary>
        /// 模块回调单组导入开始
        /// </summary>
        /// <param name="moduleInfo">当前模块导入单组开始的信息</param>
        private void GetGroupImportBeginCallBack(ImvsSdkDefine.IMVS_IMPORT_GROUP_BEGIN_INFO importGroupBeginInfo)
        {
            if (null != OnImportGroupBeginCallBack)
            {
                OnImportGroupBeginCallBack(importGroupBeginInfo);
            }
        }

        /// <summary>
        /// 模块回调单组导入结束
        /// </summary>
        /// <param name="moduleInfo">当前模块导入单组结束的信息</param>
        private void GetGroupImportEndCallBack(ImvsSdkDefine.IMVS_IMPORT_GROUP_END_INFO importGroupEndInfo)
        {
            if (null != OnImportGroupEndCallBack)
            {
                OnImportGroupEndCallBack(importGroupEndInfo);
            }
        }

        /// <summary>
        /// 模块回调单组导入过程
        /// </summary>
        /// <param name="moduleInfo">当前模块导入组过程的信息</param>
        private void GetGroupImportProgressCallBack(ImvsSdkDefine.IMVS_IMPORT_GROUP_PROGRESS_INFO groupImportProcessInfo)
        {
            if (null != OnImportGroupProcessCallBack)
            {
                OnImportGroupProcessCallBack(groupImportProcessInfo);
            }
        }

        /// <summary>
        /// 模块回调模块ID变化信息
        /// </summary>
        /// <param name="moduleInfo">当前模块导入</param>
        private void GetGroupImportGuidCallBack(ImvsSdkDefine.IMVS_GROUP_NEW_MODULEID_NAME_INFO_LIST groupImportGuidInfoList)
        {
            // Forwards the list of module IDs that changed during a group import.
            if (null != OnImportGroupGuidCallBack)
            {
                OnImportGroupGuidCallBack(groupImportGuidInfoList);
            }
        }

        /// <summary>
        /// 模块回调进度给界面的以及获取回调的组信息
        /// </summary>
        /// <param name="moduleInfo">当前组模块导入信息</param>
        private void GetGroupImportInterfaceFileCallBack(ImvsSdkDefine.IMVS_GROUP_IMPORT_INTERFACE_FILE_INFO groupImportInterfaceFileInfo)
        {
            if (null != OnImportGroupInterfaceFileCallBack)
            {
                OnImportGroupInterfaceFileCallBack(groupImportInterfaceFileInfo);
            }
        }

        /// <summary>
        /// 模块回调模块导入UI数据给界面的以及获取回调的信息
        /// </summary>
        /// <param name="moduleInfo">当前组模块导入UI数据信息</param>
        private void GetGroupImportUiDataCallBackInfo(ImvsSdkDefine.IMVS_IMPORT_GROUP_GET_UIDATA_INFO groupImportUiDataInfo)
        {
            if (null != OnImportGroupUiDataCallBack)
            {
                OnImportGroupUiDataCallBack(groupImportUiDataInfo);
            }
        }

        /// <summary>
        /// 上报模块的信息
        /// </summary>
        /// <param name="reportModuleStatusInfo"></param>
        private void GetReportModuleStatusCallBackInfo(ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO_LIST reportModuleStatusInfo)
        {
            //写组模块自执行锁
            for (int i = 0; i < reportModuleStatusInfo.nNum; i++)
            {

                // Only entries with bIsSelfRun equal to 1 release a wait. The ID is mapped exactly
                // as in SyncSelfRun, so 21005 sets mComGroupSelfExecuteFlag[5] and 500 sets
                // mModuSelfExecuteFlag[500] when that is below MaxModuleNum. IDs outside every
                // range are ignored.
                ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO temp = reportModuleStatusInfo.pstModuleStatuInfo[i];
                if (1 == temp.bIsSelfRun)
                {
                    uint nModuleId = 0;
                    nModuleId = temp.nModuleID;

                    uint index = nModuleId;
                    if (nModuleId < CVmObjectBase.MaxModuleNum)
                    {
                        index = nModuleId;
                        mModuSelfExecuteFlag[index] = true;
                    }

                    if (nModuleId >= 10000u && nModuleId <= 10999u)
                    {
                        index = nModuleId - 10000u;
                        mProcSelfExecuteFlag[index] = true;

                    }

                    if (nModuleId >= 21000u && nModuleId <= 21999u)
                    {
                        index = nModuleId - 21000u;
                        mComGroupSelfExecuteFlag[index] = true;
                    }

                    if (nModuleId >= 101000u && nModuleId <= 105999u)
                    {
                        index = nModuleId - 101000u;
                        mSinGroupSelfExecuteFlag[index] = true;
                    }
                    if (nModuleId >= 110000u && nModuleId <= 119999u)
                    {
                        index = nModuleId - 110000u;
                        mSinModuleSelfExecuteFlag[index] = true;
                    }

                }
            }
            // Subscribers are notified only after every flag in the report has been written.
            if (null != OnReportModuleStatusCallBack)
            {
                OnReportModuleStatusCallBack(reportModuleStatusInfo);
            }
        }
        #endregion 组模块功能的接口

        #region 参数相关接口

        /// <summary>
        /// 将秒和毫秒时间戳转换为本地时间
        /// </summary>
        private DateTime GetDateTime(long sec, int milliSec)
        {
            // Converts to 100-nanosecond ticks. For example, sec = 2 and milliSec = 250 give
            // 20,000,000 + 2,500,000 = 22,500,000 ticks, which is 2.25 s. milliSec * 10000L is
            // computed as long, so it cannot overflow int.
            long ticks = sec * 10000000L + milliSec * 10000L;
            TimeSpan span = new TimeSpan(ticks);
            // The span is added to the epoch built here, and the result is converted from UTC to
            // local time by the current time zone.
            return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1).Add(span));
        }

        /// <summary>
        /// 集中处理参数不同集合非托管数据
        /// </summary>
        public ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX_Data PreProData(ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX resultInfo, bool isFilter = false)
        {
            // The reserved block is optional. When its pointer is zero the zeroed default is used,
            // so dtEndTime becomes the epoch shown in local time.
            ImvsSdkDefine.IMVS_MODULE_RESULT_RESERVED_INFO reservedInfo = new ImvsSdkDefine.IMVS_MODULE_RESULT_RESERVED_INFO();
            if (resultInfo.pstResultReservedInfo != IntPtr.Zero)
            {
                reservedInfo = (ImvsSdkDefine.IMVS_MODULE_RESULT_RESERVED_INFO)Marshal.PtrToStructure(resultInfo.pstResultReservedInfo, typeof(ImvsSdkDefine.IMVS_MODULE_RESULT_RESERVED_INFO));
            }
            // Copies the scalar fields and sizes pInfo to nResultNum; each element is filled by
            // the loop below.
            ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX_Data res_tar_data = new ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX_Data
            {
                nStatus = resultInfo.nStatus,
                nErrorCode = resultInfo.nErrorCode,
                nCycleID = resultInfo.nCycleID,
                nModuleID = resultInfo.nModuleID,
                nProcessID = resultInfo.nProcessID,
                strPubAddress = resultInfo.strPubAddress,
                fModuleTime = resultInfo.fModuleTime,
                fAlgorithmTime = resultInfo.fAlgorithmTime,
                bInCycle = resultInfo.bInCycle,
                bIsSelfExecute = resultInfo.bIsSelfExecute,
                nExecuteCount = resultInfo.nExecuteCount,
                nResultNum = resultInfo.nResultNum,
                dtEndTime = GetDateTime(reservedInfo.nRstTime, reservedInfo.nMilliSec),
                pInfo = new ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX_Data[resultInfo.nResultNum]
            };
            
            // Copies nResultNum entries out of resultInfo.pInfo and then converts each in order.
            // isFilter is passed through so image and chunk values can be skipped.
            ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] result_list = DorderixExternalCall.Common.ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX>(resultInfo.pInfo, resultInfo.nResultNum);
            for (int i = 0; i < resultInfo.nResultNum; ++i)
            {
                res_tar_data.pInfo[i].strParamName = StringUtil.UTF8GetString(result_list[i].strParamName);
                NativeData2Data(ref result_list[i], ref res_tar_data.pInfo[i], isFilter);
            }
            return res_tar_data;
        }

        public static Array GetValueFromServer(ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX_Data struResultInfo)
        {
            // Returns the array that matches nParamType. Int and float values become nullable
            // arrays, so {3, 4} becomes int?[] {3, 4}. Other types are returned as stored, and an
            // unknown type gives null.
            switch (struResultInfo.nParamType)
            {
                case (int)ParamTypeEnum.IntType:
                    return Array.ConvertAll<int, System.Nullable<int>>(struResultInfo.pIntValue,delegate(int s) { return s; });
                case (int)ParamTypeEnum.FloatType:
                    return Array.ConvertAll<float, System.Nullable<float>>(struResultInfo.pFloatValue, delegate(float s) { return s; });
                case (int)ParamTypeEnum.StringType:
                    return struResultInfo.pStringValue;
                case (int)ParamTypeEnum.ImageType:
                    return struResultInfo.pImageValue;
                case (int)ParamTypeEnum.ChunkType:
                    return struResultInfo.pChunkValue;
                case (int)ParamTypeEnum.ByteType:
                    return struResultInfo.pByteValue;
                case (int)ParamTypeEnum.DoubleType:
                    return struResultInfo.pDoubleValue;
                default:
                    return null;
            }
        }

        public void LargeObject(ref ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX nativeData, ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data targetData, ref bool isExcOccur)
        {
            // Both callers in this class pass a freshly created object, so this branch is not
            // taken from them.
            if (targetData == null)
                targetData = new ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data();
            // nUseRealData selects how the value is held. 0 keeps only the address string, and 2
            // keeps the address string plus the native pointer and length. 1 keeps pointer and
            // length and then calls FillData, which reports failure through isExcOccur. For any
            // other value only IsMemory (false) and MemoryType are set.
            bool isMemory = (nativeData.nUseRealData == 0 || nativeData.nUseRealData == 2);
            targetData.IsMemory = isMemory;
            targetData.MemoryType = nativeData.nUseRealData;
            //图像完全在算子内存中
            if (nativeData.nUseRealData == 0)
            {
                targetData.MemoryAddress = nativeData.strValue;
            }
            //图像部分在算子内存中
            else if (2 == nativeData.nUseRealData)
            {
                targetData.MemoryAddress = nativeData.strValue;
                targetData.MemoryPtr = nativeData.pData;
                targetData.Size = (int)nativeData.nLen;
            }
            //图像完全不在内存中（已写入到文件）
            else if (1 == nativeData.nUseRealData)
            {
                targetData.MemoryPtr = nativeData.pData;
                targetData.Size = (int)nativeData.nLen;
                targetData.FillData(ref isExcOccur);
            }
        }
        private void NativeData2Data(ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX nativedata, ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX_Data targeData, bool isFilter = false)
        {
            // Parameter name decoded from its UTF-8 bytes; PreProData sets the same field before
            // calling here.
            targeData.strParamName = StringUtil.UTF8GetString(nativedata.strParamName);
            targeData.nParamType = nativedata.nParamType;
            targeData.nValueNum = nativedata.nValueNum;
            targeData.nValueStatus = nativedata.nValueStatus;
            switch (targeData.nParamType)
            {
                case (int)ParamTypeEnum.IntType:
                    // For int, float and double values, a status of 0 yields a one-element array
                    // holding 0 instead of reading native memory. Otherwise nValueNum values are
                    // copied from the native pointer.
                    if (nativedata.nValueStatus == 0)
                    {
                        int[] temp = new int[1];
                        targeData.pIntValue = temp;
                    }
                    else
                    {
                        targeData.pIntValue = DorderixExternalCall.Common.ExternalCallHelper.IntPtr2Ts<int>(nativedata.pIntValue, nativedata.nValueNum);
                    }
                    break;

                case (int)ParamTypeEnum.FloatType:
                    if (nativedata.nValueStatus == 0)
                    {
                        float[] temp = new float[1];
                        targeData.pFloatValue = temp;
                    }
                    else
                    {
                        targeData.pFloatValue = DorderixExternalCall.Common.ExternalCallHelper.IntPtr2Ts<float>(nativedata.pFloatValue, nativedata.nValueNum);
                    }
                    break;

                case (int)ParamTypeEnum.StringType:
                    if (nativedata.nValueStatus == 0)
                    {
                        // A status of 0 gives a single empty string, keeping the one-element shape
                        // of the numeric cases.
                        ImvsSdkDefine.IMVS_MODULE_STRING_VALUE_EX[] str_tmp = new ImvsSdkDefine.IMVS_MODULE_STRING_VALUE_EX[1];
                        str_tmp[0].strValue = "";
                        targeData.pStringValue = str_tmp;
                    }
                    else
                    {
                        // Reads nValueNum string structures and decodes each from UTF-8 into a new
                        // managed array of the same length.
                        ImvsSdkDefine.IMVS_MODULE_STRING_VALUE[] strValue = DorderixExternalCall.Common.ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_STRING_VALUE>(nativedata.pStringValue, nativedata.nValueNum);
                        targeData.pStringValue = new ImvsSdkDefine.IMVS_MODULE_STRING_VALUE_EX[strValue.Length];
                        for(int i = 0;i<strValue.Length;++i)
                        {
                            targeData.pStringValue[i].strValue = StringUtil.UTF8GetString(strValue[i].strValue);
                        }
                    }
                    break;

                case (int)ParamTypeEnum.ImageType:
                    //是否过滤图像类型的参数
                    if (isFilter)
                        return;
                    // Reached only when isFilter is false. A filtered image or chunk parameter
                    // returns early and leaves its value array null.
                    bool isExcOccur = false;
                    // Each element gets its own new target object before LargeObject fills it.
                    // isExcOccur is shared by all elements and is not checked afterwards, so every
                    // image element is processed.
                    ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX[] imageValue = DorderixExternalCall.Common.ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX>(nativedata.pImageValue, nativedata.nValueNum);
                    targeData.pImageValue = new ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data[nativedata.nValueNum];
                    for (int i = 0; i < nativedata.nValueNum; ++i)
                    {
                        targeData.pImageValue[i] = new ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data();
                        LargeObject(ref imageValue[i], targeData.pImageValue[i], ref isExcOccur);
                    }
                    break;

                case (int)ParamTypeEnum.ChunkType:
                    //是否过滤图像类型的参数
                    if (isFilter)
                        return;
                    // Unlike images, the first chunk whose FillData reports failure sets nValueNum
                    // to 0 and stops the loop. Later elements stay null and consumers see a count
                    // of zero.
                    bool result = false;
                    ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX[] chunkValue = DorderixExternalCall.Common.ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX>(nativedata.pChunkValue, nativedata.nValueNum);
                    targeData.pChunkValue = new ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data[nativedata.nValueNum];
                    for (int i = 0; i < nativedata.nValueNum; ++i)
                    {
                        targeData.pChunkValue[i] = new ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data();
                        LargeObject(ref chunkValue[i], targeData.pChunkValue[i], ref result);
                        if(result)
                        {
                            targeData.nValueNum = 0;
                            break;
                        }
                    }
                    break;

                case (int)ParamTypeEnum.ByteType:
                    string strValueData;
                    // Byte data is not gated by nValueStatus: nValueNum entries are always read
                    // from the native pointer.
                    ImvsSdkDefine.IMVS_MODULE_BYTEDATA_VALUE_EX[] byteValue = DorderixExternalCall.Common.ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_BYTEDATA_VALUE_EX>(nativedata.pByteValue, nativedata.nValueNum);
                    targeData.pByteValue = new ImvsSdkDefine.IMVS_MODULE_BYTEDATA_VALUE_EX_Data[nativedata.nValueNum];
                    for (int i = 0; i < nativedata.nValueNum; ++i)
                    {
                        // An exception while copying one element is swallowed. That entry keeps
                        // null strValue and hexValue, and the loop continues with the next one.
                        try
                        {
                            ImvsSdkDefine.IMVS_MODULE_BYTEDATA_VALUE_EX tmp = byteValue[i];
                            // The whole native buffer is copied into hex, but the text form covers
                            // at most the first 4096 bytes. For example, the bytes 0x0A and 0xFF
                            // give "0A-FF" from BitConverter and "0AFF" once the dashes are
                            // removed.
                            byte[] hex = new byte[tmp.nLen];
                            Marshal.Copy(tmp.pData, hex, 0, hex.Length);
                            strValueData = string.Empty;
                            uint nLen = (tmp.nLen > 4096) ? 4096 : tmp.nLen;
                            strValueData = BitConverter.ToString(hex, 0, (int)nLen).Replace("-", string.Empty).ToUpper();
                            targeData.pByteValue[i].strValue = strValueData;
                            targeData.pByteValue[i].hexValue = hex;
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    break;

                case (int)ParamTypeEnum.DoubleType:
                    if (nativedata.nValueStatus == 0)
                    {
                        double[] temp = new double[1];
                        targeData.pDoubleValue = temp;
                    }
                    else
                    {
                        targeData.pDoubleValue = DorderixExternalCall.Common.ExternalCallHelper.IntPtr2Ts<double>(nativedata.pDoubleValue, nativedata.nValueNum);
                    }
                    break;

                default:
                    break;
            }
        }
        #endregion 参数相关接口

        #region 参数设置

        /// <summary>
        /// 设置参数值
        /// </summary>
        /// <param name="nModuleId">模块Id</param>
        /// <param name="strParamName">参数名称</param>
        /// <param name="strParamValue">参数值</param>
        /// <returns></returns>
        public void SetParamValue(uint nModuleId, string strParamName, string strParamValue, bool bThrowException = false)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // A failure throws only when bThrowException is true. Otherwise the method goes on to
            // logging as if it had succeeded.
            retCode = ServerSDKAPI.IMVS_SetParamValue(CVmObjectBase.mhandle, nModuleId, strParamName, strParamValue);
            if (retCode != VmError.IMVS_EC_OK)
            {
                if (bThrowException)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
            }
            // The names password, pwd and key are compared after ToLower and are not logged, so
            // their values stay out of the log in any letter case.
            string strParam = strParamName.ToLower();
            if((strParam != "password") && (strParam != "pwd") && (strParam != "key"))
                Apps.Log.LogHelper.Info(string.Format("设置参数:(ID){0} (参数名){1} (参数值){2}", nModuleId, strParamName, strParamValue));

            // Reached on success and also on a failure that was not thrown.
            ParamSeted = true;
        }

        /// <summary>
        /// 给图像源算子设置参数
        /// </summary>
        /// <param name="nModuleId">模块ID</param>
        /// <param name="strParamName">参数名称</param>
        /// <param name="strParamValue">参数值</param>
        public void SetParamValueForImageSource(uint nModuleId, string strParamName, string strParamValue)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Unlike SetParamValue, this variant always throws on a non-OK code and does not log.
            retCode = ServerSDKAPI.IMVS_SetParamValueForImageSource(CVmObjectBase.mhandle, nModuleId, strParamName, strParamValue);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 获取数值类型参数
        /// </summary>
        /// <param name="nModuleID"></param>
        /// <param name="strName"></param>
        /// <param name="nStrValueSize"></param>
        /// <param name="strValue"></param>
        /// <param name="bThrowException"></param>
        public void GetParamValue(uint nModuleID, string strName, int nStrValueSize, ref string strValue, bool bThrowException = false)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            // nStrValueSize is passed to the native call together with strValue as the size
            // available for the returned text. Failures are silent unless bThrowException is true.
            nRet = ServerSDKAPI.IMVS_GetParamValue(CVmObjectBase.mhandle, nModuleID, strName, nStrValueSize, ref strValue);
            if (nRet != VmError.IMVS_EC_OK)
            {
                if (bThrowException)
                {
                    VmException mex = new VmException(nRet);
                    throw mex;
                }
            }
        }

        public void GetParamValue(uint nModuleID, string strName, ref string strValue, bool bThrowException= false)
        {
            // Convenience overload that fixes the size at 4096.
            GetParamValue(nModuleID, strName, 4096, ref strValue, bThrowException);
        }

        /// <summary>
        /// 调用该函数专门用来设置界面UI参数到服务端
        /// 该接口会存储数据到内存
        /// </summary>
        /// <param name="strKey">键值（一般格式 "算子名_版本号_功能_参数名"）</param>
        /// <param name="data">数据长度</param>
        public void SetUIParamValue(uint nObjectID, string strParamName, byte[] data, uint nRecvWaitTime = 10000)
        {
            // IsForbidden is intercepted instead of stored. Its bytes are read as a bool and
            // mapped to an enable flag, true to 0 and false to 1, which EnableModule then applies.
            // When data is null this branch is skipped and the else path treats the empty data as
            // a delete.
            if (strParamName == "IsForbidden" && data != null)
            {
                uint targetValue = (uint)(DorderixExternalCall.Common.ExternalCallHelper.BytesToStruct<bool>(data, 0, data.Length)? 0:1);
                EnableModule(nObjectID, targetValue);
            }
            else
            {
                int retCode = VmError.IMVS_ERR_UNKOWN;
                if (data != null && data.Length != 0)
                {

                    // The bytes are copied into a temporary HGlobal block that is freed right
                    // after the native call.
                    IntPtr pointer = Marshal.AllocHGlobal(data.Length);
                    Marshal.Copy(data, 0, pointer, data.Length);
                    retCode = ServerSDKAPI.IMVS_SetUIParamValue(CVmObjectBase.mhandle, nObjectID, strParamName, pointer, (uint)data.Length, nRecvWaitTime);
                    Marshal.FreeHGlobal(pointer);
                    pointer = IntPtr.Zero;
                }
                else
                {
                    //清空数据
                    try
                    {
                        // Null or empty data deletes the stored entry with exact matching
                        // (nBlurDelete 0). A VmException from the delete is turned back into its
                        // code so the single check below handles both paths.
                        DeleteUIParamValue(nObjectID, strParamName, 0);
                        retCode = VmError.IMVS_EC_OK;
                    }
                    catch (VmException ex)
                    {
                        retCode = ex.errorCode;
                    }
                }
                if (retCode != VmError.IMVS_EC_OK)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
            }
        }

        /// <summary>
        /// 调用该函数判断UI参数是否存在
        /// </summary>
        /// <param name="strKey">键值（一般格式 "算子名_版本号_功能_参数名_IDxxx"）</param>
        public bool CheckUIParamExist(uint nObjectID, string strParamName)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Any non-OK code, not only a missing key, is reported as false.
            retCode = ServerSDKAPI.IMVS_CheckUIParamExist(CVmObjectBase.mhandle, nObjectID, strParamName);
            return retCode == VmError.IMVS_EC_OK;
        }

        /// <summary>
        /// 读取界面UI参数
        /// </summary>
        /// <param name="strKey">键值（一般格式 "算子名_版本号_功能_参数名"）</param>
        /// <returns>返回数据</returns>
        public byte[] GetUIParamValueByKey(uint nObjectID, string strParamName)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            IntPtr paramValuePtr = IntPtr.Zero;
            uint nParamValueLen = 0;
            byte[] data = null;
            // The native side allocates the value buffer and reports its length through the two
            // ref arguments, with a wait value of 10000.
            retCode = ServerSDKAPI.IMVS_GetUIParamValueByKey(CVmObjectBase.mhandle, nObjectID, strParamName, ref paramValuePtr, ref nParamValueLen, 10000);
            if (retCode != VmError.IMVS_EC_OK)
            {
                // ERR_INVALID_PARAM is treated as no value and returns null; every other failure
                // code throws.
                if (retCode == (int)ErrorCode.ERR_INVALID_PARAM)
                {
                    return null;
                }
                VmException mex = new VmException(retCode);
                throw mex;
            }

            // Copies into a managed array before the native buffer is released. A failure while
            // copying is swallowed and leaves the array zero-filled.
            data = new byte[nParamValueLen];
            if ((IntPtr.Zero != paramValuePtr) && (null!= data))
            {
                //如果直接数组的话界面会自己走释放内存的接口，导致出现异常。
                try
                {
                    Marshal.Copy(paramValuePtr, data, 0, (int)nParamValueLen);
                }
                catch (System.Exception)
                {
                }
            }

            // Releases the native buffer with the base-array type after copying, even if the copy
            // failed. A failed release throws, and the copied data is not returned.
            retCode=ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_BASE_ARRAY, paramValuePtr);
            if (retCode != VmError.IMVS_EC_OK)
            {
                //"IDS_INTERFACE_FREE_MEMORY_FAILED"  "空间客户端释放内存失败"
                VmException mex = new VmException(retCode);
                throw mex;
            }
            
            paramValuePtr = IntPtr.Zero;
            return data;
        }

        /// <summary>
        /// 删除界面UI参数
        /// </summary>
        /// <param name="strKey">键值（一般格式 "算子名_版本号_功能_参数名"）</param>
        public void DeleteUIParamValue(uint nObjectID, string strParamName, uint nBlurDelete = 0)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // nBlurDelete is forwarded unchanged; SetUIParamValue passes 0, and the parameter
            // defaults to 0.
            retCode = ServerSDKAPI.IMVS_DeleteUIParamValue(CVmObjectBase.mhandle, nObjectID, strParamName, nBlurDelete);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 清空界面UI数据
        /// </summary>
        public void DeleteAllUIParamValue(uint nObjectID)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Clears all UI data of the object in one native call; a failure throws.
            retCode = ServerSDKAPI.IMVS_DeleteAllUIParamValue(CVmObjectBase.mhandle, nObjectID);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 获取界面UI参数
        /// </summary>
        /// <returns>UI参数信息</returns>
        public ImvsSdkDefine.IMVS_UI_OBJECT_PARAM_INFO_LIST GetUIParamValueByObject(uint nObjectID)
        {
            // Every exception inside, including the VmExceptions thrown here, is caught and turned
            // into null, so a caller cannot tell a failure from an empty result.
            try
            {
                int retCode = VmError.IMVS_ERR_UNKOWN;
                ImvsSdkDefine.IMVS_UI_OBJECT_PARAM_INFO_LIST_Ex uiParamInfo = new ImvsSdkDefine.IMVS_UI_OBJECT_PARAM_INFO_LIST_Ex();
                IntPtr strValuePtr = IntPtr.Zero;
                retCode = ServerSDKAPI.IMVS_GetUIParamValueByObject(CVmObjectBase.mhandle, nObjectID, ref strValuePtr);
                    if (retCode != VmError.IMVS_EC_OK)
                    {
                        VmException mex = new VmException(retCode);
                        throw mex;
                    }
                if (strValuePtr != IntPtr.Zero)
                    {
                        // Reads the list header from the native buffer without freeing it. The
                        // managed object built next copies the entries in its constructor.
                        DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(strValuePtr, ref uiParamInfo);
                        // The managed list is cloned and its pointer cleared before the native
                        // list is released, so the returned object holds no address into released
                        // memory.
                        ImvsSdkDefine.IMVS_UI_OBJECT_PARAM_INFO_LIST uiTmp = (ImvsSdkDefine.IMVS_UI_OBJECT_PARAM_INFO_LIST)new ImvsSdkDefine.IMVS_UI_OBJECT_PARAM_INFO_LIST(uiParamInfo).Clone();
                        uiTmp.ResetPtr();

                        retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_UI_OBJECT_PARAM_LIST, strValuePtr);

                        if (retCode != VmError.IMVS_EC_OK)
                        {
                            //"IDS_INTERFACE_FREE_MEMORY_FAILED"  "空间客户端释放内存失败"
                            VmException mex = new VmException(retCode);
                            throw mex;
                        }
                        strValuePtr = IntPtr.Zero;
                        return uiTmp;
                    }
                    else
                        return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 释放参数
        /// </summary>
        public void ReleaseUIParamData()
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Releases UI-parameter data held for the handle; a failure throws.
            retCode = ServerSDKAPI.IMVS_ReleaseUIParamData(CVmObjectBase.mhandle);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }
        #endregion  参数设置

        #region 结果接口
        public ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST? QueryModuleHistoryResult(uint nModuleID, int nIndex, ref IntPtr pstModuleResBuff)
        {
            // Non-paged history query that requests up to MaxRequestnum results in one call. The
            // caller receives the native buffer and must release it.
            return QueryModuleHistoryResult(nModuleID, nIndex, MaxRequestnum, ref pstModuleResBuff);
        }

        public ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST? QueryModuleRecentlyResult(uint nModuleID, int nIndex, uint nRunCount, ref IntPtr pstModuleResBuff)
        {
            // Fetches one page of at most SplitPageRequestnum results selected by run count,
            // starting at nIndex.
            return QueryModuleHistoryResult(nModuleID, nIndex, SplitPageRequestnum, ref pstModuleResBuff, true, nRunCount);
        }

        public ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST_Class QueryModuleRecentlyResult(uint nModuleID,  uint nRunCount)
        {
            //分页查询，避免一次导出的结果集过大
            int startIndex = 0;
            // Paging example: with nTotalNum 450 and pages of 200, startIndex goes 0, 200, 400,
            // 450. The loop then stops and result.nNum is 450.
            ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST_Class result = new ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST_Class();
            ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST? onceResult;
            do
            {
                IntPtr tempIntPtr = System.IntPtr.Zero;
                onceResult = QueryModuleRecentlyResult(nModuleID, startIndex, nRunCount, ref tempIntPtr);
                // A failed page releases every page collected so far through Release before
                // returning null, so a partial result leaves no native buffer held.
                if (!onceResult.HasValue)
                {
                    result.Release();
                    return null;
                }
                // Each page's native buffer is kept because pPbResultList and the page counts
                // point into it; Release frees these later.
                result.ls.Add(tempIntPtr);
                startIndex += onceResult.Value.nNum;
                result.nNums.Add(onceResult.Value.nNum);
                result.pPbResultList.Add(onceResult.Value.pPbResultList);
            } while (startIndex < onceResult.Value.nTotalNum);
            result.nNum = startIndex;
            return result;
        }

        /// <summary>
        /// Shared by the history and run-count queries: fetches up to nRequestNum results starting
        /// at nIndex. On success the native buffer is handed to the caller through
        /// pstModuleResBuff. The caller releases it with ReleaseModuleHistoryResult, or by
        /// collecting it into IMVS_QUERY_MODULE_RES_INFO_LIST_Class.
        /// </summary>
        public ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST? QueryModuleHistoryResult(uint nModuleID, int nIndex, uint nRequestNum, ref IntPtr pstModuleResBuff,bool bQueryByRunCount = false,uint nRunCount = 0)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST stModuleResInfo = new ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST();
            IntPtr tempIntPtr = System.IntPtr.Zero;
            retCode = ServerSDKAPI.IMVS_QueryModuleHistoryResult(CVmObjectBase.mhandle, nModuleID, nIndex, nRequestNum, ref tempIntPtr, false, true, false, bQueryByRunCount, nRunCount);
            if (retCode != VmError.IMVS_EC_OK)
            {
                  // One fixed error code returns null instead of throwing, and the paging loop
                  // treats that null as the end of a failed query.
                  if(retCode == -536870123)
                  {
                      return null;
                  }
                 VmException mex = new VmException(retCode);
                 throw mex;

            }
            if (System.IntPtr.Zero != tempIntPtr)
            {
                pstModuleResBuff = tempIntPtr;
                // The returned struct's pPbResultList points inside the buffer now held in
                // pstModuleResBuff, so it is usable only until that buffer is released.
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(tempIntPtr, ref stModuleResInfo);
                return stModuleResInfo;
            }
            // A successful call that returns no buffer also yields null.
            return null;
        }

        public int ReleaseModuleHistoryResult(ref IntPtr pstModuleResBuff)
        {
            // The pointer is cleared only on success, so after a failed release the caller still
            // holds it. The return code is returned, not thrown.
            int retCode = 0;
            retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_HISTORY_RES_INFO_LIST, pstModuleResBuff);
            if (retCode != VmError.IMVS_EC_OK)
            {
                return retCode;
            }
            else
            {
                pstModuleResBuff = System.IntPtr.Zero;
                return retCode;
            }
        }

        /// <summary>
        /// 获取结果缓存结果，返回托管数据并释放非托管内存
        /// </summary>
        /// <param name="nModuleID"></param>
        /// <param name="nIndex"></param>
        /// <param name="nRequestNum"></param>
        /// <returns></returns>
        public ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX_Data[] QueryModuleHistoryResultData(uint nModuleID, int nIndex, uint nRequestNum)
        {
            // Unlike QueryModuleHistoryResult, this converts every entry to managed data and
            // releases the buffer itself, so the caller never receives a native pointer.
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST stModuleResInfo = new ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST();
            IntPtr pstModuleResBuff = System.IntPtr.Zero;
            retCode = ServerSDKAPI.IMVS_QueryModuleHistoryResult(CVmObjectBase.mhandle, nModuleID, nIndex, nRequestNum, ref pstModuleResBuff, false, true, false, false, 0);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            if (System.IntPtr.Zero != pstModuleResBuff)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pstModuleResBuff, ref stModuleResInfo);
                ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX[] nativeList = stModuleResInfo.pastModuResultList();
                ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX_Data[] managedList = new ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX_Data[nativeList.Length];
                for (int i = 0; i < nativeList.Length; i++)
                {
                    // Converts through the shared ServerSDKManager instance with isFilter left
                    // false, so image and chunk values are included.
                    managedList[i] = ServerSDKManager.serverSDKManager.mModuleManager.PreProData(nativeList[i]);
                }
                // Released only after all entries are converted, because PreProData reads through
                // pointers that lie inside this buffer.
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_HISTORY_RES_INFO_LIST, pstModuleResBuff);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                pstModuleResBuff = System.IntPtr.Zero;
                return managedList;
            }
            return null;
        }


        public ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX? QueryModuleOneResult(uint nModuleID,bool bResBuffFirst = true)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST stModuleResInfo = new ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST();
            IntPtr tempIntPtr = System.IntPtr.Zero;
            // Requests exactly one result starting at index 0. bResBuffFirst is forwarded to the
            // native call.
            retCode = ServerSDKAPI.IMVS_QueryModuleHistoryResult(CVmObjectBase.mhandle, nModuleID, 0, 1, ref tempIntPtr, bResBuffFirst, true, true, false,0);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }

            //执行获取结果集接口
            if (System.IntPtr.Zero != tempIntPtr)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(tempIntPtr, ref stModuleResInfo);

                // Any count other than exactly one returns null.
                if (1 == stModuleResInfo.nNum)
                {
                    ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX[] nativeList = stModuleResInfo.pastModuResultList();
                    //不会调释放，不能使用缓存，直接使用移交给结构体的缓存
                    return nativeList[0];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        #endregion 结果接口

        #region 数据范围接口

        /// <summary>
        /// 获取模块数据导出数据信息
        /// </summary>
        /// <param name="nModuleID"></param>
        /// <param name="strDisplayName"></param>
        /// <param name="nWaitTime"></param>
        public ImvsSdkDefine.IMVS_EXPORT_MODULE_DATA_INFO? GetModuleExportData(uint nModuleID, string strDisplayName, uint nWaitTime = 5)
        {
            // Copies the export data into a managed struct before releasing the native buffer.
            // nWaitTime is forwarded and defaults to 5.
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_EXPORT_MODULE_DATA_INFO_EX stExportNativeModuDataInfo = new ImvsSdkDefine.IMVS_EXPORT_MODULE_DATA_INFO_EX();
            IntPtr pNativeExportModuDataInfo = System.IntPtr.Zero;
            retCode = ServerSDKAPI.IMVS_GetModuleExportData(CVmObjectBase.mhandle, nModuleID, strDisplayName, nWaitTime, ref pNativeExportModuDataInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            if (System.IntPtr.Zero != pNativeExportModuDataInfo)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pNativeExportModuDataInfo, ref stExportNativeModuDataInfo);
                //托管化数据范围

                ImvsSdkDefine.IMVS_EXPORT_MODULE_DATA_INFO managedExportModuInfo = new ImvsSdkDefine.IMVS_EXPORT_MODULE_DATA_INFO(stExportNativeModuDataInfo);
                // A failed release throws, so the managed copy made just above is not returned in
                // that case.
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_EXPORT_DATA_INFO, pNativeExportModuDataInfo);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    VmException vmex = new VmException(retCode);
                    throw vmex;
                }
                else
                {
                    pNativeExportModuDataInfo = System.IntPtr.Zero;
                }
                return managedExportModuInfo;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取多个模块导出数据
        /// </summary>
        /// <param name="stModuleIdList"></param>
        /// <param name="nWaitTime"></param>
        public ImvsSdkDefine.IMVS_EXPORT_MODULE_DATA_INFO? GetExportMultiModuleData(ImvsSdkDefine.IMVS_MODULE_ID_LIST stModuleIdList, uint nWaitTime = 5)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_EXPORT_MODULE_DATA_INFO_EX stExportNativeModuDataInfo = new ImvsSdkDefine.IMVS_EXPORT_MODULE_DATA_INFO_EX();
            IntPtr pNativeExportModuDataInfo = System.IntPtr.Zero;
            ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX stModuleIdListEx;
            // The native call runs inside the using block, before the helper that produced
            // stModuleIdListEx is disposed.
            using (ModuleIdListHelper.CoverToExList(stModuleIdList, out stModuleIdListEx))
            {
                retCode = ServerSDKAPI.IMVS_ExportMultiModuleData(CVmObjectBase.mhandle, ref stModuleIdListEx, nWaitTime, ref pNativeExportModuDataInfo);
            }
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            if (System.IntPtr.Zero != pNativeExportModuDataInfo)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pNativeExportModuDataInfo, ref stExportNativeModuDataInfo);
                //托管化数据范围

                ImvsSdkDefine.IMVS_EXPORT_MODULE_DATA_INFO managedExportModuInfo = new ImvsSdkDefine.IMVS_EXPORT_MODULE_DATA_INFO(stExportNativeModuDataInfo);
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_EXPORT_DATA_INFO, pNativeExportModuDataInfo);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                else
                {
                    pNativeExportModuDataInfo = System.IntPtr.Zero;
                }
                return managedExportModuInfo;
            }
            else
            {
                return null;
            }
        }

        public ImvsSdkDefine.IMVS_MODULE_INFO ImportModuleDataEx(ImvsSdkDefine.IMVS_IMPORT_MODULE_DATA_INFO stModuImportData)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_MODULE_INFO outputModuInfo = new ImvsSdkDefine.IMVS_MODULE_INFO();
            // The struct is passed by value and the created module's info comes back through ref.
            retCode = ServerSDKAPI.IMVS_ImportModuleDataEx(CVmObjectBase.mhandle, stModuImportData, ref outputModuInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            return outputModuInfo;
        }
        #endregion 数据范围接口

        #region 获取连线关系
        public ImvsSdkDefine.IMVS_MODULE_CONNECT_INFO_LIST GetMultiModuleConnect(ImvsSdkDefine.IMVS_MODULE_ID_LIST stModuleId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // When the native side returns no buffer, an empty list object is returned instead of
            // null.
            ImvsSdkDefine.IMVS_MODULE_CONNECT_INFO_LIST_EX stModuConnInfoEx = new ImvsSdkDefine.IMVS_MODULE_CONNECT_INFO_LIST_EX();
            IntPtr pstModuConnInfoEx = System.IntPtr.Zero;
            ImvsSdkDefine.IMVS_MODULE_CONNECT_INFO_LIST moduConnInfo;
            ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX stModuleIdEx;
            using (ModuleIdListHelper.CoverToExList(stModuleId, out stModuleIdEx))
            {
                retCode = ServerSDKAPI.IMVS_GetMultiModuleConnect(CVmObjectBase.mhandle, ref stModuleIdEx, ref pstModuConnInfoEx);
            }
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            moduConnInfo = new ImvsSdkDefine.IMVS_MODULE_CONNECT_INFO_LIST();
            if (System.IntPtr.Zero != pstModuConnInfoEx)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pstModuConnInfoEx, ref stModuConnInfoEx);
                // Builds the managed list from the native header before releasing the buffer it
                // refers to.
                moduConnInfo = new ImvsSdkDefine.IMVS_MODULE_CONNECT_INFO_LIST(stModuConnInfoEx);
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_CONNECT_INFO_LIST, pstModuConnInfoEx);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                else
                {
                    pstModuConnInfoEx = System.IntPtr.Zero;
                }

            }
            return moduConnInfo;
        }

        public ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST GetMultiModuleSubscribe(ImvsSdkDefine.IMVS_MODULE_ID_LIST stModuleId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Uses the same clone-then-clear-pointer pattern as GetUIParamValueByObject before
            // releasing the native list.
            ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST_Ex stModuSubInfo = new ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST_Ex();
            IntPtr pstModuSubInfo = System.IntPtr.Zero;
            ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST moduSubInfo;
            ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX stModuleIdEx;
            using (ModuleIdListHelper.CoverToExList(stModuleId, out stModuleIdEx))
            {
                retCode = ServerSDKAPI.IMVS_GetMultiModuleSubscribe(CVmObjectBase.mhandle, ref stModuleIdEx, ref pstModuSubInfo);
            }
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            moduSubInfo = new ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST();
            if (System.IntPtr.Zero != pstModuSubInfo)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pstModuSubInfo, ref stModuSubInfo);
                // The clone shares the copied entries. ResetPtr clears only the clone's native
                // pointer, which is about to be released.
                moduSubInfo = (ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST)new ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST(stModuSubInfo).Clone();
                moduSubInfo.ResetPtr();
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_SUBSCRIBE_INFO_LIST, pstModuSubInfo);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                else
                {
                    pstModuSubInfo = System.IntPtr.Zero;
                }
            }
            return moduSubInfo;
        }

        /// <summary>
        /// 获取指定模块参数被订阅信息
        /// </summary>
        /// <param name="nModuleId">模块Id</param>
        /// <param name="strIOName">IO的信息</param>
        public ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST QueryModuleIOBeSubscribed(uint nModuleId, string strIOName)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST_Ex stModuSubInfo = new ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST_Ex();
            IntPtr pstModuSubInfo = System.IntPtr.Zero;
            // The GENARAL subscription type selects ordinary subscriptions.
            // QueryModuleIOBeSubscribedByRunParams passes the PARAMS type to the same native call.
            retCode = ServerSDKAPI.IMVS_QueryIOBeSubscribed(CVmObjectBase.mhandle, nModuleId, strIOName, ImvsSdkDefine.IMVS_IO_BE_SUBSCRIBED_TYPE.IO_BE_SUBSCRIBED_TYPE_GENARAL, ref pstModuSubInfo);
            ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST moduSubInfo;
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            moduSubInfo = new ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST();
            if (System.IntPtr.Zero != pstModuSubInfo)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pstModuSubInfo, ref stModuSubInfo);
                moduSubInfo = (ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST)new ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST(stModuSubInfo).Clone();
                moduSubInfo.ResetPtr();
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_SUBSCRIBE_INFO_LIST, pstModuSubInfo);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                else
                {
                    pstModuSubInfo = System.IntPtr.Zero;
                }
            }
            return moduSubInfo;
        }

        /// <summary>
        /// 查询指定算子设置的运行时参数绑定列表
        /// </summary>
        /// <param name="nModuleId">模块Id</param>
        /// <param name="strIOName">IO的信息</param>
        public ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST QueryModuleIOBeSubscribedByRunParams(uint nModuleId, string strIOName)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST_Ex stModuSubInfo = new ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST_Ex();
            IntPtr pstModuSubInfo = System.IntPtr.Zero;
            // The PARAMS type limits the query to runtime-parameter bindings; the rest is
            // identical to QueryModuleIOBeSubscribed.
            retCode = ServerSDKAPI.IMVS_QueryIOBeSubscribed(CVmObjectBase.mhandle, nModuleId, strIOName, ImvsSdkDefine.IMVS_IO_BE_SUBSCRIBED_TYPE.IO_BE_SUBSCRIBED_TYPE_PARAMS, ref pstModuSubInfo);
            ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST moduSubInfo;
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            moduSubInfo = new ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST();
            if (System.IntPtr.Zero != pstModuSubInfo)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pstModuSubInfo, ref stModuSubInfo);

                moduSubInfo = (ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST)new ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST(stModuSubInfo).Clone();
                moduSubInfo.ResetPtr();
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_SUBSCRIBE_INFO_LIST, pstModuSubInfo);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                else
                {
                    pstModuSubInfo = System.IntPtr.Zero;
                }
            }
            return moduSubInfo;
        }

        /// <summary>
        /// 删除该运行例的运行时参数绑定
        /// </summary>
        /// <param name="nModuleId">模块Id</param>
        /// <param name="strIOName">IO的信息</param>
        public void DeleteIOBeSubscribedByParams(uint nModuleId, string strIOName)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Deletes the runtime-parameter bindings of the named IO on the module; a failure
            // throws.
            retCode = ServerSDKAPI.IMVS_DeleteIOBeSubscribedByParams(CVmObjectBase.mhandle,nModuleId,strIOName);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        #endregion

        #region 组模块的接口
        public void AddGroupSonModule(ImvsSdkDefine.IMVS_GROUP_MODULE_INFO stGroupModuInfo)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // The caller supplies the complete group info, including its member array.
            retCode = ServerSDKAPI.IMVS_AddGroupSonModule(CVmObjectBase.mhandle, stGroupModuInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        public void MoveToGroup(uint groupId, uint moduleId)
        {
            // Builds a one-member group record. anModuleId and nReserved are allocated with 4112
            // and 4 entries before marshaling, and only slot 0 holds the module ID.
            ImvsSdkDefine.IMVS_GROUP_MODULE_INFO stGroupModuInfo = new ImvsSdkDefine.IMVS_GROUP_MODULE_INFO();
            stGroupModuInfo.nGroupId = groupId;
            stGroupModuInfo.nSonModuNum = 1;
            stGroupModuInfo.anModuleId = new uint[4112];
            stGroupModuInfo.anModuleId[0] = moduleId;
            stGroupModuInfo.nReserved = new uint[4];
            int retCode = ServerSDKAPI.IMVS_AddGroupSonModule(CVmObjectBase.mhandle, stGroupModuInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        public void RemoveGroupSonModule(uint groupId, uint sonId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Same one-member record as MoveToGroup, sent to the removal call instead.
            ImvsSdkDefine.IMVS_GROUP_MODULE_INFO stGroupModuInfo = new ImvsSdkDefine.IMVS_GROUP_MODULE_INFO();
            stGroupModuInfo.nGroupId = groupId;
            stGroupModuInfo.nSonModuNum = 1;
            stGroupModuInfo.anModuleId = new uint[4112];
            stGroupModuInfo.anModuleId[0] = sonId;
            stGroupModuInfo.nReserved = new uint[4];
            retCode = ServerSDKAPI.IMVS_RemoveGroupSonModule(CVmObjectBase.mhandle, stGroupModuInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 从组模块中移除指定算子
        /// </summary>
        /// <param name="stGroupModuInfo"></param>
        public void RemoveGroupSonModule(ImvsSdkDefine.IMVS_GROUP_MODULE_INFO stGroupModuInfo)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Overload for callers that already hold a filled group record, for example one
            // listing several members.
            retCode = ServerSDKAPI.IMVS_RemoveGroupSonModule(CVmObjectBase.mhandle, stGroupModuInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 删除组模块算子
        /// </summary>
        /// <param name="nGroupModuleID"></param>
        public void DeleteGroupModule(uint nGroupModuleID)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Deletes the group module itself by ID; a failure throws.
            retCode = ServerSDKAPI.IMVS_DeleteGroupModule(CVmObjectBase.mhandle, nGroupModuleID);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        public void ExportGroupModule(uint nGroupId, uint nGroupLevel, string strPath, string strPassword)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Non-blocking export call; SyncExportGroupModule calls the synchronous native variant
            // with the same arguments.
            retCode = ServerSDKAPI.IMVS_ExportGroupModule(CVmObjectBase.mhandle, nGroupId, nGroupLevel, strPath, strPassword);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        public void SyncExportGroupModule(uint nGroupId, uint nGroupLevel, string strPath, string strPassword)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            retCode = ServerSDKAPI.IMVS_SyncExportGroupModule(CVmObjectBase.mhandle, nGroupId, nGroupLevel, strPath, strPassword);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        public void ImportGroupModule(uint nProcessID, uint nGroupID, string strPath, string strPassword, uint nIdAllocateWay)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // nIdAllocateWay is forwarded unchanged and controls how module IDs are assigned on
            // import.
            retCode = ServerSDKAPI.IMVS_ImportGroupModule(CVmObjectBase.mhandle, nProcessID, nGroupID, strPath, strPassword, nIdAllocateWay);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        public ImvsSdkDefine.IMVS_MODULE_INFO ImportIndependentGroup(uint nProcessID, string strPath, string strPassword, uint nIdAllocateWay)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_MODULE_INFO stGroupModuleRes = new ImvsSdkDefine.IMVS_MODULE_INFO();
            // Imports a group that is not tied to an existing group ID and returns the created
            // module's info through ref.
            retCode = ServerSDKAPI.IMVS_ImportIndependentGroup(CVmObjectBase.mhandle, nProcessID, strPath, strPassword, nIdAllocateWay, ref stGroupModuleRes);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            return stGroupModuleRes;
        }

        public ImvsSdkDefine.IMVS_MODULE_INFO SyncImportGroupModule(uint nProcessID, uint nGroupID, string strPath, string strPassword, uint nIdAllocateWay)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_MODULE_INFO stGroupModuleRes = new ImvsSdkDefine.IMVS_MODULE_INFO();
            // Synchronous import that also returns the created group module's info.
            retCode = ServerSDKAPI.IMVS_SyncImportGroupModule(CVmObjectBase.mhandle,nProcessID, nGroupID, strPath, strPassword, nIdAllocateWay, ref stGroupModuleRes);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            return stGroupModuleRes;
        }
        #endregion 组模块的接口
        #region 控制模块回调结果数据
        public void StopCallBackModuResult(uint nModuleId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Status 0 stops result callbacks for the module; EnableCallBackModuResult sends 1
            // through the same native call.
            retCode = ServerSDKAPI.IMVS_CtrlCallBackModuResult(CVmObjectBase.mhandle, nModuleId, 0);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        public void EnableCallBackModuResult(uint nModuleId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            retCode = ServerSDKAPI.IMVS_CtrlCallBackModuResult(CVmObjectBase.mhandle, nModuleId, 1);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }
        #endregion 控制模块回调结果数据

        #region 模块ToolKit接口扩充

        public void CopyModuleAlgParam(uint nSrcModuID, uint nDstModuID)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Copies algorithm parameters from nSrcModuID to nDstModuID; CopyModuleParam uses a
            // separate native call for module parameters.
            retCode = ServerSDKAPI.IMVS_CopyModuleAlgParam(CVmObjectBase.mhandle, nSrcModuID, nDstModuID);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        public void CopyModuleParam(uint nSrcModuID, uint nDstModuID)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            retCode = ServerSDKAPI.IMVS_CopyModuleParam(CVmObjectBase.mhandle, nSrcModuID, nDstModuID);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        #endregion 模块ToolKit接口扩充

        #region Direct SDK
        /// <summary>
        /// 获取指定模块自己的二进制参数值
        /// </summary>
        /// <param name="moduleId">模块Id</param>
        /// <param name="paramName">参数名称</param>
        /// <param name="data">返回数据</param>
        public int GetBinaryData(uint moduleId, string paramName, ref byte[] data,uint recvTimeOut=3000)
        {
            // Two native calls: the first asks for the length of the named binary parameter, and
            // the second fills a managed array of exactly that size. Failures come back as return
            // codes, not exceptions.
            ImvsSdkDefine.IMVS_GET_BINARY_LENGTH_INFO stLenParamInfo = new ImvsSdkDefine.IMVS_GET_BINARY_LENGTH_INFO();
            stLenParamInfo.strName = StringUtil.UTF8GetFixLenBytes(paramName, 256);

            int nRetCode = ServerSDKAPI.IMVS_GetBinaryLength(CVmObjectBase.mhandle, moduleId, ref stLenParamInfo, recvTimeOut);

            if(nRetCode != VmError.IMVS_EC_OK)
            {
                return nRetCode;
            }
            else
            {
                // nBinaryLength is unsigned, so only 0 reaches this branch. An empty parameter is
                // reported as ERR_INVALID_PARAM.
                if (stLenParamInfo.nBinaryLength <= 0)
                {
                    return (int)ErrorCode.ERR_INVALID_PARAM;
                }

                ImvsSdkDefine.IMVS_GET_BINARY_DATA_INFO stBinaryParamInfo = new ImvsSdkDefine.IMVS_GET_BINARY_DATA_INFO();
                stBinaryParamInfo.strName = StringUtil.UTF8GetFixLenBytes(paramName, 256);
                stBinaryParamInfo.nBinaryDataMallocSize = stLenParamInfo.nBinaryLength;
                stBinaryParamInfo.nBinaryLength = stLenParamInfo.nBinaryLength;

                data = new byte[stLenParamInfo.nBinaryLength];
                // The array is pinned so its address can be handed to native code without the
                // garbage collector moving it during the call.
                GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
                try
                {
                    stBinaryParamInfo.pBinaryData = handle.AddrOfPinnedObject();

                    if (handle.IsAllocated)
                    {

                        nRetCode = ServerSDKAPI.IMVS_GetBinaryData(CVmObjectBase.mhandle, moduleId, ref stBinaryParamInfo, recvTimeOut);

                        if (nRetCode != VmError.IMVS_EC_OK)
                        {
                            // On a native failure the output array is dropped and the native code
                            // is returned; the finally block still unpins it.
                            data = null;
                            return nRetCode;
                        }
                        // Freed here on success. The finally block frees only while still
                        // allocated, so the handle is freed exactly once on every path.
                        handle.Free();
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
                    if (handle.IsAllocated)
                    {
                        handle.Free();
                    }
                }
                return VmError.IMVS_EC_OK;
            }
        }
        /// <summary>
        /// 获取指定模块自己的二进制参数值
        /// </summary>
        /// <param name="moduleId">模块Id</param>
        /// <param name="nMallocSize">为二进制数据头分配的大小</param>
        /// <param name="paramName">参数名称</param>
        /// <param name="data">返回数据</param>
        public int GetBinaryDataForDataqueue(uint moduleId, int nMallocSize, string paramName, ref byte[] data, uint recvTimeOut = 3000)
        {
            try
            {
                int nRetCode = VmError.IMVS_ERR_UNKOWN;
                // Skips the length query: the caller's size is sent as both capacity and length.
                // Non-positive sizes are rejected before anything is allocated.
                if (nMallocSize <= 0)
                {
                    return (int)ErrorCode.ERR_INVALID_PARAM;
                }

                ImvsSdkDefine.IMVS_GET_BINARY_DATA_INFO stBinaryParamInfo = new ImvsSdkDefine.IMVS_GET_BINARY_DATA_INFO();
                stBinaryParamInfo.strName = StringUtil.UTF8GetFixLenBytes(paramName, 256);
                stBinaryParamInfo.nBinaryDataMallocSize = (uint)nMallocSize;
                stBinaryParamInfo.nBinaryLength = (uint)nMallocSize;

                data = new byte[nMallocSize];
                GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
                try
                {
                    stBinaryParamInfo.pBinaryData = handle.AddrOfPinnedObject();

                    if (handle.IsAllocated)
                    {
                        nRetCode = ServerSDKAPI.IMVS_GetBinaryData(CVmObjectBase.mhandle, moduleId, ref stBinaryParamInfo, recvTimeOut);

                        if (nRetCode != VmError.IMVS_EC_OK)
                        {
                            data = null;
                            return nRetCode;
                        }
                        handle.Free();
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
                    if (handle.IsAllocated)
                    {
                        handle.Free();
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including one from allocation or pinning, is reported as
                // ERR_MEMORY_ALLOC.
                return (int)ErrorCode.ERR_MEMORY_ALLOC;
            }
            return VmError.IMVS_EC_OK;
        }
        public int GetBinaryData(uint moduleId, string paramName, out System.IntPtr data, uint recvTimeOut = 3000)
        {
            // On success this returns the byte count rather than IMVS_EC_OK, so a 1024-byte
            // parameter returns 1024. The HGlobal block in data belongs to the caller, who frees
            // it with Marshal.FreeHGlobal.
            data = System.IntPtr.Zero;

            ImvsSdkDefine.IMVS_GET_BINARY_LENGTH_INFO stLenParamInfo = new ImvsSdkDefine.IMVS_GET_BINARY_LENGTH_INFO();
            stLenParamInfo.strName = StringUtil.UTF8GetFixLenBytes(paramName, 256);

            int nRetCode = ServerSDKAPI.IMVS_GetBinaryLength(CVmObjectBase.mhandle, moduleId, ref stLenParamInfo, recvTimeOut);

            if (nRetCode != VmError.IMVS_EC_OK)
            {
                // A failure of the length query is reported as ERR_INVALID_PARAM; the native code
                // is not passed on.
                return (int)ErrorCode.ERR_INVALID_PARAM;
            }
            else
            {
                if (stLenParamInfo.nBinaryLength <= 0)
                {
                    // A zero length returns a fixed code that differs from the one used for call
                    // failures.
                    return -536870894;
                }

                ImvsSdkDefine.IMVS_GET_BINARY_DATA_INFO stBinaryParamInfo = new ImvsSdkDefine.IMVS_GET_BINARY_DATA_INFO();
                stBinaryParamInfo.strName = StringUtil.UTF8GetFixLenBytes(paramName, 256);
                stBinaryParamInfo.nBinaryDataMallocSize = stLenParamInfo.nBinaryLength;
                stBinaryParamInfo.nBinaryLength = stLenParamInfo.nBinaryLength;

                // The block is allocated at exactly the reported length, and the same number goes
                // into both size fields.
                data = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)(stLenParamInfo.nBinaryLength));
                stBinaryParamInfo.pBinaryData = data;

                nRetCode = ServerSDKAPI.IMVS_GetBinaryData(CVmObjectBase.mhandle, moduleId, ref stBinaryParamInfo, recvTimeOut);
                if (nRetCode != VmError.IMVS_EC_OK)
                {
                    return (int)ErrorCode.ERR_INVALID_PARAM;
                }
                else
                {
                    return (int)stLenParamInfo.nBinaryLength;
                }
            }
        }
        public int SetBinaryData(uint moduleId, string paramName, System.IntPtr dataPtr, int len, uint recvTimeOut = 3000)
        {
            ImvsSdkDefine.IMVS_SET_BINARY_DATA_INFO stBinaryParamInfo = new ImvsSdkDefine.IMVS_SET_BINARY_DATA_INFO();
            // The caller keeps ownership of dataPtr. ParamSeted is set only when the native call
            // succeeds.
            stBinaryParamInfo.pBinaryData = dataPtr;
            stBinaryParamInfo.nBinaryLenth = (uint)len;
            stBinaryParamInfo.strName = StringUtil.UTF8GetFixLenBytes(paramName, 256);

            int nRetCode = ServerSDKAPI.IMVS_SetBinaryData(CVmObjectBase.mhandle, moduleId, ref stBinaryParamInfo, recvTimeOut);
            if (nRetCode == VmError.IMVS_EC_OK)
            {
                ParamSeted = true;
            }
            return nRetCode;
        }
        public int SetBinaryData(uint moduleId, string paramName, byte[] data, uint recvTimeOut = 3000)
        {
            // Null data is rejected with ERR_INVALID_PARAM. Otherwise the bytes are copied into a
            // temporary HGlobal block that is freed right after the call.
            if (data == null)
            {
                return (int)ErrorCode.ERR_INVALID_PARAM;
            }
            IntPtr pPoint = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, pPoint, data.Length);
            int nRetCode = SetBinaryData(moduleId, paramName, pPoint, data.Length, recvTimeOut);
            Marshal.FreeHGlobal(pPoint);
            if (nRetCode == VmError.IMVS_EC_OK)
            {
                ParamSeted = true;
            }
            return nRetCode;
        }
        #endregion Direct SDK
        #region 参数列表设置
        public ImvsSdkDefine.IMVS_MODULE_PARAM_LIST? GetParamList(uint nModuleID)
        {
            ImvsSdkDefine.IMVS_MODULE_PARAM_LIST stParamList = new ImvsSdkDefine.IMVS_MODULE_PARAM_LIST();
            IntPtr pParambuff = new IntPtr(0);
            // The native call fills a caller-allocated buffer the size of IMVS_MODULE_PARAM_LIST.
            // The result is copied back into a managed struct and the buffer is freed on both the
            // success and the failure path.
            pParambuff = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_MODULE_PARAM_LIST)));
            if (System.IntPtr.Zero != pParambuff)
            {
                // The default struct is marshaled in first, so the buffer starts from its zeroed
                // field values.
                Marshal.StructureToPtr(stParamList, pParambuff, true);

                int nRetCode = VmError.IMVS_ERR_UNKOWN;
                nRetCode = ServerSDKAPI.IMVS_GetParamList(CVmObjectBase.mhandle, nModuleID, pParambuff);
                if (nRetCode != VmError.IMVS_EC_OK)
                {
                    Marshal.FreeHGlobal(pParambuff);
                    pParambuff = System.IntPtr.Zero;
                    VmException mex = new VmException(nRetCode);
                    throw mex;

                }
                else
                {
                    stParamList = (ImvsSdkDefine.IMVS_MODULE_PARAM_LIST)Marshal.PtrToStructure(pParambuff, typeof(ImvsSdkDefine.IMVS_MODULE_PARAM_LIST));
                    Marshal.FreeHGlobal(pParambuff);
                    pParambuff = System.IntPtr.Zero;
                    return stParamList;
                }
            }
            return null;
        }

        public void SetParamList(uint nModuleID, ImvsSdkDefine.IMVS_MODULE_PARAM_LIST stParamList)
        {
            IntPtr pParambuff = new IntPtr(0);
            // Same buffer pattern as GetParamList, but the struct is sent to the server and
            // nothing is read back.
            pParambuff = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_MODULE_PARAM_LIST)));
            if (System.IntPtr.Zero != pParambuff)
            {
                Marshal.StructureToPtr(stParamList, pParambuff, true);

                int nRetCode = VmError.IMVS_ERR_UNKOWN;
                nRetCode = ServerSDKAPI.IMVS_SetParamList(CVmObjectBase.mhandle, nModuleID, pParambuff);
                if (nRetCode != VmError.IMVS_EC_OK)
                {
                    Marshal.FreeHGlobal(pParambuff);
                    pParambuff = System.IntPtr.Zero;
                    VmException mex = new VmException(nRetCode);
                    throw mex;

                }
                Marshal.FreeHGlobal(pParambuff);
                pParambuff = System.IntPtr.Zero;

            }
            else
            {
                VmException mex = new VmException((int)ErrorCode.ERR_MEMORY_ALLOC);//"IDS_INTERFACE_MALLOC_FAILED"  "空间客户端申请内存失败"
                throw mex;
            }
        }
        #endregion

        #region 正动逆动
        public void SetGroupIO(ImvsSdkDefine.IMVS_GROUP_IO_INFO_LIST stGroupIOInfoList)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // The IO list struct is passed by value; a failure throws.
            retCode = ServerSDKAPI.IMVS_SetGroupIO(CVmObjectBase.mhandle, stGroupIOInfoList);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        public ImvsSdkDefine.IMVS_NODE_TREE_INFO? GetFirstLayerModuleTree(uint nObjectID, uint nObjectType)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // When the native side returns no buffer, the default tree is returned, and its entry
            // array is null.
            ImvsSdkDefine.IMVS_NODE_TREE_INFO nodeTreeInfo = new ImvsSdkDefine.IMVS_NODE_TREE_INFO();
            IntPtr strValuePtr = IntPtr.Zero;
            retCode = ServerSDKAPI.IMVS_GetFirstLayerModuleTree(CVmObjectBase.mhandle, nObjectID, nObjectType, ref strValuePtr);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            if (strValuePtr != IntPtr.Zero)
            {
                ImvsSdkDefine.IMVS_NODE_TREE_INFO_EX nodeTreeInfoEx = new ImvsSdkDefine.IMVS_NODE_TREE_INFO_EX();
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(strValuePtr, ref nodeTreeInfoEx);
                // Entries are copied out before the native tree is released.
                nodeTreeInfo = new ImvsSdkDefine.IMVS_NODE_TREE_INFO(nodeTreeInfoEx);
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_NODE_TREE_INFO, strValuePtr);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    //"IDS_INTERFACE_FREE_MEMORY_FAILED"  "空间客户端释放内存失败"
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                strValuePtr = IntPtr.Zero;
            }

            return nodeTreeInfo;
        }

        public ImvsSdkDefine.IMVS_NODE_TREE_INFO? GetFirstLayerModuleTreeEx(uint nObjectID)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            uint nObjectType = 0;

            // The object type comes from the ID range. 10500 gives MMoudleType.Group, and 21010 or
            // 101200 give CGroupOption.GetAlgProInfo. Any other ID leaves the type at 0.
            if (nObjectID >= 10000u && nObjectID <= 10999u)
            {
                nObjectType = (UInt32)CMtypeHelper.MMoudleType.Group;   //组模块ID
            }
            else if ((nObjectID >= 21000u && nObjectID <= 21999u)
                    || (nObjectID >= 101000u && nObjectID <= 105999u))
            {
                nObjectType = (UInt32)CMtypeHelper.CGroupOption.GetAlgProInfo;   //算子ID
            }

            ImvsSdkDefine.IMVS_NODE_TREE_INFO nodeTreeInfo = new ImvsSdkDefine.IMVS_NODE_TREE_INFO();
            IntPtr strValuePtr = IntPtr.Zero;
            retCode = ServerSDKAPI.IMVS_GetFirstLayerModuleTree(CVmObjectBase.mhandle, nObjectID, nObjectType, ref strValuePtr);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            if (strValuePtr != IntPtr.Zero)
            {
                ImvsSdkDefine.IMVS_NODE_TREE_INFO_EX nodeTreeInfoEx = new ImvsSdkDefine.IMVS_NODE_TREE_INFO_EX();
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(strValuePtr, ref nodeTreeInfoEx);
                nodeTreeInfo = new ImvsSdkDefine.IMVS_NODE_TREE_INFO(nodeTreeInfoEx);
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_NODE_TREE_INFO, strValuePtr);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    //"IDS_INTERFACE_FREE_MEMORY_FAILED"  "空间客户端释放内存失败"
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                strValuePtr = IntPtr.Zero;
            }

            return nodeTreeInfo;
        }
        public void CtrlCallBackModuResult(uint nModuleID, uint nCallbackStatus)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Takes an arbitrary status value and uses the IMVS_PF_ entry point, unlike
            // Stop/EnableCallBackModuResult.
            retCode = ServerSDKAPI.IMVS_PF_CtrlCallBackModuResult(
                CVmObjectBase.mhandle,
                nModuleID,
                nCallbackStatus);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }
        #endregion 正动逆动

        #region 模块参数搜索结果，用于变量入口
        public ImvsSdkDefine.IMVS_UIPARAM_INFO_LIST FuzzyQueryUIParamValue(ImvsSdkDefine.IMVS_MODULE_ID_LIST astModuleId, string strParamName, bool bIsFuzzyQuery)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // bIsFuzzyQuery is forwarded to choose fuzzy or exact name matching.
            ImvsSdkDefine.IMVS_UIPARAM_INFO_LIST uiParamInfoList = new ImvsSdkDefine.IMVS_UIPARAM_INFO_LIST();
            IntPtr strValuePtr = IntPtr.Zero;
            ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX astModuleIdEx;
            using (ModuleIdListHelper.CoverToExList(astModuleId, out astModuleIdEx))
            {
                retCode = ServerSDKAPI.IMVS_FuzzyQueryUIParamValue(CVmObjectBase.mhandle, ref astModuleIdEx, strParamName, bIsFuzzyQuery, ref strValuePtr);
            }
            if (retCode != VmError.IMVS_EC_OK)
            {
                // ERR_INVALID_PARAM returns the empty default list, whose entry array is null,
                // instead of throwing.
                if (retCode == (int)ErrorCode.ERR_INVALID_PARAM)
                {
                    return uiParamInfoList;
                }
                else
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
            }
            if (strValuePtr != IntPtr.Zero)
            {
                ImvsSdkDefine.IMVS_UIPARAM_INFO_LIST_EX uiParamInfoListEx = new ImvsSdkDefine.IMVS_UIPARAM_INFO_LIST_EX();
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(strValuePtr, ref uiParamInfoListEx);
                // Copies the matches before releasing the native list.
                uiParamInfoList = new ImvsSdkDefine.IMVS_UIPARAM_INFO_LIST(uiParamInfoListEx);
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_UI_PARAM_INFO_LIST, strValuePtr);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    //"IDS_INTERFACE_FREE_MEMORY_FAILED"  "空间客户端释放内存失败"
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                strValuePtr = IntPtr.Zero;
            }
            return uiParamInfoList;
        }
        #endregion

        #region 图像ToolKit支持
        public void SetImageBufferNodeNum(uint nModuleId, uint nBufferNodeNum, uint nCallerType = 0)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // nCallerType defaults to 0 and is forwarded unchanged.
            retCode = ServerSDKAPI.IMVS_PF_SetImageBufferNodeNum(
                CVmObjectBase.mhandle,
                nModuleId,
                nBufferNodeNum,
                nCallerType);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }
        public void KeepModuleLastResult(uint nModuleId, bool bIsUnchanged)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // bIsUnchanged is forwarded to the native call as given.
            retCode = ServerSDKAPI.IMVS_KeepModuleLastResult(
                CVmObjectBase.mhandle,
                nModuleId,
                bIsUnchanged);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }
        public void SetImageData(ImvsSdkDefine.IMVS_PF_INPUT_IMAGE_INFO stInputImageInfo)
        {
            // The struct is passed by value. The image bytes that pData points to must stay valid
            // until this call returns.
            int retCode = ServerSDKAPI.IMVS_PF_SetImageData(
            CVmObjectBase.mhandle,
            stInputImageInfo);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }
        #endregion  图像ToolKit支持

        #region 多个模块查询接口
        public ImvsSdkDefine.IMVS_MODULE_STATE_LIST? GetMultiObjectLoadState(ImvsSdkDefine.IMVS_MODULE_ID_LIST stModuleId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // When the native side returns no buffer, the default list is returned. In this path
            // the nullable result always has a value, which GetModuleFailedState relies on.
            ImvsSdkDefine.IMVS_MODULE_STATE_LIST stModuStateList = new ImvsSdkDefine.IMVS_MODULE_STATE_LIST();
            IntPtr pstModuStateList = System.IntPtr.Zero;
            ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX stModuleIdEx;
            using (ModuleIdListHelper.CoverToExList(stModuleId, out stModuleIdEx))
            {
                retCode = ServerSDKAPI.IMVS_GetMultiObjectLoadState(CVmObjectBase.mhandle, ref stModuleIdEx, ref pstModuStateList);
            }
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            if (System.IntPtr.Zero != pstModuStateList)
            {
                ImvsSdkDefine.IMVS_MODULE_STATE_LIST_EX stModuStateListEx = new ImvsSdkDefine.IMVS_MODULE_STATE_LIST_EX();
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pstModuStateList, ref stModuStateListEx);
                // Entries are copied before the state list is released.
                stModuStateList = new ImvsSdkDefine.IMVS_MODULE_STATE_LIST(stModuStateListEx);
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_STATE_LIST, pstModuStateList);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                pstModuStateList = System.IntPtr.Zero;
            }
            return stModuStateList;
        }


        public ImvsSdkDefine.IMVS_MODULE_STATE_LIST? GetMultiModuEnableState(ImvsSdkDefine.IMVS_MODULE_ID_LIST stModuleId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Same flow as GetMultiObjectLoadState, but for enable states and through a different
            // native call.
            ImvsSdkDefine.IMVS_MODULE_STATE_LIST stModuStateList = new ImvsSdkDefine.IMVS_MODULE_STATE_LIST();
            IntPtr pstModuStateList = System.IntPtr.Zero;
            ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX stModuleIdEx;
            using (ModuleIdListHelper.CoverToExList(stModuleId, out stModuleIdEx))
            {
                retCode = ServerSDKAPI.IMVS_GetMultiModuEnableState(CVmObjectBase.mhandle, ref stModuleIdEx, ref pstModuStateList);
            }
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            if (System.IntPtr.Zero != pstModuStateList)
            {
                ImvsSdkDefine.IMVS_MODULE_STATE_LIST_EX stModuStateListEx = new ImvsSdkDefine.IMVS_MODULE_STATE_LIST_EX();
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pstModuStateList, ref stModuStateListEx);
                stModuStateList = new ImvsSdkDefine.IMVS_MODULE_STATE_LIST(stModuStateListEx);
                retCode = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_STATE_LIST, pstModuStateList);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                pstModuStateList = System.IntPtr.Zero;
            }
            return stModuStateList;
        }

        public string GetGroVersion(string strPath, string strPassWord)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Reads the version of the group file at strPath, opened with strPassWord;
            // strCurrentVesionInfo is returned.
            ImvsSdkDefine.IMVS_FILE_VERSION_INFO stGroVersionInfo = new ImvsSdkDefine.IMVS_FILE_VERSION_INFO();
            retCode = ServerSDKAPI.IMVS_GetGroVersion(
                CVmObjectBase.mhandle,
                strPath,
                strPassWord,
                ref stGroVersionInfo);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }

            return stGroVersionInfo.strCurrentVesionInfo;
        }
        #endregion 多个模块查询接口


        #region IO设置

        public ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST GetModuInputIOInfo(uint nModuId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST stModuInfo = new ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST();
            IntPtr pstModuInfo = System.IntPtr.Zero;
            // The returned block is freed with Marshal.FreeHGlobal here, not with
            // IMVS_ReleaseDynamicMemory. A zero pointer gives null.
            retCode = ServerSDKAPI.IMVS_GetModuInputIOInfo(CVmObjectBase.mhandle, nModuId, ref pstModuInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            if (System.IntPtr.Zero != pstModuInfo)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pstModuInfo, ref stModuInfo);
                Marshal.FreeHGlobal(pstModuInfo);
                pstModuInfo = System.IntPtr.Zero;
                return stModuInfo;
            }
            else
            {
                return null;
            }
        }

        public ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST GetModuOutputIOInfo(uint nModuId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST stModuInfo = new ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST();
            IntPtr pstModuInfo = System.IntPtr.Zero;
            // Output IO is queried with IO_TYPE_EXPORT. GetModuDisplayIOInfo uses the same native
            // call with IO_TYPE_DISPLAY.
            retCode = ServerSDKAPI.IMVS_GetModuOutputIOInfo(CVmObjectBase.mhandle, nModuId, (uint)ImvsSdkDefine.IMVS_IO_TYPE.IO_TYPE_EXPORT, ref pstModuInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            if (System.IntPtr.Zero != pstModuInfo)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pstModuInfo, ref stModuInfo);
                Marshal.FreeHGlobal(pstModuInfo);
                pstModuInfo = System.IntPtr.Zero;
                return stModuInfo;
            }
            else
            {
                return null;
            }
        }

        public ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST GetModuDisplayIOInfo(uint nModuId)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST stModuInfo = new ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST();
            IntPtr pstModuInfo = System.IntPtr.Zero;
            retCode = ServerSDKAPI.IMVS_GetModuOutputIOInfo(CVmObjectBase.mhandle, nModuId, (uint)ImvsSdkDefine.IMVS_IO_TYPE.IO_TYPE_DISPLAY, ref pstModuInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
            if (System.IntPtr.Zero != pstModuInfo)
            {
                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructureWithoutFree(pstModuInfo, ref stModuInfo);
                Marshal.FreeHGlobal(pstModuInfo);
                pstModuInfo = System.IntPtr.Zero;
                return stModuInfo;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 设置输入Input
        /// </summary>
        /// <param name="nObjectId">模块ID</param>
        /// <param name="stModuInfo">模块信息</param>
        
        public void SetModuInputIOInfo(uint nObjectId, ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST stModuInfo)
        {
            IntPtr pModucopy = new IntPtr(0);
            // The struct is marshaled into a temporary block of its own size, which is freed on
            // both the success and the failure path.
            pModucopy = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST)));
            if (System.IntPtr.Zero != pModucopy)
            {
                Marshal.StructureToPtr(stModuInfo, pModucopy, true);

                int retCode = VmError.IMVS_ERR_UNKOWN;
                retCode = ServerSDKAPI.IMVS_SetModuInputIOInfo(CVmObjectBase.mhandle, nObjectId, pModucopy);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    Marshal.FreeHGlobal(pModucopy);
                    pModucopy = System.IntPtr.Zero;
                    VmException mex = new VmException(retCode);
                    throw mex;

                }
                // Keeps stModuInfo reachable until the native call that read its marshaled copy
                // has returned.
                GC.KeepAlive(stModuInfo);
                Marshal.FreeHGlobal(pModucopy);
                pModucopy = System.IntPtr.Zero;
            }
            else
            {
                VmException mex = new VmException((int)ErrorCode.ERR_MEMORY_ALLOC);//"IDS_INTERFACE_MALLOC_FAILED"  "空间客户端申请内存失败"
                throw mex;
            }
        }
        /// <summary>
        /// 设置输出Output
        /// </summary>
        /// <param name="nObjectId">模块ID</param>
        /// <param name="stOutputInfo">模块信息</param>
        public void SetModuOutputIOInfo(uint nObjectId, ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST stOutputInfo)
        {
            IntPtr pModucopy = new IntPtr(0);
            // Mirror of SetModuInputIOInfo for outputs, with the same temporary buffer and release
            // on both paths.
            pModucopy = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST)));
            if (System.IntPtr.Zero != pModucopy)
            {
                Marshal.StructureToPtr(stOutputInfo, pModucopy, true);

                int retCode = VmError.IMVS_ERR_UNKOWN;
                retCode = ServerSDKAPI.IMVS_SetModuOutputIOInfo(CVmObjectBase.mhandle, nObjectId, pModucopy);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    Marshal.FreeHGlobal(pModucopy);
                    pModucopy = System.IntPtr.Zero;
                    VmException mex = new VmException(retCode);
                    throw mex;

                }
                GC.KeepAlive(stOutputInfo);
                Marshal.FreeHGlobal(pModucopy);
                pModucopy = System.IntPtr.Zero;
            }
            else
            {
                VmException mex = new VmException((int)ErrorCode.ERR_MEMORY_ALLOC);//"IDS_INTERFACE_MALLOC_FAILED"  "空间客户端申请内存失败"
                throw mex;
            }
        }

        public void SetModuleParamBinding(ImvsSdkDefine.IMVS_BIND_MODULE_PARAM_INFO_LIST stModuleVarInfo)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // The binding list struct is passed by value; a failure throws.
            retCode = ServerSDKAPI.IMVS_SetModuleParamBinding(CVmObjectBase.mhandle, stModuleVarInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        
        public void DelModuleParamBinding(ImvsSdkDefine.IMVS_UNBIND_MODULE_PARAM_INFO_LIST stModuleVarInfo)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Unbinding passes the unbind list type declared with IMVS_BIND_MODULE_PARAM_INFO
            // entries.
            retCode = ServerSDKAPI.IMVS_DelModuleParamBinding(CVmObjectBase.mhandle, stModuleVarInfo);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        public ImvsSdkDefine.IMVS_GET_BIND_MODULE_PARAM_INFO_LIST? GetModuleParamBindingList(uint nModuleId, int nIndex,int nQueNum)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_GET_BIND_MODULE_PARAM_INFO_LIST stModuleParamList = new ImvsSdkDefine.IMVS_GET_BIND_MODULE_PARAM_INFO_LIST();

            // nIndex and nQueNum are forwarded to select which bindings are returned, and the
            // result struct is filled through ref.
            retCode = ServerSDKAPI.IMVS_GetModuleParamBindingList(CVmObjectBase.mhandle, nModuleId, nIndex, nQueNum, ref stModuleParamList);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }

            return stModuleParamList;
        }
        #endregion IO设置
        

        #region 动态参数
        /// <summary>
        /// 增加动态参数
        /// </summary>
        /// <param name="nObjectId">算子ID</param>
        /// <param name="strName">参数名</param>
        public void AddDynamicParam(uint nObjectId, string strName)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Adds a named dynamic parameter to the object; a failure throws.
            retCode = ServerSDKAPI.IMVS_AddDynamicParam(CVmObjectBase.mhandle, nObjectId, strName);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 修改动态参数名称
        /// </summary>
        /// <param name="nObjectId">算子ID</param>
        /// <param name="strNameOld">旧参数名</param>
        /// <param name="strNameNew">新参数名</param>
        public void ModifyDynamicParam(uint nObjectId, string strNameOld, string strNameNew)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Renames the dynamic parameter; a failure throws.
            retCode = ServerSDKAPI.IMVS_ModifyDynamicParam(CVmObjectBase.mhandle, nObjectId, strNameOld, strNameNew);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 删除动态参数
        /// </summary>
        /// <param name="nObjectId">算子ID</param>
        /// <param name="strName">参数名</param>
        public void DeleteDynamicParam(uint nObjectId, string strName)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Removes the dynamic parameter; a failure throws.
            retCode = ServerSDKAPI.IMVS_DeleteDynamicParam(CVmObjectBase.mhandle, nObjectId, strName);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 查询所有动态参数
        /// </summary>
        /// <param name="nObjectId">算子ID</param>
        /// <returns>参数列表</returns>
        public ImvsSdkDefine.IMVS_MODULE_PARAM_LIST? GetAllDynamicParam(uint nObjectId)
        {
            ImvsSdkDefine.IMVS_MODULE_PARAM_LIST stParamList = new ImvsSdkDefine.IMVS_MODULE_PARAM_LIST();
            IntPtr pParambuff = new IntPtr(0);
            // Same buffer pattern as GetParamList: marshal a default struct in, let the native
            // call fill it, copy it back and free the block on both paths.
            pParambuff = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_MODULE_PARAM_LIST)));
            if (System.IntPtr.Zero != pParambuff)
            {
                Marshal.StructureToPtr(stParamList, pParambuff, true);

                int nRetCode = VmError.IMVS_ERR_UNKOWN;
                nRetCode = ServerSDKAPI.IMVS_GetAllDynamicParam(CVmObjectBase.mhandle, nObjectId, pParambuff);
                if (nRetCode != VmError.IMVS_EC_OK)
                {
                    Marshal.FreeHGlobal(pParambuff);
                    pParambuff = System.IntPtr.Zero;
                    VmException mex = new VmException(nRetCode);
                    throw mex;

                }
                else
                {
                    stParamList = (ImvsSdkDefine.IMVS_MODULE_PARAM_LIST)Marshal.PtrToStructure(pParambuff, typeof(ImvsSdkDefine.IMVS_MODULE_PARAM_LIST));
                    Marshal.FreeHGlobal(pParambuff);
                    pParambuff = System.IntPtr.Zero;
                    return stParamList;
                }
            }
            else return null;
        }
        #endregion 动态参数

        #region 动态参数间关系
        /// <summary>
        /// 增加动态参数间关系
        /// </summary>
        /// <param name="nDestinID">目的算子ID</param>
        /// <param name="strDestinName">目的参数名</param>
        /// <param name="nSourceID">源算子ID</param>
        /// <param name="strSourceName">源参数名</param>
        public void AddDynamicParamRelation(uint nDestinID, string strDestinName, uint nSourceID, string strSourceName)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Links the destination parameter to the source parameter; the argument order is
            // destination first, then source.
            retCode = ServerSDKAPI.IMVS_AddDynamicParamRelation(CVmObjectBase.mhandle, nDestinID, strDestinName, nSourceID, strSourceName);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 通过源算子查询动态参数间关系
        /// </summary>
        /// <param name="nObjectID">算子ID</param>
        public ImvsSdkDefine.IMVS_DYNAMIC_PARAM_RELATION_LIST? GetDynamicParamRelationByKey(uint nObjectID, string strName)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_DYNAMIC_PARAM_RELATION_LIST stOutData = new ImvsSdkDefine.IMVS_DYNAMIC_PARAM_RELATION_LIST();
            IntPtr pPFRelationLis = System.IntPtr.Zero;
            // Uses a caller-allocated buffer like GetAllDynamicParam. The relation list is read
            // back by copy and the block is freed on both paths.
            pPFRelationLis = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_DYNAMIC_PARAM_RELATION_LIST)));
            if (System.IntPtr.Zero != pPFRelationLis)
            {
                Marshal.StructureToPtr(stOutData, pPFRelationLis, true);
                retCode = ServerSDKAPI.IMVS_GetDynamicParamRelationByKey(CVmObjectBase.mhandle, nObjectID, strName, pPFRelationLis);
                if (retCode != VmError.IMVS_EC_OK)
                {
                    Marshal.FreeHGlobal(pPFRelationLis);
                    pPFRelationLis = System.IntPtr.Zero;
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
                stOutData = (ImvsSdkDefine.IMVS_DYNAMIC_PARAM_RELATION_LIST)Marshal.PtrToStructure(pPFRelationLis, typeof(ImvsSdkDefine.IMVS_DYNAMIC_PARAM_RELATION_LIST));
                Marshal.FreeHGlobal(pPFRelationLis);
                pPFRelationLis = System.IntPtr.Zero;
                return stOutData;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 删除动态参数间关系
        /// </summary>
        /// <param name="nDestinID">目标算子ID</param>
        /// <param name="strDestinName">目标参数名</param>
        /// <param name="nSourceID">源算子ID</param>
        /// <param name="strSourceName">源参数名</param>
        public void DeleteDynamicParamRelation(uint nDestinID, string strDestinName, uint nSourceID, string strSourceName)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Takes the same argument order as AddDynamicParamRelation.
            retCode = ServerSDKAPI.IMVS_DeleteDynamicParamRelation(CVmObjectBase.mhandle, nDestinID, strDestinName, nSourceID, strSourceName);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        #endregion 动态参数间关系

        #region 动态运行库文参数值
        /// <summary>
        /// 根据模块Id设置动态运行时参数
        /// </summary>
        /// <param name="nObjectId">算子ID</param>
        /// <param name="strName">strParamName:[Sub-In或Pub-Out]数字常量字符</param>
        /// <param name="strValue">运行时参数值</param>
        /// <param name="bThrowException">是否抛出异常</param>
        public void SetDynamicRunParamValue(uint nObjectId, string strName, string strValue, bool bThrowException = false,string strOptionalParam="")
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Failures are silent unless bThrowException is true. strOptionalParam is forwarded
            // and defaults to an empty string.
            retCode = ServerSDKAPI.IMVS_SetDynamicRunParamValue(CVmObjectBase.mhandle, nObjectId, strName, strValue, strOptionalParam);
            if (retCode != VmError.IMVS_EC_OK)
            {
                if (bThrowException)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
            }
        }

        /// <summary>
        /// 获取动态运行时文本型参数值
        /// </summary>
        /// <param name="nObjectId">算子ID</param>
        /// <param name="strName">strParamName:[Sub-In或Pub-Out]数字常量字符</param>
        /// <param name="strValue">输出数据，运行时参数值</param>
        /// <param name="bThrowException">是否抛出异常</param>
        public void GetDynamicRunParamValue(uint nObjectId, string strName, ref string strValue,bool bThrowException= false, string strOptionalParam = "")
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // strValue is written through ref, and failures are silent by default.
            retCode = ServerSDKAPI.IMVS_GetDynamicRunParamValue(CVmObjectBase.mhandle, nObjectId, strName, ref strValue, strOptionalParam);
            if (retCode != VmError.IMVS_EC_OK)
            {
                if (bThrowException)
                {
                    VmException mex = new VmException(retCode);
                    throw mex;
                }
            }
        }

        /// <summary>
        /// 设置动态运行时二进制型参数值
        /// </summary>
        /// <param name="nObjectId">算子ID</param>
        /// <param name="strName">strParamName:[Sub-In或Pub-Out]数字常量字符</param>
        /// <param name="data">运行时参数值</param>
        public int SetDynamicBinaryParamValue(uint nObjectId, string strName, byte[] data, string strOptionalParam = "")
        {
            // Null data is rejected with ERR_INVALID_PARAM. Otherwise the bytes go through a
            // temporary HGlobal block freed after the call, and the native code is returned rather
            // than thrown.
            if (data == null)
            {
                return (int)ErrorCode.ERR_INVALID_PARAM;
            }
            int retCode = VmError.IMVS_ERR_UNKOWN;
            IntPtr pPoint = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, pPoint, data.Length);
            retCode = SetDynamicBinaryParamValue(nObjectId, strName, pPoint, data.Length, strOptionalParam);
            Marshal.FreeHGlobal(pPoint);
            pPoint = System.IntPtr.Zero;
            return retCode;
        }

        public int SetDynamicBinaryParamValue(uint nObjectId, string strName, System.IntPtr pData, int dataLen, string strOptionalParam = "")
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // The caller keeps ownership of pData, and the native code is returned as is.
            retCode = ServerSDKAPI.IMVS_SetDynamicBinaryParamValue(CVmObjectBase.mhandle, nObjectId, strName, pData, (uint)dataLen, strOptionalParam);
            return retCode;
        }

        /// <summary>
        /// 获取动态运行时二进制型参数值
        /// </summary>
        /// <param name="nObjectId">算子ID</param>
        /// <param name="strName">strParamName:[Sub-In或Pub-Out]数字常量字符</param>
        /// <param name="data">输出数据，运行时参数值</param>
        public void GetDynamicBinaryParamValue(uint nObjectId, string strName, ref byte[] data, string strOptionalParam = "")
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // len starts at 1024 and is passed by ref together with the data array to the native
            // call.
            uint len = 1024;
            retCode = ServerSDKAPI.IMVS_GetDynamicBinaryParamValue(CVmObjectBase.mhandle, nObjectId, strName, ref data, ref len, strOptionalParam);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 设置动态运行时UI数据值
        /// </summary>
        /// <param name="nObjectId">算子ID</param>
        /// <param name="strName">strParamName:[Sub-In或Pub-Out]数字常量字符</param>
        /// <param name="data">UI数据值，传空为删除</param>
        public void SetDynamicUIParamValue(uint nObjectId, string strName, byte[] data, string strOptionalParam = "")
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // Non-empty data is copied into a temporary HGlobal block freed right after the call.
            if (data != null && data.Length != 0)
            {

                IntPtr pointer = Marshal.AllocHGlobal(data.Length);
                Marshal.Copy(data, 0, pointer, data.Length);
                retCode = ServerSDKAPI.IMVS_SetDynamicUIParamValue(CVmObjectBase.mhandle, nObjectId, strName, pointer, (uint)data.Length, strOptionalParam);
                Marshal.FreeHGlobal(pointer);
                pointer = System.IntPtr.Zero;
            }
            else
            {
                //清空数据
                try
                {
                    // Null or empty data deletes the stored value. A VmException from the delete
                    // becomes a code so the single check below throws for both paths.
                    DeleteDynamicRelateUIParamValue(nObjectId, strName, strOptionalParam);
                    retCode = VmError.IMVS_EC_OK;
                }
                catch (VmException ex)
                {
                    retCode = ex.errorCode;
                }
            }
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 读取动态运行时UI参数值
        /// </summary>
        /// <param name="nObjectId">算子ID</param>
        /// <param name="strName">strParamName:[Sub-In或Pub-Out]数字常量字符</param>
        /// <returns>运行时参数值</returns>
        public byte[] GetDynamicUIParamValue(uint nObjectId, string strName, string strOptionalParam = "")
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            byte[] data = null;
            uint nParamValueLen = 0;
            // The native call fills both data and its length through ref.
            retCode = ServerSDKAPI.IMVS_GetDynamicUIParamValue(CVmObjectBase.mhandle, nObjectId, strName, ref data, ref nParamValueLen, strOptionalParam);
            if (retCode != VmError.IMVS_EC_OK)
            {
                // ERR_INVALID_PARAM returns null; other failures throw.
                if (retCode == (int)ErrorCode.ERR_INVALID_PARAM)
                {
                    return null;
                }
                VmException mex = new VmException(retCode);
                throw mex;
            }
            return data;
        }

        /// <summary>
        /// 删除动态运行时UI参数
        /// </summary>
        /// <param name="nObjectId">算子ID</param>
        /// <param name="strName">strParamName:[Sub-In或Pub-Out]数字常量字符</param>
        public void DeleteDynamicRelateUIParamValue(uint nObjectId, string strName, string strOptionalParam)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // FUZZY_MATCH_NO restricts the delete to the exact parameter name.
            retCode = ServerSDKAPI.IMVS_DeleteDynamicRelateUIParamValue(CVmObjectBase.mhandle, nObjectId, strName, ImvsSdkDefine.IMVS_FUZZY_MATCH.FUZZY_MATCH_NO, strOptionalParam);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }
        #endregion 动态运行库文参数值

        #region 覆盖上报逻辑

        /// <summary>
        /// 设置变量当前数据可上报开关
        /// </summary>
        /// <param name="nModuleID">变量模块ID</param>
        /// <param name="nState"></param>
        public void SetVarReportState(uint nModuleID, int nState)
        {
            int retCode = VmError.IMVS_ERR_UNKOWN;
            // nState is forwarded unchanged; a failure throws.
            retCode = ServerSDKAPI.SetVarReportState(CVmObjectBase.mhandle, nModuleID, nState);
            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        /// <summary>
        /// 获得点是否在本地变量模块的范围内
        /// </summary>
        public bool CheckLocalVariableModule(int nVarModuleID)
        {
            // Three separate ID ranges count as local variable modules. For example, 24500 and
            // 32000 give true, while 26000 gives false. The non-short-circuit | evaluates all
            // three tests but gives the same result as ||.
            bool bResult = nVarModuleID >= 24000 && nVarModuleID <= 25999;
            bool bResult1 = nVarModuleID >= 31000 && nVarModuleID <= 33999;
            bool bResult2 = nVarModuleID >= 105000 && nVarModuleID <= 108999;
            return bResult | bResult1 | bResult2;
        }

        #region 上报IO按原始序列进行
        /// <summary>
        /// 设置上报IO
        /// </summary>
        public void SetGroupIOReportMode(ImvsSdkDefine.IMVS_GROUP_IO_REPORT_MODE_INFO_LIST stGroupIOModeList)
        {
            IntPtr pInputMode = IntPtr.Zero;
            // The list is marshaled into a temporary block that is freed before the return code is
            // checked, so it is released whether or not the call failed.
            pInputMode = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_GROUP_IO_REPORT_MODE_INFO_LIST)));
            if (IntPtr.Zero != pInputMode)
            {
                Marshal.StructureToPtr(stGroupIOModeList, pInputMode, true);
                int nRetCode = ServerSDKAPI.IMVS_SetGroupIOReportMode(CVmObjectBase.mhandle, pInputMode);
                Marshal.FreeHGlobal(pInputMode);
                pInputMode = System.IntPtr.Zero;

                if (nRetCode != VmError.IMVS_EC_OK)
                {
                    VmException mex = new VmException(nRetCode);
                    throw mex;
                }
            }
        }
        /// <summary>
        /// 获取IO上报模式
        /// </summary>
        public void GetGroupIOReportMode(ref ImvsSdkDefine.IMVS_GROUP_IO_REPORT_MODE_INFO_LIST stGroupIOModeList)
        {
            IntPtr pInputMode = System.IntPtr.Zero;
            // The caller's struct is marshaled in, the native call fills the buffer, and the
            // result is copied back into the same ref parameter.
            pInputMode = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_GROUP_IO_REPORT_MODE_INFO_LIST)));
            if (IntPtr.Zero != pInputMode)
            {
                Marshal.StructureToPtr(stGroupIOModeList, pInputMode, true);

                int nRetCode = ServerSDKAPI.IMVS_GetGroupIOReportMode(CVmObjectBase.mhandle, pInputMode);
                if (nRetCode != VmError.IMVS_EC_OK)
                {
                    Marshal.FreeHGlobal(pInputMode);
                    pInputMode = System.IntPtr.Zero;
                    VmException mex = new VmException(nRetCode);
                    throw mex;
                }

                DorderixExternalCall.Common.ExternalCallHelper.PtrToStructure(pInputMode, ref stGroupIOModeList);
            }
        }
        #endregion
        #endregion
        #region 三维SDK接口
        public void SetImageData3D(ImvsSdkDefine.IMVS_PF_INPUT_IMAGE_3D_INFO stInputImageInfo)
        {
            // The 3D image struct is passed by value; a failure throws.
            int retCode = ServerSDKAPI.IMVS_PF_SetImageData3D(
            CVmObjectBase.mhandle,
            stInputImageInfo);

            if (retCode != VmError.IMVS_EC_OK)
            {
                VmException mex = new VmException(retCode);
                throw mex;
            }
        }

        #endregion
    }
}
