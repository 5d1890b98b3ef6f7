// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
namespace VM.Controls
{
    /// <summary>
    /// Values match System.Windows.MessageBoxButton.
    /// </summary>
    public enum MessageButtons
    {
        YesNo = 4,
    }
}
