/*
 * Walks a directory tree depth-first, adding every subdirectory path to a shared static list, and
 * returns the last path recorded.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Utils
{
    public static class DirectoryProcessor
    {
        private static List<string> _directories = new List<string>();

        public static List<string> Directories
        {
            get
            {
                return _directories;
            }

            set
            {
                _directories = value;
            }
        }

        public static string GetCurrentDirectory(string targetDirectory)
        {
            string[] subDirectoryEntries = Directory.GetDirectories(targetDirectory);
            foreach (var item in subDirectoryEntries)
            {
                Trace.WriteLine(item);
                _directories.Add(item);
                GetCurrentDirectory(item);
            }

            // The list is not cleared between calls, so it grows with each one; if no entry was
            // ever added, Last throws InvalidOperationException.
            return Directories.Last();
        }
    }
}
