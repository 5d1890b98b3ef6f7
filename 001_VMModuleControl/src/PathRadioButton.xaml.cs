/*
 * A radio button that switches an image view in and out of raw path-ROI preparation as it is
 * checked and unchecked. HookOwner can be a ModuleLayout, whose ImageView is used, or a
 * DorderixImageView used directly. Any other type, or a null view, is ignored. Checking calls
 * PrepareRawRoi with RoiPath after the base handling, and unchecking calls UnPrepareRawRoi. The
 * static constructor registers HookOwner as an untyped property and sets the default style key to
 * this class.
 */
using System.Windows;
using System.Windows.Controls;
using DorderixPcUI.ImageView;

namespace VM.ModuleControl
{
    public class PathRadioButton : RadioButton
    {
        public static readonly DependencyProperty HookOwnerProperty;

        static PathRadioButton()
        {
            HookOwnerProperty =
                DependencyProperty.
                    Register("HookOwner", typeof(object), typeof(PathRadioButton), new PropertyMetadata(null));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(PathRadioButton), new FrameworkPropertyMetadata(typeof(PathRadioButton)));
        }


        public object HookOwner
        {
            get { return GetValue(HookOwnerProperty); }
            set { SetValue(HookOwnerProperty, value); }
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);

            if (this.HookOwner == null)
            {
                return;
            }

            // A ModuleLayout is tried first; only if the cast fails is the owner treated as an
            // image view itself.
            ModuleLayout ownerNew = this.HookOwner as ModuleLayout;
            if (ownerNew != null)
            {
                DorderixImageView imgV = ownerNew.ImageView;
                if (imgV != null)
                {
                    imgV.PrepareRawRoi(RoiUIType.RoiPath);
                }
            }
            else
            {
                DorderixImageView imgV = this.HookOwner as DorderixImageView;
                if (imgV != null)
                {
                    imgV.PrepareRawRoi(RoiUIType.RoiPath);
                }
            }
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            if (this.HookOwner == null)
            {
                return;
            }

            ModuleLayout ownerNew = this.HookOwner as ModuleLayout;
            if (ownerNew != null)
            {
                DorderixImageView imgV = ownerNew.ImageView;
                if (imgV != null)
                {
                    imgV.UnPrepareRawRoi();
                }
            }
            else
            {
                DorderixImageView imgV = this.HookOwner as DorderixImageView;
                if (imgV != null)
                {
                    imgV.UnPrepareRawRoi();
                }
            }
        }
    }
}
