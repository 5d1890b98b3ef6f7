// Part of the replacement for the maker's VM.PcUI assembly, which can't be had here.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Apps.Data;

namespace DorderixPcUI.ImageView
{
    /// <summary>
    /// Turns raw pixel bytes into bitmaps and image files into raw pixel bytes.
    /// </summary>
    public class Byte2ImageSource
    {
        /// <summary>
        /// A 96-dpi bitmap of the bytes (rows packed, no padding); null without bytes or size.
        /// </summary>
        public WriteableBitmap BuiltImageSource(byte[] buffer, int width, int height, PixelFormat format)
        {
            if (buffer == null || width <= 0 || height <= 0)
            {
                return null;
            }
            WriteableBitmap bitmap = new WriteableBitmap(width, height, 96, 96, format, null);
            bitmap.WritePixels(new Int32Rect(0, 0, width, height), buffer, (width * format.BitsPerPixel + 7) / 8, 0);
            return bitmap;
        }

        /// <summary>
        /// Pixels of the image file, scaled to width x height and converted to format; null when
        /// the file can't be read or converted.
        /// </summary>
        public static byte[] GetImageBufferByFileName(string address, int width, int height, PixelFormat format)
        {
            BitmapImage image = ImageData.CreateThumbnail(address, width, height);
            if (image == null)
            {
                return null;
            }
            try
            {
                FormatConvertedBitmap converted = new FormatConvertedBitmap(image, format, null, 0);
                int stride = (converted.PixelWidth * format.BitsPerPixel + 7) / 8;
                byte[] buffer = new byte[stride * converted.PixelHeight];
                converted.CopyPixels(buffer, stride, 0);
                return buffer;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
