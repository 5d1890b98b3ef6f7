/*
 * Turns the ROI list of a feature-match dialog into a one-byte-per-pixel mask and into an RGB
 * preview of the ROI region. GetMaskImage ranks the ROIs with OrderROIBySign and paints them one
 * by one. Each shape ends either in a direct rectangle or ring fill or in the scanline fill
 * SetMaskDataByPolygen, and later writes overwrite earlier ones, so the ranking decides what
 * survives; GetMaskStartPos then reports the top-left corner of the painted area. The
 * RefreshModelImageData overloads crop the bounding box of the kept ROIs out of CurImageDataA,
 * resample it to a fixed size and mark the model's edge points in green. The other helpers copy a
 * model's large buffers into another object, rescale ROIs of unversioned data and report whether
 * any ROI has no Sign, sharing no state beyond the constants.
 */
using Apps.Data;
using DorderixPcUI.ImageView;
using ModuleControls.Controls.TransFunc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using VM.ModuleControl.Controls.FeatureMatch;
using VMControls.Interface;
using VMControls.RenderInterface;

namespace VM.ModuleControl
{
    /// <summary>
    /// 处理工具的显示数据
    /// </summary>
    public static class FeatureMatchHelper
    {
        /// <summary>
        /// Module names compared against FeatureMatchName; the first four below are the ones
        /// GetMaskImage tests before reading IsUsePen and otherMask2 through dynamic.
        /// </summary>
        public const string MODULE_NAME_FASTFEATUREMATCH = "IMVSFastFeatureMatchModu";

        public const string MODULE_NAME_HPFEATURMATCH = "IMVSHPFeatureMatchModu";

        public const string MODULE_NAME_PYRAMIDFEATURMATCH = "IMVSContourMatchModu";

        public const string MODULE_NAME_GRAYMATCH = "IMVSGrayMatchModu";

        public const string MODULE_NAME_MARKFIND = "IMVSMarkFindModu";

        public const string MODULE_NAME_FEATUREMATCH = "IMVSFeatureMatchModu";

        /// <summary>
        /// Tolerance for treating a rectangle's Angle as zero, so a rectangle within 0.0001 degrees
        /// of unrotated takes the axis-aligned fill path instead of the polygon path.
        /// </summary>
        public const double DOUBLE_EPS = 0.0001;

