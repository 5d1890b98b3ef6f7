// Part of the replacement for the maker's VM.PcUI assembly, which can't be had here.
using System.ComponentModel;
using System.Windows.Input;
using VMControls.RenderInterface;

namespace DorderixPcUI.ImageView
{
    /// <summary>
    /// Base of the image view's ROI parameters. Subclasses keep their state in public fields, as
    /// MemoryHelper.DeepCopyObject copies only those.
    /// </summary>
    public abstract class RoiBaseParameter : IROI, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand DataChangedCommand { get; set; }

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
