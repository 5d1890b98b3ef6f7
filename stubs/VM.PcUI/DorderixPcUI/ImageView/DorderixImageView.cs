// Stands in for the maker's image view (a zooming renderer with ROI tools). It draws Source
// fitted to the control, the lines it is asked for and PointsData, reports the pixel under the
// mouse and ends a prepared ROI tool's gesture on mouse-up; it draws no ROIs of its own.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Apps.Data;

namespace DorderixPcUI.ImageView
{
    public class DorderixImageView : Control, IDisposable
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(DorderixImageView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PointsDataProperty = DependencyProperty.Register("PointsData", typeof(ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT>), typeof(DorderixImageView),
            new PropertyMetadata(null, OnPointsDataChanged));

        /// <summary>
        /// Image width the view was laid out for; ROIs saved by old versions are in this scale.
        /// </summary>
        public const double ImageDesignWidth = 1000;

        private readonly List<Tuple<object, Point, Point, Brush>> lines = new List<Tuple<object, Point, Point, Brush>>();
        private ImageData imageDataSource;
        private RoiUIType? rawRoiType;

        public event Action<int, int> OnPixelChange;
        public event EventHandler OnRoiCountChanged;
        public event MouseEventHandler OnDrawRoi_MouseUpChange;
        public event Action<object> OnRoiParamChange;
        public event MouseEventHandler OnRoi_Click;

        public DorderixImageView()
        {
            ClipToBounds = true;
        }

        /// <summary>
        /// Image shown; a WriteableBitmap when set through ImageDataSource.
        /// </summary>
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public ImageData ImageDataSource
        {
            get { return imageDataSource; }
            set
            {
                imageDataSource = value;
                Source = value == null ? null : new Byte2ImageSource().BuiltImageSource(value.ImageBuffer, value.Width, value.Height, value.PixelFormat);
            }
        }

        /// <summary>
        /// Edge points drawn over the image, in image pixels.
        /// </summary>
        public ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT> PointsData
        {
            get { return (ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT>)GetValue(PointsDataProperty); }
            set { SetValue(PointsDataProperty, value); }
        }

        public ROITypeUIEnum ROITypeUI { get; set; }

        /// <summary>
        /// Shows the whole image again.
        /// </summary>
        public void Init()
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Arms the ROI tool; the next left-button release ends its gesture.
        /// </summary>
        public void PrepareRawRoi(RoiUIType type)
        {
            rawRoiType = type;
        }

        public void UnPrepareRawRoi()
        {
            rawRoiType = null;
        }

        /// <summary>
        /// Draws a line in image pixels, tied to the current DataContext for ClearShapesByData.
        /// </summary>
        public void CreateLineE(double x1, double y1, double x2, double y2, string color)
        {
            Brush brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
            brush.Freeze();
            lines.Add(Tuple.Create(DataContext, new Point(x1, y1), new Point(x2, y2), brush));
            InvalidateVisual();
        }

        public void ClearShapesByData(object data)
        {
            lines.RemoveAll(l => Equals(l.Item1, data));
            InvalidateVisual();
        }

        public void Dispose()
        {
            lines.Clear();
            PointsData = null;
            ImageDataSource = null;
        }

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            double scale = Fit(out Vector offset, out Size size);
            if (scale == 0)
            {
                return;
            }
            dc.PushTransform(new MatrixTransform(scale, 0, 0, scale, offset.X, offset.Y));
            dc.DrawImage(Source, new Rect(size));
            foreach (var line in lines)
            {
                dc.DrawLine(new Pen(line.Item4, 1 / scale), line.Item2, line.Item3);
            }
            if (PointsData != null)
            {
                foreach (var point in PointsData)
                {
                    dc.DrawEllipse(Brushes.Lime, null, new Point(point.x, point.y), 1.5 / scale, 1.5 / scale);
                }
            }
            dc.Pop();
        }

        /// <summary>
        /// Reports the image pixel under the mouse; -1 on an axis outside the image.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            double scale = Fit(out Vector offset, out Size size);
            if (scale > 0)
            {
                Point p = e.GetPosition(this);
                double x = (p.X - offset.X) / scale;
                double y = (p.Y - offset.Y) / scale;
                OnPixelChange?.Invoke(x >= 0 && x < size.Width ? (int)x : -1, y >= 0 && y < size.Height ? (int)y : -1);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (rawRoiType != null)
            {
                OnDrawRoi_MouseUpChange?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Scale and offset that fit Source into the control, and Source's size in pixels; scale 0
        /// when there is nothing to draw.
        /// </summary>
        private double Fit(out Vector offset, out Size size)
        {
            BitmapSource bitmap = Source as BitmapSource;
            size = bitmap != null ? new Size(bitmap.PixelWidth, bitmap.PixelHeight) : Source != null ? new Size(Source.Width, Source.Height) : Size.Empty;
            double scale = Source == null ? 0 : Math.Min(ActualWidth / size.Width, ActualHeight / size.Height);
            offset = new Vector((ActualWidth - size.Width * scale) / 2, (ActualHeight - size.Height * scale) / 2);
            return scale > 0 && !double.IsInfinity(scale) ? scale : 0;
        }

        private static void OnPointsDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DorderixImageView view = (DorderixImageView)d;
            if (e.OldValue is INotifyCollectionChanged oldPoints)
            {
                oldPoints.CollectionChanged -= view.PointsData_CollectionChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newPoints)
            {
                newPoints.CollectionChanged += view.PointsData_CollectionChanged;
            }
            view.InvalidateVisual();
        }

        private void PointsData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateVisual();
        }
    }
}
