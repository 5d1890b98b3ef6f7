// Part of the replacement for the maker's VM.PcUI assembly, which can't be had here.
using System.Windows;

namespace DorderixPcUI.ImageView
{
    /// <summary>
    /// Ring ROI between _MinRadius and Radius, limited to StartAngle..EndAngle (degrees; a full
    /// ring by default).
    /// </summary>
    public class DorderixCoverCircleRoiParameter : RoiParameter
    {
        public Point _CenterPoint;
        public double _Radius;
        public double _MinRadius;
        public double _StartAngle;
        public double _EndAngle = 360;

        public Point CenterPoint
        {
            get { return _CenterPoint; }
            set { _CenterPoint = value; NotifyPropertyChanged("CenterPoint"); }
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

        public double Radius
        {
            get { return _Radius; }
            set { _Radius = value; NotifyPropertyChanged("Radius"); }
        }

        public double StartAngle
        {
            get { return _StartAngle; }
            set { _StartAngle = value; NotifyPropertyChanged("StartAngle"); }
        }

        public double EndAngle
        {
            get { return _EndAngle; }
            set { _EndAngle = value; NotifyPropertyChanged("EndAngle"); }
        }
    }
}
