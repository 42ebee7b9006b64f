/*
 * Checks that ClearFiles empties the program's download folder, including nested folders, and
 * leaves a sibling error-log folder alone. It builds both folders under a temporary directory and
 * makes that directory the working directory. Both are undone in finally.
 */
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Models;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Tests
{
    [TestFixture]
    public class ClearFilesTest
    {
        [Test]
        public void ClearsTheStoredDownloadsAndNothingBesideThem()
        {
            // Off Windows, each C:\Your Documents\... folder is one folder name in the working directory.
            Assume.That(OperatingSystem.IsWindows(), Is.False);
            string dir = Directory.CreateTempSubdirectory().FullName;
            // Off Windows the second path is not rooted, so Path.Combine joins it under dir.
            string downloads = Path.Combine(dir, @"C:\Your Documents\CardAndVUDownloader");
            string errorLogs = Path.Combine(dir, @"C:\Your Documents\OptimoErrorLogs");
            Directory.CreateDirectory(Path.Combine(downloads, "TachoDownload"));
            // One download sits in a subfolder and one at the top level, so the clear must reach
            // both.
            File.WriteAllText(Path.Combine(downloads, "TachoDownload", "M_download.DDD"), "");
            File.WriteAllText(Path.Combine(downloads, "C_card.DDD"), "");
            Directory.CreateDirectory(errorLogs);
            File.WriteAllText(Path.Combine(errorLogs, "errors.log"), "");
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                // ClearFiles must report true and leave the download folder with no files or
                // subfolders.
                Assert.IsTrue(new CardAndVUDownloaderModel().ClearFiles());
                CollectionAssert.IsEmpty(Directory.GetFileSystemEntries(downloads));
                Assert.IsTrue(File.Exists(Path.Combine(errorLogs, "errors.log")));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }
    }
}
