// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
using System.ComponentModel;
using System.Windows.Input;
using VMControls.RenderInterface;

namespace Apps.Data
{
    /// <summary>
    /// Common part of the ROI models: the edit command the view runs and change notification.
    /// </summary>
    public abstract class ROIModelBase : IROI, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand DataChangedCommand { get; set; }

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
