/*
 * Opens and holds one native connection to the server, then turns each platform notification the
 * server pushes back into a typed static .NET event. The static constructor does the following in
 * order: it reads configuration, creates the handle by either the address-based or the path-based
 * native call, may start the GlobalScript process, registers delegateOutputCallBackFunc as the
 * output callback, fills the module-name table and asks the server for the module limit. After
 * that, delegateOutputCallBackFunc reads each notification by its info type and raises the
 * matching event. ReconnectServer destroys the handle and builds a new one, reusing the same
 * stored callback delegate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Runtime.InteropServices;
using Apps.Localization;
using Apps.Log;
using VM.Util.IMVSMessageBox;
using VM.Utility;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 对象基类，管理对象的生成和删除，保存对象的句柄
    /// </summary>
    public class CVmObjectBase
    {
        #region 变量构造函数
        /// <summary>
        /// Native handle passed to every ServerSDKAPI call in this class. IntPtr.Zero means no
        /// handle exists. The static constructor and ConnectServer set it, and DisconnectServer
        /// clears it. It is public and writable, so code outside this class can replace it between
        /// calls, and later calls here will use whatever value it then holds.
        /// </summary>
        public static IntPtr mhandle;
        /// <summary>
        /// Kept in a static field so the delegate stays reachable for as long as native code may
        /// call it. Interop rules let the garbage collector reclaim a delegate that nothing managed
        /// references, even while native code still holds its function pointer. ConnectServer
        /// registers this same instance again, so it must already exist, which the static
        /// constructor ensures.
        /// </summary>
        private static delegateOutputCallBack PlatformInfoCallBack;
        /// <summary>
        /// Created empty by the static constructor and left for derived classes to fill. Each run
        /// of the static constructor replaces it with a new list.
        /// </summary>
        protected static List<uint> moduleIdList;
        /// <summary>
        /// Created empty alongside moduleIdList by the static constructor. It is protected, so
        /// derived classes own its contents.
        /// </summary>
        protected static List<CModuleResultBase> moduleResultList;
        /// <summary>
        /// Maps module type names to fixed integer indexes. It is built once by addModuleNameIndex,
        /// and only if it is still null when the static constructor reaches that step.
        /// </summary>
        protected static Dictionary<string, int> moduleNameIndexMap;
        /// <summary>
        /// True only after the path-based IMVS_PF_CreateHandle route has produced a handle. Both
        /// the static constructor and ConnectServer set it to false whenever they take the address
        /// route.
        /// </summary>
        protected static bool IsSDK;
        /// <summary>
        /// Starts at 4112 and is overwritten at the end of the static constructor by
        /// GetMaxModuleNum. That method falls back to the same 4112 when the query fails, so the
        /// value is never zero.
        /// </summary>
        private static uint maxModuleNum = 4112; // 默认最大模块数量
        /// <summary>
        /// Process name without the .exe extension, which is the form Process.GetProcessesByName
        /// matches on.
        /// </summary>
        private const string GlobalScriptExeName = "GlobalScript";

        /// <summary>
        /// Tells callers which handle route is active: true for the path-based handle, false for
        /// the address-based one.
        /// </summary>
        public static bool GetIsSDKMode()
        {
            return IsSDK;
        }

        /// <summary>
        /// Read-only view of the module limit fetched during static initialisation. ReconnectServer
        /// does not refresh it.
        /// </summary>
        public static uint MaxModuleNum
        {
            get { return maxModuleNum; }
        }
        #endregion

        #region 事件声明

        /// <summary>
        /// The events raised in this file are raised only from delegateOutputCallBackFunc, each
        /// guarded by a null check or ?.Invoke so an event without handlers is skipped. Because
        /// they are static, a handler keeps its target object alive until it is removed. All
        /// subscribers in the process share the notifications from the single handle.
        /// </summary>
        public static event ModuleRegisterCallBack OnModuleRegisterCallBack;
        public static event ProcessRegisterCallBack OnProcessRegisterCallBack;
        public static event ModuleRegisterCallBack OnModuleUpDateCallBack;
        public static event ModuleUnRegisterCallBack OnModuleUnRegisterCallBack;
        public static event ServerResultCallBack OnServerResultCallBack;
        public static event DongleCallBack OnDongleCallBack;
        public static event ServerStatusCallBack OnServerStatusCallBack;
        public static event ModuleExtraInfoCallBack OnModuleExtraInfoCallBack;
        public static event ModuleWorkStatusCallBack OnModuleWorkStatusCallBack;
        public static event ModuleDataStatusCallBack OnModuleDataStatusCallBack;
        public static event ProcessExecuteStatusCallBack OnProcessExecuteStatusCallBack;
        public static event ModuleStartRunStatusCallBack OnModuleStartRunStatusCallBack;
        public static event ModuleStopRunStatusCallBack OnModuleStopRunStatusCallBack;
        public static event ModuleStopRunProcessStatusCallBack OnModuleStopRunProcessStatusCallBack;
        public static event ModuleStartContinuouslyProcessStatusCallBack OnModuleStartContinuouslyProcessStatusCallBack;
        public static event ModuleContinousRunStatusCallBack OnModuleContinousRunStatusCallBack;
        public static event ModuleXmlinfoCallBack OnModuleXMLInfoCallBack;
        public static event ModuleSolutionSaveBeginCallBack OnModuleSolutionSaveBeginCallBack;
        public static event ModuleSolutionSaveProcessCallBack OnModuleSolutionSaveProcessCallBack;
        public static event ModuleSolutionSaveEndCallBack OnModuleSolutionSaveEndCallBack;
        public static event ModuleSolutionLoadBeginCallBack OnModuleSolutionLoadBeginCallBack;
        public static event ModuleSolutionLoadEndCallBack OnModuleSolutionLoadEndCallBack;
        public static event ModuleSolutionLoadProcessCallBack OnModuleSolutionLoadProcessCallBack;
        public static event ModuleSolutionInterfaceFileCallBack OnModuleSolutionInterfaceFileCallBack;
        public static event ModuleResultExCallBack OnModuleResultExCallBack;
        public static event WorkStatusCallBack OnWorkStatusCallBack;
        public static event CameraCollectCallBack OnCameraCollectCallBack;
        public static event CameraCollectCallBack OnCameraCollectStartCallBack;
        public static event CameraConnectStatusCallBack OnCameraConnectStatusCallBack;
        public static event CommuConnectCallBack OnCommuConnectCallBack;
        public static event VarValueChangedCallBack OnVarValueChangeCallBack;
        public static event SolutionInfoCallBack OnSolutionInfoCallBack;
        public static event ChunkResultExCallBack OnNativeChunkResultCallBack;
        public static event ModuleSolutionSaveByExtern OnModuleSolutionSaveByExtern;
        public static event ResourceUsageCallBack OnResourceUsagePush;
        public static event ReportDataCallBack OnReportDataToVM;
        public static event SetNeedShowSaveNotice OnSetNeedShowSaveNotice;
        public static event ClientHeartNotice OnClientHeartNotice;
        public static event ProxyCrashNotice OnProxyCrashNotice;
        public static event GlobalScriptCrashMotice OnGlobalScriptCrashNotice;
        public static event ModelLoadWarn OnModelLoadWarn;
        public static event GlobalScriptReportCallBack OnGlobalScriptRecvDataCallBack;
        public static event ExecuteAfterLoad OnExecuteAfterLoad;
        public static event GroupExportBeginCallBack OnGroupExportBeginCallBack;
        public static event GroupExportProcessCallBack OnGroupExportProcessCallBack;
        public static event GroupExportEndCallBack OnGroupExportEndCallBack;
        public static event GroupImportBeginCallBack OnGroupImportBeginCallBack;
        public static event GroupImportProcessCallBack OnGroupImportProcessCallBack;
        public static event GroupImportEndCallBack OnGroupImportEndCallBack;
        public static event GroupImportGuidCallBack OnGroupImportGuidCallBack;
        public static event GroupImportInterfaceFileCallBack OnGroupImportInterfaceFileCallBack;
        public static event UIGlobalProcessObjectIDCallBack OnUIGlobalProcessObjectIDCallBack;
        public static event ProcessImportUiDataCallBack OnProcessImportUiDataCallBack;
        public static event GroupImportUiDataCallBack OnGroupImportUiDataCallBack;
        public static event ProcessExportBeginCallBack OnProcessExportBeginCallBack;
        public static event ProcessExportProgressCallBack OnProcessExportProgressCallBack;
        public static event ProcessExportEndCallBack OnProcessExportEndCallBack;
        public static event ProcessImportBeginCallBack OnProcessImportBeginCallBack;
        public static event ProcessImportProgressCallBack OnProcessImportProgressCallBack;
        public static event ProcessImportEndCallBack OnProcessImportEndCallBack;
        public static event ProcessImportGuidCallBack OnProcessImportGuidCallBack;
        public static event ProcessImportInterfaceFileCallBack OnProcessImportInterfaceFileCallBack;
        public static event ProcessImportIgnoreGlobalVarCallBack OnProcessImportIgnoreGlobalVarCallBack;
        public static event ReportModuleStatusCallBack OnReportModuleStatusCallBack;
        public static event ProcedureUnRegisterCallBack OnProcedureUnRegisterCallBack;
        public static event CloseSolutionCallBack OnCloseSolutionCallBack;
        public static event DataQueueReportDataCallBack OnDataQueueReportDataCallBack;
        public static event CommunicationDataCallBack OnCommuRecvDataCallBack;
        public static event CommunicationDataCallBack OnCommuStatusCallBack;
        public static event SolutionRunEndCallBack OnSolutionRunEndCallBack;
        public static event ClearHistoryResultCallBack OnClearHistoryResultCallBack;
        #endregion

        /// <summary>
        /// 重连服务端
        /// </summary>
        /// <param name="address">127.0.0.1:999</param>
        /// <param name="waitingTime"></param>
        /// <returns></returns>
        public static uint ReconnectServer(string address, ref int waitingTime)
        {
            //断开连接
            DisconnectServer();
            // Disconnect always runs first, so by the time ConnectServer parses the address the
            // old handle is already destroyed and mhandle is zero. A malformed address therefore
            // throws with no handle left in place. The result is the native code cast to uint: 0
            // means success, and a negative code such as -1 comes back as 4294967295.
            return ConnectServer(address, ref waitingTime);
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        private static void DisconnectServer()
        {
            // The FTP side is released before the handle is destroyed because FtpDeInit takes that
            // same handle. Neither native return code is checked, so teardown always finishes and
            // always clears the field, even if a call reports an error.
            LogHelper.Info("IMVS_DestroyHandle.");
            ServerSDKAPI.FtpDeInit(mhandle);
            ServerSDKAPI.IMVS_DestroyHandle(mhandle, 0);
            mhandle = IntPtr.Zero;
        }

        /// <summary>
        /// Rebuilds the handle for ReconnectServer. A non-null address takes the address route, and
        /// a null address falls back to the ServerPath setting and the path route. Unlike the
        /// static constructor, it does not throw on a native failure, start GlobalScript, rebuild
        /// the module map, reset the lists or reread the module limit. It only registers the
        /// callback again and returns the code.
        /// </summary>
        private static uint ConnectServer(string address, ref int waitingTime)
        {
            // Holds the most recent native result. It is the handle-creation code unless callback
            // registration also runs, in which case that later code is returned.
            int nRet = 0;
            if (address != null)
            {
                string[] ip = address.Split(':');
                if (ip.Length != 2)
                {
                    throw new System.Exception("SDK: Address is invalid.");
                }
                ImvsSdkDefine.IMVS_PLATFORM_BASIC_INFO info = new ImvsSdkDefine.IMVS_PLATFORM_BASIC_INFO();
                info.nIp = IPAddrConvert.StringToInt(ip[0]);
                info.nPort = Convert.ToUInt16(ip[1]);
                // Only the exact string "1" changes nHandleType. Any other value, or a missing
                // setting, leaves the field as a freshly created struct has it, whereas the static
                // constructor sets 0 explicitly in that case.
                if ("1" == ConfigurationHelper.GetConfig("StartServerByExe"))
                {
                    info.nHandleType = 1;
                }
                // Only the exact string "2" sets nClientType. Other values leave the default from
                // the new struct.
                if (ConfigurationHelper.GetConfig("ClientType") == "2")
                {
                    info.nClientType = 2;
                }
                nRet = ServerSDKAPI.IMVS_CreateHandle(ref mhandle, ref info);
                // IsSDK is cleared whatever nRet is, so an address-based reconnect reports non-SDK
                // mode even when handle creation failed.
                IsSDK = false;
            }
            else
            {
                // Reached only when the caller passes a null address. A missing ServerPath setting
                // is sent to the native call as an empty string.
                string serverPath = ConfigurationHelper.GetConfig("ServerPath");
                nRet = ServerSDKAPI.IMVS_PF_CreateHandle(ref mhandle, serverPath ?? "");
                // SDK mode is claimed only if the path-based handle was actually created, so IsSDK
                // stays false after a failed attempt.
                IsSDK = nRet == 0;
            }

            // The callback is registered again only on a newly created handle. It reuses the
            // stored PlatformInfoCallBack with a zero user pointer, so notifications keep flowing
            // through the same dispatcher after a reconnect.
            if (nRet == 0)
            {
                nRet = ServerSDKAPI.IMVS_RegisterOutputPlatformInfoCallBack(mhandle, PlatformInfoCallBack, IntPtr.Zero);
            }

            // Negative native codes wrap in this cast, for example -1 becomes 4294967295. Callers
            // should test for exactly 0 rather than for a sign.
            return (uint)nRet;
        }

        /// <summary>
        /// 获取最大模块数量
        /// </summary>
        /// <returns></returns>
        private static uint GetMaxModuleNum()
        {
            // This local maxModuleNum hides the static field of the same name. The field changes
            // only when the static constructor assigns this method's return value.
            uint maxProcessNum = 0, maxModuleNum = 0;
            bool silenceRunEnable = false;
            uint silenceMode = 0;
            // Process count, silent-run flag and silent mode are filled by the same native call
            // but are not used. Only the module count is kept.
            int nRet = ServerSDKAPI.IMVS_GetAdvancedParam(mhandle, ref maxProcessNum, ref maxModuleNum, ref silenceRunEnable, ref silenceMode);
            if (nRet == 0)
            {
                // Worked example: if the server reports 1000 modules, the method returns 1016.
                return maxModuleNum + 16; // 最大数量从config服务获取，因为服务端不知道gatherserver增加的模块，需要再加上16个梯子模块
            }
            // Any nonzero return from IMVS_GetAdvancedParam lands here. The fallback equals the
            // field's initial value, so a failed query leaves MaxModuleNum as it started.
            return 4112;
        }

        /// <summary>
        /// 关键（新增模块时，需同步维护（梯子模块参考GatherServer的moduleNameIndexMap））
        /// </summary>
        private static void addModuleNameIndex()
        {
            // Dictionary.Add throws ArgumentException on a repeated key. Because this runs inside
            // the static constructor, such a throw would fail initialisation of the whole type, so
            // each name must appear only once. Keys compare case-sensitively. The indexes are not
            // checked for uniqueness, and some numbers, such as 1, 57 and 73, appear nowhere in
            // the list.
            moduleNameIndexMap.Add("ImageSourceModule", 105);
            moduleNameIndexMap.Add("SaveImage", 2);
            moduleNameIndexMap.Add("IMVSHPFeatureMatchModu", 3);
            moduleNameIndexMap.Add("IMVSFastFeatureMatchModu", 4);
            moduleNameIndexMap.Add("IMVSCircleFindModu", 5);
            moduleNameIndexMap.Add("IMVSLineFindModu", 6);
            moduleNameIndexMap.Add("IMVSBlobFindModu", 7);
            moduleNameIndexMap.Add("IMVSCaliperModu", 8);// 电子尺
            moduleNameIndexMap.Add("IMVSCaliperEdgeModu", 9);
            moduleNameIndexMap.Add("IMVSEdgeWidthFindModu", 10); // 线边宽
            moduleNameIndexMap.Add("IMVSFixtureModu", 11);
            moduleNameIndexMap.Add("IMVSRectFindModu", 12);
            moduleNameIndexMap.Add("IMVSPeakFindModu", 13);
            moduleNameIndexMap.Add("IMVSCaliperCornerModu", 14);
            moduleNameIndexMap.Add("IMVSPairLineModu", 15);
            moduleNameIndexMap.Add("IMVSL2CMeasureModu", 16);
            moduleNameIndexMap.Add("IMVSC2CMeasureModu", 17);
            moduleNameIndexMap.Add("IMVSP2CMeasureModu", 18);
            moduleNameIndexMap.Add("IMVSP2LMeasureModu", 19);
            moduleNameIndexMap.Add("IMVSL2LMeasureModu", 20);
            moduleNameIndexMap.Add("IMVSP2PMeasureModu", 21);
            moduleNameIndexMap.Add("IMVSCircleFitModu", 22);
            moduleNameIndexMap.Add("IMVSLineFitModu", 23);
            moduleNameIndexMap.Add("IMVSIntensityMeasureModu", 24);
            moduleNameIndexMap.Add("IMVSPixelCountModu", 25);
            moduleNameIndexMap.Add("IMVSHistToolModu", 26);
            moduleNameIndexMap.Add("GeometryCreate", 27);
            moduleNameIndexMap.Add("IMVS2dBcrModu", 28);
            moduleNameIndexMap.Add("IMVSBcrModu", 29);
            moduleNameIndexMap.Add("IMVSOcrModu", 30);
            moduleNameIndexMap.Add("IMVSVericodeModu", 31);
            moduleNameIndexMap.Add("IMVSCalibBoardCalibModu", 32);
            moduleNameIndexMap.Add("IMVSAlignCalibModu", 33);
            moduleNameIndexMap.Add("IMVSCalibTransformModu", 34);
            moduleNameIndexMap.Add("IMVSScaleTransformModu", 35);
            moduleNameIndexMap.Add("IMVSImageCorrectModu", 36);
            moduleNameIndexMap.Add("IMVSImageMorphModu", 37);
            moduleNameIndexMap.Add("IMVSBinaryModu", 38);
            moduleNameIndexMap.Add("IMVSImageFilterModu", 39);
            moduleNameIndexMap.Add("IMVSImageEnhanceModu", 40);
            moduleNameIndexMap.Add("IMVSImageMathModu", 41);
            moduleNameIndexMap.Add("IMVSImageSharpnessModu", 42);
            moduleNameIndexMap.Add("IMVSImageFixtureModu", 43);
            moduleNameIndexMap.Add("IMVSShadeCorrectModu", 44);
            moduleNameIndexMap.Add("IMVSAffineTransformModu", 45);
            moduleNameIndexMap.Add("IMVSPolarUnwarpModu", 46);
            moduleNameIndexMap.Add("IMVSColorExtractModu", 47);
            moduleNameIndexMap.Add("IMVSColorMeasureModu", 48);
            moduleNameIndexMap.Add("IMVSColorTransformModu", 49);
            moduleNameIndexMap.Add("IfModule", 50);
            moduleNameIndexMap.Add("BranchModule_STD", 51);
            moduleNameIndexMap.Add("AndModule", 52);
            moduleNameIndexMap.Add("FormatModule", 53);
            moduleNameIndexMap.Add("CalculatorModule", 54);
            moduleNameIndexMap.Add("StringCompareModule", 55);
            moduleNameIndexMap.Add("ShellModule", 56);
            // Index 57 is skipped between ShellModule and this entry. Adding a new name at a free
            // number needs no other change here.
            moduleNameIndexMap.Add("PointSetMODU_STD", 58);
            moduleNameIndexMap.Add("IMVSOcrDlModu", 65);
            moduleNameIndexMap.Add("BranchStringCpm", 66);
            moduleNameIndexMap.Add("IMVSFrameMeanModu", 67);
            moduleNameIndexMap.Add("IMVSImageCalibModu", 68);
            moduleNameIndexMap.Add("IMVSImageCombineProcessModu", 69);
            moduleNameIndexMap.Add("IMVSImageNormlizeModu", 70);
            moduleNameIndexMap.Add("IMVSMarkInspModu", 71);
            moduleNameIndexMap.Add("IMVSRegionCopyModu", 72);
            moduleNameIndexMap.Add("ReadDatasModule", 74);
            moduleNameIndexMap.Add("SaveTextModule", 75);
            moduleNameIndexMap.Add("SendDatasModule", 76);
            moduleNameIndexMap.Add("TimeStatisticModule", 77);
            moduleNameIndexMap.Add("IMVSCameraMapModu", 78);
            moduleNameIndexMap.Add("IMVSSinglePointAlignModu", 79);
            moduleNameIndexMap.Add("IMVSMultiPointAlignModu", 80);
            moduleNameIndexMap.Add("IMVSLineAlignModu", 81);
            moduleNameIndexMap.Add("IMVSCnnFlawModu", 83);
            moduleNameIndexMap.Add("IMVSCnnCharDetectModu", 84);
            moduleNameIndexMap.Add("IMVSCnnClassifyModu", 85);
            moduleNameIndexMap.Add("IMVSCnnDetectModu", 86);
            moduleNameIndexMap.Add("IMVSCnnTrainToolModu", 87);
            moduleNameIndexMap.Add("IMVSCircleEdgeInspModu", 88);
            moduleNameIndexMap.Add("IMVSLineEdgeInspModu", 89);
            moduleNameIndexMap.Add("IMVSCircleEdgePairInspModu", 90);
            moduleNameIndexMap.Add("IMVSLineEdgePairInspModu", 91);
            moduleNameIndexMap.Add("IMVSEdgeInspGroupModu", 92);
            moduleNameIndexMap.Add("IMVSEdgePairInspGroupModu", 93);
            moduleNameIndexMap.Add("IMVSEdgeFlawInspModu", 94);
            moduleNameIndexMap.Add("IMVSEdgePairFlawInspModu", 95);
            moduleNameIndexMap.Add("BranchStringCpmL", 96);
            moduleNameIndexMap.Add("IMVSCnnCharDetectModuC", 97);
            moduleNameIndexMap.Add("IMVSCnnClassifyModuC", 98);
            moduleNameIndexMap.Add("IMVSCnnDetectModuC", 99);
            // ImageSourceModule, added first in this method with 105, fills the number between
            // CameraIOModule and LightModule. The call order does not affect lookups.
            moduleNameIndexMap.Add("ImageBufferModule", 100);
            moduleNameIndexMap.Add("IMVSGrayMatchModu", 101);
            moduleNameIndexMap.Add("IMVSColorDistinguishModu", 102);
            moduleNameIndexMap.Add("IMVSImageUndoDistortModu", 103);
            moduleNameIndexMap.Add("CameraIOModule", 104);
            moduleNameIndexMap.Add("LightModule", 106);
            moduleNameIndexMap.Add("IMVSQuadrangleFindModu", 107);
            moduleNameIndexMap.Add("IMVSLineFindGroupModu", 108);
            moduleNameIndexMap.Add("IMVSMultiLineFindModu", 109);
            moduleNameIndexMap.Add("IMVSTwoImgCalibModu", 110);
            moduleNameIndexMap.Add("IMVSNImgCalibModu", 111);
            moduleNameIndexMap.Add("IMVSImgStitchCalibModu", 112);
            moduleNameIndexMap.Add("IMVSGeometricTransformModu", 113);
            moduleNameIndexMap.Add("DataSetModule", 114);
            moduleNameIndexMap.Add("DataAssembleModule", 115);
            moduleNameIndexMap.Add("DataAnalysisModule", 116);
            // LocalImageView is the only name mapped to 0.
            moduleNameIndexMap.Add("LocalImageView", 0);
            moduleNameIndexMap.Add("IMVSCnnSingleCharDetectModu", 117);
            moduleNameIndexMap.Add("IMVSCnnSingleCharDetectModuC", 118);
            moduleNameIndexMap.Add("IMVSGroup", 119);
        }

        #region 单例

        /// <summary>
        /// Lock object used only inside the static constructor when creating m_VmBase.
        /// </summary>
        private static readonly object syncObj = new object();
        /// <summary>
        /// Readonly, so only the static constructor can assign it. It holds the one instance the
        /// class creates itself.
        /// </summary>
        private static readonly CVmObjectBase m_VmBase;
        /// <summary>
        /// The first read of this property, like any static access, triggers the static constructor
        /// with all its server start-up work. The call can therefore block on native calls or throw
        /// TypeInitializationException.
        /// </summary>
        public static CVmObjectBase VmBaseInstance
        {
            get { return m_VmBase; }
        }

        /// <summary>
        /// Runs once per application domain on first use of the type, and does all connection work.
        /// Any exception it throws, such as an invalid address, a VmException from a native call or
        /// a duplicate map key, surfaces as TypeInitializationException. The runtime then repeats
        /// that failure on every later access, so there is no retry without restarting the process.
        /// The handle comes first because the global script start, callback registration and limit
        /// query all need it.
        /// </summary>
        static CVmObjectBase()
        {
            IsSDK = false;
            // On this single run of the static constructor m_VmBase is still null, so both checks
            // pass and the instance is created exactly once.
            if (m_VmBase == null)
            {
                lock (syncObj)
                {
                    if (m_VmBase == null)
                    {
                        m_VmBase = new CVmObjectBase();
                    }
                }
            }
            // Reset just before the test below, so the start-up block always runs.
            mhandle = IntPtr.Zero;

            // Starts as the unknown-error code. Each native call below overwrites it before it is
            // checked.
            int returncode = VmError.IMVS_ERR_UNKOWN;

            #region 启动

            if (IntPtr.Zero == mhandle)
            {
                ImvsSdkDefine.IMVS_PLATFORM_BASIC_INFO basicInfo = new ImvsSdkDefine.IMVS_PLATFORM_BASIC_INFO();
                // All six settings are read up front and later compared as exact strings. For
                // example, "true" for IsAutoLoadPath does not count as "True", and " 1" does not
                // count as "1".
                string strStartServerByExe = ConfigurationHelper.GetConfig("StartServerByExe");
                string strAddress = ConfigurationHelper.GetConfig("ServerSetting");
                string serverPath = ConfigurationHelper.GetConfig("ServerPath");
                string clienttype = ConfigurationHelper.GetConfig("ClientType");
                string runBackground = ConfigurationHelper.GetConfig("IsRunBackground");
                string autoload = ConfigurationHelper.GetConfig("IsAutoLoadPath");

                // A present ServerSetting selects the address-based handle. If it is absent, the
                // path-based handle is used, and only that branch sets IsSDK to true.
                if (strAddress != null)
                {
                    // new interface
                    // address: "127.0.0.1:999"
                    string[] ip = strAddress.Split(':');
                    // Same host:port rule as ConnectServer. Anything other than two parts throws,
                    // which here aborts type initialisation.
                    if (ip.Length != 2)
                    {
                        throw new System.Exception("SDK: Address is invalid.");
                    }
                    basicInfo.nIp = IPAddrConvert.StringToInt(ip[0]);
                    // A bad port throws FormatException or OverflowException, for example "999x"
                    // or "70000". That exception also aborts initialisation.
                    basicInfo.nPort = Convert.ToUInt16(ip[1]);
                    // Unlike ConnectServer, both outcomes set nHandleType explicitly, so only the
                    // exact string "1" gives 1 and everything else gives 0.
                    if ("1" == strStartServerByExe)
                    {
                        basicInfo.nHandleType = 1;//原生
                    }
                    else
                    {
                        basicInfo.nHandleType = 0;//更换数据类型的
                    }

                    if (clienttype == "2")
                    {
                        basicInfo.nClientType = 2;
                    }

                    // A nonzero code is wrapped in VmException carrying that code and thrown.
                    // Callers see the failure as a type-initialisation error, not as a return
                    // value.
                    returncode = ServerSDKAPI.IMVS_CreateHandle(ref mhandle, ref basicInfo);
                    if (returncode != 0)
                    {
                        VmException pTempVmException = new VmException(returncode);
                        throw pTempVmException;
                    }
                }
                else
                {
                    // old interface
                    AssemblyResolveHelper.GetInstance();
                    // An empty ServerPath and a non-empty one reach the same native call with the
                    // same error handling. The split only decides which string is passed.
                    if ("" == serverPath)
                    {
                        returncode = ServerSDKAPI.IMVS_PF_CreateHandle(ref mhandle, "");
                        if (returncode != 0)
                        {
                            VmException pTempVmException = new VmException(returncode);
                            throw pTempVmException;
                        }
                    }
                    else
                    {
                        returncode = ServerSDKAPI.IMVS_PF_CreateHandle(ref mhandle, serverPath);
                        if (returncode != 0)
                        {
                            VmException pTempVmException = new VmException(returncode);
                            throw pTempVmException;
                        }
                    }

                    // Reached only after the path-based call returned 0, so IsSDK being true
                    // always means that handle exists.
                    IsSDK = true;
                }

                // needrun is true when the client is set to run in the background (IsRunBackground
                // "1") or to auto-load a solution (IsAutoLoadPath "True").
                bool needrun = (runBackground == "1") || (autoload == "True");
                // GetProcessesByName returns an empty array when no process has that name.
                Process[] processes = Process.GetProcessesByName(GlobalScriptExeName);
                // 如果是后台运行或者自动加载工程，且全局脚本正在运行，则无需启动新的全局脚本
                if (!(needrun && (processes != null && processes.Length != 0)))
                {
                    // 避免多进程同时启动globalscript导致文件争用，登录后，启动globalscript，获得vstool的信息
                    IntPtr pTransData = Marshal.AllocHGlobal(2048);
                    // The script is started unless needrun is true and a GlobalScript process is
                    // already running. For example, with needrun false the script is started even
                    // if one exists, and with needrun true and one found, this block is skipped.
                    // The 2048-byte unmanaged buffer and its size go to the native call, and the
                    // buffer is freed right after without being read.
                    returncode = ServerSDKAPI.IMVS_StartGlobalScript(mhandle, 2048, pTransData);
                    Marshal.FreeHGlobal(pTransData);

                    //判断是否已启动
                    if (returncode != 0 && returncode != -536870899)
                    {
                        // 输出globalscript执行路径出错，返回信息
                        VmException pTempVmException = new VmException(returncode);
                        // Besides 0, exactly one other code, the negative constant tested just
                        // above, is accepted without throwing. Any other nonzero code ends
                        // initialisation with a VmException.
                        throw pTempVmException;
                    }
                }
            }

            // new IntPtr() is the zero pointer, so the callback gets no user context.
            // delegateOutputCallBackFunc does not read pUser.
            IntPtr pUser = new IntPtr();
            // Creating the delegate once and storing it keeps it alive for the process lifetime.
            // ConnectServer can then register the same instance on a new handle.
            PlatformInfoCallBack = new delegateOutputCallBack(delegateOutputCallBackFunc);
            // Registration runs for both handle types and after the optional script start. From
            // here on, native notifications reach delegateOutputCallBackFunc.
            returncode = ServerSDKAPI.IMVS_RegisterOutputPlatformInfoCallBack(mhandle, PlatformInfoCallBack, pUser);
            if (returncode != 0)
            {
                VmException pTempVmException = new VmException(returncode);
                throw pTempVmException;
            }
            #endregion

            #region 为ModuleNameIndexMap及其它对象赋值
            // The map is built only while it is still null, so addModuleNameIndex runs at most
            // once. The two lists are replaced with new empty ones in any case.
            if (moduleNameIndexMap == null)
            {
                moduleNameIndexMap = new Dictionary<string, int>();
                addModuleNameIndex();
            }
            moduleIdList = new List<uint>();
            moduleResultList = new List<CModuleResultBase>();
            #endregion

            #region 获取VmStudio的最大模块数量
            // Needs a live handle, which is why this step comes last. If the query fails, the
            // limit stays 4112.
            maxModuleNum = GetMaxModuleNum();
            #endregion
        }

        /// <summary>
        /// Native code calls this with a pointer to an IMVS_OUTPUT_PLATFORM_INFO header. nInfoType
        /// picks the struct layout used to read pData, and the matching static event is raised
        /// synchronously on the thread the native side calls from, so slow handlers hold up that
        /// caller. Most payloads are read even when nobody is subscribed. The list conversions run
        /// only when a handler is attached.
        /// </summary>
        private static void delegateOutputCallBackFunc(IntPtr pInputStruct, IntPtr pUser)
        {
            // The whole dispatch is wrapped so that no exception goes back into native code. A
            // VmException is dropped silently. Any other exception is logged with its message and
            // stack trace, and the notification is lost either way.
            try
            {
                // The header is read first. Its pData points to a second structure whose layout
                // depends on nInfoType, so each case must read exactly the type the native side
                // wrote for that info type.
                ImvsSdkDefine.IMVS_OUTPUT_PLATFORM_INFO outputPlatformInfo = (ImvsSdkDefine.IMVS_OUTPUT_PLATFORM_INFO)Marshal.PtrToStructure(pInputStruct, typeof(ImvsSdkDefine.IMVS_OUTPUT_PLATFORM_INFO));
                // Case labels mix constants declared on ImvsSdkDefine and on
                // ImvsSdkDefine.InfoType. Any info type without a case falls to default and is
                // ignored.
                switch (outputPlatformInfo.nInfoType)
                {
                    #region 注册、注销
                    // Despite the note on this label, only OnProcessRegisterCallBack is raised
                    // here. Procedure unregistration arrives under IMVS_PROCEDURE_UNREGISTER_INFO
                    // further down.
                    case ImvsSdkDefine.IMVS_REGISTER_PROCESS_INFO:// ProcessRegisterCallBack 和 ProcedureUnRegisterCallBack  
                        {
                            ImvsSdkDefine.IMVS_PROCESS_INFO info = (ImvsSdkDefine.IMVS_PROCESS_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_PROCESS_INFO));
                            if (OnProcessRegisterCallBack != null)
                            {
                                OnProcessRegisterCallBack(info);
                            }
                        }

                        break;
                    // Executable exit, module exit and, below, 2D code reader notifications are
                    // accepted, but nothing is read from pData and no event fires.
                    case ImvsSdkDefine.IMVS_EXE_EXIT_INFO:
                        break;
                    case ImvsSdkDefine.IMVS_MODULE_EXIT_INFO:
                        break;

                    // Registration and the IMVS_UPDATE_MODULE_INFO case below read the same
                    // IMVS_MODULE_INFO layout. Only the event differs, so a handler can treat both
                    // payloads alike.
                    case ImvsSdkDefine.IMVS_REGISTER_MODULE_INFO:  //  ModuleRegisterCallBack
                        {
                            ImvsSdkDefine.IMVS_MODULE_INFO info = (ImvsSdkDefine.IMVS_MODULE_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_MODULE_INFO));
                            if (OnModuleRegisterCallBack != null)
                            {
                                OnModuleRegisterCallBack(info);
                            }
                        }
                        break;
                    // Heartbeat exceptions and explicit unregistration both raise
                    // OnModuleUnRegisterCallBack with an IMVS_EXCEPTION_HB_MODULE_INFO.
                    // Subscribers cannot tell the two causes apart from the event alone.
                    case ImvsSdkDefine.IMVS_SDK_EXCEPTION_HB_INFO:
                        ImvsSdkDefine.IMVS_EXCEPTION_HB_MODULE_INFO hbModule = (ImvsSdkDefine.IMVS_EXCEPTION_HB_MODULE_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_EXCEPTION_HB_MODULE_INFO));
                        OnModuleUnRegisterCallBack?.Invoke(hbModule);
                        break;
                    case ImvsSdkDefine.IMVS_2DCODEREADER_MODULE_INFO:
                        break;
                    // Same payload as registration, but it raises the update event so handlers can
                    // refresh an existing module instead of adding one.
                    case ImvsSdkDefine.IMVS_UPDATE_MODULE_INFO:
                        ImvsSdkDefine.IMVS_MODULE_INFO info66 = (ImvsSdkDefine.IMVS_MODULE_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_MODULE_INFO));
                        OnModuleUpDateCallBack?.Invoke(info66);
                        break;
                    case ImvsSdkDefine.IMVS_UNREGISTER_MODULE_INFO:  // ModuleUnRegisterCallBack
                        ImvsSdkDefine.IMVS_EXCEPTION_HB_MODULE_INFO unRegModule = (ImvsSdkDefine.IMVS_EXCEPTION_HB_MODULE_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_EXCEPTION_HB_MODULE_INFO));
                        OnModuleUnRegisterCallBack?.Invoke(unRegModule);
                        break;

                    // Dongle state is passed to OnDongleCallBack unchanged.
                    case ImvsSdkDefine.InfoType.IMVS_DONGLE_INFO:
                        {
                            ImvsSdkDefine.IMVS_DONGLE_INFO info = (ImvsSdkDefine.IMVS_DONGLE_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_DONGLE_INFO));
                            OnDongleCallBack?.Invoke(info);
                        }
                        break;
                    #endregion
                    #region 客户端、模块执行结果（调试态、运行态）
                    // Server status reaches OnServerStatusCallBack only if a handler is attached.
                    // The payload is read first either way.
                    case ImvsSdkDefine.IMVS_SERVER_STATUS_INFO:// ServerStatusCallBack
                        {
                            ImvsSdkDefine.IMVS_SERVER_INFO info = (ImvsSdkDefine.IMVS_SERVER_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_SERVER_INFO));
                            if (OnServerStatusCallBack != null)
                            {
                                OnServerStatusCallBack(info);
                            }
                        }
                        break;
                   
                    // Extra per-module result information, forwarded unchanged.
                    case ImvsSdkDefine.InfoType.IMVS_MODULE_RESULT_EXTRA_INFO:
                        ImvsSdkDefine.IMVS_MODULE_RESULT_EXTRA_INFO moduleExtraInfo = (ImvsSdkDefine.IMVS_MODULE_RESULT_EXTRA_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_MODULE_RESULT_EXTRA_INFO));
                        OnModuleExtraInfoCallBack?.Invoke(moduleExtraInfo);
                        break;
                    // Marks the start of a run. The struct type read here is also used for the
                    // stop and stop-continuously cases.
                    case ImvsSdkDefine.InfoType.IMVS_STATUS_START_RUN_INFO:  // 开始运行
                        ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO startRun = (ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO));
                        OnModuleStartRunStatusCallBack?.Invoke(startRun);
                        break;
                    // The stop notification is read with the start-run layout. Handlers of
                    // OnModuleStopRunStatusCallBack therefore receive an
                    // IMVS_STATUS_START_RUN_INFO.
                    case ImvsSdkDefine.IMVS_STATUS_STOP_RUN_INFO:  // 结束运行
                        ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO endRun = (ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO));
                        OnModuleStopRunStatusCallBack?.Invoke(endRun);
                        break;

                    // A procedure stopped by hand goes to OnModuleStopRunProcessStatusCallBack.
                    // The label is a different info type from the run-wide stop above.
                    case ImvsSdkDefine.InfoType.IMVS_STATUS_PROCESS_STOP_INFO: // 流程停止状态，手动触发
                        {
                            ImvsSdkDefine.IMVS_STATUS_PROCESS_STOP_INFO endProcessInfo = (ImvsSdkDefine.IMVS_STATUS_PROCESS_STOP_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_STATUS_PROCESS_STOP_INFO));
                            if (OnModuleStopRunProcessStatusCallBack != null)
                            {
                                OnModuleStopRunProcessStatusCallBack(endProcessInfo);
                            }
                        }

                        break;
                    // The start of continuous execution for a procedure is forwarded to
                    // OnModuleStartContinuouslyProcessStatusCallBack.
                    case ImvsSdkDefine.InfoType.IMVS_STATUS_PROCESS_START_CONTINUOUSLY_INFO: // 流程开始连续执行状态
                        {
                            ImvsSdkDefine.IMVS_STATUS_PROCESS_START_CONTINUOUSLY_INFO startProcessInfo = (ImvsSdkDefine.IMVS_STATUS_PROCESS_START_CONTINUOUSLY_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_STATUS_PROCESS_START_CONTINUOUSLY_INFO));
                            if (OnModuleStartContinuouslyProcessStatusCallBack != null)
                            {
                                OnModuleStartContinuouslyProcessStatusCallBack(startProcessInfo);
                            }
                        }
                        break;
                    // Ending continuous execution also uses the start-run layout and raises
                    // OnModuleContinousRunStatusCallBack.
                    case ImvsSdkDefine.IMVS_STATUS_STOP_CONTINUOUSLY_INFO:
                        ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO continusRun = (ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO));
                        if (OnModuleContinousRunStatusCallBack != null)
                        {
                            OnModuleContinousRunStatusCallBack(continusRun);
                        }
                        break;
                    // The EX struct read from native memory is passed to the
                    // IMVS_PROC_CONTIEXECUTE_INFO_LIST constructor, and the result is what
                    // handlers get. That conversion runs only when a handler is attached.
                    case ImvsSdkDefine.InfoType.IMVS_PROC_CONTIEXECUTE_INFO_LIST_EX:
                        {
                            ImvsSdkDefine.IMVS_PROC_CONTIEXECUTE_INFO_LIST_EX executeStatus = (ImvsSdkDefine.IMVS_PROC_CONTIEXECUTE_INFO_LIST_EX)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_PROC_CONTIEXECUTE_INFO_LIST_EX));
                            if (OnProcessExecuteStatusCallBack != null)
                            {
                                OnProcessExecuteStatusCallBack(new ImvsSdkDefine.IMVS_PROC_CONTIEXECUTE_INFO_LIST(executeStatus));
                            }
                        }
                        break;
                    // Module XML information is forwarded unchanged to OnModuleXMLInfoCallBack.
                    case ImvsSdkDefine.IMVS_MODULE_XML_INFO:
                        ImvsSdkDefine.IMVS_XML_INFO xmlInfo = (ImvsSdkDefine.IMVS_XML_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_XML_INFO));
                        OnModuleXMLInfoCallBack?.Invoke(xmlInfo);
                        break;
                    #endregion
                    #region 工程保存加载
                    // Saving is reported as separate begin, progress and end info types, each
                    // raising its own event. A listener that wants to follow a whole save must
                    // subscribe to all three.
                    case ImvsSdkDefine.IMVS_SOLUTION_SAVE_BEGIN_INFO:
                        {
                            ImvsSdkDefine.IMVS_SOLUTION_SAVE_BEGEIN_INFO saveBegin = (ImvsSdkDefine.IMVS_SOLUTION_SAVE_BEGEIN_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_SOLUTION_SAVE_BEGEIN_INFO));
                            if (OnModuleSolutionSaveBeginCallBack != null)
                            {
                                OnModuleSolutionSaveBeginCallBack(saveBegin);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_SOLUTION_SAVE_END_INFO:
                        {
                            ImvsSdkDefine.IMVS_SOLUTION_SAVE_END_INFO saveEnd = (ImvsSdkDefine.IMVS_SOLUTION_SAVE_END_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_SOLUTION_SAVE_END_INFO));
                            if (OnModuleSolutionSaveEndCallBack != null)
                            {
                                OnModuleSolutionSaveEndCallBack(saveEnd);
                            }
                        }
                        break;
                    // Save progress goes to OnModuleSolutionSaveProcessCallBack, which despite its
                    // name carries progress rather than a process.
                    case ImvsSdkDefine.InfoType.IMVS_SOLUTION_SAVE_PROCESS_INFO:
                        {
                            ImvsSdkDefine.IMVS_SOLUTION_SAVE_PROCESS_INFO saveProcess = (ImvsSdkDefine.IMVS_SOLUTION_SAVE_PROCESS_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_SOLUTION_SAVE_PROCESS_INFO));
                            if (OnModuleSolutionSaveProcessCallBack != null)
                            {
                                OnModuleSolutionSaveProcessCallBack(saveProcess);
                            }
                        }
                        break;
                    // Loading mirrors saving, with separate begin, end and progress info types and
                    // events.
                    case ImvsSdkDefine.IMVS_SOLUTION_LOAD_BEGIN_INFO:
                        {
                            ImvsSdkDefine.IMVS_SOLUTION_LOAD_BEGEIN_INFO loadBegin = (ImvsSdkDefine.IMVS_SOLUTION_LOAD_BEGEIN_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_SOLUTION_LOAD_BEGEIN_INFO));
                            if (OnModuleSolutionLoadBeginCallBack != null)
                            {
                                OnModuleSolutionLoadBeginCallBack(loadBegin);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_SOLUTION_LOAD_END_INFO:
                        {
                            ImvsSdkDefine.IMVS_SOLUTION_LOAD_END_INFO loadEnd = (ImvsSdkDefine.IMVS_SOLUTION_LOAD_END_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_SOLUTION_LOAD_END_INFO));
                            if (OnModuleSolutionLoadEndCallBack != null)
                            {
                                OnModuleSolutionLoadEndCallBack(loadEnd);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_SOLUTION_LOAD_PROCESS_INFO:
                        {
                            ImvsSdkDefine.IMVS_SOLUTION_LOAD_PROCESS_INFO loadProcess = (ImvsSdkDefine.IMVS_SOLUTION_LOAD_PROCESS_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_SOLUTION_LOAD_PROCESS_INFO));
                            if (OnModuleSolutionLoadProcessCallBack != null)
                            {
                                OnModuleSolutionLoadProcessCallBack(loadProcess);
                            }
                        }
                        break;
                    // Interface-file information from a load is forwarded to
                    // OnModuleSolutionInterfaceFileCallBack.
                    case ImvsSdkDefine.IMVS_LOAD_INTERFACE_FILE_INFO:
                        {
                            ImvsSdkDefine.IMVS_SOLUTION_LOAD_INTERFACE_FILE_INFO manage =
                                    (ImvsSdkDefine.IMVS_SOLUTION_LOAD_INTERFACE_FILE_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_SOLUTION_LOAD_INTERFACE_FILE_INFO));
                            if (OnModuleSolutionInterfaceFileCallBack != null)
                            {
                                OnModuleSolutionInterfaceFileCallBack(manage);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_DETAIL_PLATFORM_BEGIN_INFO:
                        {
                            ImvsSdkDefine.IMVS_DETAIL_PLATFORM_BEGIN_INFO begin = (ImvsSdkDefine.IMVS_DETAIL_PLATFORM_BEGIN_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_DETAIL_PLATFORM_BEGIN_INFO));
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_DETAIL_PLATFORM_END_INFO:
                        {
                            ImvsSdkDefine.IMVS_DETAIL_PLATFORM_END_INFO end = (ImvsSdkDefine.IMVS_DETAIL_PLATFORM_END_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_DETAIL_PLATFORM_END_INFO));
                        }
                        break;
                    #endregion
                    #region 工程状态
                    // Work status goes to two events with the same struct: OnWorkStatusCallBack
                    // first, then OnModuleWorkStatusCallBack. If a handler of the first throws,
                    // the second is not raised and the exception ends in the catch blocks below.
                    case ImvsSdkDefine.InfoType.IMVS_MODULE_WORK_STAUS: // WorkStatusCallBack
                        {
                            ImvsSdkDefine.IMVS_MODULE_WORK_STAUS workstatus = (ImvsSdkDefine.IMVS_MODULE_WORK_STAUS)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_MODULE_WORK_STAUS));
                            if (OnWorkStatusCallBack != null)
                            {
                                OnWorkStatusCallBack(workstatus);
                            }
                            OnModuleWorkStatusCallBack?.Invoke(workstatus);
                        }

                        break;
                    // The result list is handed over by ref. A handler may reassign the info
                    // variable, but nothing after the call reads it back.
                    case ImvsSdkDefine.InfoType.IMVS_MODULE_RESULT_INFO_LIST_EX:
                        {
                            ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX info = (ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX));
                            if (OnModuleResultExCallBack != null)
                            {
                                OnModuleResultExCallBack(ref info);
                            }
                        }
                        break;
                    #endregion
                    #region 通道状态
                    // Camera capture and capture-start share the IMVS_CAMERA_COLLECT_INFO layout
                    // but raise different events, so one handler can serve both if subscribed
                    // twice.
                    case ImvsSdkDefine.InfoType.IMVS_CAMERA_COLLECT_INFO:
                        {
                            ImvsSdkDefine.IMVS_CAMERA_COLLECT_INFO cameraInfo = (ImvsSdkDefine.IMVS_CAMERA_COLLECT_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_CAMERA_COLLECT_INFO));
                            if (OnCameraCollectCallBack != null)
                            {
                                OnCameraCollectCallBack(cameraInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.IMVS_CAMERA_COLLECT_START_INFO:
                        {
                            ImvsSdkDefine.IMVS_CAMERA_COLLECT_INFO cameraInfo = (ImvsSdkDefine.IMVS_CAMERA_COLLECT_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_CAMERA_COLLECT_INFO));
                            if (OnCameraCollectStartCallBack != null)
                            {
                                OnCameraCollectStartCallBack(cameraInfo);
                            }
                        }
                        break;
                    // Camera connection state changes are forwarded unchanged.
                    case ImvsSdkDefine.InfoType.IMVS_CAMERA_CONNECT_STATUS_INFO:
                        {
                            ImvsSdkDefine.IMVS_CAMERA_CONNECT_STATUS_INFO cameraConnectInfo = (ImvsSdkDefine.IMVS_CAMERA_CONNECT_STATUS_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_CAMERA_CONNECT_STATUS_INFO));
                            if (OnCameraConnectStatusCallBack != null)
                            {
                                OnCameraConnectStatusCallBack(cameraConnectInfo);
                            }
                        }
                        break;
                    // Communication connection state goes to OnCommuConnectCallBack. Received
                    // communication data and communication status come through other info types
                    // near the end.
                    case ImvsSdkDefine.InfoType.IMVS_COMMUNICATION_CONNECT_INFO:
                        {
                            ImvsSdkDefine.IMVS_COMMUNICATION_CONNECT_INFO commuConnectInfo = (ImvsSdkDefine.IMVS_COMMUNICATION_CONNECT_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_COMMUNICATION_CONNECT_INFO));
                            if (OnCommuConnectCallBack != null)
                            {
                                OnCommuConnectCallBack(commuConnectInfo);
                            }
                        }
                        break;
                    #endregion
                    #region 变量状态
                    // Variable value reports go to OnVarValueChangeCallBack.
                    case ImvsSdkDefine.IMVS_VAR_STATUS_INFO:// VarValueChangedCallBack
                        {
                            ImvsSdkDefine.IMVS_VAR_REPORT_VALUE_INFO VarReportValueInfoBuff = (ImvsSdkDefine.IMVS_VAR_REPORT_VALUE_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_VAR_REPORT_VALUE_INFO));
                            if (OnVarValueChangeCallBack != null)
                            {
                                OnVarValueChangeCallBack(VarReportValueInfoBuff);
                            }
                        }
                        break;
                    #endregion
                    #region 空包信息
                    // Only the solution path and password strings are forwarded, and any other
                    // fields of IMVS_SOLUTION_INFO are dropped. The break inside the braces ends
                    // the case the same way as the others.
                    case ImvsSdkDefine.InfoType.IMVS_SOLUTION_INFO:
                        {
                            ImvsSdkDefine.IMVS_SOLUTION_INFO solutionInfo = (ImvsSdkDefine.IMVS_SOLUTION_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_SOLUTION_INFO));
                            OnSolutionInfoCallBack?.Invoke(solutionInfo.strSolutionPath, solutionInfo.strSolutionPassword);
                            break;
                        }
                    #endregion
                    #region 其他状态
                    // 资源信息
                    case ImvsSdkDefine.InfoType.IMVS_RESOURCE_USAGE_INFO:
                        {
                            ImvsSdkDefine.IMVS_RESOURCE_USAGE_INFO info = (ImvsSdkDefine.IMVS_RESOURCE_USAGE_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_RESOURCE_USAGE_INFO));
                            OnResourceUsagePush?.Invoke(info);
                        }
                        break;
                    // VM上报数据
                    case ImvsSdkDefine.InfoType.IMVS_ALGORITHM_INIT_RESULT_INFO:
                        {
                            ImvsSdkDefine.IMVS_ALGORITHM_INIT_RESULT_INFO reportStatus = (ImvsSdkDefine.IMVS_ALGORITHM_INIT_RESULT_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_ALGORITHM_INIT_RESULT_INFO));
                            if (OnReportDataToVM != null)
                            {
                                OnReportDataToVM(reportStatus);
                            }
                        }
                        break;
                    // 保存提醒状态
                    case ImvsSdkDefine.IMVS_SET_NEED_SHOW_SAVE_INFO:
                        OnSetNeedShowSaveNotice?.Invoke();
                        break;
                    // Proxy crash information goes to OnProxyCrashNotice only when a handler is
                    // attached.
                    case ImvsSdkDefine.InfoType.IMVS_PROXY_CRASH_SP_INFO:
                        {
                            ImvsSdkDefine.IMVS_PROXY_CRASH_SP_INFO proxyInfo = (ImvsSdkDefine.IMVS_PROXY_CRASH_SP_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_PROXY_CRASH_SP_INFO));
                            if (OnProxyCrashNotice != null)
                            {
                                OnProxyCrashNotice(proxyInfo); // osp代理端状态改变中断其他通知
                            }
                        }
                        break;
                    // 全局脚本异常
                    case ImvsSdkDefine.InfoType.IMVS_GLOBALSCRIPT_CRASH_INFO:
                        {
                            ImvsSdkDefine.IMVS_GLOBALSCRIPT_CRASH_INFO globalscriptInfo = (ImvsSdkDefine.IMVS_GLOBALSCRIPT_CRASH_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_GLOBALSCRIPT_CRASH_INFO));
                            OnGlobalScriptCrashNotice?.Invoke(globalscriptInfo);
                        }
                        break;
                    // Data reported by GlobalScript is forwarded to
                    // OnGlobalScriptRecvDataCallBack.
                    case ImvsSdkDefine.InfoType.IMVS_GLOBALSCRIPT_REPORTDATA_INFO:
                        {
                            ImvsSdkDefine.IMVS_GLOBALSCRIPT_REPORTDATA_INFO globalscriptInfo = (ImvsSdkDefine.IMVS_GLOBALSCRIPT_REPORTDATA_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_GLOBALSCRIPT_REPORTDATA_INFO));
                            if (OnGlobalScriptRecvDataCallBack != null)
                            {
                                OnGlobalScriptRecvDataCallBack(globalscriptInfo);
                            }
                        }
                        break;
                    // Load warnings are read as the EX error list and wrapped into
                    // IMVS_LOAD_MODULE_ERROR_INFO_LIST before OnModelLoadWarn. The wrap runs only
                    // when a handler is attached.
                    case ImvsSdkDefine.IMVS_MODULE_LOAD_WARN_INFO_LIST:
                        {
                            ImvsSdkDefine.IMVS_LOAD_MODULE_ERROR_INFO_LIST_EX warnInfo = (ImvsSdkDefine.IMVS_LOAD_MODULE_ERROR_INFO_LIST_EX)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_LOAD_MODULE_ERROR_INFO_LIST_EX));
                            if (OnModelLoadWarn != null)
                            {
                                OnModelLoadWarn(new ImvsSdkDefine.IMVS_LOAD_MODULE_ERROR_INFO_LIST(warnInfo));
                            }
                        }
                        break;
                    // The execute state after a load goes to OnExecuteAfterLoad.
                    case ImvsSdkDefine.IMVS_EXECUTESTATE_AFTERLOAD_INFO:
                        {
                            ImvsSdkDefine.IMVS_EXECUTE_STATE_AFTER_LOAD_INFO executeInfo = (ImvsSdkDefine.IMVS_EXECUTE_STATE_AFTER_LOAD_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_EXECUTE_STATE_AFTER_LOAD_INFO));
                            if (OnExecuteAfterLoad != null)
                            {
                                OnExecuteAfterLoad(executeInfo);
                            }
                        }
                        break;
                    #endregion
                    #region 组件、流程导入
                    // Group export and import follow the same begin, progress and end pattern as
                    // saving. Their progress cases raise the events named ...ProcessCallBack.
                    case ImvsSdkDefine.InfoType.IMVS_EXPORT_GROUP_BEGIN_INFO:
                        {
                            ImvsSdkDefine.IMVS_EXPORT_GROUP_BEGIN_INFO groupInfo = (ImvsSdkDefine.IMVS_EXPORT_GROUP_BEGIN_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_EXPORT_GROUP_BEGIN_INFO));
                            if (OnGroupExportBeginCallBack != null)
                            {
                                OnGroupExportBeginCallBack(groupInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_EXPORT_GROUP_END_INFO:
                        {
                            ImvsSdkDefine.IMVS_EXPORT_GROUP_END_INFO groupInfo = (ImvsSdkDefine.IMVS_EXPORT_GROUP_END_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_EXPORT_GROUP_END_INFO));
                            if (OnGroupExportEndCallBack != null)
                            {
                                OnGroupExportEndCallBack(groupInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_EXPORT_GROUP_PROGRESS_INFO:
                        {
                            ImvsSdkDefine.IMVS_EXPORT_GROUP_PROGRESS_INFO groupInfo = (ImvsSdkDefine.IMVS_EXPORT_GROUP_PROGRESS_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_EXPORT_GROUP_PROGRESS_INFO));
                            if (OnGroupExportProcessCallBack != null)
                            {
                                OnGroupExportProcessCallBack(groupInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_IMPORT_GROUP_BEGIN_INFO:
                        {
                            ImvsSdkDefine.IMVS_IMPORT_GROUP_BEGIN_INFO groupInfo = (ImvsSdkDefine.IMVS_IMPORT_GROUP_BEGIN_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_IMPORT_GROUP_BEGIN_INFO));
                            if (OnGroupImportBeginCallBack != null)
                            {
                                OnGroupImportBeginCallBack(groupInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_IMPORT_GROUP_END_INFO:
                        {
                            ImvsSdkDefine.IMVS_IMPORT_GROUP_END_INFO groupInfo = (ImvsSdkDefine.IMVS_IMPORT_GROUP_END_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_IMPORT_GROUP_END_INFO));
                            if (OnGroupImportEndCallBack != null)
                            {
                                OnGroupImportEndCallBack(groupInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_IMPORT_GROUP_PROGRESS_INFO:
                        {
                            ImvsSdkDefine.IMVS_IMPORT_GROUP_PROGRESS_INFO groupInfo = (ImvsSdkDefine.IMVS_IMPORT_GROUP_PROGRESS_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_IMPORT_GROUP_PROGRESS_INFO));
                            if (OnGroupImportProcessCallBack != null)
                            {
                                OnGroupImportProcessCallBack(groupInfo);
                            }
                        }
                        break;
                    // During group import the native side reports the new module ids and names,
                    // then the interface files. Each goes to its own event so the UI can remap the
                    // imported modules.
                    case ImvsSdkDefine.IMVS_IMPORT_GROUP_GET_MODULEID_NAME_INFO:
                        {
                            ImvsSdkDefine.IMVS_GROUP_NEW_MODULEID_NAME_INFO_LIST groupInfo = (ImvsSdkDefine.IMVS_GROUP_NEW_MODULEID_NAME_INFO_LIST)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_GROUP_NEW_MODULEID_NAME_INFO_LIST));
                            if (OnGroupImportGuidCallBack != null)
                            {
                                OnGroupImportGuidCallBack(groupInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.IMVS_IMPORT_GROUP_GET_INTERFACE_FILE_INFO:
                        {
                            ImvsSdkDefine.IMVS_GROUP_IMPORT_INTERFACE_FILE_INFO groupInfo = (ImvsSdkDefine.IMVS_GROUP_IMPORT_INTERFACE_FILE_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_GROUP_IMPORT_INTERFACE_FILE_INFO));
                            if (OnGroupImportInterfaceFileCallBack != null)
                            {
                                OnGroupImportInterfaceFileCallBack(groupInfo);
                            }
                        }
                        break;
                    // UI最外面
                    case ImvsSdkDefine.IMVS_IMPORT_GROUP_UI_GOLBAL_PROCESS_OBJECTID_INFO:
                        {
                            ImvsSdkDefine.IMVS_GLOBAL_PROCESS_UI_OBJECT_INFO groupInfo = (ImvsSdkDefine.IMVS_GLOBAL_PROCESS_UI_OBJECT_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_GLOBAL_PROCESS_UI_OBJECT_INFO));
                            if (OnUIGlobalProcessObjectIDCallBack != null)
                            {
                                OnUIGlobalProcessObjectIDCallBack(groupInfo);
                            }
                        }
                        break;
                    // UIProcessForm中
                    case ImvsSdkDefine.InfoType.IMVS_IMPORT_PROCESS_GET_UIDATA_INFO:
                        {
                            ImvsSdkDefine.IMVS_IMPORT_PROCESS_GET_UIDATA_INFO groupInfo = (ImvsSdkDefine.IMVS_IMPORT_PROCESS_GET_UIDATA_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_IMPORT_PROCESS_GET_UIDATA_INFO));
                            if (OnProcessImportUiDataCallBack != null)
                            {
                                OnProcessImportUiDataCallBack(groupInfo);
                            }
                        }
                        break;
                    // UIGroupForm中
                    case ImvsSdkDefine.InfoType.IMVS_IMPORT_GROUP_GET_UIDATA_INFO:
                        {
                            ImvsSdkDefine.IMVS_IMPORT_GROUP_GET_UIDATA_INFO groupInfo = (ImvsSdkDefine.IMVS_IMPORT_GROUP_GET_UIDATA_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_IMPORT_GROUP_GET_UIDATA_INFO));
                            if (OnGroupImportUiDataCallBack != null)
                            {
                                OnGroupImportUiDataCallBack(groupInfo);
                            }
                        }
                        break;
                    // Procedure export and import repeat the group pattern: separate begin, end
                    // and progress info types, each with its own event.
                    case ImvsSdkDefine.InfoType.IMVS_EXPORT_PROCESS_BEGIN_INFO:
                        {
                            ImvsSdkDefine.IMVS_EXPORT_PROCESS_BEGIN_INFO processInfo = (ImvsSdkDefine.IMVS_EXPORT_PROCESS_BEGIN_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_EXPORT_PROCESS_BEGIN_INFO));
                            if (OnProcessExportBeginCallBack != null)
                            {
                                OnProcessExportBeginCallBack(processInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_EXPORT_PROCESS_END_INFO:
                        {
                            ImvsSdkDefine.IMVS_EXPORT_PROCESS_END_INFO processInfo = (ImvsSdkDefine.IMVS_EXPORT_PROCESS_END_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_EXPORT_PROCESS_END_INFO));
                            if (OnProcessExportEndCallBack != null)
                            {
                                OnProcessExportEndCallBack(processInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_EXPORT_PROCESS_PROGRESS_INFO:
                        {
                            ImvsSdkDefine.IMVS_EXPORT_PROCESS_PROGRESS_INFO processInfo = (ImvsSdkDefine.IMVS_EXPORT_PROCESS_PROGRESS_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_EXPORT_PROCESS_PROGRESS_INFO));
                            if (OnProcessExportProgressCallBack != null)
                            {
                                OnProcessExportProgressCallBack(processInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_IMPORT_PROCESS_BEGIN_INFO:
                        {
                            ImvsSdkDefine.IMVS_IMPORT_PROCESS_BEGIN_INFO processInfo = (ImvsSdkDefine.IMVS_IMPORT_PROCESS_BEGIN_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_IMPORT_PROCESS_BEGIN_INFO));
                            if (OnProcessImportBeginCallBack != null)
                            {
                                OnProcessImportBeginCallBack(processInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_IMPORT_PROCESS_END_INFO:
                        {
                            ImvsSdkDefine.IMVS_IMPORT_PROCESS_END_INFO processInfo = (ImvsSdkDefine.IMVS_IMPORT_PROCESS_END_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_IMPORT_PROCESS_END_INFO));
                            if (OnProcessImportEndCallBack != null)
                            {
                                OnProcessImportEndCallBack(processInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.InfoType.IMVS_IMPORT_PROCESS_PROGRESS_INFO:
                        {
                            ImvsSdkDefine.IMVS_IMPORT_PROCESS_PROGRESS_INFO processInfo = (ImvsSdkDefine.IMVS_IMPORT_PROCESS_PROGRESS_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_IMPORT_PROCESS_PROGRESS_INFO));
                            if (OnProcessImportProgressCallBack != null)
                            {
                                OnProcessImportProgressCallBack(processInfo);
                            }
                        }
                        break;
                    // The module id list for a procedure import goes to
                    // OnProcessImportGuidCallBack, and interface-file details follow in the next
                    // case.
                    case ImvsSdkDefine.IMVS_IMPORT_PROCESS_GET_MODULEID_NAME_INFO:
                        {
                            ImvsSdkDefine.IMVS_IMPORT_PROCESS_MODULE_ID_INFO_LIST processInfo = (ImvsSdkDefine.IMVS_IMPORT_PROCESS_MODULE_ID_INFO_LIST)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_IMPORT_PROCESS_MODULE_ID_INFO_LIST));
                            if (OnProcessImportGuidCallBack != null)
                            {
                                OnProcessImportGuidCallBack(processInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.IMVS_IMPORT_PROCESS_GET_INTERFACE_FILE_INFO:
                        {
                            ImvsSdkDefine.IMVS_PROCESS_IMPORT_INTERFACE_FILE_INFO processInfo = (ImvsSdkDefine.IMVS_PROCESS_IMPORT_INTERFACE_FILE_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_PROCESS_IMPORT_INTERFACE_FILE_INFO));
                            if (OnProcessImportInterfaceFileCallBack != null)
                            {
                                OnProcessImportInterfaceFileCallBack(processInfo);
                            }
                        }
                        break;
                    // Reports global variables a procedure import chose to ignore, forwarded to
                    // OnProcessImportIgnoreGlobalVarCallBack.
                    case ImvsSdkDefine.InfoType.IMVS_IMPORT_PROCESS_IGNOREGLOBALVAR_INFO:
                        {
                            ImvsSdkDefine.IMVS_IMPORT_PROCESS_IGNOREGLOBALVAR_INFO processInfo = (ImvsSdkDefine.IMVS_IMPORT_PROCESS_IGNOREGLOBALVAR_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_IMPORT_PROCESS_IGNOREGLOBALVAR_INFO));
                            if (OnProcessImportIgnoreGlobalVarCallBack != null)
                            {
                                OnProcessImportIgnoreGlobalVarCallBack(processInfo);
                            }
                        }
                        break;
                    #endregion
                    #region 模块状态（有模块停止）
                    // The EX status list is wrapped into IMVS_REPORT_MODULE_STATUS_INFO_LIST only
                    // inside the null check, so the conversion is skipped when no one listens.
                    case ImvsSdkDefine.InfoType.IMVS_REPORT_MODULE_STATUS_INFO_LIST_EX:
                        {
                            ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO_LIST_EX warnInfo = (ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO_LIST_EX)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO_LIST_EX));
                            if (OnReportModuleStatusCallBack != null)
                            {
                                ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO_LIST warninfolist = new ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO_LIST(warnInfo);
                                OnReportModuleStatusCallBack(warninfolist);
                            }
                        }
                        break;
                    // Procedure unregistration, the counterpart of the process registration case
                    // at the top, goes to OnProcedureUnRegisterCallBack.
                    case ImvsSdkDefine.InfoType.IMVS_PROCEDURE_UNREGISTER_INFO:
                        {
                            ImvsSdkDefine.IMVS_PROCEDURE_UNREGISTER_INFO warnInfo = (ImvsSdkDefine.IMVS_PROCEDURE_UNREGISTER_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_PROCEDURE_UNREGISTER_INFO));
                            if (OnProcedureUnRegisterCallBack != null)
                            {
                                OnProcedureUnRegisterCallBack(warnInfo);
                            }
                        }
                        break;
                        #endregion

                    // Solution close status is forwarded to OnCloseSolutionCallBack.
                    case ImvsSdkDefine.IMVS_STATUS_CLOSESOLUTION_INFO:
                        {
                            ImvsSdkDefine.IMVS_CLOSE_SOLUTION_STATUS_INFO closestatus = (ImvsSdkDefine.IMVS_CLOSE_SOLUTION_STATUS_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_CLOSE_SOLUTION_STATUS_INFO));
                            if (OnCloseSolutionCallBack != null)
                            {
                                OnCloseSolutionCallBack(closestatus);
                            }
                        }
                        break;
                    // Data queue reports go to OnDataQueueReportDataCallBack.
                    case ImvsSdkDefine.IMVS_DATAQUEUE_REPORTDATA_INFO:
                        {
                            ImvsSdkDefine.IMVS_REPORT_DATAQUEUE_INFO queueInfo = (ImvsSdkDefine.IMVS_REPORT_DATAQUEUE_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_REPORT_DATAQUEUE_INFO));
                            if (OnDataQueueReportDataCallBack != null)
                            {
                                OnDataQueueReportDataCallBack(queueInfo);
                            }
                        }
                        break;
                    // Received communication data and communication status share
                    // IMVS_COMMU_REPORT_DATA_INFO and one delegate type but go to separate events.
                    // A handler must check which event it was attached to.
                    case ImvsSdkDefine.IMVS_COMMU_REPORTDATA_INFO:
                        {
                            ImvsSdkDefine.IMVS_COMMU_REPORT_DATA_INFO commuInfo = (ImvsSdkDefine.IMVS_COMMU_REPORT_DATA_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_COMMU_REPORT_DATA_INFO));
                            if (OnCommuRecvDataCallBack != null)
                            {
                                OnCommuRecvDataCallBack(commuInfo);
                            }
                        }
                        break;
                    case ImvsSdkDefine.IMVS_STATUS_COMMUNICATION_INFO:
                        {
                            ImvsSdkDefine.IMVS_COMMU_REPORT_DATA_INFO commuInfo = (ImvsSdkDefine.IMVS_COMMU_REPORT_DATA_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_COMMU_REPORT_DATA_INFO));
                            if (OnCommuStatusCallBack != null)
                            {
                                OnCommuStatusCallBack(commuInfo);
                            }
                        }
                        break;
                    // No payload is read, and OnSolutionRunEndCallBack takes no arguments.
                    case ImvsSdkDefine.IMVS_PROCESS_RUN_END_INFO:
                        {
                            if (OnSolutionRunEndCallBack != null)
                            {
                                OnSolutionRunEndCallBack();
                            }
                        }
                        break;

                    // A request to clear history results is forwarded with its
                    // IMVS_CLEAR_HISTORY_RESULT_INFO.
                    case ImvsSdkDefine.InfoType.IMVS_CLEAR_HISTORY_RESULT_INFO:
                        {
                            ImvsSdkDefine.IMVS_CLEAR_HISTORY_RESULT_INFO clearInfo = (ImvsSdkDefine.IMVS_CLEAR_HISTORY_RESULT_INFO)Marshal.PtrToStructure(outputPlatformInfo.pData, typeof(ImvsSdkDefine.IMVS_CLEAR_HISTORY_RESULT_INFO));
                            if (OnClearHistoryResultCallBack != null)
                            {
                                OnClearHistoryResultCallBack(clearInfo);
                            }
                        }
                        break;
                    // Unrecognised info types are dropped without logging.
                    default:
                        break;
                }

            }
            catch (VmException)
            {
            }
            catch (Exception ex)
            {
                // Message and stack trace are logged together. The notification that caused the
                // exception is not retried.
                LogHelper.Error("delegateOutputCallBackFunc内部抛出异常：" + ex.Message + ", 堆栈信息：" + ex.StackTrace);
            }
        }
        #endregion
    }
}
