/*
 * A button that resets a bound DorderixImageView by calling its Init when clicked, and does
 * nothing if no view is bound. The static constructor registers the view property and points the
 * default style key at this type, so a theme style keyed to this class is used.
 */
using System.Windows;
using System.Windows.Controls;
using DorderixPcUI.ImageView;

namespace VM.ModuleControl
{
    public class OriginScaleButton : Button
    {
        public static readonly DependencyProperty HookDorderixImageViewProperty;

        static OriginScaleButton()
        {
            HookDorderixImageViewProperty =
                DependencyProperty.
                Register("HookDorderixImageView", typeof(DorderixImageView), typeof(OriginScaleButton), new PropertyMetadata(null));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OriginScaleButton), new FrameworkPropertyMetadata(typeof(OriginScaleButton)));
        }


        public DorderixImageView HookDorderixImageView
        {
            get { return (DorderixImageView)GetValue(HookDorderixImageViewProperty); }
            set { SetValue(HookDorderixImageViewProperty, value); }
        }

        protected override void OnClick()
        {
            // base.OnClick is not called, so this override does not raise the Click event or run a
            // Command.
            if (this.HookDorderixImageView == null)
            {
                return;
            }

            this.HookDorderixImageView.Init();
        }
    }
}
