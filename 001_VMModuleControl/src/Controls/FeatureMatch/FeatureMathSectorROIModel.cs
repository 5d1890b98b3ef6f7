/*
 * Sector-ring ROI that adds a nullable Sign flag, raising a change notification only when the
 * value differs.
 */
using System.Windows;
using Apps.Data;
using VMControls.Interface;
using VMControls.RenderInterface;

namespace VM.ModuleControl.Controls.FeatureMatch
{
    /// <summary>
    /// 为特征匹配模块增加“符合”属性的扇环ROI模型类
    /// </summary>
    public class FeatureMathSectorROIModel : SectorROIModel, IROISign
    {
        public bool? Sign
        {
            get => _Sign;
            set
            {
                if (_Sign != value)
                {
                    _Sign = value;
                    NotifyPropertyChanged("Sign");
                }
            }
        }

        /// <summary>
        /// Starts true. Because it is a public field, writing it directly bypasses the
        /// notification.
        /// </summary>
        public bool? _Sign = true;

    }
}
