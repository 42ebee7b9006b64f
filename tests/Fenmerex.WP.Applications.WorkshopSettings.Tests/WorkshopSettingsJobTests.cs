using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Microsoft.Win32;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;

namespace Fenmerex.WP.Applications.WorkshopSettings.Tests
{
    /// <summary>One test per WorkshopSettings job, through the models the pages use (no database, no interface box).</summary>
    [TestFixture]
    public class WorkshopSettingsJobTests
    {
        private static CompanyDetailsUpdateModel UpdateModel(out Double company, out Double settings, out Double calibration, out Double dsrc)
        {
            return new CompanyDetailsUpdateModel(Double.Of<ICompanyDetailsDataProvider>(out company), Double.Of<ISettingsDataProvider>(out settings),
                Double.Of<ICalibrationSettingsDataProvider>(out calibration), Double.Of<IDsrcSettingsDataProvider>(out dsrc));
        }

        [Test]
        public void ChooseLanguage_FindsTheSupportedLanguageAndStoresIt()
        {
            var provider = Double.Of<ILanguageDataProvider>(out var d);
            var german = new Language { LanguageDescription = "Deutsch", LanguageRef = 2, Culture = "de-DE" };
            d.Returns["ReturnSupportedLanguages"] = a => new List<ILanguage> { new Language { LanguageDescription = "English", LanguageRef = 1 }, german };
            d.Returns["UpdateLanguage"] = a => true;
            var model = new LanguageModel(provider, null, null, null);

            var found = model.ReturnLanguageDetails("Deutsch");

            Assert.That(found.LanguageRef, Is.EqualTo(2));
            Assert.That(model.UpdateLanguage(found), Is.True);
            Assert.That(d.Call("UpdateLanguage")[0], Is.SameAs(german));
        }

        [Test]
        public void ChooseCountry_ReturnsTheStoredCountry()
        {
            var provider = Double.Of<ICountryDataProvider>(out var d);
            d.Returns["ReturnSelectedCountry"] = a => new Country { CountryDescription = "Portugal", CountryRef = 39 };
            var model = new CountryModel(provider, Double.Of<ILanguageDataProvider>(out _), null);

            Assert.That(model.ReturnSelectedCountry().CountryDescription, Is.EqualTo("Portugal"));
        }

        [Test]
        public void EditCompanyDetails_CompanyNameGoesToTheCompanyDetailsProcedure()
        {
            var model = UpdateModel(out var company, out var settings, out _, out _);
            company.Returns["UpdateCompanyDetails"] = a => true;
            model.WorkshopSettingsProperty = new CompanyName { FieldValue = "Fenmere" };
            model.ProcessNewCharacter("x");

            Assert.That(model.ValidatePropertyForSave(), Is.True);
            Assert.That(model.UpdateCompanyDetails(), Is.True);
            Assert.That(((IIndividualSetting)company.Call("UpdateCompanyDetails")[0]).FieldValue, Is.EqualTo("Fenmerex"));
            Assert.That(settings.Calls, Is.Empty);
        }

        [Test]
        public void EditWorkshopSettings_StationNumberGoesToTheWorkshopSettingsProcedure()
        {
            var model = UpdateModel(out var company, out var settings, out _, out _);
            settings.Returns["UpdateWorkshopSettings"] = a => true;
            model.WorkshopSettingsProperty = new StationNumber { FieldValue = "0123" };

            Assert.That(model.UpdateCompanyDetails(), Is.True);
            var parameter = ((IIndividualSetting)settings.Call("UpdateWorkshopSettings")[0]).ReturnDatabaseParameter();
            Assert.That(parameter.SqlParameter.Value, Is.EqualTo("0123"));
            Assert.That(company.Calls, Is.Empty);
        }

        [Test]
        public void EditDsrcSettings_ServerUrlGoesToTheDsrcProcedure()
        {
            var model = UpdateModel(out _, out _, out var calibration, out var dsrc);
            dsrc.Returns["UpdateDsrcSetting"] = a => true;
            model.WorkshopSettingsProperty = new DsrcServerUrl { FieldValue = "dsrc.example" };

            Assert.That(model.UpdateCompanyDetails(), Is.True);
            Assert.That(calibration.Calls, Is.Empty);
        }

        [Test]
        public void SelectRollingRoadType_StoresTheChosenId()
        {
            var provider = Double.Of<IRollingRoadDataProvider>(out var d);
            d.Returns["UpdateRollingRoad"] = a => (int)a[0] == 4;
            var model = new RollingRoadSelectModel(provider, null, null);

            Assert.That(model.UpdateRollingRoadType(4), Is.True);
        }

        [Test]
        public void CalibrationSettingsPin_AcceptsOnlyTheStoredWorkshopPin()
        {
            var provider = Double.Of<IPinNumberDataProvider>(out var d);
            d.Returns["ReturnWorkshopPinNumber"] = a => (byte)a[0] == 0 ? "1234" : "9999";
            var model = new PinNumberModel(provider);

            Assert.That(model.ValidateWorkshopPinNumber("1234"), Is.True);
            Assert.That(model.ValidateWorkshopPinNumber("9999"), Is.True);
            Assert.That(model.ValidateWorkshopPinNumber("0000"), Is.False);
        }

