// Part of the replacement for the maker's VM.PcUI assembly, which can't be had here.
using System.Windows;

namespace DorderixPcUI.ImageView
{
    /// <summary>
    /// Rectangle ROI: OriginPoint is its top-left corner before rotation by Angle (degrees)
    /// about its centre.
    /// </summary>
    public class DorderixCoverRoiParameter : RoiParameter
    {
        public Point _OriginPoint;
        public double _width;
        public double _height;
        public double _Angle;
        public bool ForceShowSelected;

        public Point OriginPoint
        {
            get { return _OriginPoint; }
            set { _OriginPoint = value; NotifyPropertyChanged("OriginPoint"); }
        }

        public double Width
        {
            get { return _width; }
            set { _width = value; NotifyPropertyChanged("Width"); }
        }

        public double Height
        {
            get { return _height; }
            set { _height = value; NotifyPropertyChanged("Height"); }
        }

        public double Angle
        {
            get { return _Angle; }
            set { _Angle = value; NotifyPropertyChanged("Angle"); }
        }

        public double CenterX
        {
            get { return _OriginPoint.X + _width / 2; }
            set { OriginPoint = new Point(value - _width / 2, _OriginPoint.Y); }
        }

        public double CenterY
        {
            get { return _OriginPoint.Y + _height / 2; }
            set { OriginPoint = new Point(_OriginPoint.X, value - _height / 2); }
        }
    }
}
