/*
 * Image held in a managed byte array (deep-copied results and user input) or, for shallow-copied
 * results, in the platform's shared memory. ImageDataPtr gives the native address either way: the
 * mapped view of the shared memory, or the array pinned until ImageData is replaced or the object
 * is collected.
 */
using System;
using System.Runtime.InteropServices;

namespace VM.PlatformSDKCS
{
    public class ImageBaseData : ImageBaseData_Base
    {
        private byte[] imageData;
        private GCHandle pinHandle;

        public ImageBaseData()
        {
            Pixelformat = (int)VMPixelFormat.VM_PIXEL_MONO_08;
        }

        ~ImageBaseData()
        {
            Unpin();
        }

        /// <summary>
        /// 图像像素格式（VMPixelFormat的值）
        /// </summary>
        public int Pixelformat { get; set; }

        /// <summary>
        /// 图像数据；共享内存结果在首次读取时拷贝
        /// </summary>
        public byte[] ImageData
        {
            get
            {
                if (null == imageData && null != SharedMemObj)
                {
                    IntPtr dataPtr = ImageDataPtr;
                    if (IntPtr.Zero != dataPtr)
                    {
                        imageData = new byte[DataLen];
                        Marshal.Copy(dataPtr, imageData, 0, imageData.Length);
                    }
                }
                return imageData;
            }
            set
            {
                Unpin();
                imageData = value;
            }
        }

        /// <summary>
        /// 图像数据首地址
        /// </summary>
        public IntPtr ImageDataPtr
        {
            get
            {
                if (null != SharedMemObj)
                {
                    IntPtr dataPtr = SharedMemObj.GetDataPtr();
                    DataLen = (UInt32)SharedMemObj.DataLen;
                    return dataPtr;
                }
                if (null == imageData)
                {
                    return IntPtr.Zero;
                }
                if (!pinHandle.IsAllocated)
                {
                    pinHandle = GCHandle.Alloc(imageData, GCHandleType.Pinned);
                }
                return pinHandle.AddrOfPinnedObject();
            }
        }

        internal SharedMemoryItemVM SharedMemObj { get; set; }

        private void Unpin()
        {
            if (pinHandle.IsAllocated)
            {
                pinHandle.Free();
            }
        }
    }
}
