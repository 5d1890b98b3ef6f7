// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
using System.Windows;

namespace VM.Controls
{
    /// <summary>
    /// Stands in for the maker's base window; the tree uses only what Window provides.
    /// </summary>
    public class BaseWindow : Window
    {
    }
}
