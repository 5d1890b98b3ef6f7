// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
using System.Windows;
using VMControls.RenderInterface;

namespace Apps.Data
{
    /// <summary>
    /// Cross marker; its state is in public fields so MemoryHelper.DeepCopyObject copies it.
    /// </summary>
    public class CrossROIModel : ROIModelBase, ICrossROI
    {
        public Point _CenterPoint;

        public Point CenterPoint
        {
            get { return _CenterPoint; }
            set
            {
                _CenterPoint = value;
                NotifyPropertyChanged("CenterPoint");
                NotifyPropertyChanged("CenterX");
                NotifyPropertyChanged("CenterY");
            }
        }

        public double CenterX
        {
            get { return _CenterPoint.X; }
            set { CenterPoint = new Point(value, _CenterPoint.Y); }
        }

        public double CenterY
        {
            get { return _CenterPoint.Y; }
            set { CenterPoint = new Point(_CenterPoint.X, value); }
        }
    }
}
