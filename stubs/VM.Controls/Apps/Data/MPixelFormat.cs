// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
namespace Apps.Data
{
    public enum MPixelFormat
    {
        Unknown,
        Mono8,
    }
}
