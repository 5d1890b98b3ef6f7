// Stands in for the maker's image view box (an image view with ROI tools). It draws
// ImageDataSource fitted to the control and the point data it is given, tracks the image point
// under the mouse, adds a ROI of the prepared kind on each left-button release and reports it as
// drawn, and reports ROIs removed from ROIList; it neither draws nor picks ROIs.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Apps.Data;
using VMControls.RenderInterface;

namespace VMBaseControls
{
    public class ImageViewBox : Control
    {
        public static readonly DependencyProperty ROIListProperty = DependencyProperty.Register("ROIList", typeof(ObservableCollection<IROI>), typeof(ImageViewBox),
            new PropertyMetadata(null, OnROIListChanged));

        private ImageData imageDataSource;
        private WriteableBitmap bitmap;
        private Point[] pointData;
        private Brush pointBrush;
        private Type rawRoiType;

        public event EventHandler<RoiEventArgs> RoiAddEvent;
        public event EventHandler<RoiEventArgs> RoiDeleteEvent;
        public event EventHandler<RoiEventArgs> RoiSelectedEvent;

        public ImageViewBox()
        {
            ClipToBounds = true;
            ROIList = new ObservableCollection<IROI>();
        }

        public ImageData ImageDataSource
        {
            get { return imageDataSource; }
            set
            {
                imageDataSource = value;
                bitmap = null;
                if (value?.ImageBuffer != null && value.Width > 0 && value.Height > 0)
                {
                    bitmap = new WriteableBitmap(value.Width, value.Height, 96, 96, value.PixelFormat, null);
                    bitmap.WritePixels(new Int32Rect(0, 0, value.Width, value.Height), value.ImageBuffer, (value.Width * value.PixelFormat.BitsPerPixel + 7) / 8, 0);
                }
                InvalidateVisual();
            }
        }

        /// <summary>
        /// When false, a newly drawn ROI replaces the ones in ROIList.
        /// </summary>
        public bool IsMulRolModule { get; set; }

        public ObservableCollection<IROI> ROIList
        {
            get { return (ObservableCollection<IROI>)GetValue(ROIListProperty); }
            set { SetValue(ROIListProperty, value); }
        }

        public BoxAddition ImageBoxAddition { get; } = new BoxAddition();

        /// <summary>
        /// Shows the whole image again.
        /// </summary>
        public void Init()
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Arms the tool for ROIs of roiType (an IROI class); with MultipleCreate it stays armed
        /// until UnPrepareRawRoi.
        /// </summary>
        public void PrepareRawRoi(Type roiType, ROIUseType useType)
        {
            rawRoiType = roiType;
        }

        public void UnPrepareRawRoi()
        {
            rawRoiType = null;
        }

        /// <summary>
        /// Keeps and draws points given in image pixels, replacing earlier ones.
        /// </summary>
        public void DrawPointData(double[] xPointData, double[] yPointData, Color pointColor)
        {
            pointData = new Point[Math.Min(xPointData.Length, yPointData.Length)];
            for (int i = 0; i < pointData.Length; i++)
            {
                pointData[i] = new Point(xPointData[i], yPointData[i]);
            }
            pointBrush = new SolidColorBrush(pointColor);
            pointBrush.Freeze();
            InvalidateVisual();
        }

        /// <summary>
        /// Removes the shapes drawn for callers (the point data).
        /// </summary>
        public void ClearExternShapes()
        {
            pointData = null;
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            double scale = Fit(out Vector offset);
            if (scale == 0)
            {
                return;
            }
            dc.PushTransform(new MatrixTransform(scale, 0, 0, scale, offset.X, offset.Y));
            dc.DrawImage(bitmap, new Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight));
            if (pointData != null)
            {
                foreach (Point point in pointData)
                {
                    dc.DrawEllipse(pointBrush, null, point, 1.5 / scale, 1.5 / scale);
                }
            }
            dc.Pop();
        }

        /// <summary>
        /// Updates CurMovePointX/Y before the MouseMove handlers run.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            double scale = Fit(out Vector offset);
            if (scale > 0)
            {
                Point p = e.GetPosition(this);
                ImageBoxAddition.InnerImageViewWAddition.CurMovePointX = (int)Math.Floor((p.X - offset.X) / scale);
                ImageBoxAddition.InnerImageViewWAddition.CurMovePointY = (int)Math.Floor((p.Y - offset.Y) / scale);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (rawRoiType != null && ROIList != null)
            {
                while (!IsMulRolModule && ROIList.Count > 0)
                {
                    ROIList.RemoveAt(0);
                }
                IROI roi = (IROI)Activator.CreateInstance(rawRoiType);
                ROIList.Add(roi);
                RoiAddEvent?.Invoke(this, new RoiEventArgs(roi));
            }
        }

        private double Fit(out Vector offset)
        {
            double scale = bitmap == null ? 0 : Math.Min(ActualWidth / bitmap.PixelWidth, ActualHeight / bitmap.PixelHeight);
            offset = scale > 0 ? new Vector((ActualWidth - bitmap.PixelWidth * scale) / 2, (ActualHeight - bitmap.PixelHeight * scale) / 2) : new Vector();
            return scale > 0 ? scale : 0;
        }

        private static void OnROIListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageViewBox box = (ImageViewBox)d;
            if (e.OldValue is INotifyCollectionChanged oldList)
            {
                oldList.CollectionChanged -= box.ROIList_CollectionChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newList)
            {
                newList.CollectionChanged += box.ROIList_CollectionChanged;
            }
        }

        private void ROIList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (IROI roi in e.OldItems)
                {
                    RoiDeleteEvent?.Invoke(this, new RoiEventArgs(roi));
                }
            }
        }

        public class BoxAddition
        {
            public ViewAddition InnerImageViewWAddition { get; } = new ViewAddition();
        }

        /// <summary>
        /// Image pixel under the mouse (it can lie outside the image).
        /// </summary>
        public class ViewAddition
        {
            public int CurMovePointX { get; internal set; }
            public int CurMovePointY { get; internal set; }
        }
    }
}
