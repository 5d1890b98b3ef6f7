// Stands in for the starshipxac shell-dialog library: shell items reduced to their file-system path.
namespace starshipxac.Shell
{
    public class ShellItem
    {
        private ShellItem(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public static ShellItem FromParsingName(string path)
        {
            return new ShellItem(path);
        }
    }

    public class ShellFolder
    {
        public ShellFolder(ShellItem item)
        {
            Path = item.Path;
        }

        public string Path { get; private set; }
    }

    public class ShellFile
    {
        public ShellFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
