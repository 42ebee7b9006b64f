/*
 * Empties the application's output folder under C:\Your Documents, deleting both its files and its
 * subfolders.
 */
#nullable enable
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Resources.Properties;
using System.IO;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Models
{
    public class CardAndVUDownloaderModel : ICardAndVUDownloaderModel
    {

        readonly string MAINFOLDER = $"C:\\Your Documents\\{WPResources.CardAndVUDownloader}";
        public bool ClearFiles()
        { 
            // Returns false and deletes nothing when the folder is missing or already empty;
            // otherwise, for example, a.ddd and sub\ are both removed and true is returned.
            if (Directory.Exists(MAINFOLDER) && Directory.GetFileSystemEntries(MAINFOLDER).Length != 0)
            {
                var files = Directory.GetFileSystemEntries(MAINFOLDER);
                foreach (var file in files)
                {
                    // Entries that are not files are folders, which are removed recursively with
                    // their contents.
                    if (File.Exists(file))
                        File.Delete(file);
                    else
                        Directory.Delete(file, true);
                }
                return true;
            }
            return false;
        }
    }
}
