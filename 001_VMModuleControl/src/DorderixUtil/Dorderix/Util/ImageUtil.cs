using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DorderixUtil.Dorderix.Util
{
    /// <summary>
    /// Conversions between WPF images, GDI+ bitmaps and PNG bytes. A null input gives null.
    /// </summary>
    public static class ImageUtil
    {
        public static Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            BitmapSource source = imageSource as BitmapSource;
            if (source == null)
            {
                return null;
            }
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                return ConvertByteArrayToBitmap(stream.ToArray());
            }
        }

        public static byte[] BitmapToByteArray(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Null also when the bytes are no image.
        /// </summary>
        public static Bitmap ConvertByteArrayToBitmap(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            try
            {
                using (MemoryStream stream = new MemoryStream(data))
                using (Bitmap bitmap = new Bitmap(stream))
                {
                    // The copy no longer needs the stream, which GDI+ would otherwise keep open.
                    return new Bitmap(bitmap);
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// A frozen image that does not depend on the bitmap afterwards.
        /// </summary>
        public static ImageSource BitmapToImageSource(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream(BitmapToByteArray(bitmap)))
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
