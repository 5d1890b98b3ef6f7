using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static VM.PlatformSDKCS.ImvsSdkDefine;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 拿到的流程参数类
    /// </summary>
    public interface IVarModule
    {
        void VarValueReport(object obj);

        bool VarValueReportEnable { set; }

        event EventHandler VarValueReportEvent;

        /// <summary>
        /// 设置int数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="intList">int数组</param>
        void SetVarInt(string varName, int[] intList);

        /// <summary>
        /// 设置float数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="floatList">float数组</param>
        void SetVarFloat(string varName, float[] floatList);

        /// <summary>
        /// 设置string数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="stringList">string数组</param>
        void SetVarString(string varName, string[] stringList);

        /// <summary>
        /// 设置byte数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="stBytesData">byte数组</param>
        void SetVarByte(string varName, ByteArrayData stBytesData);

        /// <summary>
        /// 设置ImageBaseData值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="stImageData">ImageBaseData值</param>
        void SetVarImage(string varName, ImageBaseData stImageData);

        /// <summary>
        /// 设置Point数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="pointList">Point数组</param>
        void SetVarPoint(string varName, List<PointF> pointList);

        /// <summary>
        /// 设置RectBox数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="stRoiBox">RectBox数组</param>
        void SetVarBox(string varName, List<RectBox> stRoiBox);

        /// <summary>
        /// 设置Annulus数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="stAnnulus">Annulus数组</param>
        void SetVarAnnulus(string varName, List<Annulus> stAnnulus);

        /// <summary>
        /// 添加Ellipse
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="stEllipse">Ellipse数组</param>
        void SetVarEllipse(string varName, List<Ellipse> stEllipse);

        /// <summary>
        /// 添加struLine
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="stLine">Line</param>
        void SetVarLine(string varName, List<Line> stLine);

        /// <summary>
        /// 添加Rect
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="stRectF">Rect</param>
        void SetVarRect(string varName, List<RectF> stRectF);

        /// <summary>
        /// 添加Fixture
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="stFixture">fixture</param>
        void SetVarFixture(string varName, List<Fixture> stFixture);

        /// <summary>
        /// 添加Polygon
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <param name="stPolygon">polygon</param>
        void SetVarPolygon(string varName, List<Polygon> stPolygon);

        /// <summary>
        /// 获取int数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>int数组</returns>
        IntDataArray GetVarInt(string varName);

        /// <summary>
        /// 获取float数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>float数组</returns>
        FloatDataArray GetVarFloat(string varName);

        /// <summary>
        /// 获取string数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>string数组</returns>
        string[] GetVarString(string varName);

        /// <summary>
        /// 获取byte数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>byte数组</returns>
        ByteArrayData GetVarByte(string varName);

        /// <summary>
        /// 获取ImageBaseData的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>ImageBaseData</returns>
        ImageBaseData GetVarImage(string varName);

        /// <summary>
        /// 获取Point的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>Point数组</returns>
        List<PointF> GetVarPoint(string varName);

        /// <summary>
        /// 获取Line数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>Line数组</returns>
        List<Line> GetVarLine(string varName);

        /// <summary>
        /// 获取Ellipse数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>Ellipse数组</returns>
        List<Ellipse> GetVarEllipse(string varName);

        /// <summary>
        /// 获取RectBox数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>RectBox数组</returns>
        List<RectBox> GetVarBox(string varName);

        /// <summary>
        /// 获取Rect数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>Rect数组</returns>
        List<RectF> GetVarRect(string varName);

        /// <summary>
        /// 获取Annulus数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>Annulus数组</returns>
        List<Annulus> GetVarAnnulus(string varName);

        /// <summary>
        /// 获取Fixture数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>Fixture数组</returns>
        List<Fixture> GetVarFixture(string varName);

        /// <summary>
        /// 获取Polygon数组的值
        /// </summary>
        /// <param name="varName">节点名称</param>
        /// <returns>Polygon数组</returns>
        List<Polygon> GetVarPolygon(string varName);
    }


    /// <summary>
    /// 图像的格式
    /// </summary>
    public enum ImagePixelFormat
    {
        IMAGE_PIXEL_FORMAT_NULL = 0,              //无效的图像格式
        IMAGE_PIXEL_FORMAT_MONO8 = 1,             //灰度图 Gray
        IMAGE_PIXEL_FORMAT_RGB24 = 2,             //3通道24位图像 RGB
        IMAGE_PIXEL_FORMAT_RGB24_P3 = 3,          //3通道24位图像 RRRGGBBB
    }

    /// <summary>
    /// 结果内存拷贝模式
    /// </summary>
    public enum ModuResultMemoryTypeEnum
    {
        Memory_Shallow_Copy = 1,
        Memory_Deep_Copy = 2,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct InputStringData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4096)]
        public String strValue;

        /// <summary>
        /// 保留
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] strReserved;
    }

    /// <summary>
    /// 通用结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BytesData
    {
        /// <summary>
        /// 数据的长度
        /// </summary>
        public UInt32 nDataLen;

        /// <summary>
        /// 数据内存的首地址
        /// </summary>
        public IntPtr pData;

        /// <summary>
        /// 保留
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int32[] nReserved;
    }

    /// <summary>
    /// 模块统一运行开始状态的回调委托
    /// </summary>
    /// <param name="statusInfo"></param>
    public delegate void ModuleStartRunStatusCallBack(IMVS_STATUS_START_RUN_INFO statusInfo);

    /// <summary>
    /// 进程停止运行的状态回调
    /// </summary>
    /// <param name="statusInfo"></param>
    public delegate void ModuleStopRunProcessStatusCallBack(IMVS_STATUS_PROCESS_STOP_INFO statusInfo);

    /// <summary>
    /// 进程开启启动连续运行的状态回调
    /// </summary>
    /// <param name="statusInfo"></param>
    public delegate void ModuleStartContinuouslyProcessStatusCallBack(IMVS_STATUS_PROCESS_START_CONTINUOUSLY_INFO statusInfo);

    /// <summary>
    /// 模块统一运行停止状态的回调委托
    /// </summary>
    /// <param name="statusInfo"></param>
    public delegate void ModuleStopRunStatusCallBack(IMVS_STATUS_START_RUN_INFO statusInfo);

    /// <summary>
    /// 循环执行的状态回调委托
    /// </summary>
    /// <param name="statusInfo"></param>
    public delegate void ModuleContinousRunStatusCallBack(IMVS_STATUS_START_RUN_INFO statusInfo);

    /// <summary>
    /// 保存结果的回调接口函数（公开的接口）
    /// </summary>
    /// <param name="moduleResultsInfo"></param>
    public delegate void ModuleExecuteResultsCallBack(object moduleResultsInfo);

    /// <summary>
    /// 模块运行状态回调的回调函数（公开的接口）
    /// </summary>
    /// <param name="statusInfo"></param>
    public delegate void ModuleWorkStatusCallBack(IMVS_MODULE_WORK_STAUS statusInfo);

    /// <summary>
    /// 模块数据状态回调的回调函数（公开的接口）
    /// </summary>
    /// <param name="statusInfo"></param>
    public delegate void ModuleDataStatusCallBack(IMVS_MODULE_WORK_STAUS statusInfo);

    /// <summary>
    /// 模块XML回调的回调函数（公开的接口）
    /// </summary>
    /// <param name="xmlInfo"></param>
    public delegate void ModuleXmlinfoCallBack(IMVS_XML_INFO xmlInfo);

    /// <summary>
    /// 预加载回调的回调函数（公开的接口）
    /// </summary>
    /// <param name="loadModuleInfoList"></param>
    public delegate void ModelLoadWarn(IMVS_LOAD_MODULE_ERROR_INFO_LIST loadModuleInfoList);

    /// <summary>
    /// 方案执行掉过表执行显示回调的回调函数（公开的接口）
    /// </summary>
    /// <param name="chunkData"></param>
    /// <param name="targetData"></param>
    /// <param name="resultInfoList"></param>
    public delegate void ChunkResultExCallBack(IMVS_MODULE_CHUNK_VALUE_EX_Data chunkData, ref IMVS_MODULE_RESULT_INFO_EX_Data targetData,
                                                ref IMVS_MODULE_RESULT_INFO_LIST_EX_Data resultInfoList);
    /// <summary>
    /// 清除历史结果的回调
    /// </summary>
    /// <param name="clearInfo"></param>
    public delegate void ClearHistoryResultCallBack(IMVS_CLEAR_HISTORY_RESULT_INFO clearInfo);

    /// <summary>
    /// 结果展示回调的回调函数
    /// </summary>
    /// <param name="moduleResultExInfo"></param>
    public unsafe delegate void ModuleResultExCallBack(ref IMVS_MODULE_RESULT_INFO_LIST_EX moduleResultExInfo);

    /// <summary>
    /// 求解方案回传结果回调函数（公开的接口）
    /// </summary>
    /// <param name="moduleResultExInfo"></param>
    public delegate void ModuleResultExDataCallBack(IMVS_MODULE_RESULT_INFO_LIST_EX_Data moduleResultExInfo);

    /// <summary>
    /// 模块注册回调的回调函数（公开的接口）
    /// </summary>
    /// <param name="moduleInfo"></param>
    public delegate void ModuleRegisterCallBack(IMVS_MODULE_INFO moduleInfo);

    /// <summary>
    /// 模块非注册回调的回调函数（公开的接口）
    /// </summary>
    /// <param name="moduleInfo"></param>
    public delegate void ModuleUnRegisterCallBack(IMVS_EXCEPTION_HB_MODULE_INFO moduleInfo);

    /// <summary>
    /// 模块附加信息回调的回调函数（公开的接口）
    /// </summary>
    /// <param name="extraInfo"></param>
    public delegate void ModuleExtraInfoCallBack(IMVS_MODULE_RESULT_EXTRA_INFO extraInfo);

    /// <summary>
    /// client 端发送心跳，主要刷新计时
    /// </summary>
    public delegate void ClientHeartNotice();

    /// <summary>
    /// DataQueueReport接口回调
    /// </summary>
    /// <param name="dataQueueReportInfo"></param>
    public delegate void DataQueueReportDataCallBack(IMVS_REPORT_DATAQUEUE_INFO dataQueueReportInfo);

    /// <summary>
    /// 全局python单进程的回调（相机采集）
    /// </summary>
    /// <param name="cameraCollectInfo"></param>
    public delegate void CameraCollectCallBack(IMVS_CAMERA_COLLECT_INFO cameraCollectInfo);

    /// <summary>
    /// 全局python单进程的回调（acquisition_id相机连接状态）
    /// </summary>
    /// <param name="cameraConnectStatusInfo"></param>
    public delegate void CameraConnectStatusCallBack(IMVS_CAMERA_CONNECT_STATUS_INFO cameraConnectStatusInfo);

    /// <summary>
    /// 全局脚本状态回调
    /// </summary>
    /// <param name="globalScrptReportInfo"></param>
    public delegate void GlobalScriptReportCallBack(IMVS_GLOBALSCRIPT_REPORTDATA_INFO globalScrptReportInfo);

    /// <summary>
    /// 全局脚本崩溃通知
    /// </summary>
    /// <param name="gloabalScriptCrashInfo"></param>
    public delegate void GlobalScriptCrashMotice(IMVS_GLOBALSCRIPT_CRASH_INFO gloabalScriptCrashInfo);

    /// <summary>
    /// 通信数据上报回调
    /// </summary>
    /// <param name="reportDataInfo"></param>
    public delegate void CommunicationDataCallBack(IMVS_COMMU_REPORT_DATA_INFO reportDataInfo);

    /// <summary>
    /// 通信连接状态回调
    /// </summary>
    /// <param name="connectCollectInfo"></param>
    public delegate void CommuConnectCallBack(IMVS_COMMUNICATION_CONNECT_INFO connectCollectInfo);

    /// <summary>
    /// 加载完成后执行状态的回调委托
    /// </summary>
    /// <param name="stExecuteState"></param> 
    public delegate void ExecuteAfterLoad(IMVS_EXECUTE_STATE_AFTER_LOAD_INFO stExecuteState);

    /// <summary>
    /// 外部触发保存方案的回调
    /// </summary>
    public delegate void ModuleSolutionSaveByExtern();


    /// <summary>
    /// 求解方案加载开始回调
    /// </summary>
    /// <param name="solutionLoadBeginInfo"></param>
    public delegate void ModuleSolutionLoadBeginCallBack(IMVS_SOLUTION_LOAD_BEGEIN_INFO solutionLoadBeginInfo);

    /// <summary>
    /// 求解方案加载进度回调
    /// </summary>
    /// <param name="solutionLoadProcessInfo"></param>
    public delegate void ModuleSolutionLoadProcessCallBack(IMVS_SOLUTION_LOAD_PROCESS_INFO solutionLoadProcessInfo);


    /// <summary>
    /// 求解方案加载完成回调
    /// </summary>
    /// <param name="solutionLoadEndInfo"></param>
    public delegate void ModuleSolutionLoadEndCallBack(IMVS_SOLUTION_LOAD_END_INFO solutionLoadEndInfo);

    /// <summary>
    /// 求解方案加载Binary资源文件接口回调
    /// </summary>
    /// <param name="solutionLoadInterfaceFileInfo"></param>
    public delegate void ModuleSolutionInterfaceFileCallBack(IMVS_SOLUTION_LOAD_INTERFACE_FILE_INFO solutionLoadInterfaceFileInfo);

    /// <summary>
    /// 求解方案另存开始回调
    /// </summary>
    public delegate void ModuleSolutionSaveBeginCallBack(IMVS_SOLUTION_SAVE_BEGEIN_INFO solutionSaveBeginInfo);

    /// <summary>
    /// 求解方案另存进度回调
    /// </summary>
    /// <param name="solutionSaveProcessInfo"></param>
    public delegate void ModuleSolutionSaveProcessCallBack(IMVS_SOLUTION_SAVE_PROCESS_INFO solutionSaveProcessInfo);

    /// <summary>
    /// 求解方案另存完成回调
    /// </summary>
    /// <param name="solutionSaveEndInfo"></param>
    public delegate void ModuleSolutionSaveEndCallBack(IMVS_SOLUTION_SAVE_END_INFO solutionSaveEndInfo);


    /// <summary>
    /// 流程导出开始回调
    /// </summary>
    public delegate void GroupExportBeginCallBack(IMVS_EXPORT_GROUP_BEGIN_INFO groupExportBeginInfo);

    /// <summary>
    /// 流程导出进度回调
    /// </summary>
    /// <param name="groupExportProcessInfo"></param>
    public delegate void GroupExportProcessCallBack(IMVS_EXPORT_GROUP_PROGRESS_INFO groupExportProcessInfo);


    /// <summary>
    /// 流程导出完成回调
    /// </summary>
    /// <param name="groupExportEndInfo"></param>
    public delegate void GroupExportEndCallBack(IMVS_EXPORT_GROUP_END_INFO groupExportEndInfo);



    /// <summary>
    /// 流程导入开始回调
    /// </summary>
    /// <param name="groupImportBeginInfo"></param>
    public delegate void GroupImportBeginCallBack(IMVS_IMPORT_GROUP_BEGIN_INFO groupImportBeginInfo);

    /// <summary>
    /// 流程导入进度回调
    /// </summary>
    /// <param name="groupImportProcessInfo"></param>
    public delegate void GroupImportProcessCallBack(IMVS_IMPORT_GROUP_PROGRESS_INFO groupImportProcessInfo);

    /// <summary>
    /// 组流程导入GUID接口回调
    /// </summary>
    /// <param name="groupImportGuidInfoList"></param>
    public delegate void GroupImportGuidCallBack(IMVS_GROUP_NEW_MODULEID_NAME_INFO_LIST groupImportGuidInfoList);

    /// <summary>
    /// 组流程导入Binary资源文件接口回调
    /// </summary>
    /// <param name="groupImportInterfaceFileInfo"></param>
    public delegate void GroupImportInterfaceFileCallBack(IMVS_GROUP_IMPORT_INTERFACE_FILE_INFO groupImportInterfaceFileInfo);

    /// <summary>
    /// 组流程导入获取UIData回调
    /// </summary>
    /// <param name="groupImportUiDataInfo"></param>
    public delegate void GroupImportUiDataCallBack(IMVS_IMPORT_GROUP_GET_UIDATA_INFO groupImportUiDataInfo);

    /// <summary>
    /// 组流程导入完成回调
    /// </summary>
    /// <param name="groupImportEndInfo"></param>
    public delegate void GroupImportEndCallBack(IMVS_IMPORT_GROUP_END_INFO groupImportEndInfo);

    /// <summary>
    /// client 加密狗的使用情况
    /// </summary>
    public delegate void DongleCallBack(IMVS_DONGLE_INFO moduleInfo);



    /// <summary>
    /// 关闭方案回调
    /// </summary>
    /// <param name="closeSolInfo"></param>
    public delegate void CloseSolutionCallBack(IMVS_CLOSE_SOLUTION_STATUS_INFO closeSolInfo);
}
