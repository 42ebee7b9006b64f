/*
 * Process step, exported through MEF, that recursively copies a folder tree from under the Program
 * Files directory into D:\Your Documents\EULA. DoProcess stores the caller's log in a static
 * property and then calls the static recursive DirectoryCopy. DirectoryCopy logs through that
 * property, so it must be set before any copy runs. An exception at any depth of the recursion
 * propagates back to DoProcess, which logs it and reports failure. Files copied before the error
 * stay in place.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using Caliburn.Micro;
using OptimoLogger.Interfaces;

namespace OptimoLogger.Process
{
    [Export(typeof(IProcess))]
    internal class EULAProcess : PluginBase, IProcess
    {
        /// <summary>
        /// Static because DirectoryCopy is static; each DoProcess call replaces it with its own
        /// log, shared by all instances.
        /// </summary>
        protected static ILog EulaLog { get; set; }
        /// <summary>
        /// Built from the ProgramFiles environment variable; if that variable is missing,
        /// concatenating null leaves only the relative tail.
        /// </summary>
        private static readonly string SourceDirName = Environment.GetEnvironmentVariable("ProgramFiles") + @"\Fenmerex\WPCoreApplications\WPCoreApplications\EULAS\";
        const string DestDirName = @"D:\\Your Documents\\EULA\\";
        private const bool CopySubDirs = true;

        public EULAProcess()
        {
            OrderNumber = 5;
            Title = @"Copy Eula's";
            Result = string.Empty;
        }

        // Implements method for handling the desired process
        public override bool DoProcess(Caliburn.Micro.ILog log)
        {
            EulaLog = log;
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
                EulaLog.Warn(@"Source directory does not exist or could not be found: "
                    + sourceDirName);
                // A missing source throws, so the step fails instead of passing with nothing
                // copied.
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // Get the subdirectories for the specified directory.
            DirectoryInfo[] dirs = dir.GetDirectories();

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                {
                    string destPath = Path.Combine(destDirName, file.Name);
                    EulaLog.Info("EULA location: " + destPath);
                    // Overwrite is false, so a file that already exists at the destination, for
                    // example from an earlier run, throws an IOException and fails the whole step.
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
                        EulaLog.Info("EULA location: " + destPath);
                        // Example: a source holding a.pdf and sub\b.pdf copies a.pdf first. It
                        // then recurses with sub as the source and the destination's sub child as
                        // the target, creates that folder, and copies b.pdf into it.
                        DirectoryCopy(subdir.FullName, destPath, copySubDirs);
                    }
                }
            }
        }
    }
}
