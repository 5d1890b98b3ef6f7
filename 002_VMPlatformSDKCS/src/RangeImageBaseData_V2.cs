/*
 * Holds a range image whose pixels sit in native memory behind an IntPtr rather than in a managed
 * array. Alongside the pixels it keeps an optional V2 intensity image, the pixel format, and
 * per-axis offsets and scales. Values arrive only through the constructors, and the internal
 * setters stop code outside the assembly from changing them later.
 */
using System;

namespace VM.PlatformSDKCS
{
    public class RangeImageBaseData_V2 : ImageBaseData_Base
    {
        /// <summary>
        /// Starts empty: no native buffer, 8-bit mono format, no intensity image, and zero offsets
        /// and scales. Width, Height and DataLen keep whatever the base class gives them.
        /// </summary>
        public RangeImageBaseData_V2()
        {
            ImageData = IntPtr.Zero;
            this.Pixelformat = VMPixelFormat.VM_PIXEL_MONO_08;
            IntensityImageData = null;
            Xoffset = 0;
            Yoffset = 0;
            Zoffset = 0;
            Xscale = 0;
            Yscale = 0;
            Zscale = 0;
        }

        /// <summary>
        /// Stores the caller's pointer without copying the pixels, so the buffer behind rangeImage
        /// must stay valid for as long as this object is used.
        /// </summary>
        public RangeImageBaseData_V2(IntPtr rangeImage, uint rangeImageDataLen, ImageBaseData_V2 intensityImageData,
            int width, int height, VMPixelFormat pixelformat, int xoffset, int yoffset, int zoffset, float xscale, float yscale, float zscale)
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

        public VMPixelFormat Pixelformat { get; internal set; }

        /// <summary>
        /// 获取图像数据
        /// </summary>
        public IntPtr ImageData { get; internal set; }

        /// <summary>
        /// 获取强度图
        /// </summary>
        public ImageBaseData_V2 IntensityImageData { get; internal set; }

        public int Xoffset { get; internal set; }

        public int Yoffset { get; internal set; }
  
        public int Zoffset { get; internal set; }
 
        public float Xscale { get; internal set; }

        public float Yscale { get; internal set; }

        public float Zscale { get; internal set; }

    }
}
