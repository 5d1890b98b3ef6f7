using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using DorderixExternalCall.Common;
using System.Threading.Tasks;
using Dorderix.Util;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// Process management class
    /// </summary>
    public class ProcessManager
    {
        /// <summary>
        /// Stop processing complete Event
        /// </summary>
        private bool[] mProcessRunFlag;  //10000-10999 stored in mProcessRunFlag[0]-mProcessRunFlag[999]
        /// <summary>
        /// Wait for P2P flag
        /// </summary>
        private bool[] mProcessRunP2PFlag = new bool[MaxRunP2PFlagNum]; //Max run 1000 processes, so use pnRunP2P_ Index is index value（ 100610001）Sent to the control P2P mode operation; the control returns a message Indicates program data Command number, access mProcessRunP2PFlag索引
        /// <summary>
        /// mProcessRunP2PFlag[]另一index，Dispatched by SDK
        /// </summary>
        private uint mProcessRunP2PIndex = 0; //mProcessRunP2PFlag[]另一index，Dispatched by SDK
        /// <summary>
        /// Number of P2P flags(SDK創建ExecuteOnceP2P下的Wait類時FlagNum++, Wait類釋放時FlagNum--)
        /// </summary>
        private uint NumOfRunP2PFlag = 0;         //Number of P2P flags(SDK創建ExecuteOnceP2P下的Wait類時FlagNum++, Wait類釋放時FlagNum--)
        /// <summary>
        /// The flint process executes a normal flag
        /// </summary>
        public uint[] mProcedureNormalFlag;
        /// <summary>
        /// Maximum running program P2P flag; 1024
        /// </summary>
        private const int MaxRunP2PFlagNum = 1024;


        /// <summary>
        /// wait IMPORT process flag
        /// </summary>
        private bool mWaitImportProcessFlag;
        /// <summary>
        /// ErrorCode
        /// </summary>
        private int mnImportPrcErrorCode;
        private ImvsSdkDefine.IMVS_SYNC_IMPORT_PROCESS_INFO mImportProcInfo;

        /// <summary>
        /// Process registration callback event
        /// </summary>
        public event ProcessRegisterCallBack OnProcessRegisterCallBack;
        /// <summary>
        /// The event of receiving the running message of each module in the process
        /// </summary>
        public event WorkStatusCallBack OnWorkStatusCallBack;
        /// <summary>
        /// The event of receiving the import process UI data
        /// </summary>
        public event ProcessImportUiDataCallBack OnProcessImportUiDataCallBack;
        /// <summary>
        /// The event of receiving a message indicating the start of the export process is completed
        /// </summary>
        public event ProcessExportBeginCallBack OnProcessExportBeginCallBack;
        /// <summary>
        /// Export process progress notification callback event
        /// </summary>
        public event ProcessExportProgressCallBack OnProcessExportProgressCallBack;
        /// <summary>
        /// Export process end message callback event
        /// </summary>
        public event ProcessExportEndCallBack OnProcessExportEndCallBack;
        /// <summary>
        /// Import process start message callback event
        /// </summary>
        public event ProcessImportBeginCallBack OnProcessImportBeginCallBack;
        /// <summary>
        /// Import process progress notification callback event
        /// </summary>
        public event ProcessImportProgressCallBack OnProcessImportProgressCallBack;
        /// <summary>
        /// Import process end message callback event
        /// </summary>
        public event ProcessImportEndCallBack OnProcessImportEndCallBack;

        /// <summary>
        /// The event of receiving the previously assigned guid when importing the process
        /// </summary>
        public event ProcessImportGuidCallBack OnProcessImportGuidCallBack;

        /// <summary>
        /// Import process notification whether there are interface file events that are quoted in the Global Variables Viewer
        /// </summary>
        public event ProcessImportInterfaceFileCallBack OnProcessImportInterfaceFileCallBack;

        /// <summary>
        /// User selects the event that overwrites the global variable notification during the import process.
        /// </summary>
        public event ProcessImportIgnoreGlobalVarCallBack OnProcessImportIgnoreGlobalVarCallBack;

        /// <summary>
        /// The event of receiving the running status of each step in the process
        /// </summary>
        public event ProcessExecuteStatusCallBack OnProcessExecuteStatusCallBack;

        /// <summary>
        /// The status message of the process that the module callback stops running
        /// </summary>
        public event ModuleStopRunProcessStatusCallBack OnModuleStopRunProcessStatusCallBack;

        /// <summary>
        /// Callback after setting the process to run continuously
        /// </summary>
        public event ModuleStartContinuouslyProcessStatusCallBack OnModuleStartContinuouslyProcessStatusCallBack;



        /// <summary>
        /// ProcessManager function
        /// </summary>
        public ProcessManager()
        {
            mProcessRunFlag = new bool[1000];
            mProcedureNormalFlag = new uint[1000];
            ResetExecuteNormalFlag();

            CVmObjectBase.OnProcessRegisterCallBack += new ProcessRegisterCallBack(GetProcessRegisterCallBackInfo);
            CVmObjectBase.OnWorkStatusCallBack += new WorkStatusCallBack(GetWorkStatusCallBackInfo);
            CVmObjectBase.OnProcessImportUiDataCallBack += new ProcessImportUiDataCallBack(GetProcessImportUiDataCallBackInfo);
            CVmObjectBase.OnProcessExportBeginCallBack += new ProcessExportBeginCallBack(GetProcessExportBeginCallBackInfo);
            CVmObjectBase.OnProcessExportProgressCallBack += new ProcessExportProgressCallBack(GetProcessExportProgressCallBackInfo);
            CVmObjectBase.OnProcessExportEndCallBack += new ProcessExportEndCallBack(GetProcessExportEndCallBackInfo);
            CVmObjectBase.OnProcessImportBeginCallBack += new ProcessImportBeginCallBack(GetProcessImportBeginCallBackInfo);
            CVmObjectBase.OnProcessImportEndCallBack += new ProcessImportEndCallBack(GetProcessImportEndCallBackInfo);
            CVmObjectBase.OnProcessImportGuidCallBack += new ProcessImportGuidCallBack(GetProcessImportGuidCallBackInfo);
            CVmObjectBase.OnProcessImportIgnoreGlobalVarCallBack += new ProcessImportIgnoreGlobalVarCallBack(GetProcessImportIgnoreGlobalVarCallBackInfo);
            CVmObjectBase.OnProcessImportInterfaceFileCallBack += new ProcessImportInterfaceFileCallBack(GetProcessImportInterfaceFileCallBackInfo);
            CVmObjectBase.OnProcessImportProgressCallBack += new ProcessImportProgressCallBack(GetProcessImportProgressCallBackInfo);
            CVmObjectBase.OnProcessExecuteStatusCallBack += new ProcessExecuteStatusCallBack(GetProcessExecuteStatusCallBack);
            CVmObjectBase.OnModuleStopRunProcessStatusCallBack += new ModuleStopRunProcessStatusCallBack(GetProcessStopRunStatusCallBack);
            CVmObjectBase.OnModuleStartContinuouslyProcessStatusCallBack += new ModuleStartContinuouslyProcessStatusCallBack(GetPorcessContinuouslyProcessStatusCallBack);
        }

        public void ResetExecuteNormalFlag()
        {
            for (int index = 0; index < 1000; index++)
            {
                mProcedureNormalFlag[index] = 1;
            }
        }
        /// <summary>
        /// The event of receiving the running status of each step in the process
        /// </summary>
        /// <param name="processStatusInfo">Process execution status information</param>
        private void GetProcessExecuteStatusCallBack(ImvsSdkDefine.IMVS_PROC_CONTIEXECUTE_INFO_LIST processStatusInfo)
        {
            if (null != OnProcessExecuteStatusCallBack)
            {
                OnProcessExecuteStatusCallBack(processStatusInfo);
            }
        }

        /// <summary>
        /// Export process start message callback event
        /// </summary>
        /// <param name="processExportBeginInfo">Export process start message information</param>
        private void GetProcessExportBeginCallBackInfo(ImvsSdkDefine.IMVS_EXPORT_PROCESS_BEGIN_INFO processExportBeginInfo)
        {
            if (null != OnProcessExportBeginCallBack)
            {
                OnProcessExportBeginCallBack(processExportBeginInfo);
            }
        }

        /// <summary>
        /// Process progress notification callback event
        /// </summary>
        /// <param name="processExportProgressInfo">Export process progress information</param>
        private void GetProcessExportProgressCallBackInfo(ImvsSdkDefine.IMVS_EXPORT_PROCESS_PROGRESS_INFO processExportProgressInfo)
        {
            if (null != OnProcessExportProgressCallBack)
            {
                OnProcessExportProgressCallBack(processExportProgressInfo);
            }
        }

        /// <summary>
        /// Export process end message callback event
        /// </summary>
        /// <param name="processExportEndInfo">Export process end message information</param>
        private void GetProcessExportEndCallBackInfo(ImvsSdkDefine.IMVS_EXPORT_PROCESS_END_INFO processExportEndInfo)
        {
            if (null != OnProcessExportEndCallBack)
            {
                OnProcessExportEndCallBack(processExportEndInfo);
            }
        }

        /// <summary>
        /// Import process start message callback event
        /// </summary>
        /// <param name="processImportBeginInfo">Import process start message information</param>
        private void GetProcessImportBeginCallBackInfo(ImvsSdkDefine.IMVS_IMPORT_PROCESS_BEGIN_INFO processImportBeginInfo)
        {
            if (null != OnProcessImportBeginCallBack)
            {
                OnProcessImportBeginCallBack(processImportBeginInfo);
            }       
        }

        /// <summary>
        /// Import process end message callback event
        /// </summary>
        /// <param name="processImportEndInfo">Import process end message information</param>
        private void GetProcessImportEndCallBackInfo(ImvsSdkDefine.IMVS_IMPORT_PROCESS_END_INFO processImportEndInfo)
        {
            if (null != OnProcessImportEndCallBack)
            {
                OnProcessImportEndCallBack(processImportEndInfo);
            }

            mImportProcInfo = new ImvsSdkDefine.IMVS_SYNC_IMPORT_PROCESS_INFO();
            mImportProcInfo.nProcID = processImportEndInfo.nProcessId;
            mImportProcInfo.strProcName = processImportEndInfo.strProcessName;
            mnImportPrcErrorCode = processImportEndInfo.nErrorCode;

            int nIndex = (int)processImportEndInfo.nProcessId - 10000;
            if (nIndex >= 0 && nIndex < 1000)
            {
                mProcedureNormalFlag[nIndex] = 1;
            }

            mWaitImportProcessFlag = true;
        }

        /// <summary>
        /// The event of receiving the previously assigned guid when importing the process
        /// </summary>
        /// <param name="processImportGuidInfoList">Import process module ID information</param>
        private void GetProcessImportGuidCallBackInfo(ImvsSdkDefine.IMVS_IMPORT_PROCESS_MODULE_ID_INFO_LIST processImportGuidInfoList)
        {
            if (null != OnProcessImportGuidCallBack)
            {
                OnProcessImportGuidCallBack(processImportGuidInfoList);
            }
        }

        /// <summary>
        /// User selects the event that overwrites the global variable notification during the import process.
        /// </summary>
        /// <param name="processImportIgnoreGlobalVarInfo">The information of dealing with global variables</param>
        private void GetProcessImportIgnoreGlobalVarCallBackInfo(ImvsSdkDefine.IMVS_IMPORT_PROCESS_IGNOREGLOBALVAR_INFO processImportIgnoreGlobalVarInfo)
        {
            if (null != OnProcessImportIgnoreGlobalVarCallBack)
            {
                OnProcessImportIgnoreGlobalVarCallBack(processImportIgnoreGlobalVarInfo);
            }
        }

        /// <summary>
        /// Import process to notify whether there are interface file events that are quoted in the Global Variables Viewer
        /// </summary>
        /// <param name="processImportInterfaceFileInfo">The information of dealing with interface files</param>
        private void GetProcessImportInterfaceFileCallBackInfo(ImvsSdkDefine.IMVS_PROCESS_IMPORT_INTERFACE_FILE_INFO processImportInterfaceFileInfo)
        {
            if (null != OnProcessImportInterfaceFileCallBack)
            {
                OnProcessImportInterfaceFileCallBack(processImportInterfaceFileInfo);
            }
        }

        /// <summary>
        /// Import process progress notification callback event
        /// </summary>
        /// <param name="processImportProgressInfo">Import process progress information</param>
        private void GetProcessImportProgressCallBackInfo(ImvsSdkDefine.IMVS_IMPORT_PROCESS_PROGRESS_INFO processImportProgressInfo)
        {
            if (null != OnProcessImportProgressCallBack)
            {
                OnProcessImportProgressCallBack(processImportProgressInfo);
            }
        }

        /// <summary>
        /// Synchronously call the import process interface and wait for the import process end message to be returned before returning.
        /// </summary>
        /// <param name="strPath">The imported vpp file path</param>
        /// <param name="strPassword">Imported program encryption password (if importing program encryption is empty)</param>
        /// <param name="bIsOverrideGlobal">Whether to override global variables when overlapping variables</param>
        /// <param name="nIdAllocateWay">The ID allocation method.【1】The value of the linked value (Set the ID according to the assigned key value in the export process), the key value changes, then the order should be ascending;
        ///                              【2】Newly magic number allocation (according to the last local id +1 allocation);  【3】Self-increment of old procedure (configured in config.ini, IdGenerateCfg=2)</param>
        /// <returns></returns>
        public ImvsSdkDefine.IMVS_SYNC_IMPORT_PROCESS_INFO? SyncImportProcess(string strPath, string strPassword, bool bIsOverrideGlobal, UInt32 nIdAllocateWay)
        {
            mImportProcInfo = new ImvsSdkDefine.IMVS_SYNC_IMPORT_PROCESS_INFO();

            int nRet = VmError.IMVS_ERR_UNKOWN;
            UInt32 nOverwriteFalg = 1;
            if(bIsOverrideGlobal)
            {
                nOverwriteFalg = 0;
            }

            mnImportPrcErrorCode = 0;
            mWaitImportProcessFlag = false;
            nRet = ServerSDKAPI.IMVS_ImportProcess(CVmObjectBase.mhandle, strPath, strPassword, nOverwriteFalg, nIdAllocateWay);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

            SyncWaitor.Wait(ref mWaitImportProcessFlag);
            if (VmDefine.IMVS_OK != mnImportPrcErrorCode)
            {
                VmException ex = new VmException(mnImportPrcErrorCode);
                throw ex;
            } 
                       
            return mImportProcInfo;
                      
        }

        /// <summary>
        /// Add a new process and get the process ID
        /// </summary>
        /// <param name="strDisplayName">Display name of the new process</param>
        /// <returns></returns>
        public ImvsSdkDefine.IMVS_PROCESS_INFO SyncAddOneProcess(string strDisplayName)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_PROCESS_INFO procInfo = new ImvsSdkDefine.IMVS_PROCESS_INFO();

          
            nRet = ServerSDKAPI.IMVS_AddOneProcess(CVmObjectBase.mhandle, strDisplayName, ref procInfo);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

            return procInfo;            
        }

        /// <summary>
        /// Delete an existing process based on process ID
        /// </summary>
        /// <param name="nProcessId">process ID</param>
        /// <returns></returns>
        public void DeleteOneProcess(UInt32 nProcessId)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
          
         
            nRet = ServerSDKAPI.IMVS_DeleteOneProcess(CVmObjectBase.mhandle, nProcessId);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
                                                                                     
        }

        /// <summary>
        /// Change the display name of the specified process, matching the client front end
        /// </summary>
        /// <param name="nProcessID">The process ID to change the name</param>
        /// <param name="strProcName">process name</param>
        /// <returns></returns>
        public void SetProcessName(UInt32 nProcessID, string strProcName)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
           
            nRet = ServerSDKAPI.IMVS_SetProcName(CVmObjectBase.mhandle, nProcessID, strProcName);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
                      
        }

        /// <summary>
        /// Run the specified process for a onec
        /// The synchronization process will not be applied once. (Run the specified process once. After the operation is completed, return back all the results)
        /// Synchronously wait for the end of the process and also respond to the UI message.
        /// </summary>
        /// <param name="nProcessID">The ID of the process to be run at once</param>
        /// <param name="strCommand">外部指定Command，当输入为null时，则按照nCommand逻辑递增</param>
        /// <param name="bIsWait">等待ProcessStop消息返回，若为true表示等待运行完毕再返回true，否则直接返回True,表示只启动流程</param>
        /// <param name="bIsRespondToUI">Wait for the process to end, do you need to return to the application responsive message, then it will not be stuck in this interface, otherwise, a callback message can only be used to determine</param>
        /// 
        public void SyncExecuteOnce(UInt32 nProcessID, string strCommand = null, bool bIsWait = true, bool bIsRespondToUI = true)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            int nIndex = (int)nProcessID - 10000;
            if (nIndex < 0 || nIndex >= 1000)
            {
                VmException ex = new VmException((int)ErrorCode.ERR_INVALID_PARAM);
                throw ex;
            }

            mProcessRunFlag[nIndex] = false;               
            nRet = ServerSDKAPI.IMVS_ExecuteOnce_V30(CVmObjectBase.mhandle, nProcessID, strCommand, false);
            if(VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
                       
            if (bIsWait)
            {
                SyncWaitor.PrecisionWait(ref mProcessRunFlag[nIndex], bIsRespondToUI);
            }          
        }
        /// <summary>
        /// Execute the specified process once by specifying the number of executions
        /// </summary>
        /// <param name="nProcessID">The ID of one-time run process</param>
        /// <param name="strCommand">External specified commands, when input is empty, according to nCommand logical increment</param>
        /// <param name="nExecuteCount">Specify the number of executions</param>
        public void ExecuteOnceEX(UInt32 nProcessID, string strCommand, ref UInt32 nExecuteCount)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
                                 
            nRet = ServerSDKAPI.IMVS_PF_ExecuteOnceEX_V30(CVmObjectBase.mhandle, nProcessID, strCommand, ref nExecuteCount);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
                                          
        }

        /// <summary>
        /// Run the specified process for a onec
        /// </summary>
        /// <param name="nProcessID">Run process ID at once</param>
        /// <param name="nTimeout">程序运行超时时间，单位毫秒</param>
        /// <param name="bIsRespondToUI">等待程序是否要响应消息</param>
        public void SyncExecuteOnceP2P(UInt32 nProcessID, UInt32 nTimeout, Boolean bIsRespondToUI)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            int nIndex = (int)nProcessID - 10000;
            if (nIndex < 0 || nIndex >= 1000)
            {
                VmException ex = new VmException((int)ErrorCode.ERR_INVALID_PARAM);
                throw ex;
            }
         
            uint index;
            lock (mProcessRunP2PFlag)
            {
                index = mProcessRunP2PIndex;
                mProcessRunP2PIndex = mProcessRunP2PIndex + 1;
                if (mProcessRunP2PIndex >= MaxRunP2PFlagNum)
                {
                    mProcessRunP2PIndex = 0;
                }
                mProcessRunP2PFlag[index] = false;
                NumOfRunP2PFlag++;
            }
            try
            {
                nRet = ServerSDKAPI.IMVS_ExecuteOnce_V30(CVmObjectBase.mhandle, nProcessID, index.ToString(), true);//the param type of strCommand should be char*. change the u32Index to string
                if (VmDefine.IMVS_OK != nRet)
                {
                    VmException ex = new VmException(nRet);
                    throw ex;
                }
                SyncWaitor.PrecisionWait(mProcessRunP2PFlag, index, nTimeout, bIsRespondToUI);
            }
            finally
            {
                lock (mProcessRunP2PFlag)
                {
                    NumOfRunP2PFlag--;
                }
            }
        }



        /// <summary>
        ///  Execute the specified process once by specifying the number of executions
        /// </summary>
        /// <param name="nProcessID">Process ID of one-time running</param>
        /// <param name="strCommand">Externally specified commands, when input is empty, according to nCommand logical increment</param>
        /// <param name="nExecuteCount">Specify the number of executions</param>
        /// <param name="bIsWait">Wait for the ProcessStop message to return. If it is true, it means that it will wait until it finishes and then returns True. Otherwise, it will directly return True, indicating that the process was started.</param>
        /// <param name="bIsRespondToUI">Wait for the process to end, and then return the application to the response message. Otherwise, it will not be stuck in this interface. Otherwise, it can only be judged by callback message</param>
        public void SyncExecuteOnceEX(UInt32 nProcessID, string strCommand, ref UInt32 nExecuteCount, bool bIsWait = true, bool bIsRespondToUI = true)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            int nIndex = (int)nProcessID - 10000;
            if (nIndex < 0 || nIndex >= 1000)
            {
                VmException ex = new VmException((int)ErrorCode.ERR_INVALID_PARAM);
                throw ex;
            }
              
            mProcessRunFlag[nIndex] = false;

            nRet = ServerSDKAPI.IMVS_PF_ExecuteOnceEX_V30(CVmObjectBase.mhandle, nProcessID, strCommand, ref nExecuteCount);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

            if (bIsWait)
            {
                SyncWaitor.PrecisionWait(ref mProcessRunFlag[nIndex], bIsRespondToUI);
            }
        }

        /// <summary>
        /// 运行指定流程一次（同步调用接口）
        /// Run the specified process for a onec
        /// The synchronization process will not be applied once. (Run the specified process once. After the operation is completed, return back all the results)
        /// Synchronously wait for the end of the process and also respond to the UI message.
        /// </summary>
        /// <param name="nProcessID">The ID of the process to be run at once</param>
        public void SyncExecuteOnceGetEx(UInt32 nProcessID)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            int nIndex = (int)nProcessID - 10000;
            if (nIndex < 0 || nIndex >= 1000)
            {
                VmException ex = new VmException((int)ErrorCode.ERR_INVALID_PARAM);
                throw ex;
            }

            mProcessRunFlag[nIndex] = false;
            nRet = ServerSDKAPI.IMVS_ExecuteOnce_V30(CVmObjectBase.mhandle, nProcessID, null, false);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

            SyncWaitor.SyncWait(ref mProcessRunFlag[nIndex]);
        }
        /// <summary>
        /// Run the specified process for a onec
        /// </summary>
        /// <param name="nProcessID">The ID of one-time run process</param>
        public void ExecuteOnce(UInt32 nProcessID)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
 
            nRet = ServerSDKAPI.IMVS_ExecuteOnce_V30(CVmObjectBase.mhandle, nProcessID, null, false);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
                         
        }
        /// <summary>
        /// Run the specified process continuously
        /// </summary>
        /// <param name="nProcessID">Run process ID continuously</param>
        public void ContinousRunStart(UInt32 nProcessID)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            nRet = ServerSDKAPI.IMVS_ContinousRunStart_V30(CVmObjectBase.mhandle, nProcessID);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
                         
        }
        /// <summary>
        ///  UI refresh Stop specified process
        /// </summary>
        public void RefreshUIStopExecute(UInt32 nProcessID)
        {
            bool StopEnd = false;
            Task.Run(() =>
            {
                ServerSDKManager.serverSDKManager.mProcessManager.StopExecute(nProcessID, 3);
                StopEnd = true;
            });
            SyncWaitor.Wait(ref StopEnd);

        }

         /// <summary>
        ///  Stop specified process
        /// </summary>
        public void StopExecute(UInt32 nProcessID ,UInt32 nWaitTime = 3)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
        
            nRet = ServerSDKAPI.IMVS_StopExecute_V30(CVmObjectBase.mhandle, nProcessID, nWaitTime);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }                      
        }

        /// <summary>
        /// The interval between continuous runs of the specified process (the unit is millisecond)
        /// </summary>
        /// <param name="nProcessID">The process ID whose interval is to be set</param>
        /// <param name="nMilliSecond">Thread interval (milliseconds)</param>
        public void SetContinousRunInterval(UInt32 nProcessID, UInt32 nMilliSecond)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
          
            nRet = ServerSDKAPI.IMVS_SetContinousRunInterval_V30(CVmObjectBase.mhandle, nProcessID, nMilliSecond);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

            //The interval between continuous runs of the specified process has been changed and needs to be read again
            ServerSDKManager.serverSDKManager.mModuleManager.ParamSeted = false;
           
        }

        /// <summary>
        /// Gets the interval between continuous runs of the specified process
        /// </summary>
        /// <param name="nProcessID"></param>
        /// <param name="nMilliSecond"></param>
        public void GetContinousRunInterval(UInt32 nProcessID, ref UInt32 nMilliSecond)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
          
            nRet = ServerSDKAPI.IMVS_GetProcContinousRunInterval(CVmObjectBase.mhandle, nProcessID, ref nMilliSecond);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
                                                  
        }

        /// <summary>
        /// Get module information in the process
        /// </summary>
        /// <param name="nProcessID">Process ID value</param>
        /// <returns>The module information of the process</returns>
        public ImvsSdkDefine.IMVS_MODULE_INFO_LIST? GetModuleListInProcess(UInt32 nProcessID)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_MODULE_INFO_LIST moduleIDList = new ImvsSdkDefine.IMVS_MODULE_INFO_LIST();
            IntPtr Ptr = IntPtr.Zero;

            nRet = ServerSDKAPI.IMVS_GetModuleListInProcess(CVmObjectBase.mhandle, nProcessID, ref Ptr);
            if (VmDefine.IMVS_OK != nRet)
            {
                Marshal.FreeHGlobal(Ptr);
                Ptr = IntPtr.Zero;

                VmException ex = new VmException(nRet);
                /* Returns an empty list when the process is empty, and does not throw an exception */
                if (nRet != -536870142)
                {
                    throw ex;
                }
                else
                {
                    return moduleIDList;
                }
            }

            if (Ptr != IntPtr.Zero)
            {
                //转换 IMVS_MODULE_INFO_LIST_EX --> IMVS_MODULE_INFO_LIST
                var stModuInfoListEx = new ImvsSdkDefine.IMVS_MODULE_INFO_LIST_EX();
                ExternalCallHelper.PtrToStructureWithoutFree(Ptr, ref stModuInfoListEx);
                moduleIDList = new ImvsSdkDefine.IMVS_MODULE_INFO_LIST(stModuInfoListEx);

                nRet = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_INFO_LIST, Ptr);
                if (VmDefine.IMVS_OK != nRet)
                {
                    VmException ex = new VmException(nRet);
                    throw ex;
                }

                Ptr = IntPtr.Zero;
            }

            return moduleIDList;
            
        }

        /// <summary>
        ///  Set the final display result of a module (example: UI_VISION_RESULT_DISPLAY). This program (and its thread) is different from the recipe interface, that is, it no longer depends on some IMVS_PROCESS_MGR recipe management classes, which are decoupled.
        /// </summary>
        /// <param name="nObjectID">Object ID</param>
        /// <param name="strParamName">parameter name</param>
        /// <param name="pData">Parameter value</param>
        /// <param name="nDataLen">Parameter data length</param>
        /// <param name="nRecvWaitTime">UI callback parameter assignment timeout time (Unit: ms, 0xFFFFFFFF infinite wait until UI returns)</param>
        public void SetUIParamValue(UInt32 nObjectID, string strParamName, IntPtr pData, UInt32 nDataLen, UInt32 nRecvWaitTime = 10000)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
           
            nRet = ServerSDKAPI.IMVS_SetUIParamValue(CVmObjectBase.mhandle, nObjectID, strParamName, pData, nDataLen, nRecvWaitTime);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
             
        }


        /// <summary>
        /// Delete UI parameters
        /// </summary>
        /// <param name="nObjectID">object ID</param>
        /// <param name="strParamName">parameter name</param>
        /// <param name="nBlurDelete">Whether to delete the library's own tag when deleting a single parameter</param>
        public void DeleteUIParamValue(UInt32 nObjectID, string strParamName, UInt32 nBlurDelete = 0)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
          
            nRet = ServerSDKAPI.IMVS_DeleteUIParamValue(CVmObjectBase.mhandle, nObjectID, strParamName, nBlurDelete);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
                         
        }

        /// <summary>
        /// Delete all parameters under UI
        /// </summary>
        /// <param name="nObjectID">Object ID</param>
        public void DeleteAllUIParamValue(UInt32 nObjectID)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
          
            nRet = ServerSDKAPI.IMVS_DeleteAllUIParamValue(CVmObjectBase.mhandle, nObjectID);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
        }

        /// <summary>
        /// Get the module tree of the specified object
        /// </summary>
        /// <param name="nObjectID">object ID</param>
        /// <param name="nObjectType">object type</param>
        /// <returns>The module tree specified</returns>
        public ImvsSdkDefine.IMVS_NODE_TREE_INFO? GetFirstLayerModuleTree(UInt32 nObjectID, UInt32 nObjectType)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            IntPtr Ptr = IntPtr.Zero;
            ImvsSdkDefine.IMVS_NODE_TREE_INFO tempNodeTreeInfo = new ImvsSdkDefine.IMVS_NODE_TREE_INFO();

            nRet = ServerSDKAPI.IMVS_GetFirstLayerModuleTree(CVmObjectBase.mhandle, nObjectID, nObjectType, ref Ptr);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

            if (Ptr != IntPtr.Zero)
            {
                ImvsSdkDefine.IMVS_NODE_TREE_INFO_EX NodeInfoEx = new ImvsSdkDefine.IMVS_NODE_TREE_INFO_EX();
                ExternalCallHelper.PtrToStructureWithoutFree(Ptr, ref NodeInfoEx);
                tempNodeTreeInfo = new ImvsSdkDefine.IMVS_NODE_TREE_INFO(NodeInfoEx);

                nRet = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_NODE_TREE_INFO, Ptr);
                if (VmDefine.IMVS_OK != nRet)
                {
                    VmException ex = new VmException(nRet);
                    throw ex;
                }

                Ptr = IntPtr.Zero;
            }

            return tempNodeTreeInfo;                         
        }

        /// <summary>
        /// Get the UIParam tree of the specified module. The current sdk interface returns one level of data and needs to call T once to recursively obtain all node tree information
        /// </summary>
        /// <param name="nObjectID">object ID</param>
        /// <returns>UI parameter tree</returns>
        public ImvsSdkDefine.IMVS_NODE_TREE_INFO? GetFirstLayerModuleTreeEx(UInt32 nObjectID)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;

            uint nObjectType = 0;

