using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Apps.Log;

namespace DorderixExternalCall.ImageProcess
{
    public static class ImageProcessManager
    {
        /// <summary>
        /// Reads an image file as 8-bit grey, one byte per pixel with rows packed. On failure the
        /// error is logged and the arguments are left unchanged.
        /// </summary>
        public static void GetMono8ImageData(string path, ref int width, ref int height, ref byte[] data)
        {
            try
            {
                BitmapSource source;
                using (FileStream stream = File.OpenRead(path))
                {
                    source = new FormatConvertedBitmap(BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad), PixelFormats.Gray8, null, 0);
                }
                byte[] pixels = new byte[source.PixelWidth * source.PixelHeight];
                source.CopyPixels(pixels, source.PixelWidth, 0);
                width = source.PixelWidth;
                height = source.PixelHeight;
                data = pixels;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }
    }
}
