/*
 * Mutable shape classes for module inputs and results. Nested points are objects, so results can
 * be filled member by member (CenterPoint.X = ...). The MVD conversion uses the layout of
 * Polygon and Ellipse: operation type, data source and COMM_GRAP type as ints, then the values
 * of the matching MvdSdkResultCommon struct.
 */
using System;
using System.Collections.Generic;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// Holds the byte packing that every shape class below shares. ToBytes builds what their
    /// GetDataForMVDConvert returns. IsType guards their SetDataForMVDConvert, so no value past the
    /// header is read unless the type code matches.
    /// </summary>
    internal static class MvdShapeConvert
    {
        /// <summary>
        /// 按VMSDK来源打包（int值按int写，其余按float写）
        /// </summary>
        internal static byte[] ToBytes(MvdSdkResultCommon.COMM_BASE_DATA_TYPE type, params object[] values)
        {
            List<byte> lstValue = new List<byte>();
            // The first two header ints are fixed here for every shape: 0 first, then 1, both
            // written with DataTransf.IntToByte. Only the third int, the type code, differs
            // between callers.
            lstValue.AddRange(DataTransf.IntToByte(0));
            lstValue.AddRange(DataTransf.IntToByte(1));
            lstValue.AddRange(DataTransf.IntToByte((int)type));
            foreach (object value in values)
            {
                // Only a boxed int takes the int path. Every other value, short, long and double
                // included, goes through Convert.ToSingle and is written as a float. A value that
                // cannot be converted throws, and no array is returned.
                lstValue.AddRange(value is int ? DataTransf.IntToByte((int)value) : DataTransf.FloatToByte(Convert.ToSingle(value)));
            }
            return lstValue.ToArray();
        }

        /// <summary>
        /// 是否为MVDSDK产生的该类型数据；值从第12字节起
        /// </summary>
        internal static bool IsType(byte[] data, MvdSdkResultCommon.COMM_BASE_DATA_TYPE type)
        {
            // Compares the ints at offsets 0, 4 and 8, read by BitConverter in machine byte order,
            // with 0, 0 and the expected type; any other header gives false. A null array throws,
            // and so does one shorter than 12 bytes, because the length is not checked first.
            return BitConverter.ToInt32(data, 0) == 0 && BitConverter.ToInt32(data, 4) == 0 && BitConverter.ToInt32(data, 8) == (int)type;
        }
    }

    /// <summary>
    /// 点（float）
    /// </summary>
    public class PointF : IBaseData
    {
        /// <summary>
        /// Leaves X and Y at 0. The float-based shape constructors call it, so their nested points
        /// are not null when an object is first created.
        /// </summary>
        public PointF()
        {
        }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }

        /// <summary>
        /// Returns a constant for each class. IMVS_MODULE_BASE_DATA_TYPE is a separate enum from
        /// the COMM_BASE_DATA_TYPE that ToBytes writes, and each class pairs same-named members of
        /// the two.
        /// </summary>
        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get { return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_POINT_F; }
        }

        /// <summary>
        /// Both properties are float, so both take the Convert.ToSingle path. For example, the
        /// point (3.5, 2) becomes the header followed by the floats 3.5 and 2.
        /// </summary>
        public byte[] GetDataForMVDConvert()
        {
            return MvdShapeConvert.ToBytes(MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_POINT_F, X, Y);
        }

        /// <summary>
        /// If the header does not name a float point, the method returns without changing anything
        /// or signalling. The caller cannot tell a skipped update from a real one.
        /// </summary>
        public void SetDataForMVDConvert(byte[] inputCommon)
        {
            if (MvdShapeConvert.IsType(inputCommon, MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_POINT_F))
            {
                X = BitConverter.ToSingle(inputCommon, 12);
                // Reading Y at offset 16 needs a 20-byte array. With only 16 to 19 bytes, X has
                // already been assigned when the Y read throws, which leaves the point half
                // updated.
                Y = BitConverter.ToSingle(inputCommon, 16);
            }
        }
    }

    /// <summary>
    /// 点（int）
    /// </summary>
    public class PointI : IBaseData
    {
        /// <summary>
        /// PointI has no constructor, so X and Y start at 0.
        /// </summary>
        public int X { get; set; }

        public int Y { get; set; }

        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get { return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_POINT_I; }
        }

        public byte[] GetDataForMVDConvert()
        {
            return MvdShapeConvert.ToBytes(MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_POINT_I, X, Y);
        }

        public void SetDataForMVDConvert(byte[] inputCommon)
        {
            if (MvdShapeConvert.IsType(inputCommon, MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_POINT_I))
            {
                // The offsets are the same as in PointF, but the slots are read as Int32. PointF
                // bytes carry a different type code, so they fail IsType here instead of being
                // misread.
                X = BitConverter.ToInt32(inputCommon, 12);
                Y = BitConverter.ToInt32(inputCommon, 16);
            }
        }
    }

    /// <summary>
    /// 矩形（int）
    /// </summary>
    public class RectI : IBaseData
    {
        public RectI()
        {
            // RectPoint starts as a zero PointI so that GetDataForMVDConvert can read RectPoint.X
            // straight away. If a caller later sets RectPoint to null, that read throws
            // NullReferenceException.
            RectPoint = new PointI();
        }

        /// <summary>
        /// 左上角点
        /// </summary>
        public PointI RectPoint { get; set; }

        public int RectWidth { get; set; }

        public int RectHeight { get; set; }

        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get { return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_RECT_I; }
        }

        public byte[] GetDataForMVDConvert()
        {
            // All four values are ints, so each one takes the int branch of ToBytes. For example,
            // a corner at (5, 7) with size 100 × 50 becomes the header followed by 5, 7, 100 and
            // 50.
            return MvdShapeConvert.ToBytes(MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_RECT_I, RectPoint.X, RectPoint.Y, RectWidth, RectHeight);
        }

        public void SetDataForMVDConvert(byte[] inputCommon)
        {
            if (MvdShapeConvert.IsType(inputCommon, MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_RECT_I))
            {
                // Assigns a new PointI instead of updating the existing one, so a reference to
                // RectPoint taken earlier keeps the old corner.
                RectPoint = new PointI { X = BitConverter.ToInt32(inputCommon, 12), Y = BitConverter.ToInt32(inputCommon, 16) };
                RectWidth = BitConverter.ToInt32(inputCommon, 20);
                // Height sits at offset 24, which makes 28 bytes the minimum length for a buffer
                // this method accepts.
                RectHeight = BitConverter.ToInt32(inputCommon, 24);
            }
        }
    }

    /// <summary>
    /// 矩形（float）
    /// </summary>
    public class RectF : IBaseData
    {
        public RectF()
        {
            RectPoint = new PointF();
        }

        /// <summary>
        /// 左上角点
        /// </summary>
        public PointF RectPoint { get; set; }

        public float RectWidth { get; set; }

        public float RectHeight { get; set; }

        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get { return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_RECT_F; }
        }

        public byte[] GetDataForMVDConvert()
        {
            return MvdShapeConvert.ToBytes(MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_RECT_F, RectPoint.X, RectPoint.Y, RectWidth, RectHeight);
        }

        public void SetDataForMVDConvert(byte[] inputCommon)
        {
            if (MvdShapeConvert.IsType(inputCommon, MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_RECT_F))
            {
                // The slot positions are the same as in RectI, but the values are read as floats.
                // RectI bytes carry a different type code, so IsType rejects them rather than
                // reinterpreting them.
                RectPoint = new PointF(BitConverter.ToSingle(inputCommon, 12), BitConverter.ToSingle(inputCommon, 16));
                RectWidth = BitConverter.ToSingle(inputCommon, 20);
                RectHeight = BitConverter.ToSingle(inputCommon, 24);
            }
        }
    }

    /// <summary>
    /// 旋转矩形
    /// </summary>
    public class RectBox : IBaseData
    {
        public RectBox()
        {
            CenterPoint = new PointF();
        }

        public PointF CenterPoint { get; set; }

        public float BoxWidth { get; set; }

        public float BoxHeight { get; set; }

        public float Angle { get; set; }

        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get { return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_RECT_BOX; }
        }

        public byte[] GetDataForMVDConvert()
        {
            // Five floats follow the header: center X, center Y, width, height and Angle. Angle is
            // passed through as stored, with no range check or normalisation.
            return MvdShapeConvert.ToBytes(MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_RECT_BOX, CenterPoint.X, CenterPoint.Y, BoxWidth, BoxHeight, Angle);
        }

        public void SetDataForMVDConvert(byte[] inputCommon)
        {
            if (MvdShapeConvert.IsType(inputCommon, MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_RECT_BOX))
            {
                CenterPoint = new PointF(BitConverter.ToSingle(inputCommon, 12), BitConverter.ToSingle(inputCommon, 16));
                BoxWidth = BitConverter.ToSingle(inputCommon, 20);
                BoxHeight = BitConverter.ToSingle(inputCommon, 24);
                // Angle sits at offset 28, which sets the minimum buffer length at 32 bytes.
                Angle = BitConverter.ToSingle(inputCommon, 28);
            }
        }
    }

    /// <summary>
    /// 圆
    /// </summary>
    public class Circle : IBaseData
    {
        public Circle()
        {
            CenterPoint = new PointF();
        }

        public PointF CenterPoint { get; set; }

        public float Radius { get; set; }

        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get { return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_CIRCLE; }
        }

        public byte[] GetDataForMVDConvert()
        {
            // Three floats follow the header: center X, center Y and radius. A zero or negative
            // radius is not rejected here.
            return MvdShapeConvert.ToBytes(MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_CIRCLE, CenterPoint.X, CenterPoint.Y, Radius);
        }

        public void SetDataForMVDConvert(byte[] inputCommon)
        {
            if (MvdShapeConvert.IsType(inputCommon, MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_CIRCLE))
            {
                CenterPoint = new PointF(BitConverter.ToSingle(inputCommon, 12), BitConverter.ToSingle(inputCommon, 16));
                Radius = BitConverter.ToSingle(inputCommon, 20);
            }
        }
    }

    /// <summary>
    /// 圆环
    /// </summary>
    public class Annulus : IBaseData
    {
        public Annulus()
        {
            CenterPoint = new PointF();
        }

        public PointF CenterPoint { get; set; }

        public float InnerRadius { get; set; }

        public float OuterRadius { get; set; }

        public float StartAngle { get; set; }

        public float AngleExtend { get; set; }

        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get { return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_ANNULUS; }
        }

        public byte[] GetDataForMVDConvert()
        {
            // Six floats follow the header in this order. Nothing checks that InnerRadius is at
            // most OuterRadius, so swapped radii are written as given.
            return MvdShapeConvert.ToBytes(MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_ANNULUS, CenterPoint.X, CenterPoint.Y, InnerRadius, OuterRadius, StartAngle, AngleExtend);
        }

        public void SetDataForMVDConvert(byte[] inputCommon)
        {
            if (MvdShapeConvert.IsType(inputCommon, MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_ANNULUS))
            {
                CenterPoint = new PointF(BitConverter.ToSingle(inputCommon, 12), BitConverter.ToSingle(inputCommon, 16));
                InnerRadius = BitConverter.ToSingle(inputCommon, 20);
                OuterRadius = BitConverter.ToSingle(inputCommon, 24);
                StartAngle = BitConverter.ToSingle(inputCommon, 28);
                // AngleExtend at offset 32 is the last slot, so an accepted buffer needs 36 bytes.
                // This is the longest layout among these classes.
                AngleExtend = BitConverter.ToSingle(inputCommon, 32);
            }
        }
    }

    /// <summary>
    /// 线段
    /// </summary>
    public class Line : IBaseData
    {
        public Line()
        {
            StartPoint = new PointF();
            // Each endpoint gets its own PointF, so changing StartPoint's coordinates never moves
            // EndPoint.
            EndPoint = new PointF();
        }

        public PointF StartPoint { get; set; }

        public PointF EndPoint { get; set; }

        public float Angle { get; set; }

        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get { return IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_LINE; }
        }

        public byte[] GetDataForMVDConvert()
        {
            // Angle is written as stored, not computed from the endpoints. For example, start (0,
            // 0) and end (10, 0) with Angle 45 are written with an angle of 45.
            return MvdShapeConvert.ToBytes(MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_LINE, StartPoint.X, StartPoint.Y, EndPoint.X, EndPoint.Y, Angle);
        }

        public void SetDataForMVDConvert(byte[] inputCommon)
        {
            if (MvdShapeConvert.IsType(inputCommon, MvdSdkResultCommon.COMM_BASE_DATA_TYPE.COMM_GRAP_TYPE_LINE))
            {
                StartPoint = new PointF(BitConverter.ToSingle(inputCommon, 12), BitConverter.ToSingle(inputCommon, 16));
                EndPoint = new PointF(BitConverter.ToSingle(inputCommon, 20), BitConverter.ToSingle(inputCommon, 24));
                Angle = BitConverter.ToSingle(inputCommon, 28);
            }
        }
    }
}