#region 兼容非容器模块流程树的获取
            if (nObjectID >= 10000 && nObjectID <= 10999)
            {
                nObjectType = 1;
            }
            else if ((nObjectID >= 21000 && nObjectID <= 21999) ||
                (nObjectID >= 101000 && nObjectID <= 105999))
            {
                nObjectType = 20;
            }

#endregion

            IntPtr Ptr = IntPtr.Zero;
            ImvsSdkDefine.IMVS_NODE_TREE_INFO tempNodeTreeInfo = new ImvsSdkDefine.IMVS_NODE_TREE_INFO();

            nRet = ServerSDKAPI.IMVS_GetFirstLayerModuleTree(CVmObjectBase.mhandle, nObjectID, nObjectType, ref Ptr);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

            if (Ptr != IntPtr.Zero)
            {
                ImvsSdkDefine.IMVS_NODE_TREE_INFO_EX NodeInfoEx = new ImvsSdkDefine.IMVS_NODE_TREE_INFO_EX();
                ExternalCallHelper.PtrToStructureWithoutFree(Ptr, ref NodeInfoEx);
                tempNodeTreeInfo = new ImvsSdkDefine.IMVS_NODE_TREE_INFO(NodeInfoEx);

                nRet = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_NODE_TREE_INFO, Ptr);
                if (VmDefine.IMVS_OK != nRet)
                {
                    VmException ex = new VmException(nRet);
                    throw ex;
                }

                Ptr = IntPtr.Zero;
            }

            return tempNodeTreeInfo;
        }

        /// <summary>
		/// UIParam release memory  Destroy，Destroy this object.For invoker,after called this function,it can NOT use this object any more;
        /// </summary>
        public void ReleaseUIParamData()
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
         
            nRet = ServerSDKAPI.IMVS_ReleaseUIParamData(CVmObjectBase.mhandle);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
           

        }

        /// <summary>
        /// 各模块回传结果信息
        /// </summary>
        /// <param name="stReportModuInfoList"></param>
        public void SetReportModuleResult(ImvsSdkDefine.IMVS_REPORT_MODULE_RES_INFO_LIST stReportModuInfoList)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            IntPtr pReportModuInfoList = new IntPtr(0);
           
            var structReportModuInfoListEx = new ImvsSdkDefine.IMVS_REPORT_MODULE_RES_INFO_LIST_EX();
            try
            {
                //1.转换
                structReportModuInfoListEx.nNum = stReportModuInfoList.anReportModuIds.Length;
                if (structReportModuInfoListEx.nNum > 0)
                {
                    int[] DataArry = Array.ConvertAll(stReportModuInfoList.anReportModuIds, item => (int)item);
                    structReportModuInfoListEx.pnReportModuIds = Marshal.AllocHGlobal(structReportModuInfoListEx.nNum * sizeof(int));
                    Marshal.Copy(DataArry, 0, structReportModuInfoListEx.pnReportModuIds, (stReportModuInfoList.anReportModuIds.Length));
                }
                else
                    structReportModuInfoListEx.pnReportModuIds = IntPtr.Zero;

                pReportModuInfoList = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImvsSdkDefine.IMVS_REPORT_MODULE_RES_INFO_LIST_EX)));
                Marshal.StructureToPtr(structReportModuInfoListEx, pReportModuInfoList,true); //fDeleteOld最好置TRUE

                //2.调用接口
                nRet = ServerSDKAPI.IMVS_SetReportModuleResult(CVmObjectBase.mhandle, pReportModuInfoList);
                if (VmDefine.IMVS_OK != nRet)
                {
                    VmException ex = new VmException(nRet);
                    throw ex;
                }
            }
            finally
            {
                if (structReportModuInfoListEx.pnReportModuIds != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(structReportModuInfoListEx.pnReportModuIds);
                    structReportModuInfoListEx.pnReportModuIds = IntPtr.Zero;
                }

                if (pReportModuInfoList != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pReportModuInfoList);
                    pReportModuInfoList = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// 查询模块运行状态
        /// </summary>
        /// <param name="nModuleId"></param>
        /// <returns></returns>
        public ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO_LIST? QueryModuleRunningState(uint[] nModuleId)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;

            var moduleIdList = new ImvsSdkDefine.IMVS_MODULE_ID_LIST();
            var structReportModuStatusInfoListEx = new ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO_LIST_EX();
            IntPtr pReportModuStatusInfoList = IntPtr.Zero;

            moduleIdList.anModuleId = new uint[nModuleId.Length];
            Array.Copy(nModuleId, moduleIdList.anModuleId, nModuleId.Length);
            moduleIdList.nNum = nModuleId.Length;
            ImvsSdkDefine.IMVS_MODULE_ID_LIST_EX stModuleIdExList;

            using (var cover = ModuleIdListHelper.CoverToExList(moduleIdList, out stModuleIdExList))
            {
                nRet = ServerSDKAPI.IMVS_QueryModuleRunningState(CVmObjectBase.mhandle, ref stModuleIdExList, ref pReportModuStatusInfoList);
            }

            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

            if (pReportModuStatusInfoList != IntPtr.Zero)
            {
                ExternalCallHelper.PtrToStructureWithoutFree(pReportModuStatusInfoList, ref structReportModuStatusInfoListEx);
                ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO_LIST stReportModuStatusInfoList = new ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO_LIST(structReportModuStatusInfoListEx);

                nRet = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_STATUS_INFO_LIST, pReportModuStatusInfoList);
                if (VmDefine.IMVS_OK != nRet)
                {
                    VmException ex = new VmException(nRet);
                    throw ex;
                }

                pReportModuStatusInfoList = IntPtr.Zero;
                return stReportModuStatusInfoList;
            }
            else
                return null;
        }

        /// <summary>
        /// Process registration callback information
        /// </summary>
        /// <param name="processInfo">process information</param>
        private void GetProcessRegisterCallBackInfo(ImvsSdkDefine.IMVS_PROCESS_INFO processInfo)
        {
            if (null != OnProcessRegisterCallBack)
            {
                OnProcessRegisterCallBack(processInfo);
            } 
        }
        private void GetWorkStatusCallBackInfo(ImvsSdkDefine.IMVS_MODULE_WORK_STAUS workStatuInfo)
        {
            if (0 == workStatuInfo.nWorkStatus)  //0 - Stop 1 - Continue
            {
                int nIndex = (int)workStatuInfo.nProcessID - 10000; //value excute normal flag,0 excute failed;1 excute success
                if (nIndex >= 0 && nIndex < 1000)
                {
                    mProcedureNormalFlag[nIndex] = workStatuInfo.nIsExecuteNormal;
                    mProcessRunFlag[nIndex] = true;  //只有10000-10999

                    if (NumOfRunP2PFlag != 0)//存在P2P运算
                    {
                        uint clientIndex = 0;
                        string command = System.Text.Encoding.Default.GetString(workStatuInfo.strReCommand);
                        if (uint.TryParse(command, out clientIndex)) //是中间值才
                        {
                            if (clientIndex < MaxRunP2PFlagNum)
                            {
                                mProcessRunP2PFlag[clientIndex] = true;
                            }
                            //else P2P返回值 Command大于MaxRunP2PFlagNum，属于外部运行
                        }
                    }
                }

            }


            if (null != OnWorkStatusCallBack)
            {
                OnWorkStatusCallBack(workStatuInfo);
            }
        }
        private void GetProcessImportUiDataCallBackInfo(ImvsSdkDefine.IMVS_IMPORT_PROCESS_GET_UIDATA_INFO processImportUiDataInfo)
        {
            if (null != OnProcessImportUiDataCallBack)
            {
                OnProcessImportUiDataCallBack(processImportUiDataInfo);
            }
        }

        /// <summary>
        /// Set the stop action for the specified process and get it later when the process is stopped. The status is (0 - display & clear; 1 - do not display & retain)
        /// </summary>
        /// <param name="nProcessID">Process ID value</param>
        /// <param name="nStopAction">0-Terminate the function display and clear; 1-Terminate the function, not display, and retain the procedure</param>

        public void SetProcRunParam(UInt32 nProcessID, UInt32 nStopAction)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
 
            nRet = ServerSDKAPI.IMVS_SetProcRunParam(CVmObjectBase.mhandle, nProcessID, nStopAction);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

        }
        /// <summary>
        /// Get the stop action of the specified process
        /// </summary>
        /// <param name="nProcessID">Process ID value</param>
        /// <param name="nStopAction">0-Terminate the function display and clear; 1-Terminate the function, not display, and retain the procedure</param>
        public void GetProcRunParam(UInt32 nProcessID, ref UInt32 nStopAction)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
 
            nRet = ServerSDKAPI.IMVS_GetProcRunParam(CVmObjectBase.mhandle, nProcessID, ref nStopAction);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
        }

        /// <summary>
        /// Set the shield of the specified process and get it later
        /// </summary>
        /// <param name="nProcessID">Process ID value</param>
        /// <param name="nShieldFlag">Process shielding status 0-no shielding 1-shielding</param>
        public void ShieldProcess(UInt32 nProcessID, UInt32 nShieldFlag)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
 
            nRet = ServerSDKAPI.IMVS_ShieldProcess(CVmObjectBase.mhandle, nProcessID, nShieldFlag);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

        }

        /// <summary>
        /// Get the status information of the global control switch of the specified process shield
        /// </summary>
        /// <param name="nProcessID">Process ID value</param>
        /// <param name="nShieldFlag">Process Shield Status 0-No Shielding 1-Shield</param>
        public void GetProcedureShieldGlobalCtrl(UInt32 nProcessID, ref UInt32 nShieldFlag)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
 
            nRet = ServerSDKAPI.IMVS_GetProcedureShieldGlobalCtrl(CVmObjectBase.mhandle, nProcessID, ref nShieldFlag);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

        }

        /// <summary>
		/// Get the shielding status of all processes
		/// </summary>
		/// <param name="nShieldFlag">处理流程 屏蔽状态 0-无屏蔽 1-屏蔽</param>
        public void GetAllProcedureShieldState(ref UInt32 nShieldFlag)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
 
            nRet = ServerSDKAPI.IMVS_GetAllProcedureShieldState(CVmObjectBase.mhandle, ref nShieldFlag);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

        }

        /// <summary>
        /// Set the waiting time of the specified process and then take effect
        /// </summary>
        /// <param name="nProcessID">Process ID value</param>
        /// <param name="nWaitTime">Process waiting time (s)</param>
        public void SetProcedureWaitTime(UInt32 nProcessID, UInt32 nWaitTime)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
 
            nRet = ServerSDKAPI.IMVS_SetProcedureWaitTime(CVmObjectBase.mhandle, nProcessID, nWaitTime);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
        }

        /// <summary>
        /// Get the waiting time of the specified process
        /// </summary>
        /// <param name="nProcessID">Process ID value</param>
        public UInt32 GetProcedureWaitTime(UInt32 nProcessID)
        {
            UInt32 nWaitTime = 0;
            int nRet = VmError.IMVS_ERR_UNKOWN;
 
            nRet = ServerSDKAPI.IMVS_GetProcedureWaitTime(CVmObjectBase.mhandle, nProcessID, ref nWaitTime);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
            return nWaitTime;

        }

        /// <summary>
		/// 1. 组操作IO结构体
		/// 2. 流程客户端输出口流程控制实现
		/// </summary>
		/// <param name="stPrcIOInfoList"></param>
		/// <returns></returns>
        public void SetGroupIO(ImvsSdkDefine.IMVS_PROCEDURE_IO_INFO_LIST stPrcIOInfoList)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
 
            nRet = ServerSDKAPI.IMVS_SetProcedureIO(CVmObjectBase.mhandle, stPrcIOInfoList);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }

        }

        /// <summary>
        /// Get the version information of the process
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="strPassWord"></param>
        /// <returns></returns>
        public string GetPrcVersion(string strPath, string strPassWord)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            ImvsSdkDefine.IMVS_FILE_VERSION_INFO stFileVersionInfo = new ImvsSdkDefine.IMVS_FILE_VERSION_INFO();
           
            nRet = ServerSDKAPI.IMVS_GetPrcVersion(CVmObjectBase.mhandle, strPath, strPassWord, ref stFileVersionInfo);
            if (VmDefine.IMVS_OK != nRet)
            {
                VmException ex = new VmException(nRet);
                throw ex;
            }
           
            return stFileVersionInfo.strCurrentVesionInfo;
        }
        /// <summary>
        /// The event that receives the status of the stop running process
        /// </summary>
        /// <param name="statusInfo">The module running in the process issues a stop command while running</param>
        private void GetProcessStopRunStatusCallBack(ImvsSdkDefine.IMVS_STATUS_PROCESS_STOP_INFO statusInfo)
        {
            if (null != OnModuleStopRunProcessStatusCallBack)
            {
                OnModuleStopRunProcessStatusCallBack(statusInfo);
            }
        }

        private void GetPorcessContinuouslyProcessStatusCallBack(ImvsSdkDefine.IMVS_STATUS_PROCESS_START_CONTINUOUSLY_INFO statusInfo)
        {
            if (null != OnModuleStartContinuouslyProcessStatusCallBack)
            {
                OnModuleStartContinuouslyProcessStatusCallBack(statusInfo);
            }
        }

        /// <summary>
		/// Calibrate the data addition relationship of the output module in the Container flow and the corresponding IMVS_MODULE_CAMERA/IMVS_MODULE_IMPORTIMG module (only one) imported by CameraImage
		/// ●After the relevant interface is added, the running status of the calibration module and the import module is associated. 
		/// ●Execute ExecuteOnce to run the container flow or turn on the continuous running container flow, and then the relationship is cancelled.
		/// </summary>
		/// <param name="pstRelateModuleInfo">Container flow  output module and imported module ID association structure</param>
		/// <returns></returns>
		public int AddContainerRelateModule(ref ImvsSdkDefine.IMVS_CONTAINER_RELATE_MODULE_INFO pstRelateModuleInfo)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
      
            nRet = ServerSDKAPI.AddContainerRelateModule(CVmObjectBase.mhandle, ref pstRelateModuleInfo);

            return nRet;

        }

        /// <summary>
        /// get IMVS_MODULE_CAMERA/IMVS_MODULE_
        /// </summary>
        /// <param name="pstRelateModuleInfo"></param>
        /// <returns></returns>
        public int GetContainerRelateModule(ref ImvsSdkDefine.IMVS_CONTAINER_RELATE_MODULE_INFO pstRelateModuleInfo)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
            nRet = ServerSDKAPI.GetContainerRelateModuleInfo(CVmObjectBase.mhandle, ref pstRelateModuleInfo);

            return nRet;

        }
        /// <summary>
        /// According to the imported module (ImportOk) in the output container process, query the container ID and container module type that currently has an association with the imported module
        /// </summary>
        /// <param name="nModuleID"></param>
        /// <param name="nContainerModuleId"></param>
        /// <param name="nContainerModuleType"></param>
        /// <returns></returns>
        public int GetContainerModuInfoByRelateModuID(int nModuleID, ref UInt32 nContainerModuleId, ref int nContainerModuleType)
        {
            int nRet = VmError.IMVS_ERR_UNKOWN;
          
            nRet = ServerSDKAPI.GetContainerModuInfoByRelateModuID(CVmObjectBase.mhandle, nModuleID, ref nContainerModuleId, ref nContainerModuleType);

            return nRet;
        }

    }
}
