// Stand-in for Crosstales' File Browser (Crosstales.FB), written for this project; not Crosstales' code.
// No dialog is shown: each call answers with the path a caller set in NextPath, once, else as
// cancelled (an empty string).
namespace Crosstales.FB
{
    public static class FileBrowser
    {
        public static string NextPath { get; set; }

        public static string OpenSingleFile(string title, string directory, string extension)
        {
            return TakeNextPath();
        }

        public static string SaveFile(string title, string directory, string defaultName, string extension)
        {
            return TakeNextPath();
        }

        public static string OpenSingleFolder(string title, string directory)
        {
            return TakeNextPath();
        }

        private static string TakeNextPath()
        {
            string path = NextPath ?? string.Empty;
            NextPath = null;
            return path;
        }
    }
}
