// Stands in for the starshipxac shell-dialog library: the save dialog is shown with
// System.Windows.Forms.SaveFileDialog, and each added check box is asked as a Yes/No question
// once the user has chosen a file.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using starshipxac.Shell;
using starshipxac.Windows.Shell.Dialogs.Controls;

namespace starshipxac.Windows.Shell.Dialogs
{
    public enum FileDialogResult
    {
        None,
        Ok,
        Cancel,
    }

    public class FileTypeFilter
    {
        public FileTypeFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            ExtensionList = extensionList;
        }

        public string DisplayName { get; private set; }

        public string ExtensionList { get; private set; }
    }

    public class FileTypeFilterCollection : Collection<FileTypeFilter>
    {
    }

    public class FileSaveDialog : IDisposable
    {
        private readonly SaveFileDialog dialog = new SaveFileDialog();

        public FileSaveDialog()
        {
            FileTypeFilters = new FileTypeFilterCollection();
            Controls = new List<FileDialogCheckBox>();
        }

        public string Title { get; set; }

        public FileTypeFilterCollection FileTypeFilters { get; set; }

        public string DefaultFileExtension { get; set; }

        public ShellFolder InitialFolder { get; set; }

        public List<FileDialogCheckBox> Controls { get; private set; }

        public ShellFile ShellFile { get; private set; }

        public FileDialogResult Show()
        {
            dialog.Title = Title;
            dialog.Filter = string.Join("|", FileTypeFilters.Select(filter => filter.DisplayName + "|" + Pattern(filter.ExtensionList)));
            dialog.DefaultExt = Pattern(DefaultFileExtension).TrimStart('*', '.');
            dialog.InitialDirectory = null == InitialFolder ? "" : InitialFolder.Path;
            if (DialogResult.OK != dialog.ShowDialog())
            {
                return FileDialogResult.Cancel;
            }
            ShellFile = new ShellFile(dialog.FileName);
            foreach (FileDialogCheckBox checkBox in Controls)
            {
                checkBox.IsChecked = DialogResult.Yes == MessageBox.Show(checkBox.Text, Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    checkBox.IsChecked ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
            }
            return FileDialogResult.Ok;
        }

        public void Dispose()
        {
            dialog.Dispose();
        }

        /// <summary>
        /// Takes "*.ext", "ext" or a WinForms filter tail "|*.ext" and gives "*.ext".
        /// </summary>
        private static string Pattern(string extensionList)
        {
            string pattern = (extensionList ?? "").Substring((extensionList ?? "").LastIndexOf('|') + 1);
            return pattern.Contains("*") ? pattern : "*." + pattern.TrimStart('.');
        }
    }
}
