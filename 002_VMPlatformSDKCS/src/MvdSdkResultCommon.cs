/*
 * Declares plain data shared between SDK components: enums that tag a data item's kind, version,
 * source and pixel format, plus value structs for images, geometric shapes, fixture poses and
 * defect size features. The class has no members that run code and is only a container for these
 * nested types and constants. Because the class has no access modifier it is internal, so these
 * types are usable only within this assembly. Every struct is a value type. The two array fields,
 * ImageData and VertexPoints, still refer to shared arrays when a struct is copied. A
 * default-constructed struct has all numbers at zero and all arrays null.
 */
namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 公用数据结构定义
    /// </summary>
    class MvdSdkResultCommon
    {
        /// <summary>
        /// 数据的类型
        /// </summary>
        public enum COMM_BASE_DATA_TYPE
        {
            COMM_BASE_TYPE_UNDEFINED = 0,                                   // 未定义的类型   
            COMM_BASE_TYPE_IMAGE_DATA = 1,                                  // 摄像机图像结构体
            COMM_GRAP_TYPE_POINT_I = 2,                                     // int类型坐标点
            COMM_GRAP_TYPE_POINT_F = 3,                                     // float类型坐标点
            COMM_GRAP_TYPE_RECT_I = 4,                                      // int类型矩形
            COMM_GRAP_TYPE_RECT_F = 5,                                      // float类型矩形
            COMM_GRAP_TYPE_RECT_BOX = 6,                                    // 有方向的矩形
            COMM_GRAP_TYPE_CIRCLE = 7,                                      // 圆的类型
            COMM_GRAP_TYPE_ANNULUS = 8,                                     // 圆环类型
            COMM_GRAP_TYPE_POLYGON = 9,                                     // 多边形类型
            COMM_GRAP_TYPE_ELLIPSE = 10,                                    // 椭圆类型
            COMM_GRAP_TYPE_LINE    = 11                                     // 线类型
        }

        /// <summary>
        /// 数据版本枚举
        /// </summary>
        public enum COMM_DATA_VERSION_INFO
        {
            /// <summary>
            /// This is the only member, so a default-initialized field of this enum reads as this
            /// value.
            /// </summary>
            COMM_DATA_VERSION_440 = 0x0,           // 440本身
        }

        /// <summary>
        /// 数据来源信息
        /// </summary>
        public enum COMM_DATA_SOURCE_INFO
        {
            /// <summary>
            /// MVDSDK has value 0, so an unset field of this enum reads as MVDSDK.
            /// </summary>
            COMM_DATA_SOURCE_MVDSDK = 0x0,         // MVDSDK产生的数据
            COMM_DATA_SOURCE_VMSDK = 0x1,          // VMSDK产生的数据
        }

        //像素格式
        public enum PixelFormatCommon
        {    
            /// <summary>
            /// Zero is the default, so a fresh ImageHeadComm reports COMM_PIXEL_NULL until
            /// Pixelformat is set.
            /// </summary>
            COMM_PIXEL_NULL = 0,
            /* 单像素格式 */    
            COMM_PIXEL_MONO_08 = 0x01080001,                         /**< 单像素 8位 */  
            /* RGB Packed格式 */ 
            COMM_PIXEL_RGB24_C3 = 0x02180014,                        /**< 3Channel(RGB) 8位 Chunky格式(RGB RGB RGB …)，*/
            /* RGB Planar格式 */
            COMM_PIXEL_RGB24_P3 = 0x02180021,                        /**< 3Channel(RRR GGG BBB …) 8位，Planar格式 */
    
        }

        //图像相关
		public struct ImageHeadComm
        {
            /// <summary>
            /// Nothing here checks DataLen against ImageData.Length; the two are stored
            /// independently.
            /// </summary>
            public uint DataLen;
            public int Width;
            public int Height;
            public PixelFormatCommon Pixelformat;
        }

        public struct ImageCommon
        {
            public ImageHeadComm ImageHead;
            /// <summary>
            /// This is a reference: copying an ImageCommon copies the reference, so both copies
            /// write to the same buffer.
            /// </summary>
            public byte[] ImageData;
        }

        //格式定义

        public const int COMM_IMG_FORMAT_MONO8		=		(0x01080001);
        /// <summary>
        /// These constants carry the same numbers as the matching PixelFormatCommon members, so
        /// casting one of them to the enum gives that member.
        /// </summary>
        public const int COMM_IMG_FORMAT_RGB24_C3	=		(0x02180014);
        public const int COMM_IMG_FORMAT_RGB24_P3	=		(0x02180021);
     
        //坐标
        public struct PointICommon
        {
	        public int X;
	        public int Y;
        }

        public struct PointFCommon
        {
	        public float X;
	        public float Y;
        }

        //矩形
        public struct RectICommon
        {
	        public PointICommon RectPoint;
	        public int RectWidth;
	        public int RectHeight;
        }

        public struct RectFCommon
        {
	        public PointFCommon RectPoint;
	        public float RectWidth;
	        public float RectHeight;
        }

        public struct RectBoxCommon
        {
	        /// <summary>
	        /// The box is described by its center, size and rotation, unlike the rectangles above,
	        /// which hold a reference point and have no rotation.
	        /// </summary>
	        public PointFCommon	CenterPoint;
	        public float BoxWidth;
	        public float BoxHeight;
	        public float Angle;
        }

        //圆
        public struct CircleCommon
        {
	        public PointFCommon CenterPoint;
	        public float Radius;
        }

        //圆环
        public struct AnnulusCommon
        {
	        public PointFCommon CenterPoint;
	        public float InnerRadius;
	        public float OuterRadius;
	        public float StartAngle;
	        public float AngleExtend;
        }

        //多边形
        public struct PolygonCommon
        {
	        /// <summary>
	        /// PointNum is a separate count; nothing ties it to VertexPoints.Length, and
	        /// VertexPoints is null by default.
	        /// </summary>
	        public int PointNum;
	        public PointFCommon[] VertexPoints;  
        }

        //椭圆
        public struct EllipseCommon
        {
	        public PointFCommon CenterPoint;
	        public float MajorRadius;
	        public float MinorRadius;
	        public float Angle;
        }

        //线
        public struct LineCommon
        {
	        public PointFCommon StartPoint;
	        public PointFCommon EndPoint;
	        /// <summary>
	        /// Angle is stored alongside the two endpoints rather than computed from them, so the
	        /// three values can disagree.
	        /// </summary>
	        public float Angle;
        }


        //定位信息
        public struct FixtureCommon
        {
             //示教阶段的定位信息
             public PointFCommon InitPoint;
             /// <summary>
             /// The Init fields hold the pose recorded during teaching and the Run fields hold the
             /// pose found at run time; the struct only stores both and converts nothing between
             /// them.
             /// </summary>
             public float InitAngle;
             public float InitScaleX;
             public float InitScaleY;
            //运行阶段的定位信息
             public PointFCommon RunPoint;
             public float RunAngle;
             public float RunScaleX;
             public float RunScaleY;
        }

        //和缺陷尺寸相关的特征
        public struct DefectFixtureCommon
        {
             /// <summary>
             /// The four features are independent floats; no ordering such as MinWidth &lt;=
             /// AverageWidth &lt;= MaxWidth is enforced here.
             /// </summary>
             public float MinWidth;
	         public float MaxWidth;
	         public float AverageWidth;
	         public float ApproximateArea;
        }

    }
}
