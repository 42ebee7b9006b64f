/*
 * Process step, exported through MEF with OrderNumber 6, that recursively copies the help
 * documentation tree from under the Program Files directory into D:\Your Documents\OPTIMO Manuals.
 * It follows the same pattern as the EULA copy step but uses its own static log, paths and log
 * messages. DoProcess first stores the caller's log in the static ManualLog, which the static
 * recursive DirectoryCopy relies on. It then runs the copy inside one try block, so an exception
 * at any depth becomes a logged failure. Files copied before the error stay.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using Caliburn.Micro;
using OptimoLogger.Interfaces;

namespace OptimoLogger.Process
{
    [Export(typeof(IProcess))]
    // ReSharper disable once InconsistentNaming
    class ManualProcess : PluginBase, IProcess
    {
        /// <summary>
        /// Static so the static DirectoryCopy can log; each DoProcess call overwrites it, and it is
        /// shared by all instances.
        /// </summary>
        protected static ILog ManualLog { get; set; }
        /// <summary>
        /// If the ProgramFiles environment variable is missing, concatenating null leaves only the
        /// relative tail as the source path.
        /// </summary>
        private static readonly string SourceDirName = Environment.GetEnvironmentVariable("ProgramFiles") + @"\Fenmerex\WPCoreApplications\HelpDocumentation\";
        const string DestDirName = @"D:\\Your Documents\\OPTIMO Manuals\\";
        private const bool CopySubDirs = true;

        public ManualProcess()
        {
            OrderNumber = 6;
            Title = @"Copy Manuals";
            Result = string.Empty;
        }

        // Implements method for handling the desired process
        public override bool DoProcess(Caliburn.Micro.ILog log)
        {
            ManualLog = log;
            try
            {
                DirectoryCopy(SourceDirName, DestDirName, CopySubDirs);
            }
            catch (Exception ex)
            {
                log.Error(ex);
                Result = FAIL_RESULT;
                return false;

            }
            Result = PASS_RESULT;
            return true;
        }

        // ReSharper disable once InconsistentNaming
        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            var dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                ManualLog.Warn(@"Source directory does not exist or could not be found: "
                    + sourceDirName);
                // Throwing here makes a missing documentation folder fail the step instead of
                // passing silently.
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // Get the subdirectories for the specified directory.
            DirectoryInfo[] dirs = dir.GetDirectories();

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                // Creating the destination before copying files lets each recursion level build
                // its own subfolder, including missing parents such as D:\Your Documents.
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                {
                    string destPath = Path.Combine(destDirName, file.Name);
                    ManualLog.Info("Manual location: " + destPath);
                    // With overwrite false, any manual already at the destination, for example
                    // from a previous run, throws an IOException and fails the whole step.
                    file.CopyTo(destPath, false);
                }

            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    {
                        string destPath = Path.Combine(destDirName, subdir.Name);
                        ManualLog.Info("Manual location: " + destPath);
                        // Example: a source holding guide.pdf and sub\x.pdf logs and copies
                        // guide.pdf. It then recurses into sub, creates the matching destination
                        // subfolder, and copies x.pdf there.
                        DirectoryCopy(subdir.FullName, destPath, copySubDirs);
                    }
                }
            }
        }
    }
}
