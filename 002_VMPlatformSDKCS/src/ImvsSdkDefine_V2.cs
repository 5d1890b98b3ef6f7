/*
 * Describes image data passed to algorithm modules through the IBaseData interface.
 * ImageBaseData_Base holds the buffer length and dimensions and always reports the image data
 * type. Its conversion members return null or ignore their input. ImageBaseData_V2 adds a pixel
 * format and a buffer pointer. It can be created implicitly from an ImageBaseData, which copies
 * that object's fields and keeps a reference to it.
 */
using System;

namespace VM.PlatformSDKCS
{
    public class ImageBaseData_Base : IBaseData
    {
        public ImageBaseData_Base()
        {
            DataLen = 0;
            Width = 0;
            Height = 0;
        }

        /// <summary>
        /// 图像数据缓存大小
        /// </summary>
        public UInt32 DataLen { get; set; }
        /// <summary>
        /// 图像宽度
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 图像高度
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 用于算法内数据转换用的基类指针的数据类型
        /// </summary>
        public IMVS_MODULE_BASE_DATA_TYPE BaseDataType
        {
            get
            {
                // This property returns the image data type whatever the width, height or length
                // values are.
                return IMVS_MODULE_BASE_DATA_TYPE.IMVS_BASE_TYPE_IMAGE_DATA;
            }
        }

        /// <summary>
        /// Both conversion getters here return null, and both setters leave the object unchanged.
        /// </summary>
        public Byte[] GetDataForMVDConvert()
        {
            return null;
        }

        public void SetDataForMVDConvert(Byte[] inputCommon)
        {
        }

        public Byte[][] GetDataForMVDConvertSC()
        {
            return null;
        }

        public void SetDataForMVDConvertSC(Byte[][] inputCommon)
        {
        }
    }

    public class ImageBaseData_V2 : ImageBaseData_Base
    {
        public ImageBaseData_V2()
        {
            ImageData = System.IntPtr.Zero;
            // A default-constructed V2 has a zero data pointer, MONO8 format and zero size fields
            // set by the base constructor.
            Pixelformat = VMPixelFormat.VM_PIXEL_MONO_08;
        }

        public ImageBaseData_V2(IntPtr imageData, UInt32 dataLen, int width, int height, VMPixelFormat pixelformat)
        {
            ImageData = imageData;
            DataLen = dataLen;
            Width = width;
            Height = height;
            Pixelformat = pixelformat;
        }

        /// <summary>
        /// 图像像素格式，参见VMPixelFormat
        /// </summary>
        public VMPixelFormat Pixelformat { get; set; }
        /// <summary>
        /// 图像数据缓存首地址
        /// </summary>
        public IntPtr ImageData { get; set; }

        internal ImageBaseData ImageDataRef { set { imageDataRef = value; } }
        /// <summary>
        /// This is set by the implicit conversion below so the instance keeps a reference to the
        /// ImageBaseData it was built from.
        /// </summary>
        private ImageBaseData imageDataRef;

        public static implicit operator ImageBaseData_V2(ImageBaseData imageBaseData)
        {
            // A null source becomes null instead of an empty image.
            if (imageBaseData == null) return null;

            // The pointer, length and dimensions are copied and Pixelformat is cast to
            // VMPixelFormat. The result points at the same pixel buffer, which is not duplicated.
            ImageBaseData_V2 result = new ImageBaseData_V2(imageBaseData.ImageDataPtr, imageBaseData.DataLen
                    , imageBaseData.Width, imageBaseData.Height, (VMPixelFormat)imageBaseData.Pixelformat);
            result.ImageDataRef = imageBaseData;
            return result;
        }

        /// <summary>
        /// These members hide, rather than override, the base members. Calls through an
        /// ImageBaseData_Base or IBaseData reference reach the base versions, which also return
        /// null or do nothing.
        /// </summary>
        public new byte[] GetDataForMVDConvert()
        {
            return null;
        }

        public new void SetDataForMVDConvert(Byte[] inputImageCommon)
        {
        }
    }
}
