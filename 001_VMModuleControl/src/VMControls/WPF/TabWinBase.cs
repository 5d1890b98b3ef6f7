using System.Windows;

namespace VMControls.WPF
{
    /// <summary>
    /// Parameter window whose Close a derived window can replace.
    /// </summary>
    public class TabWinBase : Window
    {
        public new virtual void Close()
        {
            base.Close();
        }
    }
}
