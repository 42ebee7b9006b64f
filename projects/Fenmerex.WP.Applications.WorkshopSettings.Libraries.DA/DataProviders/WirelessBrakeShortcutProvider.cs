/*
 * Creates or overwrites the rolling-road brake shortcut on the all-users desktop and sets or
 * clears its Hidden attribute. UpdateWirelessBrakeIcon wraps CreateShortcut and turns any failure
 * into false. CreateShortcut logs a failure to Trace and to the event log source named by the
 * EventSourceName app setting, then rethrows, so the outer catch logs the same failure a second
 * time. The description written contains the "<OPT Name" marker that ShortcutDataProvider uses to
 * pick out these shortcuts.
 */
using IWshRuntimeLibrary;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Resources.Properties;
using System;
using File = System.IO.File;
using System.Configuration;
using System.Diagnostics;
using EventLog = System.Diagnostics.EventLog;
using Environment = System.Environment;
using FileAttributes = System.IO.FileAttributes;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class WirelessBrakeShortcutProvider : IWirelessBrakeShortcutProvider
    {
        public bool UpdateWirelessBrakeIcon(bool isHidden)
        {
            try
            {
               // When isHidden is true the icon is hidden, and when it is false the icon is shown;
               // the shortcut file is rewritten in both cases.
               CreateShortcut("Fenmerex.WP.Applications.WirelessBrake.Host.exe", "<OPT Name='WPRollingRoadBrake' ResourceName='WPRollingRoadBrake'/>", isHidden);
               return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Country Model ::: UpdateCountry ::: " + ex.InnerException + "   " + ex.Message);
                string evnSrc = ConfigurationManager.AppSettings["EventSourceName"];
                EventLog.WriteEntry(evnSrc, ex.Message + "   " + ex.InnerException, EventLogEntryType.Error);
            }
            return false;
        }

        private static void CreateShortcut(string targetFile, string description, bool hidden)
        {
            try
            {
                var currentUserDesktopDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
                // The target is a fixed folder under Program Files (x86), not the running
                // assembly's location. The path ends with a backslash so targetFile can be
                // appended directly.
                var executingAssemblyDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Fenmerex\WPCoreApplications\WPCoreApplications\";
                var targetFilename = executingAssemblyDir + targetFile;

                // The file name comes from the WPResources.WPRollingRoadBrake resource, so every
                // call overwrites the same shortcut.
                var shortcutFilename = currentUserDesktopDirectory + "\\" + WPResources.WPRollingRoadBrake + ".lnk";

                var shell = new WshShell();
                var shortcut = (IWshShortcut)shell.CreateShortcut(shortcutFilename);

                shortcut.WorkingDirectory = executingAssemblyDir;
                shortcut.Description = description;
                shortcut.TargetPath = targetFilename;
                // Save must run first because the attributes below are read from the file it
                // writes.
                shortcut.Save();

                FileAttributes attributes = File.GetAttributes(shortcutFilename);
                // Only the Hidden flag changes; every other attribute read from the file is kept
                // as it was.
                if (hidden)
                {
                    attributes |= System.IO.FileAttributes.Hidden;
                }
                else
                {
                    attributes &= (~System.IO.FileAttributes.Hidden);
                }
                File.SetAttributes(shortcutFilename, attributes);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Country Model ::: UpdateCountry ::: " + ex.InnerException + "   " + ex.Message);
                string evnSrc = ConfigurationManager.AppSettings["EventSourceName"];
                EventLog.WriteEntry(evnSrc, ex.Message + "   " + ex.InnerException, EventLogEntryType.Error);
                throw;
            }
        }
    }
}
