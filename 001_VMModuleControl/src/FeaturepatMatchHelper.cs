/*
 * Turns the ROI shapes and images held by a FeaturepatMatchDataBase into two products: a small
 * Rgb24 thumbnail with edge points painted green, and a one-byte-per-pixel mask for contour
 * extraction. RefreshModelImageData finds the box covered by the ROIs, samples CurImageData into
 * ModelImageData, then overlays PointsData. GetMaskImage sorts ItemsData with OrderROIBySign and
 * rasterizes every shape into one array, so a later shape overwrites an earlier one on shared
 * pixels. It then merges an extra mask and finds the first marked column and row with
 * GetMaskStartPos. The helpers keep no state of their own: each call works on the objects passed
 * in, and AdaptVersion rescales old ROI geometry once.
 */
using DorderixPcUI.ImageView;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using VMControls.RenderInterface;

namespace VM.ModuleControl
{
    public static class FeaturepatMatchHelper
    {
        /// <summary>
        /// GetMaskImage compares FeatureMatchName with three of these names (HP, fast and contour
        /// match) to decide whether the object's IsUsePen and otherMask2 members are read through
        /// dynamic.
        /// </summary>
        public const string MODULE_NAME_FASTFEATUREMATCH = "IMVSFastFeatureMatchModu";
        public const string MODULE_NAME_HPFEATURMATCH = "IMVSHPFeatureMatchModu";

        public const string MODULE_NAME_PYRAMIDFEATURMATCH = "IMVSContourMatchModu";

        public const string MODULE_NAME_GRAYMATCH = "IMVSGrayMatchModu";

        public const string MODULE_NAME_MARKFIND = "IMVSMarkFindModu";

        public const string MODULE_NAME_FEATUREMATCH = "IMVSFeatureMatchModu";

