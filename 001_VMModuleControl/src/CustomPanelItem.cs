/*
 * Backs one character toggle of a custom character panel. Checking it appends its Text to the
 * CustomString of the OCRFilerItem passed as the command parameter, and unchecking removes it.
 * IsChecked only carries the toggle state with change notification, while the two lazily created
 * commands do the string edits. A parameter that isn't an OCRFilerItem is ignored.
 */
using Apps.Data;
using Mvvm.Commands;
using System;
using System.Linq;
using System.Windows.Input;

namespace VM.ModuleControl
{
    public class CustomPanelItem : NotifyPropertyChangedBase
    {
        public string Text { get; set; }
        public string GroupName { get; set; }

        private bool _IsChecked = false;
        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }

            set
            {
                // Notifies only on a real change, so setting the same value twice raises nothing.
                if (_IsChecked != value)
                {
                    _IsChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        DelegateCommand<object> _CheckedCommand = null;
        public ICommand CheckedCommand
        {
            get {
                if (_CheckedCommand == null)
                    _CheckedCommand = new DelegateCommand<object>(obj => CheckedCommandCmdExecute(obj));
                return _CheckedCommand;
            }
        }

        void CheckedCommandCmdExecute(object obj)
        {
            OCRFilerItem o = obj as OCRFilerItem;
            if (o != null)
            {
                // Skips the append when Text is already present, so each character is held once;
                // e.g. "AB" checked with "C" gives "ABC", and checked with "B" stays "AB".
                if (!o.CustomString.Contains(Text))
                {
                    o.CustomString += Text;
                }
            }
        }

        DelegateCommand<object> _UnCheckedCommand = null;
        public ICommand UnCheckedCommand
        {
            get
            {
                if (_UnCheckedCommand == null)
                    _UnCheckedCommand = new DelegateCommand<object>(obj => UnCheckedCommandCmdExecute(obj));
                return _UnCheckedCommand;
            }
        }

        void UnCheckedCommandCmdExecute(object obj)
        {
            OCRFilerItem o = obj as OCRFilerItem;
            if (o != null)
            {
                // Replace drops every occurrence, e.g. Text "B" turns "ABCB" into "AC".
                if (o.CustomString.Contains(Text))
                {
                    o.CustomString = o.CustomString.Replace(Text, "");
                }
            }
        }
    }
}
