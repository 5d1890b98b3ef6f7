/*
 * Describes a rotated box as five floats and turns raw byte buffers into arrays of such boxes. One
 * parser reads a leading int count; the other fills as many whole boxes as fit. ModuleDefine holds
 * the box size that both parsers use, along with shared colours, path and image-count limits, a
 * timing value, and threshold and pyramid-scale bounds.
 */
using System;
using System.Runtime.InteropServices;

namespace VM.ModuleControl
{
    /// <summary>
    /// Sequential layout keeps the fields in declared order, so the byte copies below fill
    /// center_x, center_y, width, height and angle in that order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MVBI_BOX_F
    {
        public float center_x;
        public float center_y;
        public float width;
        public float height;

        public float angle;

        /// <summary>
        /// Reads a count from the first four bytes, then that many boxes. For example, 44 bytes
        /// with count 2 pass the check, since (44 - 4) / 20 = 2, and 40 bytes are copied; the same
        /// buffer with count 3 returns null. Bytes after the last box are ignored.
        /// </summary>
        public static unsafe MVBI_BOX_F[] GetBoxesWithNum(byte[] libData)
        {
            if (libData != null && libData.Length != 0)
            {
                // Fewer than four bytes cannot hold the count.
                if (libData.Length < sizeof(int))
                {
                    return null;
                }
                var offsetPosition = 0;
                int num;
                fixed (byte* p = libData)
                {
                    num = *(int*)(p + offsetPosition);
                }
                offsetPosition = offsetPosition + 4;

                // Rejects a negative count or one that needs more bytes than follow it. This bound
                // also keeps num * RECT_ROI_SIZE from overflowing.
                if (num < 0 || num > (libData.Length - offsetPosition) / ModuleDefine.RECT_ROI_SIZE)
                {
                    return null;
                }

                var byteSizeOfData = num * ModuleDefine.RECT_ROI_SIZE;
                var roi = new MVBI_BOX_F[num];
                fixed (MVBI_BOX_F* structPtr = roi)
                {
                    byte* structBytes = (byte*)structPtr;
                    for (var kk = 0; kk < byteSizeOfData; kk++)
                    {
                        structBytes[kk] = libData[offsetPosition + kk];
                    }
                }

                return roi;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Treats the whole buffer as boxes. For example, 45 bytes give 45 / 20 = 2 boxes and the
        /// last 5 bytes are dropped, while 1 to 19 bytes give an empty array rather than null.
        /// </summary>
        public static unsafe MVBI_BOX_F[] GetBoxesWithoutNum(byte[] libData)
        {
            if (libData != null && libData.Length != 0)
            {
                var libLength = libData.Length;
                var num = libLength / ModuleDefine.RECT_ROI_SIZE;
                var byteSizeOfData = num * ModuleDefine.RECT_ROI_SIZE;
                var roi = new MVBI_BOX_F[num];
                fixed (MVBI_BOX_F* point = roi)
                {
                    byte* bytes = (byte*)point;
                    for (int ii = 0; ii < byteSizeOfData; ii++)
                    {
                        bytes[ii] = libData[ii];
                    }
                }
                return roi;
            }
            else
            {
                return null;
            }
        }
    }
    public class ModuleDefine
    {
        /// <summary>
        /// Computed at run time from the marshalled layout: five 4-byte floats make 20 bytes.
        /// </summary>
        public static readonly int RECT_ROI_SIZE = Marshal.SizeOf(typeof(MVBI_BOX_F));

        /// <summary>
        /// Imagedata 的偏移量
        /// </summary>
        public const int IMAGE_ADDRESS_HALF_OFFSET = 4;

        /// <summary>
        /// ROI颜色
        /// </summary>
        public const String ROI_COLOR = "#0F6AFC";

        /// <summary>
        /// 匹配框颜色
        /// </summary>
        public const String MATCH_BOX_COLOR = "#F76900";

        /// <summary>
        /// Sign颜色
        /// </summary>
        public const int MASK_SIGN_COLOR = 0x4CFF1A1A;
        /// <summary>
        /// HighLight Mask Sign颜色
        /// </summary>
        public const uint HIGH_LIGHT_MASK_SIGN_COLOR = 0x99FF1A1Au;

        /// <summary>
        /// OK检测颜色
        /// </summary>
        public const string OK_COLOR = "#FF00d53c";

        /// <summary>
        /// NG检测颜色
        /// </summary>
        public const string NG_COLOR = "#FFCA0831";

        public const string RED_COLOR = "#FF0000";

        public const string GREEN_COLOR = "#00FF00";

        public const int ORANGE_COLOR = 0xF76900;

        /// <summary>
        /// 文件路径长度上限
        /// </summary>
        public const int PATH_MAX = 260;

        /// <summary>
        /// 最大采图数量
        /// </summary>
        public const int MAX_IMAGE_NUM = 500;

        /// <summary>
        /// 临时文件夹路径
        /// </summary>
        public const string TEMP_IMAGE_PATH = "./TempImage";

        /// <summary>
        /// 默认参数热更新时间
        /// </summary>
        public const uint DEFAULT_PARAM_TIME = 3000;

        /// <summary>
        /// 最小二值化阈值
        /// </summary>
        public const int MIN_HIGH_THRESHOLD = 1;

        /// <summary>
        /// 最大二值化阈值
        /// </summary>
        public const int MAX_HIGH_THRESHOLD = 255;

        /// <summary>
        /// 最小精搜索尺度
        /// </summary>
        public const int MIN_FINE_PYRAMID_SCALE = 1;

        /// <summary>
        /// 最小粗搜索尺度
        /// </summary>
        public const int MIN_ROUGH_PYRAMID_SCALE = 1;

        /// <summary>
        /// 最大粗搜索尺度
        /// </summary>
        public const int MAX_ROUGH_PYRAMID_SCALE = 20;
    }
}