        /// <summary>
        /// 获取指定图像的遮罩图
        /// 当选中的是黑色时，0为0，>0则为1
        /// 当选中的是白色时，0为1，>0则为0
        /// </summary>
        /// <param name="imageData"></param>
        /// <returns></returns>
        public static byte[] GetMaskImage(ImageData imageData, FeaturepatMatchDialogDataBase featurepatMatchData, ref int oriPosX, ref int oriPosY)
        {
            // Stays false for any other module name, so those tools always paint the mask from
            // their ROIs.
            bool isUsePen = false;

            //封闭图形遮罩被重写，这边不用使用画笔重新绘制
            if (featurepatMatchData.FeatureMatchName == MODULE_NAME_HPFEATURMATCH ||
                featurepatMatchData.FeatureMatchName == MODULE_NAME_FASTFEATUREMATCH ||
                featurepatMatchData.FeatureMatchName == MODULE_NAME_PYRAMIDFEATURMATCH ||
                featurepatMatchData.FeatureMatchName == MODULE_NAME_GRAYMATCH)
            {
                // Read through dynamic, so the member is bound at run time on the object's actual
                // type rather than on FeaturepatMatchDialogDataBase.
                isUsePen = ((dynamic)featurepatMatchData).IsUsePen;
            }
            // One byte per pixel, row-major, all zero at start; a pixel that no ROI touches
            // therefore stays 0, the same value a negative ROI writes.
            byte[] maskData = new byte[imageData.Width * imageData.Height];
            // An image with zero width or height gives an empty array, and the method then returns
            // null without changing oriPosX or oriPosY.
            if (maskData == null || maskData.Length == 0)
            {
                return null;
            }
            else
            {
                if (!isUsePen)
                {
                    // Painting overwrites, so order decides the result: cruciform and hollow
                    // shapes first, then positive, then unsigned, then negative ROIs, which
                    // therefore clear whatever earlier shapes set. Items of types OrderROIBySign
                    // does not rank are dropped here and never painted.
                    var orderedRoi = OrderROIBySign(featurepatMatchData.ItemsData);

                    foreach (var item in orderedRoi)
                    {
                        if (item is DorderixPcUI.ImageView.DorderixCoverRoiParameter)
                        {
                            if (Math.Abs((item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).Angle) < DOUBLE_EPS)
                            {
                                // Sign maps to the byte written: true gives 1, false gives 0, and
                                // no value gives 128; sectors, circles and polygons use the same
                                // mapping.
                                byte filledValue = (byte)(!(item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).Sign.HasValue ? 128 : (item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).Sign.Value ? 1 : 0);

                                int imageWidth = imageData.Width;
                                int imageHeight = imageData.Height;
                                double roiWidth = (item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).Width;
                                double roiHeight = (item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).Height;
                                //确保不出界
                                double roiX = ((item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).CenterX - roiWidth / 2d);
                                double roiY = ((item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).CenterY - roiHeight / 2d);
                                var roiRight = roiX + roiWidth;
                                var roiBottom = roiY + roiHeight;

                                double x0 = roiX;
                                double y0 = roiY;
                                // A rectangle lying wholly past the right or bottom edge, or
                                // wholly left of or above the image, paints nothing.
                                if (x0 > imageWidth || y0 > imageHeight || roiRight < 0 || roiBottom < 0) continue;

                                // Edges are rounded to the nearest pixel by adding 0.5 and
                                // flooring, then clipped to the image; the end values are
                                // exclusive. Example: CenterX 10 and Width 5 give roiX 7.5 and a
                                // right edge of 12.5, so startX is 8 and endX is 13, filling
                                // columns 8 to 12, five pixels.
                                int startX = Convert.ToInt32(Math.Floor(Math.Max(0, (x0 + 0.5))));
                                int endX = Convert.ToInt32(Math.Floor((Math.Min((roiRight + 0.5), imageWidth))));
                                int startY = Convert.ToInt32(Math.Floor(Math.Max(0, (y0 + 0.5))));
                                int endY = Convert.ToInt32(Math.Floor((Math.Min((roiBottom + 0.5), imageHeight))));

                                for (int i = startY; i < endY; ++i)
                                {
                                    for (int j = startX; j < endX; ++j)
                                    {
                                        maskData[i * imageWidth + j] = filledValue;

                                    }
                                }
                            }
                            else
                            {
                                // The rotated path takes OriginPoint as the top-left corner,
                                // builds the four corners, turns them by Angle degrees about the
                                // rectangle's center and hands the quadrilateral to the scanline
                                // polygon fill with the same Sign.
                                double roiLeft = ((item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).OriginPoint.X);
                                double roiTop = ((item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).OriginPoint.Y);
                                double roiWidth = (item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).Width;
                                double roiHeight = (item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).Height;

                                var transform = new RotateTransform();
                                transform.CenterX = roiLeft + roiWidth / 2d;
                                transform.CenterY = roiTop + roiHeight / 2d;
                                transform.Angle = (item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).Angle;

                                Point point0 = new Point(roiLeft, roiTop);
                                point0 = transform.Transform(point0);
                                Point point1 = new Point(roiLeft + roiWidth, roiTop);
                                point1 = transform.Transform(point1);
                                Point point2 = new Point(roiLeft + roiWidth, roiTop + roiHeight);
                                point2 = transform.Transform(point2);
                                Point point3 = new Point(roiLeft, roiTop + roiHeight);
                                point3 = transform.Transform(point3);

                                ObservableCollection<Point> points = new ObservableCollection<Point>();
                                points.Add(point0);
                                points.Add(point1);
                                points.Add(point2);
                                points.Add(point3);

                                DorderixPolygonRoiParameter roiParameter = new DorderixPolygonRoiParameter();
                                roiParameter.Sign = (item as DorderixPcUI.ImageView.DorderixCoverRoiParameter).Sign;
                                (roiParameter as IPolygonROI).PolygonPoints = points;

                                SetMaskDataByPolygen(imageData, roiParameter, maskData);
                            }
                            continue;
                        }
                        else if (item is DorderixPcUI.ImageView.DorderixPolygonRoiParameter)
                        {
                            DorderixPcUI.ImageView.DorderixPolygonRoiParameter polyObj = item as DorderixPcUI.ImageView.DorderixPolygonRoiParameter;
                            SetMaskDataByPolygen(imageData, polyObj, maskData);
                        }
                        else if (item is VM.ModuleControl.Controls.FeatureMatch.FeatureMathSectorROIModel || item is DorderixPcUI.ImageView.DorderixCoverCircleRoiParameter)
                        {
                            // isParameter is true when the item is the circle type, and then the
                            // radii, center and sign below all come from it; otherwise they come
                            // from the sector model.
                            VM.ModuleControl.Controls.FeatureMatch.FeatureMathSectorROIModel model = item as VM.ModuleControl.Controls.FeatureMatch.FeatureMathSectorROIModel;
                            DorderixPcUI.ImageView.DorderixCoverCircleRoiParameter parameter = item as DorderixPcUI.ImageView.DorderixCoverCircleRoiParameter;
                            bool isParameter = parameter != null;


                            int width = imageData.Width;
                            int height = imageData.Height;
                            double radiusOut = isParameter ? parameter._Radius : model._Radius;
                            double radiusIn = isParameter ? parameter._MinRadius : model._MinRadius;
                            bool? sign = isParameter ? parameter.Sign : model.Sign;
                            byte filledValue = (byte)(!sign.HasValue ? 128 : sign.Value ? 1 : 0);

                            Point center = isParameter ? parameter.CenterPoint : model.CenterPoint;
                            // A full circle is treated as a sector from 0 to 2π radians, so only
                            // the ring test decides. A sector's StartAngle and EndAngle are taken
                            // in degrees and converted, with negatives wrapped by adding 2π.
                            // Example: EndAngle −90 becomes −π/2, then 3π/2.
                            double endDelta = isParameter ? (Math.PI * 2.0d) : (model.EndAngle / 180.0d * Math.PI);
                            double startDelta = isParameter ? (0) : (model.StartAngle / 180.0d * Math.PI);

                            if (endDelta < 0)
                            {
                                endDelta = Math.PI * 2.0d + endDelta;
                            }
                            if (startDelta < 0)
                            {
                                startDelta = Math.PI * 2.0d + startDelta;
                            }

                            // The scan covers the square around the outer radius, starting at the
                            // truncated top-left corner and clipped to the image; each pixel in it
                            // is then tested exactly.
                            int iBasicY = (int)(center.Y - radiusOut);
                            int iBasicX = (int)(center.X - radiusOut);

                            //循环变量中的初值、终值、计算都消除掉
                            double minTmp = radiusIn * radiusIn;
                            double maxTmp = radiusOut * radiusOut;

                            // The bound is compared as a double on each pass: rows run while i is
                            // below iBasicY plus the diameter and below the image height.
                            for (int i = Math.Max(0, iBasicY); i < Math.Min(iBasicY + 2 * radiusOut, (double)imageData.Height); ++i)
                            {
                                for (int j = Math.Max(0, iBasicX); j < Math.Min(iBasicX + 2 * radiusOut, (double)imageData.Width); ++j)
                                {
                                    double yDis = i - center.Y;
                                    double xDis = j - center.X;
                                    double peo2 = xDis * xDis + yDis * yDis;
                                    // Distances are compared squared against the precomputed
                                    // minTmp and maxTmp, so no square root is taken; a pixel
                                    // counts when its distance lies between radiusIn and
                                    // radiusOut, both ends included.
                                    if (peo2 <= maxTmp && peo2 >= minTmp)//在圆环内
                                    {
                                        // Atan of |y|/|x| gives an angle from 0 to π/2, which the
                                        // branches below move into its quadrant to get a value
                                        // from 0 to 2π in image coordinates, where y grows
                                        // downward. When xDis is 0 and yDis is not, the division
                                        // gives infinity and Atan returns π/2. Example: a pixel
                                        // straight left of the center has xDis below 0 and yDis 0,
                                        // so it gets π.
                                        double angle = Math.Atan(Math.Abs(yDis) / Math.Abs(xDis));
                                        if (xDis <= 0 && yDis <= 0)
                                        {
                                            angle = Math.PI + angle;
                                        }
                                        else if (xDis <= 0 && yDis >= 0)
                                        {
                                            angle = Math.PI - angle;
                                        }
                                        else if (xDis >= 0 && yDis < 0)
                                        {
                                            angle = Math.PI * 2 - angle;
                                        }

                                        // The second test handles a sector that crosses 0: when
                                        // start is not below end, a pixel qualifies if it lies at
                                        // or past start or at or before end. Example: start 300°
                                        // and end 60° accept 350° and 30° but not 180°. When start
                                        // equals end every angle passes, so the whole ring is
                                        // filled.
                                        if ((angle >= startDelta && angle <= endDelta) || (startDelta >= endDelta && (angle >= startDelta || angle <= endDelta)))//扇形中
                                        {
                                            int index = i * width + j;
                                            if (index < maskData.Length && index >= 0)
                                            {
                                                maskData[index] = filledValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (item is DorderixPcUI.ImageView.DorderixCruciformRoiParameter)
                        {
                            // Cruciform and hollow shapes each paint a positive outer polygon and
                            // then clear an inner one, whatever their own Sign holds.
                            DorderixPcUI.ImageView.DorderixCruciformRoiParameter cruObj = item as DorderixPcUI.ImageView.DorderixCruciformRoiParameter;
                            SetMaskDataByCruciform(imageData, cruObj, maskData);
                        }
                        else if (item is DorderixPcUI.ImageView.DorderixCoverHollowRoiParameter)
                        {
                            DorderixPcUI.ImageView.DorderixCoverHollowRoiParameter holObj = item as DorderixPcUI.ImageView.DorderixCoverHollowRoiParameter;
                            SetMaskDataByHollow(imageData, holObj, maskData);
                        }
                    }
                    // After all ROIs, otherMask acts as an eraser: each of its bytes equal to 1
                    // forces the mask pixel to 0. It is applied only when its length matches the
                    // image, so a mask of any other size is ignored entirely.
                    if (featurepatMatchData.otherMask != null && featurepatMatchData.otherMask.Length == maskData.Length)
                    {
                        for (int i = 0; i < featurepatMatchData.otherMask.Length; i++)
                        {
                            if (featurepatMatchData.otherMask[i] == 1)
                            {
                                maskData[i] = 0;
                            }
                        }
                    }
                }
                else
                {
                    try
                    {
                        // In pen mode the ROIs are not painted; the mask starts all zero and only
                        // otherMask2 bytes equal to 1 set pixels to 1. Any failure while reading
                        // the dynamic members is swallowed, leaving the mask all zero.
                        if (featurepatMatchData.FeatureMatchName == MODULE_NAME_HPFEATURMATCH ||
                            featurepatMatchData.FeatureMatchName == MODULE_NAME_FASTFEATUREMATCH ||
                            featurepatMatchData.FeatureMatchName == MODULE_NAME_PYRAMIDFEATURMATCH ||
                            featurepatMatchData.FeatureMatchName == MODULE_NAME_GRAYMATCH)
                        {
                            dynamic penData = featurepatMatchData;
                            if (penData.otherMask2 != null && penData.otherMask2.Length == maskData.Length)
                            {
                                for (int i = 0; i < penData.otherMask2.Length; i++)
                                {
                                    if (penData.otherMask2[i] == 1)
                                    {
                                        maskData[i] = 1;
                                    }
                                }
                            }
                        }
                    }
                    catch
                    { }
                }

                // Runs for both paths, so oriPosX and oriPosY reflect the final mask, including
                // the otherMask and otherMask2 edits.
                GetMaskStartPos(imageData, ref oriPosX, ref oriPosY, maskData);
                return maskData;
            }
        }

        /// <summary>
        /// Returns true as soon as one ROI of the five checked types has no Sign value, the state
        /// mask painting writes as 128. Sector, cruciform and hollow ROIs are not checked, and an
        /// empty list returns false.
        /// </summary>
        public static bool IsEnhanced(FeaturepatMatchDialogDataBase featurepatMatchData)
        {
            bool isEnhanced = false;
            foreach (var item in featurepatMatchData.ItemsData)
            {
                if (item is DorderixCoverRoiParameter)
                {
                    if (!(item as DorderixCoverRoiParameter).Sign.HasValue)
                    {
                        isEnhanced = true;
                        break;
                    }
                }
                else if (item is DorderixPolygonRoiParameter)
                {
                    if (!(item as DorderixPolygonRoiParameter).Sign.HasValue)
                    {
                        isEnhanced = true;
                        break;
                    }
                }
                else if (item is DorderixCoverCircleRoiParameter)
                {
                    if (!(item as DorderixCoverCircleRoiParameter).Sign.HasValue)
                    {
                        isEnhanced = true;
                        break;
                    }
                }
                else if (item is DorderixDoubleCoverRoiParameter )
                {
                    if (!(item as DorderixDoubleCoverRoiParameter).Sign.HasValue)
                    {
                        isEnhanced = true;
                        break;
                    }
                }
                else if (item is DorderixQuadraCoverRoiParameter)
                {
                    if (!(item as DorderixQuadraCoverRoiParameter).Sign.HasValue)
                    {
                        isEnhanced = true;
                        break;
                    }
                }
            }
            return isEnhanced;
        }

        /// <summary>
        /// 刷新模型显示部分
        /// </summary>
        /// <param name="model"></param>
        public static void RefreshModelImageData(FeaturepatMatchDialogDataBase model, bool isMarkFind = false)
        {
            // Passes no roiTypeDeal, so ROI types this class does not recognise add nothing to the
            // crop bounds.
            RefreshModelImageData(model, null, isMarkFind);
        }

        /// <summary>
        /// 基于旧模型重新创建一个有新的ROI
        /// </summary>
        /// <param name="model"></param>
        public static void RefreshModelImageData(FeaturepatMatchDialogDataBase model, Func<object, List<Point>> roiTypeDeal, bool isMarkFind = false)
        {
            // Builds an RGB preview by cropping the bounding box of the kept ROIs out of
            // CurImageDataA, padding it, resampling it to a fixed long side and marking PointsData
            // in green; the result replaces the buffer and size of model.ModelImageData.
            if (model == null) return;
            // Without a source image there is nothing to crop, and the existing preview is left as
            // it was.
            if (model.CurImageDataA == null) return;

            //创建一个新图像显示刻面(暂不考虑多个ROI都在同一点，目前处理方式将控制一个ROI一个点）
            double minX, minY, maxX, maxY; //ROI构成的所有几何的外包边界矩形
            // The bounds start inverted (min at the image size, max at 0), so the first point
            // widens them. If every ROI is mask-out, nothing widens them, and the crop falls back
            // to the whole image.
            minX = model.CurImageDataA.Width;
            minY = model.CurImageDataA.Height;
            maxX = 0;
            maxY = 0;

            #region 各种类型的ROI实际参数值处理 （需要抠出来计算）

            // Only ROIs that keep pixels widen the box: covers, circles, sectors and polygons
            // whose Sign is true or unset. Negative ones are skipped; cruciform and hollow shapes
            // and anything handled by roiTypeDeal count whatever their sign.
            if (model.ItemsData.Count > 0)
            {
                foreach (var item in model.ItemsData)
                {
                    if (item is DorderixCoverRoiParameter)
                    {
                        var cover = (item as DorderixCoverRoiParameter);
                        // For a rotated rectangle the axis-aligned bounds of the turned shape are
                        // used, so the crop contains every corner.
                        var rect = GetMiniumBoundsRect(cover);

                        if (!cover.Sign.HasValue || cover.Sign.Value)
                        {
                            GetWiderPoint(rect.X, rect.Y, ref minX, ref minY, ref maxX, ref maxY);
                            GetWiderPoint(rect.X + rect.Width, rect.Y + rect.Height, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                    else if (item is DorderixCoverCircleRoiParameter)
                    {
                        var circle = (item as DorderixCoverCircleRoiParameter);
                        if (!circle.Sign.HasValue || circle.Sign.Value)
                        {
                            GetWiderPoint(circle.CenterX - circle.Radius, circle.CenterY - circle.Radius, ref minX, ref minY, ref maxX, ref maxY);
                            GetWiderPoint(circle.CenterX + circle.Radius, circle.CenterY + circle.Radius, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                    else if (item is VM.ModuleControl.Controls.FeatureMatch.FeatureMathSectorROIModel)
                    {
                        var circle = (item as VM.ModuleControl.Controls.FeatureMatch.FeatureMathSectorROIModel);
                        if (!circle.Sign.HasValue || circle.Sign.Value)
                        {
                            GetWiderPoint(circle.CenterX - circle.Radius, circle.CenterY - circle.Radius, ref minX, ref minY, ref maxX, ref maxY);
                            GetWiderPoint(circle.CenterX + circle.Radius, circle.CenterY + circle.Radius, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                    else if (item is DorderixPolygonRoiParameter)
                    {
                        var polygon = (item as DorderixPolygonRoiParameter);
                        if (!polygon.Sign.HasValue || polygon.Sign.Value)
                        {
                            foreach (var point in (polygon as IPolygonROI).PolygonPoints)
                            {
                                // Polygon vertices are truncated to int before widening, while the
                                // rectangle and circle bounds keep their fractions.
                                GetWiderPoint((int)point.X, (int)point.Y, ref minX, ref minY, ref maxX, ref maxY);
                            }
                        }
                    }
                    else if (item is DorderixCruciformRoiParameter)
                    {
                        var objP = item as DorderixCruciformRoiParameter;
                        // The cruciform's stored points are unrotated; they are turned by Angle
                        // degrees about the midpoint of points 0 and 6, the same center
                        // SetMaskDataByCruciform uses, so the crop matches the painted shape.
                        var transform = new RotateTransform(objP.Angle, ((objP.PolygonPoints[0].X + objP.PolygonPoints[6].X) / 2), ((objP.PolygonPoints[0].Y + objP.PolygonPoints[6].Y) / 2));
                        foreach (var point in objP.PolygonPoints)
                        {
                            var rpoint = transform.Transform(new Point(point.X, point.Y));
                            GetWiderPoint((int)rpoint.X, (int)rpoint.Y, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                    else if (item is DorderixCoverHollowRoiParameter)
                    {
                        var objP = item as DorderixCoverHollowRoiParameter;
                        // Hollow shapes turn about the midpoint of points 0 and 2, matching
                        // SetMaskDataByHollow.
                        var transform = new RotateTransform(objP.Angle, ((objP.PolygonPoints[0].X + objP.PolygonPoints[2].X) / 2), ((objP.PolygonPoints[0].Y + objP.PolygonPoints[2].Y) / 2));
                        foreach (var point in objP.PolygonPoints)
                        {
                            var rpoint = transform.Transform(new Point(point.X, point.Y));
                            GetWiderPoint((int)rpoint.X, (int)rpoint.Y, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                    else if (roiTypeDeal != null)
                    {
                        // The callback supplies outline points for a type this method does not
                        // know; each point is truncated to int and widens the box.
                        var points = roiTypeDeal(item);
                        foreach (var point in points)
                        {
                            GetWiderPoint((int)point.X, (int)point.Y, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                }
            }
            else
            {
                // With no ROIs the preview shows the whole image.
                minX = 0d;
                minY = 0d;
                maxX = model.CurImageDataA.Width;
                maxY = model.CurImageDataA.Height;
            }

            #endregion

            minX = Math.Max(minX, 0d);
            minY = Math.Max(minY, 0d);
            maxX = Math.Min(maxX, model.CurImageDataA.Width);
            maxY = Math.Min(maxY, model.CurImageDataA.Height);

            if (minX > maxX || minY > maxY)
            {
                minX = 0d;
                minY = 0d;
                maxX = model.CurImageDataA.Width;
                maxY = model.CurImageDataA.Height;
            }

            //整体包围盒子扩大范围
            int tmpWidth = (int)((maxX - minX) * 0.05);
            int tmpHeight = (int)((maxY - minY) * 0.05);

            minX = Math.Max(minX - tmpWidth, 0);
            minY = Math.Max(minY - tmpHeight, 0);
            maxX = Math.Min(maxX + tmpWidth, model.CurImageDataA.Width);
            maxY = Math.Min(maxY + tmpHeight, model.CurImageDataA.Height);

            int realWidth = (int)(maxX - minX);
            int realHeight = (int)(maxY - minY);


            int width = 0;
            int height = 0;

            // Holds height divided by width; it decides which side is fixed and how the other side
            // is scaled.
            double widthHeightRate = (double)realHeight / (double)realWidth;


            if (isMarkFind)
            {
                // Mark-find previews fit 336 by 238: boxes at or below that height-to-width ratio
                // get width 336, taller ones get height 238, and the other side is rounded to keep
                // the ratio. At exactly 17/24 both branches agree on 336 by 238.
                if (widthHeightRate <= 17.0d / 24d)
                {
                    width = 336; //这样宽/高才是和原图一致的
                    height = (int)(width * widthHeightRate + 0.5);
                }
                else
                {
                    height = 238;
                    width = (int)(height / widthHeightRate + 0.5);
                }
            }
            else
            {
                // Other previews fix the longer side at 490, truncate the shorter and add 1.
                // Example: a 200 by 100 crop has ratio 0.5, giving width 490 and height 246.
                if (widthHeightRate <= 1)
                {
                    width = 490; //这样宽/高才是和原图一致的
                    height = (int)(width * widthHeightRate) + 1;
                }
                else
                {
                    height = 490;
                    width = (int)(height / widthHeightRate) + 1;
                }
            }

            // An existing ModelImageData object is reused and its fields overwritten, so anything
            // holding it sees the new preview.
            if (model.ModelImageData == null)
            {
                model.ModelImageData = new ImageData();
            }

            // A fresh buffer is allocated on each call, three bytes per pixel, replacing the
            // previous preview contents.
            model.ModelImageData.ImageBuffer = new byte[width * height * 3];
            model.ModelImageData.Height = height;
            model.ModelImageData.Width = width;
            model.ModelImageData.PixelFormat = PixelFormats.Rgb24;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // Nearest-neighbour sampling: each preview pixel maps back to a source pixel
                    // by truncating minX + j/width·realWidth, and likewise for rows. The source is
                    // read as one byte per pixel and that value is copied to all three channels,
                    // giving a gray RGB image.
                    int Xoffset = (int)(minX + (double)j / width * realWidth);
                    int Yoffset = (int)(minY + (double)i / height * realHeight);

                    model.ModelImageData.ImageBuffer[3 * (i * width + j)] = model.CurImageDataA.ImageBuffer[Yoffset * model.CurImageDataA.Width + Xoffset];
                    model.ModelImageData.ImageBuffer[3 * (i * width + j) + 1] = model.CurImageDataA.ImageBuffer[Yoffset * model.CurImageDataA.Width + Xoffset];
                    model.ModelImageData.ImageBuffer[3 * (i * width + j) + 2] = model.CurImageDataA.ImageBuffer[Yoffset * model.CurImageDataA.Width + Xoffset];
                }
            }

            //所有匹配模型的大图的外边界点均打点为绿色
            foreach (var item in model.PointsData)
            {
                // Edge points are mapped into preview coordinates with rounding. Each marks a 2 by
                // 2 block, or a 1 by 2 column when it falls on the last column so it does not
                // spill into the next row; SetImagePointGreen skips writes that would pass the
                // buffer end.
                int xOffset = (int)(((item.x) - minX) / realWidth * width + 0.5);
                int yOffset = (int)(((item.y) - minY) / realHeight * height + 0.5);

                if (xOffset < 0 || yOffset < 0 || xOffset > width || yOffset > height) continue;

                try
                {
                    int index = 3 * (yOffset * width + xOffset);
                    SetImagePointGreen(model.ModelImageData.ImageBuffer, index);
                    index = 3 * ((yOffset + 1) * width + xOffset);
                    SetImagePointGreen(model.ModelImageData.ImageBuffer, index);

                    if (xOffset < width - 1)
                    {
                        index = 3 * (yOffset * width + xOffset + 1);
                        SetImagePointGreen(model.ModelImageData.ImageBuffer, index);
                        index = 3 * ((yOffset + 1) * width + xOffset + 1);
                        SetImagePointGreen(model.ModelImageData.ImageBuffer, index);
                    }

                }
                catch
                {
                }
            }
        }

        #region 基于掩码生成预览图 - 新逻辑 【黑色为有效值，白色为无效值】

        /// <summary>
        /// Works like the overload above for 3D dialog data, but takes no roiTypeDeal, neither pads
        /// the box nor resets inverted bounds, and fixes the longer side at 98 instead of 490
        /// outside mark-find mode.
        /// </summary>
        public static void RefreshModelImageData(FeaturepatMatch3DDialogDataBase model, bool isMarkFind = false)
        {
            if (model == null) return;
            if (model.CurImageDataA == null) return;

            //创建一个新图像显示刻面
            double minX, minY, maxX, maxY; //ROI构成的所有几何的外包边界矩形
            minX = model.CurImageDataA.Width;
            minY = model.CurImageDataA.Height;
            maxX = 0;
            maxY = 0;

            #region 各种类型的ROI实际参数值处理 （需要抠出来计算）

            if (model.ItemsData.Count > 0)
            {
                foreach (var item in model.ItemsData)
                {
                    if (item is DorderixCoverRoiParameter)
                    {
                        var cover = (item as DorderixCoverRoiParameter);
                        var rect = GetMiniumBoundsRect(cover);

                        if (!cover.Sign.HasValue || cover.Sign.Value)
                        {
                            GetWiderPoint(rect.X, rect.Y, ref minX, ref minY, ref maxX, ref maxY);
                            GetWiderPoint(rect.X + rect.Width, rect.Y + rect.Height, ref minX, ref minY, ref maxX, ref maxY);
                        }

                    }
                    else if (item is DorderixCoverCircleRoiParameter)
                    {
                        var circle = (item as DorderixCoverCircleRoiParameter);
                        if (!circle.Sign.HasValue || circle.Sign.Value)
                        {
                            GetWiderPoint(circle.CenterX - circle.Radius, circle.CenterY - circle.Radius, ref minX, ref minY, ref maxX, ref maxY);
                            GetWiderPoint(circle.CenterX + circle.Radius, circle.CenterY + circle.Radius, ref minX, ref minY, ref maxX, ref maxY);
                        }

                    }
                    else if (item is VM.ModuleControl.Controls.FeatureMatch.FeatureMathSectorROIModel)
                    {
                        var circle = (item as VM.ModuleControl.Controls.FeatureMatch.FeatureMathSectorROIModel);
                        if (!circle.Sign.HasValue || circle.Sign.Value)
                        {
                            GetWiderPoint(circle.CenterX - circle.Radius, circle.CenterY - circle.Radius, ref minX, ref minY, ref maxX, ref maxY);
                            GetWiderPoint(circle.CenterX + circle.Radius, circle.CenterY + circle.Radius, ref minX, ref minY, ref maxX, ref maxY);
                        }

                    }
                    else if (item is DorderixPolygonRoiParameter)
                    {
                        var polygon = (item as DorderixPolygonRoiParameter);
                        if (!polygon.Sign.HasValue || polygon.Sign.Value)
                        {
                            foreach (var point in (polygon as IPolygonROI).PolygonPoints)
                            {
                                GetWiderPoint((int)point.X, (int)point.Y, ref minX, ref minY, ref maxX, ref maxY);
                            }
                        }

                    }
                    else if (item is DorderixCruciformRoiParameter)
                    {
                        var objP = item as DorderixCruciformRoiParameter;
                        var transform = new RotateTransform(objP.Angle, ((objP.PolygonPoints[0].X + objP.PolygonPoints[6].X) / 2), ((objP.PolygonPoints[0].Y + objP.PolygonPoints[6].Y) / 2));
                        foreach (var point in objP.PolygonPoints)
                        {
                            var rpoint = transform.Transform(new Point(point.X, point.Y));
                            GetWiderPoint((int)rpoint.X, (int)rpoint.Y, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                    else if (item is DorderixCoverHollowRoiParameter)
                    {
                        var objP = item as DorderixCoverHollowRoiParameter;
                        var transform = new RotateTransform(objP.Angle, ((objP.PolygonPoints[0].X + objP.PolygonPoints[2].X) / 2), ((objP.PolygonPoints[0].Y + objP.PolygonPoints[2].Y) / 2));
                        foreach (var point in objP.PolygonPoints)
                        {
                            var rpoint = transform.Transform(new Point(point.X, point.Y));
                            GetWiderPoint((int)rpoint.X, (int)rpoint.Y, ref minX, ref minY, ref maxX, ref maxY);
                        }
                    }
                }
            }
            else
            {
                minX = 0d;
                minY = 0d;
                maxX = model.CurImageDataA.Width;
                maxY = model.CurImageDataA.Height;
            }

            #endregion

            minX = Math.Max(minX, 0d);
            minY = Math.Max(minY, 0d);
            maxX = Math.Min(maxX, model.CurImageDataA.Width);
            maxY = Math.Min(maxY, model.CurImageDataA.Height);

            int realWidth = (int)(maxX - minX);
            int realHeight = (int)(maxY - minY);
            int width = 0;
            int height = 0;

            // Height over width, as above; at ratio 0.5 the non-mark-find branch gives width 98
            // and height 50.
            double widthHeightRate = (double)realHeight / (double)realWidth;

            if (isMarkFind)
            {
                if (widthHeightRate <= 17.0d / 24d)
                {
                    width = 336; //这样宽/高才是和原图一致的
                    height = (int)(width * widthHeightRate + 0.5);
                }
                else
                {
                    height = 238;
                    width = (int)(height / widthHeightRate + 0.5);
                }
            }
            else
            {
                if (widthHeightRate <= 1)
                {
                    width = 98; //这样宽/高才是和原图一致的
                    height = (int)(width * widthHeightRate) + 1;
                }
                else
                {
                    height = 98;
                    width = (int)(height / widthHeightRate) + 1;
                }
            }

            if (model.ModelImageData == null)
            {
                model.ModelImageData = new ImageData();
            }

            model.ModelImageData.ImageBuffer = new byte[width * height * 3];
            model.ModelImageData.Height = height;
            model.ModelImageData.Width = width;
            model.ModelImageData.PixelFormat = PixelFormats.Rgb24;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // Same nearest-neighbour mapping as the 2D overload, reading one source byte
                    // per pixel into all three channels.
                    int Xoffset = (int)(minX + (double)j / width * realWidth);
                    int Yoffset = (int)(minY + (double)i / height * realHeight);

                    model.ModelImageData.ImageBuffer[3 * (i * width + j)] = model.CurImageDataA.ImageBuffer[Yoffset * model.CurImageDataA.Width + Xoffset];
                    model.ModelImageData.ImageBuffer[3 * (i * width + j) + 1] = model.CurImageDataA.ImageBuffer[Yoffset * model.CurImageDataA.Width + Xoffset];
                    model.ModelImageData.ImageBuffer[3 * (i * width + j) + 2] = model.CurImageDataA.ImageBuffer[Yoffset * model.CurImageDataA.Width + Xoffset];
                }
            }

            //所有匹配模型的大图的外边界点均打点为绿色
            foreach (var item in model.PointsData)
            {
                int xOffset = (int)(((item.x) - minX) / realWidth * width + 0.5);
                int yOffset = (int)(((item.y) - minY) / realHeight * height + 0.5);

                if (xOffset < 0 || yOffset < 0 || xOffset > width || yOffset > height) continue;

                try
                {
                    int index = 3 * (yOffset * width + xOffset);
                    SetImagePointGreen(model.ModelImageData.ImageBuffer, index);
                    index = 3 * ((yOffset + 1) * width + xOffset);
                    SetImagePointGreen(model.ModelImageData.ImageBuffer, index);

                    if (xOffset < width - 1)
                    {
                        index = 3 * (yOffset * width + xOffset + 1);
                        SetImagePointGreen(model.ModelImageData.ImageBuffer, index);
                        index = 3 * ((yOffset + 1) * width + xOffset + 1);
                        SetImagePointGreen(model.ModelImageData.ImageBuffer, index);
                    }

                }
                catch
                {
                }
            }
        }

        #endregion

        /// <summary>
        /// 取得矩阵的边界矩形
        /// </summary>
        /// <param name="cover"></param>
        /// <returns></returns>
        private static Rect GetMiniumBoundsRect(DorderixCoverRoiParameter cover)
        {
            // The rectangle is first placed axis-aligned around its center, then RotateTransform,
            // whose angle is in degrees, turns it about that center, and TransformBounds returns
            // the smallest axis-aligned rectangle holding the result. Example: a 10 by 4 rectangle
            // at 90 degrees gives 4 by 10 bounds around the same center.
            Rect cRect = new Rect()
            {
                X = cover.CenterX - cover.Width / 2.0d,
                Y = cover.CenterY - cover.Height / 2.0d,
                Height = cover.Height,
                Width = cover.Width
            };
            RotateTransform transform = new System.Windows.Media.RotateTransform(cover.Angle)
            {
                CenterX = cover.CenterX,
                CenterY = cover.CenterY
            };
            Rect reslt = transform.TransformBounds(cRect);
            return reslt;
        }


        /// <summary>
        /// Grows a running min/max box to include one point; both callers seed it inverted, so the
        /// first point inside the image sets both ends.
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
        /// Writes pure green into one Rgb24 pixel starting at index; the write is skipped when the
        /// pixel's last byte would lie past the buffer end.
        /// </summary>
        private static void SetImagePointGreen(byte[] imageBuffer, int index)
        {
            //3通道图像,将边界设置为绿色
            if (index + 2 < imageBuffer.Length)
            {
                imageBuffer[index] = 0;
                imageBuffer[index + 1] = 255;
                imageBuffer[index + 2] = 0;
            }
        }

        /// <summary>
        /// Delegates to the dialog data's own GetOutLinePoints and returns its result unchanged.
        /// </summary>
        public static int GetOutLinePoints(FeaturepatMatchDialogDataBase featurepatMatchData)
        {
            return featurepatMatchData.GetOutLinePoints();
        }

        /// <summary>
        /// 深拷贝模型关于大块图数据的地方
        /// </summary>
        public static void DeepCopyModelBigData(FeaturepatMatchDialogDataBase curModelData,
            FeaturepatMatchDialogDataBase tempData)
        {
            // Copies the large buffers from curModelData into tempData as new arrays, so later
            // edits to one do not touch the other. tempData.CurImageDataA must already exist: only
            // its buffer is replaced, and its Width, Height and format stay as they are.
            if ((null == curModelData) || (null == tempData))
            {//入参有null的需要特别处理
                return;
            }

            #region  拷贝成员

            // The image is copied as Width·Height bytes, one per pixel, matching how the mask and
            // preview code index it.
            int w = curModelData.CurImageDataA.Height * curModelData.CurImageDataA.Width;
            tempData.CurImageDataA.ImageBuffer = new byte[w];

            Buffer.BlockCopy(
                curModelData.CurImageDataA.ImageBuffer,
                0,
                tempData.CurImageDataA.ImageBuffer,
                0,
                w);

            if (null != curModelData.ModelImageData)
            {
                tempData.ModelImageData = new ImageData();

                // The preview is Rgb24, so three bytes per pixel are copied into a new ImageData
                // given the same size and format.
                int model = curModelData.ModelImageData.Height * curModelData.ModelImageData.Width * 3;
                tempData.ModelImageData.ImageBuffer = new byte[model];

                Buffer.BlockCopy(
                    curModelData.ModelImageData.ImageBuffer,
                    0,
                    tempData.ModelImageData.ImageBuffer,
                    0,
                    model);

                tempData.ModelImageData.Height = curModelData.ModelImageData.Height;
                tempData.ModelImageData.Width = curModelData.ModelImageData.Width;
                tempData.ModelImageData.PixelFormat = curModelData.ModelImageData.PixelFormat;
            }
            if (null != curModelData.otherMask)
            {
                // otherMask is copied with the image's pixel count, the length GetMaskImage
                // requires before applying it.
                tempData.otherMask = new byte[w];

                Buffer.BlockCopy(
                    curModelData.otherMask,
                    0,
                    tempData.otherMask,
                    0,
                    w);
            }
            if (null != curModelData.ModelData)
            {
                tempData.ModelData = new byte[curModelData.ModelData.Length];

                Buffer.BlockCopy(
                    curModelData.ModelData,
                    0,
                    tempData.ModelData,
                    0,
                    curModelData.ModelData.Length);
            }

            // A new collection receives the same items in order; adding or removing points later
            // affects only one of the two collections.
            tempData.PointsData = new ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT>();
            foreach (var item in curModelData.PointsData)
            {
                tempData.PointsData.Add(item);
            }
            #endregion
        }
        #region 十字架遮罩转换
        /// <summary>
        /// The cruciform is painted as two polygons turned by Angle degrees about the midpoint of
        /// points 0 and 6: points 0 to 11 fill with 1, then points 12 to 23 clear with 0. The order
        /// matters, since the second pass overwrites the first where they overlap. PolygonPoints
        /// must hold at least 24 points.
        /// </summary>
        private static void SetMaskDataByCruciform(ImageData imageData, DorderixCruciformRoiParameter cruObj, byte[] maskData)
        {
            var transform = new RotateTransform()
            {
                CenterX = ((cruObj.PolygonPoints[0].X + cruObj.PolygonPoints[6].X) / 2),
                CenterY = ((cruObj.PolygonPoints[0].Y + cruObj.PolygonPoints[6].Y) / 2),
                Angle = cruObj.Angle
            };
            ObservableCollection<Point> poly1 = new ObservableCollection<Point>();

            for (int i = 0; i < 12; ++i)
            {
                Point point0 = new Point(cruObj.PolygonPoints[i].X, cruObj.PolygonPoints[i].Y);
                point0 = transform.Transform(point0);
                poly1.Add(point0);
            }
            var roiParameter1 = new DorderixPolygonRoiParameter();
            roiParameter1.Sign = true;
            (roiParameter1 as IPolygonROI).PolygonPoints = poly1;
            SetMaskDataByPolygen(imageData, roiParameter1, maskData);

            ObservableCollection<Point> poly2 = new ObservableCollection<Point>();
            for (int i = 12; i < 24; ++i)
            {
                Point point0 = new Point(cruObj.PolygonPoints[i].X, cruObj.PolygonPoints[i].Y);
                point0 = transform.Transform(point0);
                poly2.Add(point0);
            }

            var roiParameter2 = new DorderixPolygonRoiParameter();
            roiParameter2.Sign = false;
            (roiParameter2 as IPolygonROI).PolygonPoints = poly2;
            SetMaskDataByPolygen(imageData, roiParameter2, maskData);
        }
        #endregion
        #region 环形遮罩转换
        /// <summary>
        /// Same scheme for a hollow shape: points 0 to 3, turned about the midpoint of points 0 and
        /// 2, fill with 1, then points 4 to 7 clear the inside to 0, leaving a frame. PolygonPoints
        /// must hold at least 8 points.
        /// </summary>
        private static void SetMaskDataByHollow(ImageData imageData, DorderixCoverHollowRoiParameter holObj, byte[] maskData)
        {
            var transform = new RotateTransform()
            {
                CenterX = ((holObj.PolygonPoints[0].X + holObj.PolygonPoints[2].X) / 2),
                CenterY = ((holObj.PolygonPoints[0].Y + holObj.PolygonPoints[2].Y) / 2),
                Angle = holObj.Angle
            };
            ObservableCollection<Point> poly1 = new ObservableCollection<Point>();

            for (int i = 0; i < 4; ++i)
            {
                Point point0 = new Point(holObj.PolygonPoints[i].X, holObj.PolygonPoints[i].Y);
                point0 = transform.Transform(point0);
                poly1.Add(point0);
            }
            var roiParameter1 = new DorderixPolygonRoiParameter();
            roiParameter1.Sign = true;
            (roiParameter1 as IPolygonROI).PolygonPoints = poly1;
            SetMaskDataByPolygen(imageData, roiParameter1, maskData);

            ObservableCollection<Point> poly2 = new ObservableCollection<Point>();
            for (int i = 4; i < 8; ++i)
            {
                Point point0 = new Point(holObj.PolygonPoints[i].X, holObj.PolygonPoints[i].Y);
                point0 = transform.Transform(point0);
                poly2.Add(point0);
            }

            var roiParameter2 = new DorderixPolygonRoiParameter();
            roiParameter2.Sign = false;
            (roiParameter2 as IPolygonROI).PolygonPoints = poly2;
            SetMaskDataByPolygen(imageData, roiParameter2, maskData);
        }
        #endregion
        #region 获取模板起始坐标

        /// <summary>
        /// 获取模板开始的起始坐标
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="oriPosX">开始位置X</param>
        /// <param name="oriPosY">开始位置Y</param>
        /// <param name="maskData">掩码数据</param>
        private static void GetMaskStartPos(ImageData imageData, ref int oriPosX, ref int oriPosY, byte[] maskData)
        {
            // A null mask or image leaves oriPosX and oriPosY unchanged.
            if (maskData == null || imageData == null)
            {
                return;
            }

            // Both outputs default to the image size, which is what the caller gets when no pixel
            // is 1 or 128.
            oriPosX = imageData.Width;
            oriPosY = imageData.Height;
            bool found = false;

            // Scans column by column for the leftmost set pixel, then row by row for the topmost;
            // the two may come from different pixels, so the result is the top-left corner of the
            // mask's bounding box. Example: set pixels at (5,20) and (30,2) give oriPosX 5 and
            // oriPosY 2. Pixels of value 0 are ignored.
            for (int j = 0; j < imageData.Width; j++)
            {
                for (int i = 0; i < imageData.Height; i++)
                {
                    if (maskData[i * imageData.Width + j] == 1 || maskData[i * imageData.Width + j] == 128)
                    {
                        oriPosX = j;
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }

            found = false;

            for (int i = 0; i < imageData.Height; i++)
            {
                for (int j = 0; j < imageData.Width; j++)
                {
                    if (maskData[i * imageData.Width + j] == 1 || maskData[i * imageData.Width + j] == 128)
                    {
                        oriPosY = i;
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }
        }
        #endregion 
        #region 多边形数据转遮罩

        /// <summary>
        /// 将多边形数据转成遮罩
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="polyObj"></param>
        /// <param name="maskData"></param>
        private static void SetMaskDataByPolygen(ImageData imageData, DorderixPolygonRoiParameter polyObj, byte[] maskData)
        {
            // Scanline fill: for each image row inside the polygon's clipped bounding box, the x
            // positions where edges cross the row are collected and sorted, and the spans between
            // pairs are filled with the Sign value of 1, 0 or 128.
            int width = imageData.Width;
            int height = imageData.Height;

            ObservableCollection<Point> points = (polyObj as IPolygonROI).PolygonPoints;
            // Bounds are clipped to the image, so rows and spans outside it are never visited.
            float minX = (float)Math.Max(points.Min(r => r.X), 0.0D);
            float maxX = (float)Math.Min(points.Max(r => r.X), width);
            float minY = (float)Math.Max(points.Min(r => r.Y), 0.0D);
            float maxY = (float)Math.Min(points.Max(r => r.Y), height);

            byte filledValue = (byte)(!polyObj.Sign.HasValue ? 128 : polyObj.Sign.Value ? 1 : 0);

            //创建和删除一个多边形可以使用扫描线算法来确定一个点是否在多边型的内部，扫描算法步骤如下：

            for (int i = (int)minY; i < maxY; ++i)
            {
                // Rows run from the truncated minY while below maxY, so a square with its top edge
                // on row 2 and its bottom on row 6 is filled on rows 3 to 5 only: row 2 has no
                // crossings and row 6 is never reached.
                int n = 0;
                int j = points.Count - 1;
                // There can be no more crossings than edges, so an array sized to the vertex count
                // is enough.
                float[] xNode = new float[points.Count];

                for (int k = 0; k < points.Count; ++k)
                {
                    // j trails k by one vertex, wrapping from the last, so each pass looks at one
                    // edge. An edge counts when one end is strictly above the row and the other at
                    // or below it; this half-open test counts a vertex shared by two edges once
                    // and never includes a horizontal edge, so the division below never divides by
                    // zero.
                    if ((points[k].Y < i && points[j].Y >= i) || (points[j].Y < i && points[k].Y >= i))
                    {
                        // Linear interpolation gives the crossing x. Example: for the square
                        // (2,2), (6,2), (6,6), (2,6) at row 3, the edge from (2,6) to (2,2) gives
                        // x 2 and the edge from (6,2) to (6,6) gives x 6.
                        xNode[n++] = (float)(points[k].X + (i - points[k].Y) / (points[j].Y - points[k].Y) * (points[j].X - points[k].X));
                    }
                    j = k;
                }

                float tmpV = 0f;
                int m = 0;
                //2.后对节点X坐标从小到大进行排列；
                while (m < n - 1)
                {
                    // Gnome sort: on a swap the index steps back one to keep moving the smaller
                    // value left, otherwise it advances, ending with the n crossings in ascending
                    // order.
                    if (xNode[m] > xNode[m + 1])
                    {
                        tmpV = xNode[m];
                        xNode[m] = xNode[m + 1];
                        xNode[m + 1] = tmpV;
                        if (m > 0)
                            m--;
                    }
                    else
                    {
                        m++;
                    }
                }
                //3.  最后将相关区间颜色进行填充（这样减少了判断点是否整个多边形内部的次数），填充色设置如下：（Y，相邻两X0,X1）之间填充颜色
                for (m = 0; m < n; m += 2)
                {
                    // Spans are taken in pairs, inside from each even to the next odd crossing.
                    // Because the crossings are sorted, once a span starts at or past maxX no
                    // later span can reach the box, so the loop stops.
                    if (xNode[m] >= maxX)
                        break;
                    // A span is skipped when it ends at or before minX; otherwise its ends are
                    // clipped to minX and maxX.
                    if (xNode[m + 1] > minX)
                    {
                        if (xNode[m] < minX)
                            xNode[m] = minX;
                        if (xNode[m + 1] > maxX)
                            xNode[m + 1] = maxX;
                        // Pixels from the truncated left crossing up to, but not including, the
                        // right crossing are filled. Example: crossings 2 and 6 fill columns 2 to
                        // 5.
                        j = (int)xNode[m];
                        for (; j < xNode[m + 1]; ++j)
                        {
                            int index = i * width + j;
                            if (index < maskData.Length && index >= 0)
                            {
                                maskData[index] = filledValue;
                            }
                        }
                    }
                }
            }
        }
        #endregion


        #region 老模型数据适配
        /// <summary>
        /// 对老版本模型数据进行适配
        /// </summary>
        /// <param name="featurepatMatchDialogData"></param>
        public static void AdaptVersion(FeaturepatMatchDialogDataBase featurepatMatchDialogData)
        {
            // Data with no version string has its ROI coordinates rescaled once; data with any
            // version goes straight to the notifications.
            if (string.IsNullOrEmpty(featurepatMatchDialogData.version))//转换之前未标记，需要将数据进行缩放处理
            {
                if (featurepatMatchDialogData.ItemsData != null)
                {
                    // The ratio of DorderixImageView.ImageDesignWidth to the image width divides
                    // every coordinate and size on both axes. Example: with a ratio of 2, an
                    // origin at (400, 300) becomes (200, 150) and a width of 80 becomes 40. Only
                    // rectangle and circle ROIs are rescaled; other types are left as they are.
                    // CurImageDataA must be non-null here.
                    var xRate = DorderixImageView.ImageDesignWidth / (float)featurepatMatchDialogData.CurImageDataA.Width;
                    foreach (var itemData in featurepatMatchDialogData.ItemsData)
                    {
                        if (itemData is DorderixCoverRoiParameter)
                        {
                            var r = itemData as DorderixCoverRoiParameter;
                            r.OriginPoint = new System.Windows.Point(r.OriginPoint.X / xRate, r.OriginPoint.Y / xRate);
                            r._height = r._height / xRate;
                            r._width = r._width / xRate;
                        }
                        else if (itemData is DorderixCoverCircleRoiParameter)
                        {
                            var r = itemData as DorderixCoverCircleRoiParameter;
                            r._MinRadius = r._MinRadius / xRate;
                            r._Radius = r._Radius / xRate;
                            r.CenterPoint = new System.Windows.Point(r.CenterPoint.X / xRate, r.CenterPoint.Y / xRate);
                        }
                    }
                    // The fixed point is rescaled only when ItemsData is non-null.
                    featurepatMatchDialogData.FixPointX = featurepatMatchDialogData.FixPointX / xRate;
                    featurepatMatchDialogData.FixPointY = featurepatMatchDialogData.FixPointY / xRate;
                }
            }
            // The notifications and the version stamp run on every call, whether or not anything
            // was rescaled.
            featurepatMatchDialogData.NotifyPropertyChanged("ItemsData");
            featurepatMatchDialogData.NotifyPropertyChanged("FixPointX");
            featurepatMatchDialogData.NotifyPropertyChanged("FixPointY");
            featurepatMatchDialogData.version = FeaturepatMatchDialogDataBase.curVersion;
        }
        #endregion

        #region 基于正负号按正负遮罩排序的列表，让先赋值正数再赋值负数，以保证负的使用效果。
        /// <summary>
        /// 将屏蔽排在最后，让屏蔽的操作最后操作，避免被正向的操作最后将屏蔽区域进行了置1的操作
        /// </summary>
        /// <param name="rois"></param>
        /// <returns></returns>
        private static List<IROI> OrderROIBySign(IList<object> rois)
        {
            // Each ROI gets a rank: 0 for cruciform and hollow shapes, 1 for Sign true, 2 for no
            // Sign and 3 for Sign false, so negative ROIs paint last and clear earlier fills.
            // OrderBy is stable, so equal ranks keep the order in which they come out of the
            // dictionary.
            Dictionary<IROI, int> tmp = new Dictionary<IROI, int>();
            // Each element is cast to IROI, so an element that is not an IROI throws; elements of
            // other IROI types get no rank and are left out of the result. An object whose key is
            // already present makes Add throw.
            foreach (IROI i in rois)
            {
                if (i is DorderixCoverRoiParameter)
                {
                    DorderixCoverRoiParameter cover = i as DorderixCoverRoiParameter;
                    int code = cover.Sign.HasValue ? (cover.Sign.Value ? 1 : 3) : 2;
                    tmp.Add(cover, code);
                }
                else if (i is DorderixPolygonRoiParameter)
                {
                    DorderixPolygonRoiParameter polygon = i as DorderixPolygonRoiParameter;
                    int code = polygon.Sign.HasValue ? (polygon.Sign.Value ? 1 : 3) : 2;
                    tmp.Add(polygon, code);
                }
                else if (i is DorderixCoverCircleRoiParameter)
                {
                    DorderixCoverCircleRoiParameter circle = i as DorderixCoverCircleRoiParameter;
                    int code = circle.Sign.HasValue ? (circle.Sign.Value ? 1 : 3) : 2;
                    tmp.Add(circle, code);
                }
                else if (i is Controls.FeatureMatch.FeatureMathSectorROIModel)
                {
                    Controls.FeatureMatch.FeatureMathSectorROIModel sector = i as Controls.FeatureMatch.FeatureMathSectorROIModel;
                    int code = sector.Sign.HasValue ? (sector.Sign.Value ? 1 : 3) : 2;
                    tmp.Add(sector, code);
                }
                else if (i is DorderixCruciformRoiParameter)
                {
                    var cruciform = i as DorderixCruciformRoiParameter;
                    tmp.Add(cruciform, 0);
                }
                else if (i is DorderixCoverHollowRoiParameter)
                {
                    var hollow = i as DorderixCoverHollowRoiParameter;
                    tmp.Add(hollow, 0);
                }
            }

            List<IROI> ordered = tmp.OrderBy(pair => pair.Value).Select(pair => pair.Key).ToList();
            return ordered;
        }
        #endregion

    }
}
