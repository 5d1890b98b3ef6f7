// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Apps.Data
{
    /// <summary>
    /// An image as bytes plus size and format. Width, Height and ImageBuffer are fields because
    /// callers pass them by ref.
    /// </summary>
    public class ImageData
    {
        public int Width;
        public int Height;
        public byte[] ImageBuffer;
        public PixelFormat PixelFormat;
        /// <summary>
        /// File the pixels can be reloaded from when ImageBuffer is empty.
        /// </summary>
        public string MemoryAddress;
        /// <summary>
        /// Pixel format code of the source image (e.g. 0x011000B8 for 16-bit depth).
        /// </summary>
        public int DetailedPixelFormat;
        /// <summary>
        /// Profile points that came with a profile image; null when it has none.
        /// </summary>
        public Point[] ProfilePoints;

        public static MPixelFormat GetPixelFormatCode(PixelFormat format)
        {
            return format == PixelFormats.Gray8 ? MPixelFormat.Mono8 : MPixelFormat.Unknown;
        }

        /// <summary>
        /// Loads an image file, scaled to width x height where they are above 0; null on failure.
        /// </summary>
        public static BitmapImage CreateThumbnail(string path, int width, int height)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.DecodePixelWidth = width;
                    image.DecodePixelHeight = height;
                    image.EndInit();
                    image.Freeze();
                    return image;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
