/*
 * Stand-in for the platform's algorithm engine: the 3D image it hands out. DepthImage is the range
 * map scaled to 8 bits, IntensityImage the camera's 8-bit intensity, and Offset3D/Scale3D map
 * pixel indices and raw range values to real coordinates (real = raw * scale + offset).
 */
using System.Windows.Media.Media3D;

namespace PatCreateCSharp
{
    public class Image3D
    {
        public Image2D DepthImage { get; set; } = new Image2D(0, 0, new byte[0]);
        public Image2D IntensityImage { get; set; } = new Image2D(0, 0, new byte[0]);
        public Point3D Offset3D { get; set; }
        public Point3D Scale3D { get; set; }
        /// <summary>
        /// Raw range values as received, kept for profiles and for saving.
        /// </summary>
        public byte[] RangeData { get; set; } = new byte[0];
    }

    public class Image2D
    {
        private readonly ImageInfo imageInfo;

        public Image2D(int width, int height, byte[] data)
        {
            Width = width;
            Height = height;
            imageInfo = new ImageInfo { stDataChannel = new[] { new DataChannel { arrDataBytes = data } } };
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        public ImageInfo GetImageData()
        {
            return imageInfo;
        }
    }

    public class ImageInfo
    {
        public DataChannel[] stDataChannel;
    }

    public class DataChannel
    {
        public byte[] arrDataBytes;
    }
}
