// Part of the replacement for the maker's VM.PcUI assembly, which can't be had here.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace DorderixPcUI.ImageView
{
    /// <summary>
    /// Cross-shaped ROI: PolygonPoints 0..11 outline the included cross, 12..23 the excluded
    /// one; turned by Angle (degrees) about the middle of points 0 and 6.
    /// </summary>
    public class DorderixCruciformRoiParameter : RoiBaseParameter
    {
        public IList<Point> _PolygonPoints = new ObservableCollection<Point>();
        public double _Angle;

        public ObservableCollection<Point> PolygonPoints
        {
            get { return (ObservableCollection<Point>)_PolygonPoints; }
            set { _PolygonPoints = value; NotifyPropertyChanged("PolygonPoints"); }
        }

        public double Angle
        {
            get { return _Angle; }
            set { _Angle = value; NotifyPropertyChanged("Angle"); }
        }
    }
}
