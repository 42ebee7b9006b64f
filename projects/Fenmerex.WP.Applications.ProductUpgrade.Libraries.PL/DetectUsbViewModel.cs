/*
 * Shows the version of the running software next to the version of an upgrade installer, and
 * launches that installer when the two share a build number. Installers come from USB disks via
 * UsbManager and from a staging folder under Program Files (x86). DetectInstallers rebuilds
 * DevicesConnected, UpgradeVersion and CanProceed; it runs once from Populate and again whenever a
 * WMI watcher reports a volume being added or removed. Populate must set CurrentVersion before
 * detection, because the staging-folder check parses it. Launching an installer, or calling
 * Cancel, stops both watchers, and a CloseWizardMessage then ends the wizard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Security;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Applications.ProductUpgrade.BL.Interfaces.Models;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.UserImpersonation;
using Fenmerex.WP.Common.Services.Contracts.UserImpersonation;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.PL.ViewModels.Pages
{
    public sealed class DetectUsbViewModel : PageViewModel, PL_ProductUpgrade_Interfaces.ViewModel.IDetectUsbViewModel
    {
        /// <summary>
        /// Relative to the Program Files (x86) folder; the trailing separator lets the two be
        /// joined by plain concatenation.
        /// </summary>
        private const string DEVICEWISE_STAGING_AREA = "deviceWISE\\Gateway\\staging\\";

        public enum SECURITY_IMPERSONATION_LEVEL
        {
            SecurityAnonymous,
            SecurityIdentification,
            SecurityImpersonation,
            SecurityDelegation,
        }

        #region Properties

        public IUsbManagerModel UsbManager { get; set; }

        public IProductUpgradeDataProvider VersionNumbers { get; set; }

        private IProductUpgradeDatabaseProvider UpdateDatabaseProvider { get; set; }

        public String DecryptedSerialNumber { get; set; }
        
        private readonly ICredentials _credentials;
        #endregion

        #region Fields

        /// <summary>
        /// Set to true when a staging-folder installer is added to DevicesConnected;
        /// CanInstallSoftware accepts it in place of a USB installer.
        /// </summary>
        private bool remoteUpgradFileFound;

        private List<String> devicesConnected;
        public List<String> DevicesConnected
        {
            get { return devicesConnected; }
            set
            {
                devicesConnected = value;
                NotifyOfPropertyChange(() => DevicesConnected);
            }
        }

        private String currentVersion;
        public String CurrentVersion
        {
            get { return currentVersion; }
            set
            {
                currentVersion = value;
                NotifyOfPropertyChange(() => CurrentVersion);
            }
        }

        private String upgradeVersion;
        public String UpgradeVersion
        {
            get { return upgradeVersion; }
            set
            {
                upgradeVersion = value;
                NotifyOfPropertyChange(() => UpgradeVersion);
            }
        }

        private bool canProceed;
        public bool CanProceed
        {
            get { return canProceed; }
            set
            {
                canProceed = value;
                NotifyOfPropertyChange(() => CanProceed);
            }
        }

        private IUsbDiskModel selectedDevice;
        public IUsbDiskModel SelectedDevice
        {
            get { return selectedDevice; }
            set
            {
                selectedDevice = value;
                NotifyOfPropertyChange(() => SelectedDevice);
            }
        }

        #endregion

        // Event on inserting Usb disk
        private ManagementEventWatcher deviceArrival = new ManagementEventWatcher();
        /// <summary>
        /// In Win32_VolumeChangeEvent, EventType 2 reports a device arrival and EventType 3 a
        /// device removal.
        /// </summary>
        private readonly WqlEventQuery deviceArrivalQuery = new WqlEventQuery("SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = 2");

        // Event on removing Usb disk
        private ManagementEventWatcher deviceRemoval = new ManagementEventWatcher();
        private readonly WqlEventQuery deviceRemovalQuery = new WqlEventQuery("SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = 3");

        public DetectUsbViewModel(IUsbManagerModel usbManager, IProductUpgradeDataProvider versionNumbers,
            IProductUpgradeDatabaseProvider databaseProvider, ICredentials credentials
        )
            
        {
            UsbManager = usbManager;
            VersionNumbers = versionNumbers;
            UpdateDatabaseProvider = databaseProvider;
            _credentials = credentials;

            DecryptedSerialNumber = UpdateDatabaseProvider.DecryptedSerialNumber();

            // Event on inserting Usb disk
            deviceArrival.EventArrived += new EventArrivedEventHandler(WatcherEventArrived);
            deviceArrival.Query = deviceArrivalQuery;
            // Both watchers start here, so detection may already run before Populate.
            deviceArrival.Start();

            // Event on removing Usb disk
            deviceRemoval.EventArrived += new EventArrivedEventHandler(WatcherEventRemoval);
            deviceRemoval.Query = deviceRemovalQuery;
            deviceRemoval.Start();

            Description = WPResources.ProductUpgrade;

            // The page starts with both navigation buttons disabled.
            CanPrevious = false;
            CanNext = false;
        }

        #region Private Functions

        /// <summary>
        /// Stops and unsubscribes each watcher, then nulls it, so a second call does nothing.
        /// </summary>
        private void CloseDeviceEvents()
        {
            // Release Event on removing Usb disk
            if (deviceRemoval != null)
            {
                deviceRemoval.Stop();
                deviceRemoval.EventArrived -= new EventArrivedEventHandler(WatcherEventRemoval);
                deviceRemoval = null;
            }

            // Release Event on inserting Usb disk
            if (deviceArrival != null)
            {
                deviceArrival.Stop();
                deviceArrival.EventArrived -= new EventArrivedEventHandler(WatcherEventArrived);
                deviceArrival = null;
            }
        }

        #endregion



        #region Inherited members

        public override bool Cancel()
        {
            CloseDeviceEvents();
            return true;
        }

        public override void Populate()
        {
            // The build text is prefixed with a label, and later parsing relies on dots coming
            // only after that prefix.
            CurrentVersion = WPResources.WPVersion + ": " + VersionNumbers.GetSoftwareBuild();
            DetectInstallers();
            ParentRefresh();
        }
        #endregion

        /// <summary>
        /// Runs only when exactly one installer is listed; with zero or several it returns without
        /// doing anything.
        /// </summary>
        public void OptionSelected()
        {
            try
            {
                // Check The upgrade number with the current number
                if (DevicesConnected.Count == 1)
                {
                    // Takes the four characters just before the last dot of each version string.
                    // For "...: 2.1.1234.5" that is "1234". Fewer than four characters before the
                    // last dot, or no dot at all, makes Substring throw, and that is reported as
                    // an unknown error.
                    int indexOfLastDot = CurrentVersion.LastIndexOf('.');
                    indexOfLastDot = indexOfLastDot - 4;
                    string currentBuildNumber = CurrentVersion.Substring(indexOfLastDot, 4);
                    indexOfLastDot = UpgradeVersion.LastIndexOf('.');
                    indexOfLastDot = indexOfLastDot - 4;
                    string upgradeBuildNumber = UpgradeVersion.Substring(indexOfLastDot, 4);
                    if (currentBuildNumber.Equals(upgradeBuildNumber))
                    {
                        RunApplication(DevicesConnected.FirstOrDefault());
                    }
                    else
                    {
                        throw new SyleliaException("Product Upgrade file not valid for this platform",
                            EnumErrorCode.CommonUpdateVersionNotValid,
                            new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }
            catch (SyleliaException)
            {
                // Rethrown unchanged so that the version-mismatch error keeps its own error code
                // instead of being wrapped below.
                throw;
            }
            catch (Exception ex)
            {
                throw new SyleliaException("An Unknown error occurred with the product upgrade", ex, EnumErrorCode.CommonUnableToExecuteApp,
                    new SyleliaAppExtendedExceptionInfo());
            }
        }

        private void RunApplication(string fullPath)
        {
            // SecureString is filled one character at a time because it has no constructor that
            // takes a string.
            SecureString securepassword = new SecureString();
            foreach (char c in "<password>")
            {
                securepassword.AppendChar(c);
            }

            // Setting UserName and Password to run the process as another account requires
            // UseShellExecute to be false.
            var procInfo = new ProcessStartInfo
            {
                Verb = "runas",
                UseShellExecute = false,
                FileName = fullPath, //The file in that DIR.
                UserName = "FENMEREX",
                Password = securepassword,
                Domain = "CORPDOMAIN",
                CreateNoWindow = true
            };

            try
            {
                // After a successful start, the wizard stops watching devices and asks to close;
                // this page does not wait for the installer to exit.
                Process.Start(procInfo);

                // give it a second while the upgrade process start  to avoid an exception
                Thread.Sleep(1000);

                Cancel();
                Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish(new CloseWizardMessage());
            }
            catch (Win32Exception e)
            {
                // The system cannot find the file specified
                throw new SyleliaException("Unable to run the upgrade", e,
                    EnumErrorCode.CommonUnableToExecuteApp,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        SupportingData = "fullPath = " + fullPath
                    });
            }
        }

        public String GetValidUpgradeVersion()
        {
            String result = WPResources.ProductUpgrade + ": ";

            // For example, this gives "C:\Program Files (x86)\" followed by the staging constant.
            string pgbPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\" + DEVICEWISE_STAGING_AREA;

            List<string> remoteUpgradeFiles = new List<string>();


            if (Directory.Exists(pgbPath))
            {
                // Only top-level files that match the installer name pattern are considered.
                remoteUpgradeFiles.AddRange(Directory.GetFiles(pgbPath, "WPCoreApp_Setup*.exe", SearchOption.TopDirectoryOnly));
                if (remoteUpgradeFiles.Count > 0)
                {
                    var validFile = ManageRemoteUpgradeFiles(remoteUpgradeFiles);
                    if (!string.IsNullOrEmpty(validFile))
                    {
                        // The staging installer is added to the same list as the USB installers,
                        // so one USB installer plus one staging file counts as two and shows the
                        // "more than one" message.
                        DevicesConnected.Add(validFile);
                        remoteUpgradFileFound = true;
                    }
                }
            }


            switch (DevicesConnected.Count)
            {

                case 0:
                    result += WPResources.wspNotDetected;
                    break;
                case 1:
                    // With exactly one installer, the product version is read from the file's
                    // version resource.
                    FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(DevicesConnected.FirstOrDefault());
                    result += myFileVersionInfo.ProductVersion;
                    break;
                default:
                    result += WPResources.wspMoreThanOneUpgradeDetected;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Deletes staging installers older than the current build and returns the lowest remaining
        /// version. latestVersion starts at Int32.MaxValue, so the first file kept always replaces
        /// it. It returns an empty string when every file was deleted.
        /// </summary>
        private string ManageRemoteUpgradeFiles(List<string> remoteUpgradeFiles)
        {
            string result = string.Empty;
            int latestVersion = Int32.MaxValue;
            //delete older version files

            //check current version

            string[] currentVersionTokens = currentVersion.Split('.');
            // Reads the last dot-separated token of CurrentVersion. For "...: 2.1.1234.5" this
            // gives 5. It throws if the field is still null or the token is not an integer.
            int currentVersionValue = Int32.Parse(currentVersionTokens[currentVersionTokens.Length - 1]);

            foreach (var upgFile in remoteUpgradeFiles)
            {
                string[] upgVersionTokens = upgFile.Split('.');
                // Reads the token before ".exe". For "WPCoreApp_Setup_2.1.1234.6.exe" this gives
                // 6. With a current value of 5, files at 4 are deleted and files at 6 and 7 yield
                // 6; a file equal to the current value is kept.
                int upgVersionValue = Int32.Parse(upgVersionTokens[upgVersionTokens.Length - 2]);

                if (upgVersionValue < currentVersionValue)
                {
                    ElevatePermissionsAndDeleteUpgradeFile(upgFile);
                }

                else if(upgVersionValue < latestVersion)
                {
                    latestVersion = upgVersionValue;
                    result = upgFile;
                }
            }

            return result;
        }

        private void ElevatePermissionsAndDeleteUpgradeFile(string upgFile)
        {
            // The delete runs while the ImpersonationModel built from the injected credentials is
            // alive, and the using block disposes it even if File.Delete throws.
            using (new ImpersonationModel(_credentials))
            {
                File.Delete(upgFile);
            }
        }


        // if there is more than one installer, it won't install
        private bool CanInstallSoftware()
        {
            // Accepts exactly one valid USB installer, or a staging installer found during
            // detection.
            return (UsbManager.ValidInstallersFound == 1 || remoteUpgradFileFound);
        }

        private void WatcherEventArrived(object sender, EventArrivedEventArgs e)
        {
            DetectInstallers();
        }

        /// <summary>
        /// Order matters here: the list must be rebuilt before GetValidUpgradeVersion appends a
        /// staging file and counts the entries, and CanProceed is set last from the updated state.
        /// </summary>
        private void DetectInstallers()
        {
            if(DevicesConnected != null)
            {
                DevicesConnected.Clear();
            }

            // The old list is cleared and then replaced by a new list from UsbManager; the setter
            // notifies bindings.
            DevicesConnected = UsbManager.GetDeviceConnectedWithValidInstallers();
            UpgradeVersion = GetValidUpgradeVersion();
            CanProceed = CanInstallSoftware();
        }

        private void WatcherEventRemoval(object sender, EventArrivedEventArgs e)
        {
            DetectInstallers();
        }
    }
}
