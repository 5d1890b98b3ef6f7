// Stands in for the maker's styled message box: hands each call on to System.Windows.MessageBox.
using System.Threading;
using System.Windows;

namespace VM.Controls
{
    public static class DorderixMessageBox
    {
        private static int shown;

        /// <summary>
        /// True while a box is open; read from other threads.
        /// </summary>
        public static bool Alive
        {
            get { return Volatile.Read(ref shown) > 0; }
        }

        /// <summary>
        /// Text of the application resource named key, or key itself when there is none.
        /// </summary>
        public static string MsgFindResoure(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }

        // isModal and isTopmost change nothing here: a WPF message box is always modal and shown
        // above the active window.
        public static DialogResult Show(string msg, MessageIcons icon, bool isModal = false)
        {
            return Show(null, string.Empty, msg, MessageBoxButton.OK, icon);
        }

        public static DialogResult Show(string title, string msg, MessageIcons icon, bool isModal = false)
        {
            return Show(null, title, msg, MessageBoxButton.OK, icon);
        }

        public static DialogResult Show(Window owner, string title, string msg, MessageIcons icon)
        {
            return Show(owner, title, msg, MessageBoxButton.OK, icon);
        }

        public static DialogResult Show(string title, string msg, MessageButtons buttons, MessageIcons icon, bool isModal, bool isTopmost)
        {
            return Show(null, title, msg, (MessageBoxButton)buttons, icon);
        }

        private static DialogResult Show(Window owner, string title, string msg, MessageBoxButton buttons, MessageIcons icon)
        {
            Interlocked.Increment(ref shown);
            try
            {
                return (DialogResult)(owner == null
                    ? MessageBox.Show(msg, title, buttons, (MessageBoxImage)icon)
                    : MessageBox.Show(owner, msg, title, buttons, (MessageBoxImage)icon));
            }
            finally
            {
                Interlocked.Decrement(ref shown);
            }
        }
    }
}
