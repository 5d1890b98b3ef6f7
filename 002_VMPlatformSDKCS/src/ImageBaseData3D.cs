/*
 * Groups the images that make up one 3D result. A shared base carries the generation mode. The V2
 * class holds a single native-memory range image, while the other class holds a range image, an
 * origin image and a point-cloud image in managed arrays. Every member is set only through
 * constructors or internal setters.
 */
namespace VM.PlatformSDKCS
{
    public class ImageBaseData3D_Base
    {
        public ImageBaseData3D_Base()
        {
            // Default used when an object is made without arguments; the constructors that take
            // imageMode overwrite it.
            ImageMode = 7;
        }

        /// <summary>
        /// 获取图像生成模式
        /// </summary>
        public int ImageMode { get; internal set; }
    }


    public class ImageBaseData3D_V2 : ImageBaseData3D_Base
    {
        public ImageBaseData3D_V2()
        {
            RangeImageData = null;
        }

        /// <summary>
        /// Stores the given range image by reference, and null is accepted.
        /// </summary>
        public ImageBaseData3D_V2(int imageMode, RangeImageBaseData_V2 rangeImageData)
        {
            ImageMode = imageMode;
            RangeImageData = rangeImageData;
        }

        /// <summary>
        /// 获取距离图数据
        /// </summary>
        public RangeImageBaseData_V2 RangeImageData { get; internal set; }
    }

    public class ImageBaseData3D : ImageBaseData3D_Base
    {
        public ImageBaseData3D()
        {
            RangeImageData = null;
            OriginImageData = null;
            PointCloudImageData = null;
        }

        /// <summary>
        /// Any of the three images may be null; they are stored without checks, and a mode passed
        /// here replaces the base default.
        /// </summary>
        public ImageBaseData3D(int imageMode, RangeImageBaseData rangeImageData, ImageBaseData originImageData, RangeImageBaseData pointCloudImageData)
        {
            ImageMode = imageMode;
            RangeImageData = rangeImageData;
            OriginImageData = originImageData;
            PointCloudImageData = pointCloudImageData;
        }

        /// <summary>
        /// 获取距离图数据
        /// </summary>
        public RangeImageBaseData RangeImageData { get; internal set; }

        /// <summary>
        /// 获取点图数据
        /// </summary>
        public ImageBaseData OriginImageData { get; internal set; }

        /// <summary>
        /// 获取点云图数据
        /// </summary>
        public RangeImageBaseData PointCloudImageData { get; internal set; }
    }
}
