/*
 * A Button subclass for the steps of a guided model-training flow. It carries a label, help text,
 * a normal and a clicked image and a current-step flag as dependency properties, so styles,
 * templates and bindings can use them. The training step the button stands for is held in a plain
 * property.
 */
using System.Runtime.Remoting.Activation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VMControls.Interface.XLogicDesign;

namespace VM.ModuleControl
{
    //自定义按钮
    public class GuideButton : Button
    {
        //标签内容
        public string LabelContent
        {
            get { return (string)GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }
        //标签内容
        public static readonly DependencyProperty LabelContentProperty =
            DependencyProperty.Register("LabelContent", typeof(string), typeof(GuideButton), new PropertyMetadata(null, null));

        //帮助内容
        public string HelpContent
        {
            get { return (string)GetValue(HelpContentProperty); }
            set { SetValue(HelpContentProperty, value); }
        }
        //帮助内容
        public static readonly DependencyProperty HelpContentProperty =
            DependencyProperty.Register("HelpContent", typeof(string), typeof(GuideButton), new PropertyMetadata(null, null));

        //图片属性
        public ImageSource BackImage
        {
            get { return (ImageSource)GetValue(BackImageProperty); }
            set { SetValue(BackImageProperty, value); }
        }
        /// <summary>
        /// Nothing in this class reads it. It takes effect only where a style or template binds to
        /// it.
        /// </summary>
        public static readonly DependencyProperty BackImageProperty =
         DependencyProperty.Register("BackImage", typeof(ImageSource), typeof(GuideButton), new PropertyMetadata(null, null));

        /// <summary>
        /// A second image that nothing in this class reads; any switch between it and BackImage has
        /// to happen in a style or template.
        /// </summary>
        public ImageSource BackImageClick
        {
            get { return (ImageSource)GetValue(BackImageClickProperty); }
            set { SetValue(BackImageClickProperty, value); }
        }
        public static readonly DependencyProperty BackImageClickProperty =
         DependencyProperty.Register("BackImageClick", typeof(ImageSource), typeof(GuideButton), new PropertyMetadata(null, null));

        public bool IsCurrentStep
        {
            get { return (bool)GetValue(IsCurrentStepProperty); }
            set { SetValue(IsCurrentStepProperty, value); }
        }
        /// <summary>
        /// Defaults to false, so a new button is not the current step until this is set.
        /// </summary>
        public static readonly DependencyProperty IsCurrentStepProperty = DependencyProperty.Register(
            "IsCurrentStep", typeof(bool), typeof(GuideButton), new PropertyMetadata(false));

        /// <summary>
        /// Plain CLR property, so it raises no change notification and cannot be the target of a
        /// binding.
        /// </summary>
        public ModelTrainStep ModelTrainStep { get; set; }
    }
}
