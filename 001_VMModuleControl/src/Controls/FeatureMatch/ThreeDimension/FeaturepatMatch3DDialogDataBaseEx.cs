/*
 * Extension methods on FeaturepatMatch3DDialogDataBase that turn 3D image data into 2D depth
 * images, thumbnails, profile images and point overlays for a feature-match dialog. The
 * depth-image thumbnail path runs Image3DToImage2D, crops to the edge points' bounding box through
 * GetXYRange, samples into a gray RGB buffer, marks points with DrawPoint and wraps the result
 * through ImageDataToImageSource. The other thumbnail overload draws only the points on a
 * System.Drawing canvas. An external pattern-creation library is loaded by reflection in
 * GetPatCreateCSharp and cached in static fields shared by all callers; BytesToImage3D and
 * Image3DToProfileImage go through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VM.ModuleControl.Controls.FeatureMatch.ThreeDimension
{
    using Apps.Data.ShapeDefine;
    using Apps.ErrorCode;
    using Apps.Log;
    using DorderixPcUI.ImageView;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using VM.Controls;
    public static class FeaturepatMatch3DDialogDataBaseEx
    {
        /// <summary>
        /// Cached after the first successful load; if loading fails it stays null and the next
        /// GetPatCreateCSharp call tries again.
        /// </summary>
        private static Assembly PatCreateCSharpAssembly = null;

        /// <summary>
        /// Singleton read from the library's static Instance property; once set, it is returned
        /// with no further checks.
        /// </summary>
        private static dynamic PatCreateCSharpObject = null;

        /// <summary>
        /// One converter instance serves every ImageDataToImageSource call.
        /// </summary>
        private static DorderixPcUI.ImageView.Byte2ImageSource Byte2ImageSource { get; set; } = new DorderixPcUI.ImageView.Byte2ImageSource();

        /// <summary>
        /// 图片转换
        /// </summary>
        public static ImageSource ImageDataToImageSource(this FeaturepatMatch3DDialogDataBase fmBase, Apps.Data.ImageData imageData)
        {
            // Width, height and pixel format must match the buffer's layout, because the converter
            // is given them separately from the bytes.
            return Byte2ImageSource.BuiltImageSource(imageData.ImageBuffer, imageData.Width, imageData.Height, imageData.PixelFormat);
        }

        /// <summary>
        /// 图像像素转化
        /// </summary>
        /// <param name="imageData3D"></param>
        /// <returns></returns>
        public static ImageSource CreateThumbnailImage(this FeaturepatMatch3DDialogDataBase fmBase, dynamic imageData3D, List<MVBPATMATCH_EDGEPOINT_OUT> Points)
        {
            dynamic imageData2D = Image3DToImage2D(fmBase, imageData3D);

            // With no points the block below is skipped, and this empty ImageData is passed to
            // ImageDataToImageSource as is.
            Apps.Data.ImageData resImage = new Apps.Data.ImageData();

            // The thumbnail must fit inside a 300 x 216 box while keeping the crop's aspect ratio.
            int maxWidth = 300;
            int maxHeight = 216;

            if (imageData2D != null && Points.Count > 0)
            {
                // Minima start at the image size and maxima start at 0, so any point narrows them.
                int minX = imageData2D.Width;
                int minY = imageData2D.Height;
                int maxX = 0;
                int maxY = 0;

                GetXYRange(ref minX, ref minY, ref maxX, ref maxY, ref imageData2D, ref Points);

                // GetXYRange already clamps the maxima, but truncated minima can be negative, so
                // both ends are clamped here.
                maxX = (int)Math.Min(maxX, imageData2D.Width);
                maxY = (int)Math.Min(maxY, imageData2D.Height);
                minX = Math.Max(minX, 0);
                minY = Math.Max(minY, 0);

                int imageWidth = maxX - minX;

                int imageHeight = maxY - minY;

                int destWidth = 0;
                int destHeight = 0;

                // Example: a 600 x 300 crop gives ratio 0.5, and 300 * 0.5 = 150 < 216, so the
                // thumbnail is 300 x 150. A 400 x 300 crop gives 0.75, and 225 is not below 216,
                // so the else branch gives 216 high and 288 wide.
                double ratio = (double)imageHeight / (double)imageWidth;

                if (ratio <= 1 && (double)maxWidth * ratio < (double)maxHeight)
                {
                    destWidth = maxWidth;
                    destHeight = (int)((double)destWidth * ratio);
                }
                else
                {
                    destHeight = maxHeight;
                    destWidth = (int)((double)destHeight / ratio);
                }

                // Three bytes per pixel for Rgb24.
                resImage.ImageBuffer = new byte[destWidth * destHeight * 3];
                resImage.Height = destHeight;
                resImage.Width = destWidth;
                resImage.PixelFormat = PixelFormats.Rgb24;

                for (int row = 0; row < destHeight; ++row)
                {
                    for (int col = 0; col < destWidth; ++col)
                    {
                        // Nearest-neighbour sampling. With minX 100, imageWidth 600, destWidth 300
                        // and col 150, the source column is 100 + 0.5 * 600 = 400. The index below
                        // assumes one byte per pixel and rows exactly Width bytes long, as in the
                        // Gray8 buffer from Image3DToImage2D.
                        int i = (int)((double)minX + (double)col / (double)destWidth * (double)imageWidth);
                        int j = (int)((double)minY + (double)row / (double)destHeight * (double)imageHeight);

                        // The same gray byte goes into R, G and B, so the thumbnail looks gray
                        // until points are drawn.
                        resImage.ImageBuffer[3 * (row * destWidth + col) + 0] = imageData2D.ImageBuffer[j * imageData2D.Width + i];
                        resImage.ImageBuffer[3 * (row * destWidth + col) + 1] = imageData2D.ImageBuffer[j * imageData2D.Width + i];
                        resImage.ImageBuffer[3 * (row * destWidth + col) + 2] = imageData2D.ImageBuffer[j * imageData2D.Width + i];
                    }
                }

                foreach (var item in Points)
                {
                    // Maps a point from crop coordinates into thumbnail pixels and rounds by
                    // adding 0.5. For example, x 400 with minX 100, imageWidth 600 and destWidth
                    // 300 gives 0.5 * 300 + 0.5 = 150.5, which becomes 150.
                    int pointX = (int)(((item.x - minX) / imageWidth) * destWidth + 0.5);
                    int pointY = (int)(((item.y - minY) / imageHeight) * destHeight + 0.5);

                    // Each point is drawn as a 2 x 2 green block. DrawPoint checks only the upper
                    // bound, so a negative index throws, and the empty catch drops that point and
                    // goes on to the next.
                    try
                    {
                        int i = 3 * (pointY * destWidth + pointX);
                        resImage.DrawPoint(i);

                        // The row below may lie past the buffer end; DrawPoint then skips the
                        // write.
                        i = 3 * ((pointY + 1) * destWidth + pointX);
                        resImage.DrawPoint(i);

                        // The right-hand pixels are drawn only when the point is not in the last
                        // column, so they do not wrap into the first pixel of the next row.
                        if (pointX < destWidth - 1)
                        {
                            i = 3 * (pointY * destWidth + pointX + 1);
                            resImage.DrawPoint(i);

                            i = 3 * ((pointY + 1) * destWidth + pointX + 1);
                            resImage.DrawPoint(i);
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return fmBase.ImageDataToImageSource(resImage);
        }

        /// <summary>
        /// The index is the byte offset of an RGB triple, which is set to green (0, 255, 0). The
        /// write is skipped when the triple would run past the buffer.
        /// </summary>
        internal static void DrawPoint(this Apps.Data.ImageData imageData, int index)
        {
            if (index + 2 < imageData.ImageBuffer.Length)
            {
                imageData.ImageBuffer[index] = 0;
                imageData.ImageBuffer[index + 1] = 255;
                imageData.ImageBuffer[index + 2] = 0;
            }
        }

        /// <summary>
        /// Widens the range point by point. Minima are truncated to int, and maxima become an
        /// exclusive bound of point + 1, capped at the image size. Example: x values 10.7 and 50.2
        /// in a 100-wide image give minX 10 and maxX 51. The dynamic image is only read.
        /// </summary>
        private static void GetXYRange(ref int minX, ref int minY, ref int maxX, ref int maxY, ref dynamic imageData2D, ref List<MVBPATMATCH_EDGEPOINT_OUT> Points)
        {
            foreach (var item in Points)
            {
                if (item.x < minX)
                {
                    minX = (int)item.x;
                }

                if (item.y < minY)
                {
                    minY = (int)item.y;
                }

                if (item.x >= maxX)
                {
                    maxX = (int)Math.Min(item.x + 1, imageData2D.Width);
                }

                if (item.y >= maxY)
                {
                    maxY = (int)Math.Min(item.y + 1, imageData2D.Height);
                }
            }
        }

        /// <summary>
        /// 图像像素转化(带有绘制功能)
        /// </summary>
        /// <returns></returns>
        public static ImageSource CreateThumbnailImage(this FeaturepatMatch3DDialogDataBase fmBase, List<MVBPATMATCH_EDGEPOINT_OUT> Points, double scale = 1.0, bool isRealCoordinate = false)
        {
            //获取每个labelpoint的xy数据
            var PointsArrayX = Points.Select(p => p.x).ToArray();
            // With isRealCoordinate, Y is negated so that larger world y is drawn higher, because
            // image rows grow downward.
            var PointsArrayY = isRealCoordinate ? Points.Select(p => -p.y).ToArray() : Points.Select(p => p.y).ToArray();
            //获取当前点云数据的大致轮廓
            int width = (int)(PointsArrayX.Max() - PointsArrayX.Min());
            // Scale stretches only the vertical extent, and both extents are truncated to int. Max
            // and Min throw on an empty list, so at least one point is needed.
            int height = (int)((PointsArrayY.Max() - PointsArrayY.Min()) * scale);
            // 设置缩略图的大小
            int maxWidth = 5000;//小心图像放大导致内存溢出
            int maxHeight = 5000;
            // Each side is capped at 5000, and the ratios below shrink the coordinates to fit. A
            // width of 8000 becomes 5000 with ratioW 0.625.
            int thumbnailWidth = width > maxWidth ? maxWidth : width;
            int thumbnailHeight = height > 5000 ? maxHeight : height;
            //计算指定大小缩略图与图像原大小的比例
            double ratioW = (double)thumbnailWidth / (double)width;
            double ratioH = (double)thumbnailHeight / (double)height;
            //确定机缘点的大小
            double pointSize = thumbnailWidth > thumbnailHeight ? 0.01 * thumbnailWidth : 0.01 * thumbnailHeight;
            if (pointSize < 10) pointSize = 10;
            //设置缩略图与图像边缘的间隔
            int padding = (int)(pointSize * 4);
            //设置画布大小
            int canvasWidth = thumbnailWidth + padding;
            // Padding is four dot diameters, half on each side, so a dot at the far edge still
            // fits on the canvas. For example, 5000 + 200 with 50-pixel dots.
            int canvasHeight = thumbnailHeight + padding;
            // 创建一个空的Bitmap
            using (var bitmap = new System.Drawing.Bitmap(canvasWidth, canvasHeight))
            {
                // 创建一个Graphics对象来进行绘制,画布
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // 定义画布的大小
                    System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, canvasWidth, canvasHeight);
                    // 使用白色填充矩形区域
                    System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 254, 254, 254));
                    // Near-white background (254, 254, 254).
                    graphics.FillRectangle(brush, rectangle);
                    brush.Dispose();

                    var minX = PointsArrayX.Min();
                    var minY = PointsArrayY.Min();
                    for (int i = 0; i < PointsArrayX.Length; i++)
                    {
                        // The ellipse's top-left corner is placed at (x, y), shifted by half the
                        // padding, so the dot extends right and down from the mapped point.
                        int x = (int)((PointsArrayX[i] - minX) * ratioW) + padding / 2;
                        // Scale is applied again here, matching the height computed with scale
                        // above.
                        int y = (int)((PointsArrayY[i] - minY) * scale * ratioH) + padding / 2;
                        // 使用绿色画点
                        System.Drawing.SolidBrush pointbrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 0, 255, 0));

                        // A green brush is created and disposed for each point.
                        graphics.FillEllipse(pointbrush, (float)x, (float)y, (float)pointSize, (float)pointSize);
                        pointbrush.Dispose();
                    }
                }
                // Conversion happens inside the using block, while the bitmap is still alive.
                return DorderixUtil.Dorderix.Util.ImageUtil.BitmapToImageSource(bitmap);
            }
        }

        /// <summary>
        /// 获取图片指定位置灰度值
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <returns></returns>
        public static byte GetGrayValue(this FeaturepatMatch3DDialogDataBase fmBase, WriteableBitmap wb, int X, int Y)
        {
            // Returns 0 for every pixel format except Mono8 and for positions off the image.
            byte pixelValue = 0;
            const int mono8bitPixelsMemSize = 1;
            IntPtr pointer = wb.BackBuffer;
            unsafe
            {
                byte* ptr = (byte*)pointer.ToPointer();
                int stride = wb.BackBufferStride;
                int addr = 0;
                int ptrMaxAddr = stride * wb.PixelHeight;
                // Maps the WPF pixel format to the application's format code, which the switch
                // below needs.
                var type = Apps.Data.ImageData.GetPixelFormatCode(wb.Format);
                switch (type)
                {
                    case Apps.Data.MPixelFormat.Mono8:
                        {
                            // Mono8 uses one byte per pixel, so the address is the row start (Y *
                            // stride) plus X.
                            addr = Y * stride + mono8bitPixelsMemSize * X;
                            // Columns outside the row and out-of-buffer addresses return 0
                            // rather than reading another row or beyond the buffer.
                            if (X >= 0 && X < wb.PixelWidth && addr >= 0 && addr < ptrMaxAddr)
                            {
                                pixelValue = ptr[addr];
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
            return pixelValue;
        }

        /// <summary>
        /// 三维点转化为二维数据(带有deptnIamge)
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static MVBPATMATCH_EDGEPOINT_OUT TreeDimensionPointToImageData2D(this FeaturepatMatch3DDialogDataBase fmBase, dynamic imageData3D, MVBPATMATCH_EDGEPOINT_OUT data)
        {
            // The whole depth image is converted only to read its width and height for the range
            // check below.
            dynamic depthImage = Image3DToImage2D(fmBase, imageData3D);
            Point offset3D = new Point(imageData3D.Offset3D.X, imageData3D.Offset3D.Y);
            Point scale3D = new Point(imageData3D.Scale3D.X, imageData3D.Scale3D.Y);
            int offsetX = (int)offset3D.X;
            int offsetY = (int)offset3D.Y;
            float ratioX = (float)scale3D.X;
            float ratioY = (float)scale3D.Y;
            int width = (int)depthImage.Width;
            int height = (int)depthImage.Height;
            // Pixel = (world - offset) / scale, with offsets truncated to int; a negative scale is
            // handled with an absolute value. Example: x 12.5, offset 2, scale 0.5 gives 21.
            float x = ratioX < 0 ? (float)Math.Abs((data.x - offsetX) / ratioX) : (float)((data.x - offsetX) / ratioX);
            float y = ratioY < 0 ? (float)Math.Abs((data.y - offsetY) / ratioY) : (float)((data.y - offsetY) / ratioY);
            if (x >= 0 && x < width && y >= 0 && y < height)
            {
                return new MVBPATMATCH_EDGEPOINT_OUT() { x = x, y = y };
            }
            else
            {
                // Out-of-range points return a default-constructed value rather than null.
                return new MVBPATMATCH_EDGEPOINT_OUT();
            }
        }

        /// <summary>
        /// Image3D类型转化为轮廓图数据
        /// </summary>
        /// <param name="imageData3D"></param>
        /// <returns></returns>
        public static Apps.Data.ImageData Image3DToProfileImage(this FeaturepatMatch3DDialogDataBase fmBase, dynamic imageData3D, int profileImageStartRow, int profileImageEndRow)
        {
            Apps.Data.ImageData profileImage = null;
            // If the library is unavailable this is null, and the call below throws; that
            // exception is caught and logged, and null is returned.
            var PatCreateCSharpObj = fmBase.GetPatCreateCSharp();
            try
            {
                // The result comes back through the out parameter for the row range from
                // profileImageStartRow to profileImageEndRow.
                PatCreateCSharpObj.CRange2ProfilePatternRun(imageData3D, profileImageStartRow, profileImageEndRow, 0, out profileImage);
            }
            catch (Exception e)
            {
                LogHelper.Error($"3D图转轮廓图报错，{ e.Message }");
            }
            // Null when the conversion failed.
            return profileImage;
        }

        /// <summary>
        /// Image3D类型转换为深度Image2D
        /// </summary>
        /// <param name="imageData3D"></param>
        /// <returns></returns>
        public static Apps.Data.ImageData Image3DToImage2D(this FeaturepatMatch3DDialogDataBase fmBase, dynamic imageData3D)
        {
            Apps.Data.ImageData imageData2D = new Apps.Data.ImageData();
            imageData2D.Width = (int)imageData3D.DepthImage.Width;
            imageData2D.Height = (int)imageData3D.DepthImage.Height;
            // Only the first data channel of the depth image is used as the Gray8 buffer.
            imageData2D.ImageBuffer = imageData3D.DepthImage.GetImageData().stDataChannel[0].arrDataBytes;
            imageData2D.PixelFormat = PixelFormats.Gray8;
            imageData2D.DetailedPixelFormat = 0x011000B8;
            return imageData2D;
        }

        /// <summary>
        /// 将字节流变为Image3D类型
        /// </summary>
        /// <param name="image3DBytes"></param>
        /// <returns></returns>
        public static object BytesToImage3D(this FeaturepatMatch3DDialogDataBase fmBase, byte[] image3DBytes)
        {
            var PatCreateCSharpObj = fmBase.GetPatCreateCSharp();
            // No null check: if GetPatCreateCSharp returned null, this dynamic call throws to the
            // caller.
            return PatCreateCSharpObj.Create3DImage(image3DBytes);
        }

        public static void MessageboxAlgorithmError(this FeaturepatMatch3DDialogDataBase fmBase, dynamic mvdException)
        {
            // Reflection checks whether the runtime exception type has an ErrorCode property. If
            // it does, the message comes from the error-code table; otherwise the inner
            // exception's message is used, or the exception's own message. Both branches show the
            // message and log it with the stack trace.
            if (mvdException.GetType().GetProperty("ErrorCode") != null)
            {
                int errorCode = (int)mvdException.ErrorCode;
                string messageBoxInfo = $"{ Apps.Localization.AppLocalizationService.GetLang("Lang_CreateModelError") }，{ ErrorCodeInfo.GetErrorInfo(errorCode) }";
                DorderixMessageBox.Show(messageBoxInfo, MessageIcons.Error, true);

                LogHelper.Error($"{ messageBoxInfo },{ mvdException.StackTrace }");
            }
            else
            {
                string messageBoxInfo = $"{ Apps.Localization.AppLocalizationService.GetLang("Lang_CreateModelError") }，{ mvdException.InnerException?.Message ?? mvdException.Message }";
                DorderixMessageBox.Show(messageBoxInfo, MessageIcons.Error, true);

                LogHelper.Error($"{ messageBoxInfo },{ mvdException.StackTrace }");
            }
        }

        /// <summary>
        /// 将点转化为MultiPoint
        /// </summary>
        /// <param name="pointsData"></param>
        /// <returns></returns>
        public static MultiPoint PointToMultiPoint(this FeaturepatMatch3DDialogDataBase fmBase, List<MVBPATMATCH_EDGEPOINT_OUT> pointsData)
        {
            // Each point becomes a fully opaque green MicroPoint at the same coordinates.
            MultiPoint multiPoint = new MultiPoint();
            multiPoint.MicroPoints = new System.Collections.ObjectModel.ObservableCollection<VMControls.RenderInterface.IMicroPoint>();
            foreach (var item in pointsData)
            {
                MicroPoint point = new MicroPoint();
                point.CenterX = item.x;
                point.CenterY = item.y;
                point.Color = "#00FF00";
                point.Opacity = 1;
                multiPoint.MicroPoints.Add(point);
            }
            return multiPoint;
        }

        /// <summary>
        /// 创建PatCreateCSharp
        /// </summary>
        /// <returns></returns>
        public static dynamic GetPatCreateCSharp(this FeaturepatMatch3DDialogDataBase fmBase)
        {
            // Lazy initialisation: the assembly and the instance are loaded once and then reused.
            if (PatCreateCSharpObject == null)
            {
                if (PatCreateCSharpAssembly == null)
                {
                    var path = VM.Utility.SingleInstance.CurrentPathHelper.Instance.GetCurrentPath();
                    // The relative path is appended directly, so the current path has to end with
                    // a directory separator.
                    path += @"Module(sp)\x64\.CommonControl\PatCreateCSharp.dll";
                    try
                    {
                        PatCreateCSharpAssembly = Assembly.UnsafeLoadFrom(path);
                    }
                    catch (Exception ex)
                    {
                        Apps.Log.LogHelper.Error($"Get assembly error:{ex},assembly path={path}");
                    }
                }
                // The type is looked up by its full name, and its static Instance property is read
                // whether it is public or non-public.
                if (PatCreateCSharpAssembly?.GetType("PatCreateCSharp.PatCreateManagerCSharp") is Type theType)
                {
                    PropertyInfo property = theType.GetProperty("Instance",
                        BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                    PatCreateCSharpObject = property.GetValue(null, null);
                }
                else
                {
                    // Returning null leaves both caches empty, so a later call tries again.
                    return null;
                }
            }
            return PatCreateCSharpObject;
        }
    }
}
