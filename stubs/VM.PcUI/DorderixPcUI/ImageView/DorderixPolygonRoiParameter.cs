// Part of the replacement for the maker's VM.PcUI assembly, which can't be had here.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using VMControls.RenderInterface;

namespace DorderixPcUI.ImageView
{
    public class DorderixPolygonRoiParameter : RoiParameter, IPolygonROI
    {
        /// <summary>
        /// Typed IList&lt;Point&gt;, not a list class, so DeepCopyObject hands the points over as
        /// they are (it would rebuild each Point item empty).
        /// </summary>
        public IList<Point> _PolygonPoints = new ObservableCollection<Point>();

        public ObservableCollection<Point> PolygonPoints
        {
            get { return (ObservableCollection<Point>)_PolygonPoints; }
            set { _PolygonPoints = value; NotifyPropertyChanged("PolygonPoints"); }
        }
    }
}
