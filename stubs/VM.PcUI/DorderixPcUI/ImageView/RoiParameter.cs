// Part of the replacement for the maker's VM.PcUI assembly, which can't be had here.
using VMControls.RenderInterface;

namespace DorderixPcUI.ImageView
{
    /// <summary>
    /// A ROI that includes (Sign true, the default), excludes (false) or enhances (null).
    /// </summary>
    public abstract class RoiParameter : RoiBaseParameter, IROISign
    {
        public bool? _Sign = true;

        public bool? Sign
        {
            get { return _Sign; }
            set { _Sign = value; NotifyPropertyChanged("Sign"); }
        }
    }
}
