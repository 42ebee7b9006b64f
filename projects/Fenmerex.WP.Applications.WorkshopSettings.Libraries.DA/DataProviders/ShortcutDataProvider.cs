/*
 * Finds the all-users desktop shortcuts whose description carries the "<OPT Name" marker, and
 * renames shortcut files on request. Each .lnk file is moved to a temporary name, read through the
 * Windows Script Host shell, then moved back under its original name whether or not it matches.
 * The shortcuts returned have FilePath set and NewFilePath empty, so a caller fills in NewFilePath
 * before passing one to RenameShortcut. WirelessBrakeShortcutProvider writes its shortcut with a
 * description that passes this marker test.
 */
using System;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using IWshRuntimeLibrary;
using System.IO;
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using System.Globalization;
using File = System.IO.File;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class ShortcutDataProvider : IShortcutDataProvider
    {
        public List<IShortcut> ReturnOptimoShortcuts()
        {
            var list = new List<IShortcut>();

            var shell = new WshShell();
            var selectedFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory));
            var files = selectedFolder.GetFiles("*.lnk");

            foreach (var fileInfo in files)
            {
                // The temporary name joins the current second and millisecond in the same folder,
                // so 12 s and 7 ms give "127.lnk".
                var tempName = selectedFolder.FullName + @"\" + DateTime.Now.Second.ToString(CultureInfo.InvariantCulture) + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + ".lnk";
                File.Move(fileInfo.FullName, tempName);

                var shortcut = new Shortcut();
                IWshShortcut shortcutDetails = shell.CreateShortcut(tempName);

                // Both branches move the file back to its original path before moving on. An
                // exception from Move or CreateShortcut is not caught here and ends the scan.
                if (!IsOptimoShortcut(shortcutDetails.Description)) 
                {
                    File.Move(tempName, fileInfo.FullName);
                    continue;
                }
                    
                shortcut.NewFilePath = String.Empty;
                shortcut.ShortcutDescription = shortcutDetails.Description;
                shortcut.FilePath = fileInfo.FullName;
                list.Add(shortcut);
                File.Move(tempName, fileInfo.FullName);
            }

            return list;
        }

        /// <summary>
        /// Renames the path of a shortcut.
        /// </summary>
        /// <param name="shortcut">The shortcut to rename.</param>
        public bool RenameShortcut(IShortcut shortcut)
        {
            // Any failure from File.Move, such as a missing source or an existing target, returns
            // false instead of throwing.
            try
            {
            File.Move(shortcut.FilePath, shortcut.NewFilePath);
                return true;
        }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Ordinal, case-sensitive substring test on the shortcut description.
        /// </summary>
        private static bool IsOptimoShortcut(string resourceName)
        {
            var isOptimoShortcut = resourceName.Contains("<OPT Name");

            return isOptimoShortcut;
        }
    }
}
