// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
namespace VM.Controls
{
    /// <summary>
    /// Values match System.Windows.MessageBoxImage; the long names are aliases.
    /// </summary>
    public enum MessageIcons
    {
        Error = 16,
        Question = 32,
        Warning = 48,
        Info = 64,
        Warn = Warning,
        MessageBoxIconError = Error,
        MessageBoxIconInform = Info,
    }
}
