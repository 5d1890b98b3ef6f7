/*
 * Declares interop types: ROI structs with fixed byte layouts, ROI type and pixel format codes, a
 * fixed-size string buffer, and delegate signatures whose parameters are ImvsSdkDefine types. Each
 * ROI struct uses sequential layout with Pack = 1, so no padding is inserted and a float can sit
 * at offset 2, right after the two leading bytes. The trailing offset comments depend on this:
 * RoiAnnulus is 1 + 1 + 8 (RoiPoint) + 4 × 4 = 26 bytes. RoiPolygon always marshals all 128 vertex
 * slots, 2 + 4 + 128 × 8 = 1030 bytes, whatever nVertexNum holds. Reordering fields or changing
 * Pack shifts every later offset.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Policy;
using VM.PlatformSDKCS;

namespace VM.PlatformSDKCS
{
	/// <summary>
	/// 圆环
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RoiAnnulus
	{
	    /// <summary>Roi类型</summary>
	    public Byte                         bRoiType;           /* 'r', 'r', 1 */
		/// <summary>Roi版本号</summary>
	    public Byte                         bVersion;           /*  0  '\0',  1 */
		/// <summary>圆环中心点</summary>
	    public RoiPoint                     stCenterPoint;      /*  2 */
		/// <summary>内圆环半径</summary>
	    public float                        fInnerRadius;       /* 10 */
		/// <summary>外圆环半径</summary>
	    public float						fOuterRadius;       /* 14 */
		/// <summary>起始角度</summary>
	    public float						fStartAngle;        /* 18 */
		/// <summary>终止角度</summary>
	    public float						fEndAngle;          /* 22 */
	} ;                                                         /* 26 */


	/// <summary>
	/// 矩形框数据结构
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RoiBox
	{
		/// <summary>Roi类型</summary>
		public Byte                         bRoiType;       
		/// <summary>Roi版本号</summary>
	    public Byte                         bVersion;       
		/// <summary>框中间位置坐标指向原图的水平方向上的坐标</summary>
	    public float                        fCenterX;     
		/// <summary>框中间位置坐标指向原图的竖直方向上的坐标</summary>
	    public float						fCenterY;      
		/// <summary>框的宽度</summary>
	    public float						fWidth;       
		/// <summary>框的高度</summary>
	    public float						fHeight;     
		/// <summary> 框的角度，用于表示旋转矩形框</summary>
	    public float						fAngle;          
	} ;                                                        

	/// <summary>
	/// 圆形卡尺
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RoiCircleCaliper
	{
	    /// <summary>Roi类型</summary>
	    public Byte                         bRoiType;            /* 'r', 'r', 1 */
		/// <summary>Roi版本号</summary>
	    public Byte                         bVersion;            /*  0  '\0',  1 */
		/// <summary>圆心中间位置坐标指向原图的水平方向上的坐标</summary>
	    public float                        fCenterX;            /*  2 */
		/// <summary>圆心中间位置坐标指向原图的竖直方向上的坐标</summary>
	    public float						fCenterY;            /*  6 */
		/// <summary>外圆半径</summary>
	    public float						fOutterRadius;       /* 10 */
		/// <summary>起始角度</summary>
	    public float						fStartAngle;        /* 14 */
		/// <summary>终止角度</summary>
	    public float						fEndAngle;          /* 18 */
		/// <summary>环形卡尺区域宽度</summary>
	    public float						fWidth;              /* 22 */
		/// <summary>环形卡尺区域高度</summary>
	    public float						fHeight;             /* 26 */
		/// <summary>卡尺个数</summary>
	    public Int32                        nNum;               /* 30 */
	};                                                          /* 34 */


	/// <summary>
	/// 线性卡尺
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RoiLineCaliper
	{
	    /// <summary>Roi类型</summary>
	    public Byte                         bRoiType;           /* 'r', 'r', 1 */
		/// <summary>Roi版本号</summary>
	    public Byte                         bVersion;           /*  0  '\0',  1 */
		/// <summary>线的起始位置指向原图的水平方向上的坐标</summary>
	    public float                        fStartX;            /*  2 */
		/// <summary>线的起始位置指向原图的竖直方向上的坐标</summary>
	    public float						fStartY;            /*  6 */
		/// <summary>线的结束位置指向原图的水平方向上的坐标</summary>
	    public float						fEndX;              /* 10 */
		/// <summary>线的结束位置指向原图的竖直方向上的坐标</summary>
	    public float						fEndY;              /* 14 */
		/// <summary>线性卡尺区域宽度</summary>
	    public float						fWidth;              /* 18 */
		/// <summary>线性卡尺区域高度</summary>
	    public float						fHeight;             /* 22 */
		/// <summary>线性卡尺区域角度</summary>
	    public float						fAngle;             /* 26 */
		/// <summary>卡尺个数</summary>
	    public Int32                        nNum;               /* 30 */
	};                                                          /* 34 */

	/// <summary>
	/// 点
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RoiPoint
	{
	    /// <summary>*< 浮点二维点x坐标.</summary>
	    public float                        fX;
	    /// <summary>*< 浮点二维点y坐标.</summary>
	    public float						fY;
	};

	/// <summary>
	/// 多边形
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RoiPolygon
	{
	    /// <summary>Roi类型</summary>
	    public Byte                         bRoiType;           /* 'r', 'r', 1 */
		/// <summary>Roi版本号</summary>
	    public Byte                         bVersion;           /*  0  '\0',  1 */
		/// <summary>顶点个数</summary>
	    public UInt32                       nVertexNum;         /*  2 */ 
		/// <summary>存储所有顶点的坐标</summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
	    public RoiPoint[]                   stVertexPoints;     /*  6 */ 
	} ;

	/// <summary>
	/// 扇形卡尺
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RoiSectorCaliper
	{
	    /// <summary>Roi类型</summary>
	    public Byte                         bRoiType;            /* 'r', 'r', 1 */
		/// <summary>Roi版本号</summary>
	    public Byte                         bVersion;            /*  0  '\0',  1 */
		/// <summary>扇形卡尺起始边的的起点指向原图的横坐标值</summary>
	    public float                        fStartX;             /*  2 */
		/// <summary>扇形卡尺起始边的的起点指向原图的纵坐标值</summary>
	    public float						fStartY;             /*  6 */
		/// <summary>扇形卡尺终止边的就的终点指向原图的横坐标值</summary>
	    public float						fEndX;               /* 10 */
		/// <summary>扇形卡尺终止边的就的终点指向原图的纵坐标值</summary>
	    public float						fEndY;               /* 14 */
		/// <summary>扇形卡尺的半径</summary>
	    public float						fRadius;             /* 18 */
		/// <summary>卡尺的宽度</summary>
	    public float						fWidth;              /* 22 */
		/// <summary>卡尺的高度</summary>
	    public float						fHeight;             /* 26 */
		/// <summary>卡尺的个数</summary>
	    public Int32                        nNum;                /* 30 */
		/// <summary>表示选择较大还是较小的弧 0--小弧， 1--大弧</summary>
	    public Int32                        nLargeArc;           /* 34 */
		/// <summary>表示弧的方向 0--顺时针， 1--逆时针</summary>
	    public Int32                        nClockWise;          /* 38 */
	};                                                           /* 42 */

    /// <summary>
    /// 算法ROI类型
    /// </summary>
	public enum RoiType
	{
		/// <summary>
		/// The codes are sparse. Values 1 to 6 are used in order, and then the sector caliper jumps
		/// to 0x0A (10). Range checks or arrays indexed by this code must allow for the gap from 7
		/// to 9.
		/// </summary>
		ROI_TYPE_IMAGE          = 0x01, /* 'r', 'i'  原图 */
		/// <summary>
		/// Every code fits in a byte, the largest being 0x0A. That is the width of the Byte
		/// bRoiType field that every ROI struct except RoiPoint begins with. Moving a value between
		/// the enum and that field needs an explicit cast.
		/// </summary>
		ROI_TYPE_BOX            = 0x02, /* 'r', 'b'  矩形ROI */
		ROI_TYPE_ANNULUS        = 0x03, /* 'r', 'a'  圆环ROI */
		ROI_TYPE_POLYGON        = 0x04, /* 'r', 'p'  多边形ROI */
		ROI_TYPE_LINECALIPER    = 0x05, /* 'r', 'l'  直线卡尺ROI */
		ROI_TYPE_CIRCLECALIPER  = 0x06, /* 'r', 'c'  圆形卡尺ROI*/
		ROI_TYPE_SECTORCALIPER  = 0x0A, /* 'r', 's'  扇形卡尺ROI */
	} ;


    /// <summary>
    /// 像素格式
    /// </summary>
    public enum VMPixelFormat
    {
		/// <summary>
		/// Zero is default(VMPixelFormat), so a field of this type that was never set reads as
		/// VM_PIXEL_NULL rather than as any image format.
		/// </summary>
		VM_PIXEL_NULL = 0,
        VM_PIXEL_MONO_08 = 0x01080001,  //八位单色格式
        /// <summary>
        /// VM_PIXEL_RGB24_C3 and VM_PIXEL_RGB24_P3 have the same description but are different
        /// codes, so a comparison against one never matches the other. Code that accepts any 24-bit
        /// RGB input has to test both.
        /// </summary>
        VM_PIXEL_RGB24_C3 = 0x02180014,  // 三通道j24位RGB图像 
        VM_PIXEL_RGB24_P3 = 0x02180021, // 三通道24位RGB图像
        /// <summary>
        /// The two 3D formats use the PixelType_Gvsp_ prefix instead of VM_PIXEL_, so a search or
        /// switch built on the VM_PIXEL_ prefix leaves them out.
        /// </summary>
        PixelType_Gvsp_Coord3D_C16 = 0x011000B8,   // 16位C格式，三维图，2_16, 距离值，单通道
		PixelType_Gvsp_Coord3D_ABC16 = 0x023000B9 // 16位ABC格式，三维图，36_48, 三通道点云,点云坐标格式(x/y/z) 
    }

    /// <summary>
    /// 字符串数据结构
    /// </summary>
	public struct StringData
	{
		/// <summary>
		/// ByValTStr stores the text inline as a fixed 4096-unit buffer instead of a pointer. The
		/// struct gives no StructLayout or CharSet, so it marshals as sequential and ANSI. One unit
		/// of the buffer goes to the terminating null, and longer text is cut off.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4096)]
		public String                 strValue;
	};

    /// <summary>
    /// 处理任务信息反注册回调函数
    /// </summary>
    /// <param name="procedureUnregisterInfo">处理任务信息反注册信息结构体</param>
	public delegate void ProcedureUnRegisterCallBack(ImvsSdkDefine.IMVS_PROCEDURE_UNREGISTER_INFO procedureUnregisterInfo); 

    //处理任务执行状态回调 
    public delegate void ProcessExecuteStatusCallBack(ImvsSdkDefine.IMVS_PROC_CONTIEXECUTE_INFO_LIST statusInfo); 
    /// <summary>
    /// Like every delegate here, it returns void, so a handler cannot pass a result or error code
    /// back to whoever invokes it. Its only argument is the _LIST status type.
    /// </summary>
    public delegate void ReportModuleStatusCallBack(ImvsSdkDefine.IMVS_REPORT_MODULE_STATUS_INFO_LIST reportModuleStatusInfo);
 
    //工程导出开始 
    public delegate void ProcessExportBeginCallBack(ImvsSdkDefine.IMVS_EXPORT_PROCESS_BEGIN_INFO processExportBeginInfo); 
    //工程导出结束 
    public delegate void ProcessExportEndCallBack(ImvsSdkDefine.IMVS_EXPORT_PROCESS_END_INFO processExportEndInfo); 
    //工程导出进度 
    public delegate void ProcessExportProgressCallBack(ImvsSdkDefine.IMVS_EXPORT_PROCESS_PROGRESS_INFO processExportProgressInfo); 
    //工程导入开始 
    public delegate void ProcessImportBeginCallBack(ImvsSdkDefine.IMVS_IMPORT_PROCESS_BEGIN_INFO processImportBeginInfo); 
    //工程导入完成 
    public delegate void ProcessImportEndCallBack(ImvsSdkDefine.IMVS_IMPORT_PROCESS_END_INFO processImportEndInfo); 
    //工程导入工程库ID 
    public delegate void ProcessImportGuidCallBack(ImvsSdkDefine.IMVS_IMPORT_PROCESS_MODULE_ID_INFO_LIST processImportGuidInfoList); 
    //查找同名且为全局变量，提示有写一致性风险 
    public delegate void ProcessImportIgnoreGlobalVarCallBack(ImvsSdkDefine.IMVS_IMPORT_PROCESS_IGNOREGLOBALVAR_INFO processImportIgnoreGlobalVarInfo);    
    /// <summary>
    /// This delegate sits among the import callbacks, but its parameter type puts the words in the
    /// order PROCESS_IMPORT rather than IMPORT_PROCESS. A search for IMPORT_PROCESS will not find
    /// it.
    /// </summary>
    public delegate void ProcessImportInterfaceFileCallBack(ImvsSdkDefine.IMVS_PROCESS_IMPORT_INTERFACE_FILE_INFO processImportInterfaceFileInfo);
    //工程导入进度 
    public delegate void ProcessImportProgressCallBack(ImvsSdkDefine.IMVS_IMPORT_PROCESS_PROGRESS_INFO processImportProgressInfo); 
    //查找对象是否为缺失对象下的占位获取，如果为缺失对象占位，就不申请UI数据否则正常申请UI数据给ui模块 
    public delegate void ProcessImportUiDataCallBack(ImvsSdkDefine.IMVS_IMPORT_PROCESS_GET_UIDATA_INFO processImportUiDataInfo); 

    //处理任务信息注册回调函数
    /// <param name="processInfo">处理任务信息</param>
    public delegate void ProcessRegisterCallBack(ImvsSdkDefine.IMVS_PROCESS_INFO processInfo); 
    //代理端异常上报 
    public delegate void ProxyCrashNotice(ImvsSdkDefine.IMVS_PROXY_CRASH_SP_INFO proxyCrashInfo);
    //订阅算法推理结果数据 
    public delegate void ReportDataCallBack(ImvsSdkDefine.IMVS_ALGORITHM_INIT_RESULT_INFO algResultInfor);
    //订阅服务图像帧
    public delegate void ReportProxyImageInfoCallBack(ImvsSdkDefine.IMVS_REAL_MODE_IAMGE_TRANS_INFO_WITH_DATA image);
 
    //订阅服务器资源使用状态 
    public delegate void ResourceUsageCallBack(ImvsSdkDefine.IMVS_RESOURCE_USAGE_INFO resourceInfo);
 
    //方案变更
    public delegate void SolutionInfoCallBack(String solPath,String solPassword);
    /// <summary>
    /// This delegate takes no arguments, and unlike most delegates here its name has no CallBack
    /// suffix, so a search for that suffix misses it.
    /// </summary>
    public delegate void SetNeedShowSaveNotice();
    
	/// <summary>
	/// This delegate carries no data, so a handler learns only that the event happened and has to
	/// obtain any detail some other way.
	/// </summary>
	public delegate void SolutionRunEndCallBack();

    //服务端结果状态回调
    public delegate void ServerResultCallBack(ImvsSdkDefine.IMVS_MODULE_RESULT_INFO moduleResultInfo);
    /// <summary>
    /// This delegate is also parameterless and gives a handler nothing beyond the call itself.
    /// </summary>
    public delegate void ServerSeizedCallBack();

    //服务端状态回调
    public delegate void ServerStatusCallBack(ImvsSdkDefine.IMVS_SERVER_INFO moduleInfo);
 
    //订阅处理任务工程全局处理对象ID信息 
    public delegate void UIGlobalProcessObjectIDCallBack(ImvsSdkDefine.IMVS_GLOBAL_PROCESS_UI_OBJECT_INFO uiGlobalProcessObjectInfo);
    //处理工程变量变化通知使用回调函数 
    public delegate void VarValueChangedCallBack(ImvsSdkDefine.IMVS_VAR_REPORT_VALUE_INFO varChangeInfo);
    //模块工位状态通知使用回调函数 
    public delegate void WorkStatusCallBack(ImvsSdkDefine.IMVS_MODULE_WORK_STAUS workStatusInfo);

}