        /// <summary>
        /// Tolerance below which a cover rectangle's Angle counts as zero in GetMaskImage. Such a
        /// rectangle is filled directly as an axis-aligned block instead of going through the
        /// polygon scanline fill.
        /// </summary>
        public const double DOUBLE_EPS = 0.0001;
        /// <summary>
        /// Builds the thumbnail from the axis-aligned box around the ROIs. Cover, circle and
        /// polygon shapes count only when Sign is null or true; cruciform and hollow shapes count
        /// whatever their Sign. The box is clamped to the image and sampled by nearest neighbour
        /// into a 3-channel buffer. isMarkFind fits the result into 336x238; otherwise the longer
        /// side becomes 98 pixels.
        /// </summary>
        public static void RefreshModelImageData(FeaturepatMatchDataBase model, bool isMarkFind = false)
        {
            // Leaves ModelImageData untouched when any of the inputs it needs is missing.
            if (model == null || model.CurImageData == null || model.ItemsData == null)
            {
                return;
            }
            // Min starts at the image size and max at 0, so the first point sets both. If no ROI
            // contributes a point, min stays above max, and the check after clamping falls back to
            // the whole image.
            double minX = model.CurImageData.Width;
            double minY = model.CurImageData.Height;
            double maxX = 0f;
            double maxY = 0f;
            if (model.ItemsData.Count > 0)
            {
                foreach (var ROI in model.ItemsData)
                {
                    if (ROI is DorderixCoverRoiParameter)
                    {
                        var r1 = ROI as DorderixCoverRoiParameter;
                        // The rectangle may be rotated, so its axis-aligned bounds are used, and
                        // two opposite corners of that box are enough to widen the range.
                        var rect = GetMiniumBoundsRect(r1);
                        if (!r1.Sign.HasValue || r1.Sign.Value)
                        {
                            GetWiderPoint(rect.X, rect.Y, ref minX, ref minY, ref maxX, ref maxY);
                            GetWiderPoint(rect.X + rect.Width, rect.Y + rect.Height, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                    else if (ROI is DorderixCoverCircleRoiParameter)
                    {
                        var c1 = ROI as DorderixCoverCircleRoiParameter;
                        if (!c1.Sign.HasValue || c1.Sign.Value)
                        {
                            GetWiderPoint(c1.CenterX - c1.Radius, c1.CenterY - c1.Radius, ref minX, ref minY, ref maxX, ref maxY);
                            GetWiderPoint(c1.CenterX + c1.Radius, c1.CenterY + c1.Radius, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                    else if (ROI is DorderixPolygonRoiParameter)
                    {
                        var p1 = ROI as DorderixPolygonRoiParameter;
                        if (!p1.Sign.HasValue || p1.Sign.Value)
                        {
                            // Polygon vertices are truncated to whole pixels before they widen the
                            // box.
                            foreach (var point in ((IPolygonROI)p1).PolygonPoints)
                            {
                                GetWiderPoint((int)point.X, (int)point.Y, ref minX, ref minY, ref maxX, ref maxY);
                            }
                        }
                    }
                    else if (ROI is DorderixCruciformRoiParameter)
                    {
                        var c2 = ROI as DorderixCruciformRoiParameter;
                        // Cruciform points are kept unrotated. They are rotated here by Angle
                        // about the midpoint of points 0 and 6, the same centre that
                        // SetMaskDataByCruciform uses, and the Sign is not checked.
                        var rotateTransform = new RotateTransform(c2.Angle, (c2.PolygonPoints[0].X + c2.PolygonPoints[6].X) / 2f, (c2.PolygonPoints[0].Y + c2.PolygonPoints[6].Y) / 2f);
                        foreach (var point in c2.PolygonPoints)
                        {
                            var p = rotateTransform.Transform(new Point(point.X, point.Y));
                            GetWiderPoint((int)p.X, (int)p.Y, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                    else if (ROI is DorderixCoverHollowRoiParameter)
                    {
                        var c3 = ROI as DorderixCoverHollowRoiParameter;
                        // Hollow shapes rotate about the midpoint of points 0 and 2, the same
                        // centre that SetMaskDataByHollow uses.
                        var rotateTransform = new RotateTransform(c3.Angle, (c3.PolygonPoints[0].X + c3.PolygonPoints[2].X) / 2f, (c3.PolygonPoints[0].Y + c3.PolygonPoints[2].Y) / 2f);
                        foreach (var point in c3.PolygonPoints)
                        {
                            var p = rotateTransform.Transform(new Point(point.X, point.Y));
                            GetWiderPoint((int)p.X, (int)p.Y, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                }
            }
            else
            {
                // With no ROIs at all, the whole image becomes the thumbnail source.
                minX = 0;
                minY = 0;
                maxX = model.CurImageData.Width;
                maxY = model.CurImageData.Height;
            }
            // Clamping keeps the sampling loop inside the source image when a shape extends past
            // its edges.
            minX = Math.Max(minX, 0);
            minY = Math.Max(minY, 0);
            maxX = Math.Min(maxX, model.CurImageData.Width);
            maxY = Math.Min(maxY, model.CurImageData.Height);
            if (minX > maxX || minY > maxY)
            {
                minX = 0;
                minY = 0;
                maxX = model.CurImageData.Width;
                maxY = model.CurImageData.Height;
            }
            // Example: minX 100, maxX 300, minY 50, maxY 150 gives rangeWidth 200, rangeHeight 100
            // and rangeRatio 0.5.
            var rangeWidth = (int)(maxX - minX);
            var rangeHeight = (int)(maxY - minY);
            int newWidth = 0;
            int newHeight = 0;
            // The value equals 238/336. Up to this ratio the width is pinned at 336, and above it
            // the height is pinned at 238, so the result always fits a 336x238 box.
            double DEFAULT_RATIO = 0.7083333333333334;
            double rangeRatio = rangeHeight * 1.0d / rangeWidth;
            if (isMarkFind)
            {
                // With rangeRatio 0.5: newWidth 336 and newHeight (int)(168 + 0.5) = 168.
                if (rangeRatio <= DEFAULT_RATIO)
                {
                    newWidth = 336;
                    newHeight = (int)(newWidth * rangeRatio + 0.5);
                }
                else
                {
                    newHeight = 238;
                    newWidth = (int)(newHeight / rangeRatio + 0.5);
                }
            }
            else
            {
                // With rangeRatio 0.5: newWidth 98 and newHeight (int)(49) + 1 = 50. The +1 keeps
                // the short side at least one pixel even for very flat ranges.
                if (rangeRatio <= 1d)
                {
                    newWidth = 98;
                    newHeight = (int)(newWidth * rangeRatio) + 1;
                }
                else
                {
                    newHeight = 98;
                    newWidth = (int)(newHeight / rangeRatio) + 1;
                }
            }

            // An existing ModelImageData object is reused, but its buffer, size and format are all
            // replaced below.
            if (model.ModelImageData == null)
            {
                model.ModelImageData = new Apps.Data.ImageData();
            }
            // Rgb24 with three bytes per pixel and no row padding, so pixel (i, j) starts at 3 *
            // (j * newWidth + i).
            model.ModelImageData.ImageBuffer = new byte[newWidth * newHeight * 3];
            model.ModelImageData.Height = newHeight;
            model.ModelImageData.Width = newWidth;
            model.ModelImageData.PixelFormat = System.Windows.Media.PixelFormats.Rgb24;
            for (int j = 0; j < newHeight; j++)
            {
                for (int i = 0; i < newWidth; i++)
                {
                    // Nearest-neighbour sampling. Example: i 49, newWidth 98, rangeWidth 200, minX
                    // 100 gives source x 200. Since i < newWidth, the source x stays below minX +
                    // rangeWidth.
                    var pointX = (int)(minX + (i * 1d / newWidth) * rangeWidth);
                    var pointY = (int)(minY + (j * 1d / newHeight) * rangeHeight);
                    // CurImageData is read as one byte per pixel with a stride equal to Width.
                    // That gray value is copied into all three channels.
                    model.ModelImageData.ImageBuffer[3 * (j * newWidth + i)] = model.CurImageData.ImageBuffer[pointY * model.CurImageData.Width + pointX];
                    model.ModelImageData.ImageBuffer[3 * (j * newWidth + i) + 1] = model.CurImageData.ImageBuffer[pointY * model.CurImageData.Width + pointX];
                    model.ModelImageData.ImageBuffer[3 * (j * newWidth + i) + 2] = model.CurImageData.ImageBuffer[pointY * model.CurImageData.Width + pointX];
                } 
            }
            // Each edge point is mapped into thumbnail coordinates with rounding. Example: x 200
            // with minX 100, rangeWidth 200 and newWidth 98 gives (100 / 200) * 98 + 0.5 = 49.5,
            // so w1 is 49.
            foreach (var point in model.PointsData)
            {
                int w1 = (int)((point.x - minX) / rangeWidth * newWidth + 0.5);
                int h1 = (int)((point.y - minY) / rangeHeight * newHeight + 0.5);
                // h1 may equal newHeight. Writes that would run past the
                // buffer are dropped by SetImagePointGreen, and any other exception is swallowed,
                // so one bad point does not stop the rest.
                if (w1 < 0 || h1 < 0 || w1 >= newWidth || h1 > newHeight)
                {
                    continue;
                } 
                try
                {
                    // Paints a 2x2 block: (w1, h1), the pixel below it, and, when present, the
                    // right-hand pair.
                    int index1 = 3 * (h1 * newWidth + w1);

                    SetImagePointGreen(model.ModelImageData.ImageBuffer, index1);

                    index1 = 3 * ((h1 + 1) * newWidth + w1);

                    SetImagePointGreen(model.ModelImageData.ImageBuffer, index1);

                    // On the last column, w1 + 1 would land on the first pixel of the next row, so
                    // the right-hand pair is skipped there.
                    if (w1 < newWidth - 1)
                    {
                        index1 = 3 * (h1 * newWidth + w1 + 1);

                        SetImagePointGreen(model.ModelImageData.ImageBuffer, index1);

                        index1 = 3 * ((h1 + 1) * newWidth + w1 + 1);

                        SetImagePointGreen(model.ModelImageData.ImageBuffer, index1);
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Places an unrotated Width x Height rectangle centred on CenterX/CenterY, rotates it by
        /// Angle about that centre, and returns the axis-aligned bounds of the result. Example:
        /// 100x50 at 45 degrees gives bounds of about 106.07 x 106.07 around the same centre.
        /// </summary>
        private static Rect GetMiniumBoundsRect(DorderixCoverRoiParameter cover)
        {
            var rect = new Rect()
            {
                X = cover.CenterX - cover.Width / 2f,
                Y = cover.CenterY - cover.Height / 2f,
                Height = cover.Height,
                Width = cover.Width
            };
            var rotate = new RotateTransform(cover.Angle)
            {
                CenterX = cover.CenterX,
                CenterY = cover.CenterY
            };
            var ret = rotate.TransformBounds(rect);
            return ret;
        }

        /// <summary>
        /// Widens the running min/max box to include (x, y). Each axis and each bound is tested on
        /// its own, so a point may move only some of the four values.
        /// </summary>
        private static void GetWiderPoint(double x, double y, ref double minX, ref double minY, ref double maxX, ref double maxY)
        {
            if (x < minX)
            {
                minX = x;
            }
            if (y < minY)
            {
                minY = y;
            }
            if (x > maxX)
            {
                maxX = x;
            }
            if (y > maxY)
            {
                maxY = y;
            }
        }

        /// <summary>
        /// Writes R=0, G=255, B=0 at index. The write is skipped when the three bytes would not all
        /// fit in the buffer.
        /// </summary>
        private static void SetImagePointGreen(byte[] imageBuffer, int index)
        {
            if (index + 2 < imageBuffer.Length)
            {
                imageBuffer[index] = 0;
                imageBuffer[index + 1] = 255;
                imageBuffer[index + 2] = 0;
            }
        }

        /// <summary>
        /// Delegates to the data object's own GetOutLinePoints.
        /// </summary>
        public static int GetOutLinePoints(FeaturepatMatchDataBase featurepatMatchData)
        {
            return featurepatMatchData.GetOutLinePoints();
        }

        /// <summary>
        /// Gives tempData its own copies of the large buffers so later edits to either object do
        /// not touch the other's arrays. The CurImageData buffer and otherMask are both copied with
        /// Height * Width bytes, which requires tempData.CurImageData to exist and otherMask to be
        /// at least image-sized.
        /// </summary>
        public static void DeepCopyModelBigData(FeaturepatMatchDataBase curModelData, FeaturepatMatchDataBase tempData)
        {
            if (curModelData == null || tempData == null)
            {
                return;
            }

            int size = curModelData.CurImageData.Height * curModelData.CurImageData.Width;
            tempData.CurImageData.ImageBuffer = new byte[size];
            Buffer.BlockCopy(curModelData.CurImageData.ImageBuffer, 0, tempData.CurImageData.ImageBuffer, 0, size);
            if (curModelData.ModelImageData != null)
            {
                // A fresh ModelImageData is created rather than reusing tempData's, and its buffer
                // is sized at three bytes per pixel to match the Rgb24 thumbnail.
                tempData.ModelImageData = new Apps.Data.ImageData();
                int size1 = curModelData.ModelImageData.Height * curModelData.ModelImageData.Width * 3;
                tempData.ModelImageData.ImageBuffer = new byte[size1];
                Buffer.BlockCopy(curModelData.ModelImageData.ImageBuffer, 0, tempData.ModelImageData.ImageBuffer, 0, size1);
                tempData.ModelImageData.Height = curModelData.ModelImageData.Height;
                tempData.ModelImageData.Width = curModelData.ModelImageData.Width;
                tempData.ModelImageData.PixelFormat = curModelData.ModelImageData.PixelFormat;
            }
            if (curModelData.otherMask != null)
            {
                tempData.otherMask = new byte[size];
                Buffer.BlockCopy(curModelData.otherMask, 0, tempData.otherMask, 0, size);
            }
            if (curModelData.ModelData != null)
            {
                tempData.ModelData = new byte[curModelData.ModelData.Length];
                Buffer.BlockCopy(curModelData.ModelData, 0, tempData.ModelData, 0, curModelData.ModelData.Length);
            }
            // The collection is new, and the point items are added as they are.
            tempData.PointsData = new ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT>();
            foreach(var point in curModelData.PointsData)
            {
                tempData.PointsData.Add(point);
            }
        }
        /// <summary>
        /// 设置十字图形区域的掩膜
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="cruObj"></param>
        /// <param name="maskData"></param>
        private static void SetMaskDataByCruciform(Apps.Data.ImageData imageData, DorderixCruciformRoiParameter cruObj, byte[] maskData)
        {
            // Points 0 to 11 form the outer outline and are filled with 1. Points 12 to 23 are
            // then filled with 0 on the same mask, so the second polygon cuts into the first. The
            // order matters, and at least 24 points are required.
            var rotateTransform = new RotateTransform();//旋转
            rotateTransform.CenterX = (cruObj.PolygonPoints[0].X + cruObj.PolygonPoints[6].X) / 2f;
            rotateTransform.CenterY = (cruObj.PolygonPoints[0].Y + cruObj.PolygonPoints[6].Y) / 2f;
            rotateTransform.Angle = cruObj.Angle;
            var newPolygons1 = new ObservableCollection<Point>();//正向的点
            for (int i = 0; i < 12; i++)
            {
                var p = new Point(cruObj.PolygonPoints[i].X, cruObj.PolygonPoints[i].Y);
                p = rotateTransform.Transform(p);
                newPolygons1.Add(p);
            }
            var poly1 = new DorderixPolygonRoiParameter();
            poly1.Sign = true;
            ((IPolygonROI)poly1).PolygonPoints = newPolygons1;
            SetMaskDataByPolygen(imageData, poly1, maskData);

            var newPolygons2 = new ObservableCollection<Point>();//负向的点
            for (int i = 12; i < 24; i++)
            {
                var p = new Point(cruObj.PolygonPoints[i].X, cruObj.PolygonPoints[i].Y);
                p = rotateTransform.Transform(p);
                newPolygons2.Add(p);
            }
            var poly2 = new DorderixPolygonRoiParameter();
            poly2.Sign = false;
            ((IPolygonROI)poly2).PolygonPoints = newPolygons2;
            SetMaskDataByPolygen(imageData, poly2, maskData);
        }
        /// <summary>
        /// 设置镂空框图形区域的掩膜
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="holObj"></param>
        /// <param name="maskData"></param>
        private static void SetMaskDataByHollow(Apps.Data.ImageData imageData, DorderixCoverHollowRoiParameter holObj, byte[] maskData)
        {
            // Points 0 to 3 are the outer quadrilateral, filled with 1. Points 4 to 7 are the
            // inner one, cleared to 0 afterwards, which leaves only the frame marked.
            var rotateTransform = new RotateTransform();//旋转
            rotateTransform.CenterX = (holObj.PolygonPoints[0].X + holObj.PolygonPoints[2].X) / 2f;
            rotateTransform.CenterY = (holObj.PolygonPoints[0].Y + holObj.PolygonPoints[2].Y) / 2f;
            rotateTransform.Angle = holObj.Angle;
            var newPolygons1 = new ObservableCollection<Point>();//正向的点
            for (int i = 0; i < 4; i++)
            {
                var p = new Point(holObj.PolygonPoints[i].X, holObj.PolygonPoints[i].Y);
                p = rotateTransform.Transform(p);
                newPolygons1.Add(p);
            }
            var poly1 = new DorderixPolygonRoiParameter();
            poly1.Sign = true;
            ((IPolygonROI)poly1).PolygonPoints = newPolygons1;
            SetMaskDataByPolygen(imageData, poly1, maskData);

            var newPolygons2 = new ObservableCollection<Point>();//负向的点
            for (int i = 4; i < 8; i++)
            {
                var p = new Point(holObj.PolygonPoints[i].X, holObj.PolygonPoints[i].Y);
                p = rotateTransform.Transform(p);
                newPolygons2.Add(p);
            }
            var poly2 = new DorderixPolygonRoiParameter();
            poly2.Sign = false;
            ((IPolygonROI)poly2).PolygonPoints = newPolygons2;
            SetMaskDataByPolygen(imageData, poly2, maskData);
        }
        /// <summary>
        /// 获取掩模矩阵的数据的起始点位置
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="oriPosX"></param>
        /// <param name="oriPosY"></param>
        /// <param name="maskData"></param>
        private static void GetMaskStartPos(Apps.Data.ImageData imageData, ref int oriPosX, ref int oriPosY, byte[] maskData)
        {
            // Finds the leftmost column, and separately the topmost row, holding a 1 or 0x80
            // entry; pixels written as 0 never count. With no such entry, the results stay at
            // Width and Height. With null inputs, the caller's values are left unchanged.
            if (maskData == null || imageData == null)
            {
                return;
            }

            oriPosX = imageData.Width;
            oriPosY = imageData.Height;
            bool isBreak = false;

            // The scan runs column by column, so the first hit is the leftmost marked column. A
            // break only leaves the inner loop, so isBreak carries it out of the outer one.
            for (int i = 0; i < imageData.Width; i++)
            {
                for (int j = 0; j < imageData.Height; j++)
                {
                    if (maskData[j * imageData.Width + i] == 0x01 || maskData[j * imageData.Width + i] == 0x80)
                    {
                        oriPosX = i;
                        isBreak = true;
                        break;
                    }
                }
                if (isBreak)
                {
                    break;
                }
            }

            isBreak = false;

            // The scan runs row by row, so the first hit is the topmost marked row, found
            // independently of the column found above.
            for (int i = 0; i < imageData.Height; i++)
            {
                for (int j = 0; j < imageData.Width; j++)
                {
                    if (maskData[i * imageData.Width + j] == 0x01 || maskData[i * imageData.Width + j] == 0x80)
                    {
                        oriPosY = i;
                        isBreak = true;
                        break;
                    }
                }

                if (isBreak)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Scanline fill. For each integer row from miny up to maxy, it collects where the polygon
        /// edges cross that row, sorts the crossings, and fills the pixels between each pair with
        /// the sign byte. Bounds are clamped to the image, so only in-image pixels are written.
        /// </summary>
        private static void SetMaskDataByPolygen(Apps.Data.ImageData imageData, DorderixPolygonRoiParameter polyObj, byte[] maskData)
        {
            int w = imageData.Width;
            int h = imageData.Height;

            ObservableCollection<Point> polygonPoints = ((IPolygonROI)polyObj).PolygonPoints;
            float minx = (float)Math.Max(polygonPoints.Min(q => q.X), 0);
            float maxx = (float)Math.Min(polygonPoints.Max(r => r.X), w);
            float miny = (float)Math.Max(polygonPoints.Min(p => p.Y), 0);
            float maxy = (float)Math.Min(polygonPoints.Max(q => q.Y), h);

            // Sign mapping shared with GetMaskImage: null becomes 128 (0x80), true becomes 1, and
            // false becomes 0.
            byte sign = !polyObj.Sign.HasValue ? (byte)128 : (polyObj.Sign.Value ? (byte)0x01 : (byte)0x00);
            for (int y = (int)miny; y < maxy; y++)
            {
                int sum = 0;
                // m starts at the last vertex so the closing edge from the last point back to the
                // first is included.
                int m = polygonPoints.Count - 1;
                float[] nodex = new float[polygonPoints.Count];
                for (int n = 0; n < polygonPoints.Count; n++)
                {
                    // Half-open test: an edge counts only when one end lies strictly above y and
                    // the other at or below it. Horizontal edges are skipped, which also rules out
                    // a zero divisor below, and a shared vertex is not counted twice.
                    if (((polygonPoints[n].Y < y) && (polygonPoints[m].Y >= y)) ||
                    (polygonPoints[m].Y < y && (polygonPoints[n].Y >= y)))
                    {
                        // Linear interpolation along the edge. Example: edge (0,0)-(10,10) at y 4
                        // gives x 4.
                        nodex[sum++] = (float)(polygonPoints[n].X + (y - polygonPoints[n].Y) /
                                       (polygonPoints[m].Y - polygonPoints[n].Y)
                                       * (polygonPoints[m].X - polygonPoints[n].X));
                    }
                    m = n;
                }

                float temp = 0;
                // In-place gnome sort: on a swap it steps back one place, otherwise forward, until
                // the crossings are ascending.
                for (int n = 0; n < sum - 1;)
                {
                    if (nodex[n] > nodex[n + 1])
                    {
                        temp = nodex[n];
                        nodex[n] = nodex[n + 1];
                        nodex[n + 1] = temp;
                        if (n > 0)
                            n--;
                    }
                    else n++;
                }



                // Under the half-open rule a closed polygon crosses each row an even number of
                // times, so crossings pair into inside spans.
                for (int n = 0; n < sum; n += 2)
                {
                    // Crossings are sorted, so once a span starts at or beyond maxx no later span
                    // can reach the image.
                    if (nodex[n] >= maxx) break;
                    if (nodex[n + 1] > minx)
                    {
                        if (nodex[n] < minx)
                        {
                            nodex[n] = minx;
                        }
                        if (nodex[n + 1] > maxx)
                        {
                            nodex[n + 1] = maxx;
                        }
                        // Fills columns from the truncated start up to, but not including, the
                        // end. Example: span 2.3 to 5.0 fills columns 2, 3 and 4.
                        for (m = (int)nodex[n]; m < nodex[n + 1]; m++)
                        {
                            int index = (y * w) + m;
                            if (index >= maskData.Length || index < 0)
                                continue;
                            maskData[index] = sign;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 适配旧版本ROI的缩放
        /// </summary>
        /// <param name="featurepatMatchDialogData"></param>
        public static void AdaptVersion(FeaturepatMatchDataBase featurepatMatchDialogData)
        {
            // Runs only when version is empty. It divides cover and circle geometry and
            // FixPointX/FixPointY by the ratio of DorderixImageView.ImageDesignWidth to the image
            // width; with a ratio of 0.5, a width of 100 becomes 200. version is always set to
            // curVersion at the end, so a repeated call does not rescale again.
            if (string.IsNullOrEmpty(featurepatMatchDialogData.version))
            {
                if (featurepatMatchDialogData.ItemsData != null)
                {
                    // CurImageData must be set here; its Width is the divisor of the ratio.
                    var ratio = DorderixImageView.ImageDesignWidth / featurepatMatchDialogData.CurImageData.Width;
                    foreach (var obj in featurepatMatchDialogData.ItemsData)
                    {
                        if (obj is DorderixCoverRoiParameter)
                        {
                            var _d1 = obj as DorderixCoverRoiParameter;
                            // The backing fields are written directly, and the notifications below
                            // are raised once after the loop instead.
                            _d1.OriginPoint = new Point(_d1.OriginPoint.X / ratio, _d1.OriginPoint.Y / ratio);
                            _d1._height = _d1._height / ratio;
                            _d1._width = _d1._width / ratio;
                        }
                        else if (obj is DorderixCoverCircleRoiParameter)
                        {
                            var _d1 = obj as DorderixCoverCircleRoiParameter;
                            _d1._MinRadius = _d1._MinRadius / ratio;
                            _d1._Radius = _d1._Radius / ratio;
                            _d1.CenterPoint = new Point(_d1.CenterPoint.X / ratio, _d1.CenterPoint.Y / ratio);
                        }
                    }
                    featurepatMatchDialogData.FixPointX = featurepatMatchDialogData.FixPointX / ratio;
                    featurepatMatchDialogData.FixPointY = featurepatMatchDialogData.FixPointY / ratio;
                }
            }
            // Notifications are raised whether or not anything was rescaled.
            featurepatMatchDialogData.NotifyPropertyChanged("ItemsData");
            featurepatMatchDialogData.NotifyPropertyChanged("FixPointX");
            featurepatMatchDialogData.NotifyPropertyChanged("FixPointY");
            featurepatMatchDialogData.version = FeaturepatMatchDataBase.curVersion;
        }
        /// <summary>
        /// 排序方式,负向的最后
        /// </summary>
        /// <param name="rois"></param>
        /// <returns></returns>
        private static List<Object> OrderROIBySign(ObservableCollection<Object> rois)
        {
            // Order keys: cruciform and hollow 0, Sign true 1, null 2, false 3. OrderBy is stable,
            // so equal keys keep their input order. In GetMaskImage, later writes win, so excluded
            // (false) shapes are drawn last. Objects of other types get no key and are dropped.
            // The same object listed twice makes Dictionary.Add throw.
            var dic = new Dictionary<object, int>();
            foreach (var roi in rois)
            {
                if (roi is DorderixCoverRoiParameter)
                {
                    var new_roi = roi as DorderixCoverRoiParameter;
                    int value = new_roi.Sign.HasValue ? new_roi.Sign.Value ? 1 : 3 : 2;
                    dic.Add(new_roi, value);
                }
                else if (roi is DorderixPolygonRoiParameter)
                {
                    var new_roi = roi as DorderixPolygonRoiParameter;
                    int value = new_roi.Sign.HasValue ? new_roi.Sign.Value ? 1 : 3 : 2;
                    dic.Add(new_roi, value);
                }
                else if (roi is DorderixCoverCircleRoiParameter)
                {
                    var new_roi = roi as DorderixCoverCircleRoiParameter;
                    int value = new_roi.Sign.HasValue ? new_roi.Sign.Value ? 1 : 3 : 2;
                    dic.Add(new_roi, value);
                }
                else if (roi is DorderixCruciformRoiParameter)
                {
                    var new_roi = roi as DorderixCruciformRoiParameter;
                    dic.Add(new_roi, 0);
                }
                else if (roi is DorderixCoverHollowRoiParameter)
                {
                    var new_roi = roi as DorderixCoverHollowRoiParameter;
                    dic.Add(new_roi, 0);
                }
            }
            List<Object> list = dic.OrderBy(a => a.Value).Select(a => a.Key).ToList();

            return list;
        }
        /// <summary>
        /// 获取掩膜矩阵：掩模矩阵元素为1的地方表示不参与轮廓提取，掩模矩阵元素为0的地方表示参与轮廓提取
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="oriPosX"></param>
        /// <param name="oriPosY"></param>
        /// <returns></returns>
        public static byte[] GetMaskImage(Apps.Data.ImageData imageData, FeaturepatMatchDataBase featurepatMatchData, ref int oriPosX, ref int oriPosY)
        {
            // Only the three named module types are asked for IsUsePen through dynamic; every
            // other module always takes the ROI path.
            bool isUsePen = false;
            if (featurepatMatchData.FeatureMatchName == FeaturepatMatchHelper.MODULE_NAME_HPFEATURMATCH || featurepatMatchData.FeatureMatchName == FeaturepatMatchHelper.MODULE_NAME_FASTFEATUREMATCH || featurepatMatchData.FeatureMatchName == FeaturepatMatchHelper.MODULE_NAME_PYRAMIDFEATURMATCH)
            {
                isUsePen = ((dynamic)featurepatMatchData).IsUsePen;
            }
            // One byte per image pixel, starting all zero. An image with zero area gives an empty
            // array, and null is returned in that case.
            var maskData = new byte[imageData.Width * imageData.Height]; //掩膜矩阵
            if (maskData == null || maskData.Length == 0)
            {
                return null;
            }
            if (!isUsePen)
            {
                var rois = OrderROIBySign(featurepatMatchData.ItemsData);//排序
                foreach (var roi in rois)
                {
                    if (roi is DorderixCoverRoiParameter)
                    {
                        // Near-zero angle: fill the rectangle directly instead of rotating its
                        // corners.
                        if (Math.Abs((roi as DorderixCoverRoiParameter).Angle) < DOUBLE_EPS)
                        {
                            byte sign = !(roi as DorderixCoverRoiParameter).Sign.HasValue ? (byte)128 : ((roi as DorderixCoverRoiParameter).Sign.Value ? (byte)0x01 : (byte)0x00);

                            int w = imageData.Width;
                            int h = imageData.Height;

                            double x1 = (roi as DorderixCoverRoiParameter).OriginPoint.X;
                            double y1 = (roi as DorderixCoverRoiParameter).OriginPoint.Y;
                            double width1 = (roi as DorderixCoverRoiParameter).Width;
                            double height1 = (roi as DorderixCoverRoiParameter).Height;

                            double x2 = x1 + width1;
                            double y2 = y1 + height1;

                            double _x1 = x1;
                            double _y1 = y1;

                            // A rectangle lying wholly outside the image is skipped.
                            if (_x1 > w || _y1 > h || x2 < 0 || y2 < 0)
                                continue;

                            // Edges are rounded to the nearest pixel and clamped. Example: x 10.4
                            // with width 20.3 gives oriX floor(10.9) = 10 and horizonRange
                            // floor(31.2) = 31, so columns 10 to 30 are filled.
                            int oriX = Convert.ToInt32(Math.Floor(Math.Max(0, _x1 + 0.5)));
                            int oriY = Convert.ToInt32(Math.Floor(Math.Max(0, _y1 + 0.5)));
                            int horizonRange = Convert.ToInt32(Math.Floor(Math.Min((x2 + 0.5), w)));
                            int verticalRange = Convert.ToInt32(Math.Floor(Math.Min((y2 + 0.5), h)));
                            for (int i = oriY; i < verticalRange; i++)
                            {
                                for (int j = oriX; j < horizonRange; j++)
                                {
                                    maskData[i * w + j] = sign;
                                }
                            }
                        }
                        else
                        {
                            // Rotated rectangle: its four corners are rotated by Angle about its
                            // centre and filled as a polygon that keeps the rectangle's Sign.
                            double x1 = (roi as DorderixCoverRoiParameter).OriginPoint.X;
                            double y1 = (roi as DorderixCoverRoiParameter).OriginPoint.Y;
                            double width1 = (roi as DorderixCoverRoiParameter).Width;
                            double height1 = (roi as DorderixCoverRoiParameter).Height;
                            var rotateTransform = new RotateTransform();//旋转
                            rotateTransform.CenterX = x1 + width1 / 2f;
                            rotateTransform.CenterY = y1 + height1 / 2f;
                            rotateTransform.Angle = (roi as DorderixCoverRoiParameter).Angle;
                            Point leftTop = new Point(x1, y1);
                            leftTop = rotateTransform.Transform(leftTop);

                            Point rightTop = new Point(x1 + width1, y1);
                            rightTop = rotateTransform.Transform(rightTop);

                            Point rightBottom = new Point(x1 + width1, y1 + height1);
                            rightBottom = rotateTransform.Transform(rightBottom);

                            Point leftBottom = new Point(x1, y1 + height1);
                            leftBottom = rotateTransform.Transform(leftBottom);
                            var polygonPoints = new ObservableCollection<Point>();
                            polygonPoints.Add(leftTop);
                            polygonPoints.Add(rightTop);
                            polygonPoints.Add(rightBottom);
                            polygonPoints.Add(leftBottom);

                            var poly = new DorderixPolygonRoiParameter();
                            poly.Sign = (roi as DorderixCoverRoiParameter).Sign;
                            ((IPolygonROI)poly).PolygonPoints = polygonPoints;
                            SetMaskDataByPolygen(imageData, poly, maskData);
                        }
                    }
                    else if (roi is DorderixPolygonRoiParameter)
                    {
                        var poly = roi as DorderixPolygonRoiParameter;
                        SetMaskDataByPolygen(imageData, poly, maskData);
                    }
                    else if (roi is DorderixCoverCircleRoiParameter)
                    {
                        var circle = roi as DorderixCoverCircleRoiParameter;

                        int w = imageData.Width;
                        int h = imageData.Height;

                        // Fills the ring between _MinRadius and _Radius, limited to the sector
                        // from StartAngle to EndAngle given in degrees.
                        double radius = circle._Radius;
                        double minRadius = circle._MinRadius;
                        byte sign = !circle.Sign.HasValue ? (byte)128 : (circle.Sign.Value ? (byte)0x01 : (byte)0x00);

                        // Degrees become radians, and negative values are wrapped into [0, 2π).
                        // Example: -90 degrees becomes 3π/2.
                        double EndAngle = circle.EndAngle / 180.0d * Math.PI;
                        double StartAngle = circle.StartAngle / 180.0d * Math.PI;

                        if (EndAngle < 0)
                        {
                            EndAngle = 2 * Math.PI + EndAngle;
                        }
                        if (StartAngle < 0)
                        {
                            StartAngle = 2 * Math.PI + StartAngle;
                        }

                        // The loops cover only the circle's bounding square, clipped to the image.
                        int oriY = (int)(circle._CenterPoint.Y - radius);
                        int oriX = (int)(circle._CenterPoint.X - radius);
                        double miniR = minRadius * minRadius;
                        double maxR = radius * radius;
                        for (int i = Math.Max(0, oriY); i < Math.Min(oriY + 2.0d * radius, imageData.Height); i++)
                        {
                            for (int j = Math.Max(0, oriX); j < Math.Min(oriX + 2.0d * radius, imageData.Width); j++)
                            {
                                double yh = i - circle._CenterPoint.Y;
                                double xw = j - circle._CenterPoint.X;
                                double tmpR = xw * xw + yh * yh;
                                if (tmpR <= maxR && tmpR >= miniR)
                                {
                                    // The angle grows from the +x direction toward +y, where image
                                    // y increases downward. Right-below maps to [0, π/2],
                                    // left-below to π - a, left-above to π + a, and right-above to
                                    // 2π - a.
                                    double arctan = Math.Atan(Math.Abs(yh) / Math.Abs(xw));//区间[0， PI/2]
                                    if (xw < 0 && yh <= 0)//左上
                                    {
                                        arctan = Math.PI + arctan;
                                    }
                                    if (xw <= 0 && yh > 0)//左下
                                    {
                                        arctan = Math.PI - arctan;
                                    }
                                    if (xw >= 0 && yh < 0)//右上
                                    {
                                        arctan = 2 * Math.PI - arctan;
                                    }

                                    // A pixel is inside when Start ≤ angle ≤ End, or, when Start ≥
                                    // End, when it falls in the wrapped sector. Example: Start 300
                                    // and End 60 include pixels at 330 and 30 degrees.
                                    if (arctan >= StartAngle && arctan <= EndAngle || (StartAngle >= EndAngle && (arctan >= StartAngle || arctan <= EndAngle)))
                                    {
                                        int index = (i * w) + j;
                                        if (index < maskData.Length && index >= 0)
                                        {
                                            maskData[index] = sign;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (roi is DorderixCruciformRoiParameter)
                    {
                        var roiObj = roi as DorderixCruciformRoiParameter;
                        SetMaskDataByCruciform(imageData, roiObj, maskData);
                    }
                    else if (roi is DorderixCoverHollowRoiParameter)
                    {
                        var roiObj = roi as DorderixCoverHollowRoiParameter;
                        SetMaskDataByHollow(imageData, roiObj, maskData);
                    }
                }

                // Runs after all ROIs are drawn: wherever otherMask holds 1, the pixel is forced
                // to 0 whatever the ROIs wrote. A length mismatch skips this step entirely.
                if (featurepatMatchData.otherMask != null && featurepatMatchData.otherMask.Length == maskData.Length)
                {
                    for (int i = 0; i < featurepatMatchData.otherMask.Length; i++)
                    {
                        if (featurepatMatchData.otherMask[i] == 0x01)
                        {
                            maskData[i] = 0;//被其他模块掩掉的轮廓也要掩掉
                        }
                    }
                }
            }
            else
            {
                // Pen mode ignores the ROIs. Only entries equal to 1 in otherMask2 become 1 and
                // the rest stay 0. Any failure of the dynamic access is swallowed, leaving the
                // mask as it was.
                try
                {
                    if (featurepatMatchData.FeatureMatchName == FeaturepatMatchHelper.MODULE_NAME_HPFEATURMATCH || featurepatMatchData.FeatureMatchName == FeaturepatMatchHelper.MODULE_NAME_FASTFEATUREMATCH || featurepatMatchData.FeatureMatchName == FeaturepatMatchHelper.MODULE_NAME_PYRAMIDFEATURMATCH)
                    {
                        dynamic dynamicData = featurepatMatchData;
                        if (dynamicData.otherMask2 != null && dynamicData.otherMask2.Length == maskData.Length)
                        {
                            for (int i = 0; i < dynamicData.otherMask2.Length; i++)
                            {
                                if (dynamicData.otherMask2[i] == 1)
                                {
                                    maskData[i] = 0x01;//画笔涂掉的区域也要掩掉
                                }
                            }
                        }
                    }
                }
                catch
                {

                }
            }

            // The start position is taken from the finished mask, after every overwrite above.
            GetMaskStartPos(imageData, ref oriPosX, ref oriPosY, maskData);
            return maskData;
        }

        /// <summary>
        /// Returns true as soon as a cover, polygon, circle, double-cover or quad-cover ROI has a
        /// null Sign, the case GetMaskImage writes as 128. Cruciform and hollow shapes are not
        /// checked.
        /// </summary>
        public static bool IsEnhanced(FeaturepatMatchDataBase featurepatMatchData)
        {
            bool flag = false;
            foreach (var obj in featurepatMatchData.ItemsData)
            {
                if (obj is DorderixCoverRoiParameter)
                {
                    if (!(obj as DorderixCoverRoiParameter).Sign.HasValue)
                    {
                        flag = true;
                        break;
                    }
                }
                else if (obj is DorderixPolygonRoiParameter)
                {
                    if (!(obj as DorderixPolygonRoiParameter).Sign.HasValue)
                    {
                        flag = true;
                        break;
                    }
                }
                else if (obj is DorderixCoverCircleRoiParameter)
                {
                    if (!(obj as DorderixCoverCircleRoiParameter).Sign.HasValue)
                    {
                        flag = true;
                        break;
                    }
                }
                else if (obj is DorderixDoubleCoverRoiParameter)
                {
                    if (!(obj as DorderixDoubleCoverRoiParameter).Sign.HasValue)
                    {
                        flag = true;
                        break;
                    }
                }
                else if (obj is DorderixQuadraCoverRoiParameter)
                {
                    if (!(obj as DorderixQuadraCoverRoiParameter).Sign.HasValue)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }
    }
}
