/*
 * A parameter tab that exposes a progress value and a mask message as bindable properties; on
 * Close it runs the BeforeClosing handlers on a worker task before the base close.
 */
using System.Threading.Tasks;
using System.Windows;
using VMControls.WPF;

namespace VM.ModuleControl
{
    public class ParamsTabControl4FeatureMatch : TabWinBase
    {
        #region Properties


        #region DependencyProperty

        public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register("Progress",
            typeof(double), typeof(ParamsTabControl4FeatureMatch), new PropertyMetadata(0d));

        public static readonly DependencyProperty MaskMessageProperty = DependencyProperty.Register("MaskMessage",
           typeof(string), typeof(ParamsTabControl4FeatureMatch), new PropertyMetadata(null));




        #endregion

        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        public virtual bool IsShowProgressMask { get; set; }

        public string MaskMessage
        {
            get => (string)GetValue(MaskMessageProperty);
            set => SetValue(MaskMessageProperty, value);
        }

        public delegate void SaveBeforeClosing();
        public event SaveBeforeClosing BeforeClosing;
        #endregion





        #region Constructor

        public ParamsTabControl4FeatureMatch()
        {
        }

        #endregion

        #region Functions

        public override void Close()
        {
            CloseWindow();
        }
        /// <summary>
        /// The control is disabled first so no input reaches it while the handlers run. Handlers
        /// run on a thread-pool thread, so any UI access in them has to go through the dispatcher.
        /// Awaiting from the UI thread resumes there, so base.Close runs on the UI thread after all
        /// handlers finish. An exception from a handler skips base.Close and leaves the control
        /// disabled.
        /// </summary>
        private async void CloseWindow()
        {
            IsEnabled = false;
            var closeTask = Task.Factory.StartNew(() =>
            {
                BeforeClosing?.Invoke();
            });
            await closeTask;
            base.Close();
        }


        #endregion
    }
}
