// Stands in for the starshipxac shell-dialog library: a check box added to the save dialog.
namespace starshipxac.Windows.Shell.Dialogs.Controls
{
    public class FileDialogCheckBox
    {
        public FileDialogCheckBox(string name, string text, bool isChecked)
        {
            Text = text;
            IsChecked = isChecked;
        }

        public string Text { get; set; }

        public bool IsChecked { get; set; }
    }
}
