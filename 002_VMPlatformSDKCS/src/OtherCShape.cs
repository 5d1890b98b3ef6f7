/*
 * Defines shape and result data objects that report their kind through BaseDataType, and turns
 * native vision-module results into managed objects. Polygon and Ellipse write their values into a
 * flat byte array of three int header words followed by their numbers. They read that layout back
 * only when the header words match. MatchOutline holds a pending native pointer or shared memory
 * object and builds its point list on the first read of MatchOutlinePoints. COriginalModuleResult
 * copies a native result list into managed arrays once, in its constructor, and OutputItem<T>
 * later pulls one named value out of a result, either through a matching public property or by
 * scanning those arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;
using DorderixExternalCall.Common;

namespace VM.PlatformSDKCS
{
    /// <summary> 
    /// 多边形类
    /// </summary>
    public class Polygon : IBaseData
    {
        /// <summary>
        /// Leaves VertexPoints null, so assign it or call SetDataForMVDConvert with a matching
        /// buffer before GetDataForMVDConvert, whose LINQ Count() call throws ArgumentNullException
        /// on a null array.
        /// </summary>
        public Polygon()
        {
        }

        public Polygon(PointF[] vertexPoints)
        {
            // Stores the caller's array itself, so later changes to its elements show up in this
            // polygon.
            this.VertexPoints = vertexPoints;
        }

        /// <summary>
        /// 顶点坐标
        /// </summary>
        public PointF[] VertexPoints { get; set; }

        /// <summary>
        /// 属于二级类对象的派生对象
        /// </summary>
        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get
            {
                return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_POLYGON;
            }
        }

        public byte[] GetDataForMVDConvert()
        {
            // Copies the vertices into a PolygonCommon first and serialises from that copy: header
            // words 0, 1 and 9, then the vertex count, then X and Y for each vertex, each
            // converted by DataTransf.
            MvdSdkResultCommon.PolygonCommon infoTemp = new MvdSdkResultCommon.PolygonCommon();
            // Count() here is the LINQ extension and gives the array length; an empty array gives
            // a zero count and a payload of the four leading ints only.
            infoTemp.PointNum = VertexPoints.Count();
            infoTemp.VertexPoints = new MvdSdkResultCommon.PointFCommon[infoTemp.PointNum];
            for (int i = 0; i < infoTemp.PointNum; i++)
            {
                infoTemp.VertexPoints[i] = new MvdSdkResultCommon.PointFCommon();
                infoTemp.VertexPoints[i].X = VertexPoints[i].X;
                infoTemp.VertexPoints[i].Y = VertexPoints[i].Y;
            }

            List<byte> lstValue = new List<byte>();

            int unOperType = 0;
            int nResultType = 1;
            // The third header word, 9, is the value Polygon's SetDataForMVDConvert requires
            // before it reads any points.
            int nOutputType = 9;

            lstValue.AddRange(DataTransf.IntToByte(unOperType));
            lstValue.AddRange(DataTransf.IntToByte(nResultType));
            lstValue.AddRange(DataTransf.IntToByte(nOutputType));
            // The count goes ahead of the coordinates so a reader knows how many X,Y pairs follow.
            lstValue.AddRange(DataTransf.IntToByte(infoTemp.PointNum));
            for (int i = 0; i < infoTemp.PointNum; i++)
            {
                lstValue.AddRange(DataTransf.FloatToByte(infoTemp.VertexPoints[i].X));
                lstValue.AddRange(DataTransf.FloatToByte(infoTemp.VertexPoints[i].Y));
            }

            return lstValue.ToArray();

        }
        /// <summary>
        /// Reads with BitConverter at fixed 4-byte steps: header ints at bytes 0, 4 and 8, the
        /// vertex count at byte 12, then X,Y float pairs from byte 16. If the header words are not
        /// 0, 0 and 9, the method returns without touching VertexPoints.
        /// </summary>
        public void SetDataForMVDConvert(byte[] inputPolygonCommon)
        {
            int dataLength = 4;
            int taskID = BitConverter.ToInt32(inputPolygonCommon, 0);
            int algorithmType = BitConverter.ToInt32(inputPolygonCommon, dataLength);
            int outputBodyDataSize = BitConverter.ToInt32(inputPolygonCommon, 2 * dataLength);
            if (taskID == 0 && algorithmType == 0 && outputBodyDataSize == 9)
            {
                int byteLen = 4;
                // A buffer shorter than 16 + 8 × num bytes makes BitConverter throw partway
                // through the loop, after VertexPoints has already been replaced by the new array;
                // a negative num throws when the array is created.
                int num = BitConverter.ToInt32(inputPolygonCommon, 3 * byteLen);
                // ptIndex is pre-incremented before each read, so with num = 2 the first vertex
                // comes from bytes 16 and 20 and the second from bytes 24 and 28, 32 bytes in all.
                int ptIndex = 3;

                this.VertexPoints = new PointF[num];
                for (int i = 0; i < num; i++)
                {
                    // Setting X and Y through the array element changes the stored PointF in
                    // place, because an array element of struct type is a variable rather than a
                    // copy.
                    this.VertexPoints[i] = new PointF();
                    this.VertexPoints[i].X = BitConverter.ToSingle(inputPolygonCommon, (++ptIndex) * byteLen);
                    this.VertexPoints[i].Y = BitConverter.ToSingle(inputPolygonCommon, (++ptIndex) * byteLen);
                }
            }
        }
    }

    /// <summary>
    /// 工装类
    /// </summary>
    public class DefectFixture : IBaseData
    {
        /// <summary>
        /// All four measurements start at zero.
        /// </summary>
        public DefectFixture()
        {
            this.MinWidth = 0;
            this.MaxWidth = 0;
            this.AverageWidth = 0;
            this.ApproximateArea = 0;
        }

        public DefectFixture(float minWidth, float maxWidth, float averageWidth, float approximateArea)
        {
            this.MinWidth = minWidth;
            this.MaxWidth = maxWidth;
            this.AverageWidth = averageWidth;
            this.ApproximateArea = approximateArea;
        }

        /// <summary>
        /// 最小宽度
        /// </summary>
        public float MinWidth { get; set; }

        /// <summary>
        /// 最大宽度
        /// </summary>
        public float MaxWidth { get; set; }

        /// <summary>
        /// 平均宽度
        /// </summary>
        public float AverageWidth { get; set; }

        /// <summary>
        /// 近似面积
        /// </summary>
        public float ApproximateArea { get; set; }

        /// <summary>
        /// 属于二级类对象的派生对象
        /// </summary>
        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get
            {
                return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_DEFECT_FIXTURE;
            }
        }

        public byte[] GetDataForMVDConvert()
        {
            return null;
        }
        public void SetDataForMVDConvert(byte[] inputDefectFixtureCommon)
        {
            
        }
    }

    /// <summary>
    /// 单个匹配轮廓点
    /// </summary>
    [Serializable]
    public struct MatchPoint
    {
        /// <summary>
        /// Parameters map by position: the first float to MatchOutlineX, the second to
        /// MatchOutlineY, the third to MatchOutlineScore and the int to MatchOutlineIndex.
        /// MatchOutline reinterprets raw memory as this struct, so its field order and types decide
        /// how native bytes are read.
        /// </summary>
        public MatchPoint(float minWidth, float maxWidth, float averageWidth, int approximateArea)
        {
            this.MatchOutlineX = minWidth;
            this.MatchOutlineY = maxWidth;
            this.MatchOutlineScore = averageWidth;
            this.MatchOutlineIndex = approximateArea;
        }
        /// <summary>
        /// 产品定位点X
        /// </summary>
        public float MatchOutlineX { get; set; }
        /// <summary>
        /// 产品定位点Y
        /// </summary>
        public float MatchOutlineY { get; set; }
        /// <summary>
        /// 单个产品定位轮廓分数
        /// </summary>
        public float MatchOutlineScore { get; set; }
        /// <summary>
        /// 单个产品定位轮廓索引
        /// </summary>
        public int MatchOutlineIndex { get; set; }
    }

    /// <summary>
    /// 匹配轮廓类
    /// </summary>
    public class MatchOutline : IBaseData
    {
        /// <summary>
        /// Holds the materialised list, which reflects native data only after the getter has
        /// drained any pending dataPtr or sharedMemObj source.
        /// </summary>
        private List<MatchPoint> matchOutlinePoints;        // 匹配轮廓结果
        /// <summary>
        /// Pending shared memory source, set from elsewhere in the assembly; the getter reads it
        /// once and then clears it.
        /// </summary>
        internal SharedMemoryItemVM sharedMemObj = null;
        /// <summary>
        /// Pending raw pointer to dataLen bytes of MatchPoint records; the getter resets it and
        /// dataLen to zero after one read, so the pointer is not used again.
        /// </summary>
        internal IntPtr dataPtr = IntPtr.Zero;
        internal uint dataLen = 0;

        /// <summary>
        /// Starts with an empty list, so reading MatchOutlinePoints with no pending native source
        /// returns an empty list rather than null.
        /// </summary>
        public MatchOutline()
        {
            this.MatchOutlinePoints = new List<MatchPoint>();
        }

        /// <summary>
        /// Stores the caller's list by reference; with no pending source the getter returns this
        /// same list.
        /// </summary>
        public MatchOutline(List<MatchPoint> matchOutlinePoints)
        {
            this.MatchOutlinePoints = matchOutlinePoints;
        }

        /// <summary>
        /// 匹配轮廓结果
        /// </summary>
        public List<MatchPoint> MatchOutlinePoints
        {
            get
            {
                // The pointer source is read first and shared memory second, so when both are
                // pending the shared memory contents replace the pointer results. Each source is
                // cleared after use, so native memory is read on the first get only and later gets
                // return the cached list.
                if (IntPtr.Zero != dataPtr)
                {
                    SetDataByDataPtr();
                    dataPtr = IntPtr.Zero;
                    dataLen = 0;
                }

                if (null != sharedMemObj)
                {
                    SetDataPtrBySharedMem();
                    sharedMemObj = null;
                }

                return matchOutlinePoints;
            }
            // Assigning here leaves dataPtr and sharedMemObj untouched, so if either is still
            // pending the next get replaces the assigned list with native data.
            set { this.matchOutlinePoints = value; }
        }

        /// <summary>
        /// 使用共享内存来设置数据结果
        /// </summary>
        private unsafe void SetDataPtrBySharedMem()
        {
            // Resetting first means a null data pointer from shared memory leaves an empty list,
            // not the previous contents.
            matchOutlinePoints = new List<MatchPoint>();
            if (null != sharedMemObj)
            {
                IntPtr dataPtr = sharedMemObj.GetDataPtr();
                if (IntPtr.Zero != dataPtr)
                {
                    int dataSize = Marshal.SizeOf(typeof(MatchPoint));
                    // Integer division drops a trailing partial record: MatchPoint marshals as
                    // three floats and an int, 16 bytes, so a DataLen of 40 gives two entries and
                    // the last 8 bytes are ignored.
                    int lineCount = (int)sharedMemObj.DataLen / dataSize;
                    // The memory is read directly as MatchPoint records, so its producer has to
                    // lay them out exactly as the struct: X, Y and score as 4-byte floats, then
                    // the int index.
                    MatchPoint* ptResult = (MatchPoint*)dataPtr.ToPointer();
                    matchOutlinePoints = new List<MatchPoint>(lineCount);
                    for (int i = 0; i < lineCount; i++)
                    {
                        // Each record is copied by value into the managed list, so the list does
                        // not refer back to the native memory.
                        matchOutlinePoints.Add(ptResult[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 使用转tlv中的数据指针来设置结果
        /// </summary>
        private unsafe void SetDataByDataPtr()
        {
            // Same copy as SetDataPtrBySharedMem but from the dataPtr and dataLen pair; a dataLen
            // smaller than one record gives an empty list.
            matchOutlinePoints = new List<MatchPoint>();
            if (IntPtr.Zero != dataPtr)
            {
                int dataSize = Marshal.SizeOf(typeof(MatchPoint));
                int lineCount = (int)dataLen / dataSize;
                MatchPoint* ptResult = (MatchPoint*)dataPtr.ToPointer();
                matchOutlinePoints = new List<MatchPoint>(lineCount);
                for (int i = 0; i < lineCount; i++)
                {
                    matchOutlinePoints.Add(ptResult[i]);
                }
            }
        }

        /// <summary>
        /// 属于二级类对象的派生对象
        /// </summary>
        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get
            {
                return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_MATCHOUTLINE;
            }
        }

        public byte[] GetDataForMVDConvert()
        {
            return null;
        }
        public void SetDataForMVDConvert(byte[] inputMatchOutlineCommon)
        {
            
        }
    }

    /// <summary>
    /// 定位类
    /// </summary>
    public class Fixture : IBaseData
    {
        /// <summary>
        /// All eight values start at zero, including both scale pairs, so a default Fixture carries
        /// a scale of 0 rather than 1.
        /// </summary>
        public Fixture()
        {
            this.stInitPoint = new PointF();
            this.fInitAngle = 0;
            this.fInitScaleX = 0;
            this.fInitScaleY = 0;
            this.stRunPoint = new PointF();
            this.fRunAngle = 0;
            this.fRunScaleX = 0;
            this.fRunScaleY = 0;
        }

        /// <summary>
        /// Arguments are assigned in order to the Init and Run properties, with no range checks.
        /// </summary>
        public Fixture(PointF InitPoint, float InitAngle, float InitScaleX, float InitScaleY,
            PointF RunPoint, float RunAngle, float RunScaleX, float RunScaleY)
        {
            this.stInitPoint = InitPoint;
            this.fInitAngle = InitAngle;
            this.fInitScaleX = InitScaleX;
            this.fInitScaleY = InitScaleY;
            this.stRunPoint = RunPoint;
            this.fRunAngle = RunAngle;
            this.fRunScaleX = RunScaleX;
            this.fRunScaleY = RunScaleY;
        }

        /// <summary>
        /// 定位初始点
        /// </summary>
        public PointF stInitPoint { get; set; }

        /// <summary>
        /// 定位初始角度
        /// </summary>
        public float fInitAngle { get; set; }

        /// <summary>
        /// 定位初始缩放倍率X
        /// </summary>
        public float fInitScaleX { get; set; }
        /// <summary>
        /// 定位初始缩放倍率Y
        /// </summary>
        public float fInitScaleY { get; set; }

        /// <summary>
        /// 定位运行点
        /// </summary>
        public PointF stRunPoint { get; set; }

        /// <summary>
        /// 定位运行角度
        /// </summary>
        public float fRunAngle { get; set; }

        /// <summary>
        /// 定位运行缩放倍率X
        /// </summary>
        public float fRunScaleX { get; set; }
        /// <summary>
        /// 定位运行缩放倍率Y
        /// </summary>
        public float fRunScaleY { get; set; }

        /// <summary>
        /// 属于二级类对象的派生对象
        /// </summary>
        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get
            {
                return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_FIXTURE;
            }
        }

        public byte[] GetDataForMVDConvert()
        {
            return null;
        }
        public void SetDataForMVDConvert(byte[] inputFixtureCommon)
        {
            
        }
    }

    /// <summary>
    /// 椭圆类
    /// </summary>
    public class Ellipse : IBaseData
    {
        public Ellipse()
        {
            this.CenterPoint = new PointF();
            this.MajorRadius = 0;
            this.MinorRadius = 0;
            this.Angle = 0;
        }

        public Ellipse(PointF centerPoint, float majorradius, float minorradius, float angle)
        {
            this.CenterPoint = centerPoint;
            this.MajorRadius = majorradius;
            this.MinorRadius = minorradius;
            this.Angle = angle;
        }

        /// <summary>
        /// 中心点
        /// </summary>
        public PointF CenterPoint { get; set; }


        /// <summary>
        /// 长半轴
        /// </summary>
        public float MajorRadius { get; set; }

        /// <summary>
        /// 短半轴
        /// </summary>
        public float MinorRadius { get; set; }

        /// <summary>
        /// 旋转角度
        /// </summary>
        public float Angle { get; set; }

        /// <summary>
        /// 属于二级类对象的派生对象
        /// </summary>
        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get
            {
                return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_ELLIPSE;
            }
        }

        public byte[] GetDataForMVDConvert()
        {
            // Writes header words 0, 1 and 10, then center X, center Y, MajorRadius, MinorRadius
            // and Angle, the order SetDataForMVDConvert reads back.
            MvdSdkResultCommon.EllipseCommon infoTemp = new MvdSdkResultCommon.EllipseCommon();
            infoTemp.CenterPoint.X = this.CenterPoint.X;
            infoTemp.CenterPoint.Y = this.CenterPoint.Y;
            infoTemp.MajorRadius = this.MajorRadius;
            infoTemp.MinorRadius = this.MinorRadius;
            infoTemp.Angle = this.Angle;

            List<byte> lstValue = new List<byte>();

            int unOperType = 0;
            int nResultType = 1;
            int nOutputType = 10;

            lstValue.AddRange(DataTransf.IntToByte(unOperType));
            lstValue.AddRange(DataTransf.IntToByte(nResultType));
            lstValue.AddRange(DataTransf.IntToByte(nOutputType));
            lstValue.AddRange(DataTransf.FloatToByte(infoTemp.CenterPoint.X));
            lstValue.AddRange(DataTransf.FloatToByte(infoTemp.CenterPoint.Y));
            lstValue.AddRange(DataTransf.FloatToByte(infoTemp.MajorRadius));
            lstValue.AddRange(DataTransf.FloatToByte(infoTemp.MinorRadius));
            lstValue.AddRange(DataTransf.FloatToByte(infoTemp.Angle));

            return lstValue.ToArray();
        }
        /// <summary>
        /// Accepts the buffer only when its header words read 0, 0 and 10; otherwise all properties
        /// keep their values.
        /// </summary>
        public void SetDataForMVDConvert(byte[] inputEllipseCommon)
        {
            int dataLength = 4;
            int taskID = BitConverter.ToInt32(inputEllipseCommon, 0);
            int algorithmType = BitConverter.ToInt32(inputEllipseCommon, dataLength);
            int outputBodyDataSize = BitConverter.ToInt32(inputEllipseCommon, 2 * dataLength);
            if (taskID == 0 && algorithmType == 0 && outputBodyDataSize == 10)
            {
                // The five floats sit at bytes 12, 16, 20, 24 and 28, so a valid buffer is at
                // least 32 bytes, and a shorter one makes BitConverter throw after some properties
                // may already be set.
                int byteLen = 4;
                // CenterPoint gets a new PointF rather than having X and Y set through the
                // property, because the getter returns a copy of the struct and a change to that
                // copy would not reach the stored value.
                this.CenterPoint = new PointF(BitConverter.ToSingle(inputEllipseCommon, 3 * byteLen),
                    BitConverter.ToSingle(inputEllipseCommon, 4 * byteLen));
                this.MajorRadius = BitConverter.ToSingle(inputEllipseCommon, 5 * byteLen);
                this.MinorRadius = BitConverter.ToSingle(inputEllipseCommon, 6 * byteLen);
                this.Angle = BitConverter.ToSingle(inputEllipseCommon, 7 * byteLen);
            }
        }
    }

    /// <summary>
    /// 位姿类
    /// </summary>
    public class Posture
    {
        public Posture()
        {
            stPoint = new PointF();
            R = 0;
        }

        public Posture(PointF centerPoint, float r)
        {
            this.stPoint = centerPoint;
            this.R = r;
        }

        /// <summary>
        /// 位姿坐标
        /// </summary>
        public PointF stPoint { get; set; }

        /// <summary>
        /// 圆半径
        /// </summary>
        public float R { get; set; }
    }
    /// <summary>
    /// 检测结果输出项，包含给定其他输出项, 入参泛型动态关联数据类型
    /// </summary>
    public class OutputItem<T> where T : new()
    {
        /// <summary>
        /// value holds new T() until a lookup succeeds. isValueAssigned then stops further lookups,
        /// so the first successful result is kept even if the module result later changes.
        /// </summary>
        private T value;
        private bool isValueAssigned;

        /// <summary>
        /// 持有单个输出项公共属性结果的模块结果类
        /// </summary>
        public CModuleResultBase RefModuResults { get; set; }

        /// <summary>
        /// 输出名
        /// </summary>
        public string[] Names { get; set; }
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public OutputItem()
        {
            value = new T();
            isValueAssigned = false;
        }
        /// <summary>
        /// 有参构造函数
        /// </summary>
        public OutputItem(CModuleResultBase moduResults, string[] outputNames)
        {
            // Both arguments are stored by reference, and no lookup happens until the first
            // GetOutputValue call.
            RefModuResults = moduResults;
            Names = outputNames;
            value = new T();
            isValueAssigned = false;
        }

        /// <summary>
        /// 统一的输出方式(仅无参暂不能参与后面算法流程的用值方式)
        /// </summary>
        /// <returns>指定输出类型的值</returns>
        public T GetOutputValue()
        {
            // A lookup runs only while nothing has been assigned and both RefModuResults and a
            // non-empty Names are present. Only Names[0] is used, so any further names have no
            // effect here.
            if (!isValueAssigned && RefModuResults != null && Names != null && Names.Length > 0)
            {
                object output = null;
                // A public property with that exact name on the runtime result type takes
                // priority. For example, T = float with Names[0] = "ModuRunTime" reads the float
                // property inherited from CModuleResultBase and assigns it.
                System.Reflection.PropertyInfo property = RefModuResults.GetType().GetProperty(Names[0]);
                COriginalModuleResult original = RefModuResults as COriginalModuleResult;
                if (property != null)
                {
                    output = property.GetValue(RefModuResults, null);
                }
                else if (original != null)
                {
                    // With no such property, entries are scanned in order and GetValueFromServer
                    // runs on each one before its name is compared, so every entry up to the match
                    // is fetched. The first value of the first matching entry that has any values
                    // is taken.
                    foreach (ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX_Data info in original.astModuleResultInfo)
                    {
                        Array values = ModuleManager.GetValueFromServer(info);
                        if (info.strParamName == Names[0] && values != null && values.Length > 0)
                        {
                            output = values.GetValue(0);
                            break;
                        }
                    }
                }
                // The type test needs an exact match for value types: a boxed float does not pass
                // as T = double, and a null output never passes. value then stays new T(), and the
                // lookup repeats on the next call.
                if (output is T)
                {
                    value = (T)output;
                    isValueAssigned = true;
                }
            }
            if (this.value is ImageBaseData)
            {
            }
            // Returns the cached result once assigned, otherwise the new T() created in the
            // constructor.
            return this.value;
        }
    }
    /// <summary>
    /// 模块公共结果父类型
    /// </summary>
    public abstract class CModuleResultBase
    {
        public CModuleResultBase()
        {
            // All three start at zero; their setters are internal, so only code in this assembly
            // can change them.
            this.ErrorCode = 0;
            this.ExecuteCount = 0;
            this.ModuRunTime = 0;
        }

        public virtual uint ErrorCode { get; internal set; }

        public virtual float ModuRunTime { get; internal set; }
        internal uint ExecuteCount { get; set; }
    }

    /// <summary>
    /// 输出模型图像结果类
    /// </summary>
    public class COriginalModuleResult : CModuleResultBase
    {
        //封装取出数据
        private COriginalModuleResult() { }

        /// <summary>
        /// Converts the native result list in one pass: scalar header fields first, then the
        /// optional end time, then each of nResultNum parameter entries through NativeData2Data.
        /// </summary>
        public COriginalModuleResult(ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX stModuleResult)
        {
            // These fill the n-prefixed properties of this class; the inherited ErrorCode,
            // ModuRunTime and ExecuteCount keep their base zero values here.
            this.nStatus = stModuleResult.nStatus;
            this.nErrorCode = stModuleResult.nErrorCode;
            this.nProcessID = stModuleResult.nProcessID;
            this.nModuleID = stModuleResult.nModuleID;
            this.fModuleTime = stModuleResult.fModuleTime;
            this.fAlgorithmTime = stModuleResult.fAlgorithmTime;
            this.bInCycle = stModuleResult.bInCycle;
            this.bIsSelfExecute = stModuleResult.bIsSelfExecute;
            this.strPubAddress = stModuleResult.strPubAddress;
            this.nExecuteCount = stModuleResult.nExecuteCount;
            ImvsSdkDefine.IMVS_MODULE_RESULT_RESERVED_INFO nativeData = new ImvsSdkDefine.IMVS_MODULE_RESULT_RESERVED_INFO();
            // The reserved block is optional; with a zero pointer dtEndTime stays at
            // default(DateTime).
            if (IntPtr.Zero != stModuleResult.pstResultReservedInfo)
            {
                nativeData = (ImvsSdkDefine.IMVS_MODULE_RESULT_RESERVED_INFO)Marshal.PtrToStructure(stModuleResult.pstResultReservedInfo,
                    typeof(ImvsSdkDefine.IMVS_MODULE_RESULT_RESERVED_INFO));
                this.dtEndTime = GetDateTime(nativeData.nRstTime, nativeData.nMilliSec);
            }

            this.nResultNum = stModuleResult.nResultNum;

            // nResultNum sets both the managed array size and the number of native structures read
            // from pInfo, so the indexes line up one to one.
            astModuleResultInfo = new ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX_Data[nResultNum];
            ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] arrNativeDatas = ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX>(stModuleResult.pInfo, stModuleResult.nResultNum);
            for (int i = 0; i < nResultNum; ++i)
            {
                ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX nativeData1 = arrNativeDatas[i];
                astModuleResultInfo[i].strParamName = StringUtil.UTF8GetString((arrNativeDatas[i].strParamName));
                // NativeData2Data fills the entry in place through ref, including strParamName
                // again from the same native field.
                NativeData2Data(nativeData1, ref astModuleResultInfo[i]);
            }
        }

        //公共数据
        public uint nStatus { get; internal set; }
        public uint nErrorCode { get; internal set; }
        public uint nProcessID { get; internal set; }
        public uint nModuleID { get; internal set; }
        public float fModuleTime { get; internal set; }
        public float fAlgorithmTime { get; internal set; }
        public uint bInCycle { get; internal set; }
        public uint bIsSelfExecute { get; internal set; }
        public string strPubAddress { get; internal set; }
        public uint nExecuteCount { get; internal set; }

        public DateTime dtEndTime { get; internal set; }

        public int nResultNum { get; internal set; }
        public ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX_Data[] astModuleResultInfo { get; internal set; }


        #region 私有函数
        /// <summary>
        /// 根据秒和毫秒返回时间
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="milliSec"></param>
        /// <returns></returns>
        private DateTime GetDateTime(Int64 sec, int milliSec)
        {
            // DateTime ticks are 100 ns, so seconds scale by 10,000,000 and milliseconds by
            // 10,000; sec = 2 and milliSec = 250 give 22,500,000 ticks, 2.25 s after the epoch.
            long lTime = sec * 10000000 + milliSec * 10000;
            TimeSpan toNow = new TimeSpan(lTime);
            // The span is added to the Unix epoch and the result is then shifted by the machine's
            // current time zone.
            DateTime time = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1).Add(toNow));
            return time;
        }

        /// <summary>
        /// 将大对象转换为托管数据结构，主要是图像，chunk，bytedata数据的处理
        /// </summary>
        /// <param name="nativeData"></param>
        /// <param name="targetData"></param>
        private void LargeObject(ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX nativeData, ref ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data targetData)
        {
            // NativeData2Data always passes a freshly created object, so this null branch is not
            // taken from there.
            if (targetData == null)
                targetData = new ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data();
            // In both memory-address modes the native strValue is kept as the address and no bytes
            // are read. Any other mode treats pData and nLen as a data block and hands them to
            // FillData.
            if (nativeData.nUseRealData == (uint)ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_USE_DATA.IMVS_CHUNK_VALUE_USE_MEMORY_ADDRESS
                || nativeData.nUseRealData == (uint)ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_USE_DATA.IMVS_CHUNK_VALUE_USE_MEMORY_ADDRESS_LOAD_FILE)
            {
                targetData.IsMemory = true;
                targetData.MemoryAddress = nativeData.strValue;
            }
            else
            {
                targetData.MemoryPtr = nativeData.pData;
                targetData.Size = (int)nativeData.nLen;
                targetData.FillData();
            }
            // MemoryType is recorded in every branch, so a reader can tell which of the two forms
            // was filled.
            targetData.MemoryType = nativeData.nUseRealData;
        }
        /// <summary>
        /// 底层参数结构转换至托管数据结构
        /// </summary>
        /// <param name="nativedata">底层数据结构</param>
        /// <param name="targeData">托管数据结构</param>
        private void NativeData2Data(ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX nativedata, ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX_Data targeData)
        {
            // Name, type, count and status are copied for every entry, even when the type falls to
            // the default case and no values are read.
            targeData.strParamName = StringUtil.UTF8GetString(nativedata.strParamName);
            targeData.nParamType = nativedata.nParamType;
            targeData.nValueNum = nativedata.nValueNum;
            targeData.nValueStatus = nativedata.nValueStatus;
            switch (targeData.nParamType)
            {
                case (uint)ImvsSdkDefine.IMVS_MODULE_VALUE_TYPE.IMVS_MODULE_INT:
                    // A zero nValueStatus gives a one-element placeholder of 0 instead of reading
                    // the native pointer, so consumers see at least one value. The float, string
                    // and double cases follow the same rule, with 0 or an empty string.
                    if (nativedata.nValueStatus == 0)
                    {
                        targeData.pIntValue = new Int32[] { 0 };
                    }
                    else
                    {
                        // Otherwise nValueNum values are read from the native int pointer.
                        targeData.pIntValue = ExternalCallHelper.IntPtr2Ts<Int32>(nativedata.pIntValue, nativedata.nValueNum);
                    }
                    break;
                case (uint)ImvsSdkDefine.IMVS_MODULE_VALUE_TYPE.IMVS_MODULE_FLOAT:
                    if (nativedata.nValueStatus == 0)
                    {
                        targeData.pFloatValue = new Single[] { 0 };
                    }
                    else
                    {
                        targeData.pFloatValue = ExternalCallHelper.IntPtr2Ts<Single>(nativedata.pFloatValue, nativedata.nValueNum);
                    }
                    break;
                case (uint)ImvsSdkDefine.IMVS_MODULE_VALUE_TYPE.IMVS_MODULE_STRING:
                    if (nativedata.nValueStatus == 0)
                    {
                        targeData.pStringValue = new ImvsSdkDefine.IMVS_MODULE_STRING_VALUE_EX[] { 
										        new ImvsSdkDefine.IMVS_MODULE_STRING_VALUE_EX{ strValue = "" }
									        };
                    }
                    else
                    {
                        // Each native string record is decoded as UTF-8 into the matching slot of
                        // the managed array.
                        ImvsSdkDefine.IMVS_MODULE_STRING_VALUE[] tmpValues = ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_STRING_VALUE>(nativedata.pStringValue, nativedata.nValueNum);
                        targeData.pStringValue = new ImvsSdkDefine.IMVS_MODULE_STRING_VALUE_EX[tmpValues.Length];
                        for (int j = 0; j < tmpValues.Length; ++j)
                        {
                            targeData.pStringValue[j].strValue = StringUtil.UTF8GetString(tmpValues[j].strValue);
                        }
                    }
                    break;
                case (uint)ImvsSdkDefine.IMVS_MODULE_VALUE_TYPE.IMVS_MODULE_IMAGE:
                    // Image entries have no status check; each of the nValueNum records is read
                    // and passed through LargeObject, and chunk entries below follow the same
                    // path.
                    ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX[] arrImgVals = ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX>(nativedata.pImageValue, nativedata.nValueNum);
                    targeData.pImageValue = new ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data[nativedata.nValueNum];

                    for (int j = 0; j < nativedata.nValueNum; ++j)
                    {
                        ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX nativeImgData = arrImgVals[j];
                        targeData.pImageValue[j] = new ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data();
                        LargeObject(nativeImgData, ref targeData.pImageValue[j]);
                    }
                    break;
                case (uint)ImvsSdkDefine.IMVS_MODULE_VALUE_TYPE.IMVS_MODULE_CHUNK:
                    ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX[] arrChunkVals = ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX>(nativedata.pChunkValue, nativedata.nValueNum);
                    targeData.pChunkValue = new ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data[nativedata.nValueNum];

                    for (int j = 0; j < nativedata.nValueNum; ++j)
                    {
                        ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX nativeChunkData = arrChunkVals[j];
                        targeData.pChunkValue[j] = new ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data();
                        LargeObject(nativeChunkData, ref targeData.pChunkValue[j]);
                    }
                    break;
                case (uint)ImvsSdkDefine.IMVS_MODULE_VALUE_TYPE.IMVS_MODULE_BYTEDATA:
                    ImvsSdkDefine.IMVS_MODULE_BYTEDATA_VALUE_EX[] arrByteVals = ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_BYTEDATA_VALUE_EX>(nativedata.pByteValue, nativedata.nValueNum);
                    targeData.pByteValue = new ImvsSdkDefine.IMVS_MODULE_BYTEDATA_VALUE_EX_Data[nativedata.nValueNum];
                    for (int j = 0; j < nativedata.nValueNum; ++j)
                    {
                        // An exception while copying one element is caught and ignored. That
                        // element stays as the array created it, and the loop moves on to the next
                        // one.
                        try
                        {
                            ImvsSdkDefine.IMVS_MODULE_BYTEDATA_VALUE_EX nativeByteData = arrByteVals[j];
                            // The full nLen bytes are copied into hexValue, while strValue holds
                            // only a hex preview of them.
                            Byte[] arrData = new Byte[nativeByteData.nLen];
                            Marshal.Copy(nativeByteData.pData, arrData, 0, arrData.Length);
                            string strContent = string.Empty;
                            // The preview is capped at 4096 bytes, two uppercase hex digits each:
                            // bytes 0x0A, 0xFF, 0x01 give "0AFF01", and a 5000-byte block gives an
                            // 8192-character string while hexValue keeps all 5000 bytes.
                            uint Len = nativeByteData.nLen > 4096 ? 4096 : nativeByteData.nLen;
                            for (int k = 0; k < Len; ++k)
                            {
                                strContent += arrData[k].ToString("X2");
                            }
                            targeData.pByteValue[j].strValue = strContent;
                            targeData.pByteValue[j].hexValue = arrData;
                        }
                        catch (Exception)
                        {
                        }
                    }

                    break;
                case (uint)ImvsSdkDefine.IMVS_MODULE_VALUE_TYPE.IMVS_MODULE_DOUBLE:
                    if (nativedata.nValueStatus == 0)
                    {
                        targeData.pDoubleValue = new double[]{ 0};
                    }
                    else
                    {
                        targeData.pDoubleValue = ExternalCallHelper.IntPtr2Ts<double>(nativedata.pDoubleValue, nativedata.nValueNum);
                    }
                    break;
                // For an unknown parameter type, no value array is filled for that entry.
                default:
                    break;
            }
        }
        #endregion
    }
}
