/*
 * Tests the USB upgrade's search for installers and the upgrade page's refusal of one. Each test
 * works on a fresh temporary folder, which is deleted with its contents afterwards. DriveWith
 * fills the folder with copies of the runtime's core library under the given names, and gives the
 * model a drive list holding only that folder.
 */
using System;
using System.IO;
using Caliburn.Micro;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.BL.Models;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Services.Libraries.UserImpersonation;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.ProductUpgrade.Tests
{
    /// <summary>The USB upgrade, on a folder the test makes standing in for the drive; installers are copies of mscorlib.</summary>
    [TestFixture]
    public class ProductUpgradeJobTests
    {
        private string drive;

        [SetUp]
        public void MakeDrive() { drive = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")); Directory.CreateDirectory(drive); }

        [TearDown]
        public void RemoveDrive() { Directory.Delete(drive, true); }

        private UsbManagerModel DriveWith(params string[] files)
        {
            // typeof(object).Assembly.Location is the core library's file, so every created file
            // is a real executable image whatever its name.
            foreach (var file in files) File.Copy(typeof(object).Assembly.Location, Path.Combine(drive, file));
            return new UsbManagerModel { ReadyDrives = () => new[] { drive } };
        }

        [Test]
        public void UsbUpgrade_FindsOnlyTheInstallersOnTheDrive()
        {
            var usb = DriveWith("WPCoreApp_Setup_2.4.0.77.exe", "Other.exe", "WPCoreApp_Setup.txt");

            // Only the versioned setup name counts; Other.exe and the .txt with the setup name do
            // not.
            Assert.That(usb.GetDeviceConnectedWithValidInstallers(), Is.EqualTo(new[] { Path.Combine(drive, "WPCoreApp_Setup_2.4.0.77.exe") }));
            Assert.That(usb.ValidInstallersFound, Is.EqualTo(1));
        }

        [Test, Category("WindowsOnly")]
        public void UsbUpgrade_InstallerOfAnotherBuildIsRefused()
        {
            // Every resolve gets a new EventAggregator.
            IoC.GetInstance = (type, key) => new EventAggregator();
            var page = new DetectUsbViewModel(DriveWith("WPCoreApp_Setup.exe"), new DataProvider(),
                Double.Of<IProductUpgradeDatabaseProvider>(out _), new Credentials("DOMAIN", "user", "password"));
            page.Populate();

            // The unversioned setup file is found, so the page lets the user proceed; choosing it
            // is then refused with CommonUpdateVersionNotValid, and Cancel ends the page
            // afterwards.
            Assert.That(page.CanProceed, Is.True);
            Assert.That(Assert.Throws<SyleliaException>(page.OptionSelected).ErrorCode, Is.EqualTo(EnumErrorCode.CommonUpdateVersionNotValid));
            page.Cancel();
        }
    }
}
