using System.Windows;

namespace Apps.Interface
{
    /// <summary>
    /// A parameter editor with a fixed size for its host window.
    /// </summary>
    public interface IFixSize
    {
        Size FixSize { get; }
    }
}