        [Test]
        public void CalibrationSetting_KFactorGoesToTheRollingRoadProcedure()
        {
            var model = UpdateModel(out var company, out var settings, out var calibration, out _);
            calibration.Returns["UpateRollingRoadCalibrationSettings"] = a => true;
            model.WorkshopSettingsProperty = new KFactor { FieldValue = "8000" };

            Assert.That(model.UpdateCompanyDetails(), Is.True);
            Assert.That(settings.Calls, Is.Empty);
        }

        [Test]
        public void IxladexCorrectionTable_IsReadFromTheDatabase()
        {
            var provider = Double.Of<IIxladexCorrectionTableDataProvider>(out var d);
            var table = new DataTable();
            table.Columns.Add("10");
            table.Rows.Add("1000");
            d.Returns["GetIxladexCorrectionTable"] = a => table;

            Assert.That(new IxladexCorrectionTableModel(provider).PopulateCorrectionTableFromDatabase().Rows[0][0], Is.EqualTo("1000"));
        }

        [Test]
        public void TechnicianPinStorage_ListsTheStoredCardHolders()
        {
            var provider = Double.Of<IPinNumberStorageDataProvider>(out var d);
            var table = new DataTable();
            table.Columns.Add("CardHolderName");
            table.Columns.Add("CardPinCode");
            table.Rows.Add("A. Smith", "4321");
            d.Returns["GetAllCardDetails"] = a => table;

            var cards = new PinNumberStorageModel(provider).GetAllCardDetails();

            Assert.That(cards[0].WorkshopCardHolderName, Is.EqualTo("A. Smith"));
            Assert.That(cards[0].WorkshopCardPinCode, Is.EqualTo("4321"));
        }

        [Test]
        public void WirelessPanAndChannel_AreSentToTheInterfaceBox()
        {
            var provider = Double.Of<IWirelessDetailsDataProvider>(out var d);
            d.Returns["SetWirelessPanChanID"] = a => new WirelessDetails { WirelessPanID = (string)a[0] };

            Assert.That(new WirelessDetailsModel(provider).SetWirelessPanChan("1A2B", "11").WirelessPanID, Is.EqualTo("1A2B"));
        }

        [Test]
        public void IxladexRollerMaintenance_DistancesAreSentToTheInterfaceBox()
        {
            var provider = Double.Of<IIxladexRollerMaintenanceDetailsDataProvider>(out var d);
            d.Returns["SetMaintenanceDetails"] = a => new IxladexRollerMaintenanceDetails();

            Assert.That(new IxladexRollerMaintenanceDetailsModel(provider).SetMaintenanceDetails(5000, 1200), Is.Not.Null);
            Assert.That(d.Call("SetMaintenanceDetails"), Is.EqualTo(new object[] { 5000u, 1200u }));
        }

        [Test]
        public void DeviceInformation_JoinsDatabaseAndInterfaceBoxValues()
        {
            var database = Double.Of<IDeviceInformationDatabaseDataProvider>(out var db);
            var comms = Double.Of<IDeviceInformationCommsDataProvider>(out var c);
            db.Returns["ReturnDeviceInformation"] = a => new DeviceInformationDatabase { Country = "Portugal", Language = "Deutsch" };
            c.Returns["ReturnDeviceInformationComms"] = a => new DeviceInformationComms { ProductRevision = "R7", SwChecksum = "ABCD" };

            var info = new DeviceInformationModel(database, comms, new DeviceInformation()).UpdateDeviceInformation(false);

            Assert.That(info.Country, Is.EqualTo("Portugal"));
            Assert.That(info.ProductRevision, Is.EqualTo("R7"));
        }
        [Test]
        public void AcceptEula_IsStoredInTheUsersRegistry()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Fenmerex\Optimo"))
            {
                key.DeleteValue("EULA", false);
                var model = new EulaModel(new RegistryDataProvider());

                Assert.That(model.IsEulaSigned(), Is.False);
                Assert.That(model.UpdateEulaApproved(), Is.True);
                Assert.That(model.IsEulaSigned(), Is.True);
                key.DeleteValue("EULA", false);
            }
        }

        [Test]
        public void CustomBenchTest_SavesTheChosenBenchTestType()
        {
            var steps = Double.Of<IBenchTestSettingsDataProvider>(out var d);
            var model = new CustomBenchTestModel(Double.Of<IPinNumberDataProvider>(out _), steps);

            model.SetBenchTestType(new BenchTestType("Custom", "Custom", true));
            model.SaveSelectedBenchTestType();

            Assert.That(d.Call("SaveSelectedBenchTestType"), Is.EqualTo(new object[] { (short)1 }));
        }
    }
}
