namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 图像的数据
    /// </summary>
    public interface IBaseData
    {
        IMVS_MODULE_BASE_DATA_TYPE BaseDataType { get; }

        byte[] GetDataForMVDConvert();

        void SetDataForMVDConvert(byte[] inputCommon);
    }

    /// <summary>
    /// 拿到的流程参数的基本数据类型
    /// </summary>
    public enum IMVS_MODULE_BASE_DATA_TYPE
    {
        IMVS_BASE_TYPE_UNDEFINED = 0x00,     // 无效类型
        IMVS_BASE_TYPE_IMAGE_DATA = 0x01,     // 图像数据
        IMVS_GRAP_TYPE_POINT_F = 0x02,     // 点坐标float
        IMVS_GRAP_TYPE_RECT_I = 0x03,     // 矩形坐标int
        IMVS_GRAP_TYPE_RECT_BOX = 0x04,     // 旋转矩形坐标
        IMVS_GRAP_TYPE_LINE = 0x05,     // 线数据
        IMVS_GRAP_TYPE_CIRCLE = 0x06,     // 圆坐标
        IMVS_GRAP_TYPE_ANNULUS = 0x07,    // 环坐标
        IMVS_GRAP_TYPE_DEFECT_FIXTURE = 0x08,    // 缺陷检测坐标系数据
        IMVS_GRAP_TYPE_MATCHOUTLINE = 0x09,    // 形状匹配的 位置与轮廓结构链表数据
        IMVS_GRAP_TYPE_RECT_F = 0x0A,     // 浮点矩形坐标
        IMVS_GRAP_TYPE_FIXTURE = 0x0B,    //坐标系数据
        IMVS_GRAP_TYPE_POLYGON = 0x0C,    //多边形数据
        IMVS_GRAP_TYPE_INT = 0x0D,        // 数据--int类型
        IMVS_GRAP_TYPE_FLOAT = 0x0E,      // 数据--float类型
        IMVS_GRAP_TYPE_STRING = 0x0F,     // 数据 -- 文本类型
        IMVS_GRAP_TYPE_POINTSET = 0x10,   // 数据 -- 点集
        IMVS_GRAP_TYPE_BYTE = 0x11,       // 数据 -- Byte数组
        IMVS_GRAP_TYPE_POINT_I = 0x12,    // 点坐标int
        IMVS_GRAP_TYPE_CONTOURPOINTS = 0x13,   // 轮廓点集
        IMVS_GRAP_TYPE_CLASSINFO = 0x14,   // 分类数据
        IMVS_GRAP_TYPE_PIXELIMAGE = 0x15,  // 像素图
        IMVS_GRAP_TYPE_POSTURE = 0x16, // 姿态
        IMVS_GRAP_TYPE_ELLIPSE = 0x17, // 椭圆
        IMVS_BASE_TYPE_IMAGE3D_DATA = 0x18,     // 图像数据3d
        IMVS_GRAP_TYPE_DOUBLE = 0x19,     //double类型
    }
}
