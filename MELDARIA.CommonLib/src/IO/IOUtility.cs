using System.IO;

namespace MELDARIA.CommonLib.IO
{
    public static class IOUtility
    {
        /// <summary>
        /// True when the path names an existing directory.
        /// </summary>
        public static bool IsValidDirectory(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return false;

            return Directory.Exists(path);
        }
    }
}
