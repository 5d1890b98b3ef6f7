/*
 * Provides a shared progress window and the bindable state it shows. ProgressDialogContext carries
 * the message, percent and progress-bar flag, and raises PropertyChanged only when a value really
 * changes, which feeds the Msg and Percent bindings in the window. ProgressDialogFactory hands out
 * one dialog, created on request whenever none is open. The dialog stays out of the taskbar
 * except while minimised.
 * A background thread started at initialisation drops Topmost while a DorderixMessageBox is alive
 * and restores it afterwards, so the message box is not covered; closing the window ends that
 * thread.
 */
using DorderixPcUI.ImageView;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Apps.PcUI.Common;
using System.Windows.Interop;

using Apps.Data;

namespace VM.ModuleControl
{
    public class ProgressDialogContext : INotifyPropertyChanged
    {
        private string _msg;
        private int _percent;
        private bool _isShowProgressBar;

        public ProgressDialogContext()
        {
            // A new context starts at 0 percent with the bar shown; the two constructors differ
            // only in the message.
            _msg = "正在加载";
            _percent = 0;
            _isShowProgressBar = true;
        }

        public ProgressDialogContext(string msg)
        {
            _msg = msg;
            _percent = 0;
            _isShowProgressBar = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public string Msg
        {
            get { return _msg; }
            set
            {
                // Equal values raise no PropertyChanged, so repeated updates with the same value
                // do not refresh bindings.
                if ( _msg != value)
                {
                    _msg = value;
                    OnPropertyChanged("Msg");
                }
            }
        }

        public int Percent
        {
            get { return _percent; }
            set
            {
                if (_percent != value)
                {
                    _percent = value;
                    OnPropertyChanged("Percent");
                }
            }
        }

        public bool IsShowProgressBar
        {
            get { return _isShowProgressBar; }
            set
            {
                if (_isShowProgressBar != value)
                {
                    _isShowProgressBar = value;
                    OnPropertyChanged("IsShowProgressBar");
                }
            }
        }
    }

    public class ProgressDialogFactory
    {

        static ProgressDialogFactory _instance = null;

        //属性
        ProgressDialog _dialog = null;

        //方法
        public static ProgressDialog getDialog()
        {
            // Creates the factory on the first call and a dialog whenever none is open, and returns
            // that same window on every later call until it is closed.
            if(_instance == null)
            {
                _instance = new ProgressDialogFactory();
            }
            if(_instance._dialog == null)
            {
                _instance._dialog = new ProgressDialog();
                _instance._dialog.Closed += (s, e) => { if (_instance._dialog == s) _instance._dialog = null; };
            }

            return _instance._dialog;
        }
    }

    /// <summary>
    /// ProgressDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressDialog: Window, INotifyPropertyChanged
    {
        private bool isShowIntaskbar;
        public ProgressDialog()
        {
            InitializeComponent();
            // Both the window setting and the remembered value start as false.
            this.isShowIntaskbar = this.ShowInTaskbar = false;
            this.StateChanged += (s, e) =>
            {
                if (this.WindowState == WindowState.Minimized)
                {
                    // On minimise the current setting is saved and the window is shown in the
                    // taskbar so it can be restored; any other state puts the saved setting back.
                    isShowIntaskbar = this.ShowInTaskbar;
                    this.ShowInTaskbar = true;
                }
                else
                {
                    this.ShowInTaskbar = isShowIntaskbar;
                }
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        bool isAlive = true;
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            Thread w = new Thread(new ThreadStart(() =>
            {
                // Polls every 100 ms. Dispatcher.Invoke runs each change on the UI thread and
                // waits for it, and errors are ignored so the loop keeps going.
                while (isAlive)
                {
                    try {
                        if (VM.Controls.DorderixMessageBox.Alive)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                this.Topmost = false;
                            }));
                        }
                        else
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                if (this.Topmost == false)
                                {
                                    this.Topmost = true;
                                }
                            }));
                        }
                    }
                    catch
                    {

                    }
                    Thread.Sleep(100);
                }
            }))
            { IsBackground = true };
            w.Start();

        }

        protected override void OnClosed(EventArgs e)
        {
            // Clearing the flag lets the polling thread leave its loop within one sleep period.
            isAlive = false;
            base.OnClosed(e);
        }
    }
}
