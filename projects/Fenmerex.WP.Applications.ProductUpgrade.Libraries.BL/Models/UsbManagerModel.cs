/*
 * Lists installer executables found on ready drives, skipping the drive named in filteredDrives.
 * It scans only each drive's root folder, with no subfolders, and stores how many files it found.
 * ReadyDrives can be replaced so that the scan runs over chosen folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Fenmerex.WP.Applications.ProductUpgrade.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.BL.Models
{
    public sealed class UsbManagerModel : PropertyChangedBase, IUsbManagerModel
    {
        #region Constructor

        public UsbManagerModel()
        {
        }

        #endregion

        #region Private members

        private int _validInstallersFound;
        /// <summary>
        /// Drive names are matched as exact strings, so only an entry written exactly as the drive
        /// name is skipped.
        /// </summary>
        private readonly List<string> filteredDrives = new List<string>() {@"C:\"};

        /// <summary>
        /// The root folders of the drives that are ready; a test hands in folders of its own.
        /// </summary>
        internal Func<IEnumerable<string>> ReadyDrives = () => DriveInfo.GetDrives().Where(drive => drive.IsReady).Select(drive => drive.Name);

        #endregion

        #region Properties

        public int ValidInstallersFound
        {
            get { return _validInstallersFound; }
            set { _validInstallersFound = value; }
        }

        #endregion

        #region Implementation of IUsbManagerModel

        public List<string> GetDeviceConnectedWithValidInstallers()
        {
            //Skip devices mounted to 'C:\' because we are not looking for hard drive installers.
            List<string> devicesconnected = ReadyDrives().Where(drive => !filteredDrives.Contains(drive))
                                                .ToList();

            List<string> installersFound = GetInstallersDetected(devicesconnected);
            // This counts files, not drives: two matching files on one drive and one on another
            // give 3.
            ValidInstallersFound = installersFound.Count;
            return installersFound;
        }

        #endregion

        private List<string> GetInstallersDetected(IEnumerable<string> devicesconnected)
        {
            List<string> installers = new List<string>();

            foreach (string drive in devicesconnected)
            {
                // If a drive cannot be read, GetFiles throws, which ends the whole scan before the
                // count is updated.
                installers.AddRange(Directory.GetFiles(drive, "WPCoreApp_Setup*.exe", SearchOption.TopDirectoryOnly));
            }

            return installers;
        }
    }
}
