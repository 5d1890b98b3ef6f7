/*
 * Managed-array counterpart of the V2 range image. The pixels live in a byte array and the pixel
 * format is a plain int, while width, height and data length come from ImageBaseData_Base. It
 * pairs with ImageBaseData for the intensity image, and ImageBaseData3D uses it both as the range
 * image and as the point-cloud image.
 */
namespace VM.PlatformSDKCS
{
    public class RangeImageBaseData : ImageBaseData_Base
    {
        public RangeImageBaseData()
        {
            ImageData = null;
            // The enum is cast to int because this class stores the format as a number, so code
            // that compares formats must cast VMPixelFormat values the same way.
            this.Pixelformat = (int)VMPixelFormat.VM_PIXEL_MONO_08;
            IntensityImageData = null;
            Xoffset = 0;
            Yoffset = 0;
            Zoffset = 0;
            Xscale = 0;
            Yscale = 0;
            Zscale = 0;
        }

        /// <summary>
        /// Keeps a reference to rangeImage rather than a copy, so later changes to that array show
        /// through ImageData. DataLen is taken as given and is not checked against the array
        /// length.
        /// </summary>
        public RangeImageBaseData(byte[] rangeImage, uint rangeImageDataLen, ImageBaseData intensityImageData,
            int width, int height, int pixelformat, int xoffset, int yoffset, int zoffset, float xscale, float yscale, float zscale)
        {
            ImageData = rangeImage;
            DataLen = rangeImageDataLen;
            IntensityImageData = intensityImageData;
            Width = width;
            Height = height;
            Pixelformat = pixelformat;
            Xoffset = xoffset;
            Yoffset = yoffset;
            Zoffset = zoffset;
            Xscale = xscale;
            Yscale = yscale;
            Zscale = zscale;
        }

        /// <summary>
        /// 获取图像图像像素格式
        /// </summary>
        public int Pixelformat { get; internal set; }

        /// <summary>
        /// 获取图像数据
        /// </summary>
        public byte[] ImageData { get; internal set; }

        /// <summary>
        /// 获取强度图
        /// </summary>
        public ImageBaseData IntensityImageData { get; internal set; }

        /// <summary>
        /// 距离图X偏移
        /// </summary>
        public int Xoffset { get; internal set; }

        /// <summary>
        /// 距离图Y偏移
        /// </summary>
        public int Yoffset { get; internal set; }

        /// <summary>
        /// 距离图Z偏移
        /// </summary>
        public int Zoffset { get; internal set; }

        /// <summary>
        /// 距离图X缩放
        /// </summary>
        public float Xscale { get; internal set; }

        /// <summary>
        /// 距离图Y缩放
        /// </summary>
        public float Yscale { get; internal set; }

        /// <summary>
        /// 距离图Z缩放
        /// </summary>
        public float Zscale { get; internal set; }

    }

}
