/*
 * Runs one WorkshopSettings job per test through its models and the program's own data providers.
 * SqlStandIn.Of builds a provider whose procedure results come from Tables, keyed by procedure
 * name, and whose calls are recorded with their parameters. Box puts a double of IInterfaceComms
 * behind a double allocation manager reached through Caliburn's IoC. Each test sets the rows or
 * box reply the job reads and makes the model call a page makes. It then checks the procedure or
 * box message produced and, where several providers are given, that the others stayed uncalled.
 */
using System;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Tests.Shared;
using Microsoft.Win32;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Caliburn.Micro.IoC;

namespace Fenmerex.WP.Applications.WorkshopSettings.Tests
{
    /// <summary>
    /// One test per WorkshopSettings job, through the models the pages use and the program's own data providers, with
    /// SQL Server (SqlStandIn) and the interface box (a double of IInterfaceComms) replaced.
    /// </summary>
    [TestFixture]
    public partial class WorkshopSettingsJobTests
    {
        /// <summary>
        /// Gives the tests every provider's recorder, so a save can be checked both for the
        /// procedure it reached and for the providers it left alone.
        /// </summary>
        private static CompanyDetailsUpdateModel UpdateModel(out SqlStandIn company, out SqlStandIn settings, out SqlStandIn calibration, out SqlStandIn dsrc)
        {
            return new CompanyDetailsUpdateModel(SqlStandIn.Of<CompanyDetailsDataProvider>(out company), SqlStandIn.Of<SettingsDataProvider>(out settings),
                SqlStandIn.Of<CalibrationSettingsDataProvider>(out calibration), SqlStandIn.Of<DsrcSettingsDataProvider>(out dsrc));
        }

        /// <summary>The interface box answering each request with what reply gives for the bytes sent.</summary>
        private static Double Box(Func<byte[], byte[]> reply)
        {
            // TimeoutState is fixed at false. ReceivedData is worked out at read time from the
            // bytes SendMessage was given as its third argument, so a reply can copy fields of the
            // request.
            var comms = Double.Of<IInterfaceComms>(out var box, ("TimeoutState", false));
            box.Returns["get_ReceivedData"] = a => reply((byte[])box.Call("SendMessage")[2]);
            var manager = Double.Of<IAllocationManager>(out var allocation);
            allocation.Returns["RequestComPort"] = a => comms;
            // This is Caliburn.Micro.IoC: every type resolves to the manager, whose RequestComPort
            // hands out the box. The box double itself is returned for assertions.
            IoC.GetInstance = (type, key) => manager;
            return box;
        }

        [Test]
        public void ChooseLanguage_FindsTheSupportedLanguageAndStoresIt()
        {
            var provider = SqlStandIn.Of<LanguageDataProvider>(out var sql);
            // There are two supported languages. The lookup by description has to pick the second
            // row's id, 2, which then goes to the update procedure as LanguageRef.
            sql.Tables["usp_SupportedLanguageAll_Select"] = a => SqlStandIn.Table(new[] { "LanguageDesc", "LanguageId", "CultureCode", "Keyboard" },
                new object[] { "English", 1, "en-GB", "" }, new object[] { "Deutsch", 2, "de-DE", "" });
            var model = new LanguageModel(provider, null, null, null);

            var found = model.ReturnLanguageDetails("Deutsch");

            Assert.That(found.LanguageRef, Is.EqualTo(2));
            Assert.That(model.UpdateLanguage(found), Is.True);
            Assert.That(sql.Call("usp_CurrentLanguage_Update")["LanguageRef"], Is.EqualTo(2));
        }

        [Test]
        public void ChooseCountry_ReturnsTheStoredCountry()
        {
            var provider = SqlStandIn.Of<CountryDataProvider>(out var sql);
            // The stored country is read back through its description column.
            sql.Tables["usp_CurrentCountry_Select"] = a => SqlStandIn.Table(new[] { "CountryDesc", "CountryId" }, new object[] { "Portugal", 39 });
            var model = new CountryModel(provider, SqlStandIn.Of<LanguageDataProvider>(out _), null);

            Assert.That(model.ReturnSelectedCountry().CountryDescription, Is.EqualTo("Portugal"));
        }

        [Test]
        public void EditCompanyDetails_CompanyNameGoesToTheCompanyDetailsProcedure()
        {
            var model = UpdateModel(out var company, out var settings, out _, out _);
            model.WorkshopSettingsProperty = new CompanyName { FieldValue = "Fenmere" };
            // The typed character is appended to the field value, so "Fenmere" plus "x" is saved
            // as "Fenmerex".
            model.ProcessNewCharacter("x");

            Assert.That(model.ValidatePropertyForSave(), Is.True);
            Assert.That(model.UpdateCompanyDetails(), Is.True);
            Assert.That(company.Call("usp_WorkshopCompanyAddressDetails_Update")["companyName"], Is.EqualTo("Fenmerex"));
            // A company-name save must not touch the settings provider.
            Assert.That(settings.Calls, Is.Empty);
        }

        [Test]
        public void EditCompanyDetails_AddressLinesSavedInTheOneCompanyRowAreASuccess()
        {
            var model = new AddressUpdateModel(SqlStandIn.Of<CompanyDetailsDataProvider>(out var company));
            model.AddressDetails = new AddressDetails { AddressLine1 = "1 Mill Lane", AddressLine2 = "Fenmere", AddressLine3 = "", AddressLine4 = "" };

            // the procedure updates the single company-details row: one row affected
            Assert.That(model.UpdateCompanyDetails(), Is.True);
            Assert.That(company.Call("usp_WorkshopCompanyAddressDetails_Update")["addressLine1"], Is.EqualTo("1 Mill Lane"));
        }

        [Test]
        public void EditCompanyDetails_LocationFlagResetInTheFlagRowIsASuccess()
        {
            var model = new AddressUpdateModel(SqlStandIn.Of<CompanyDetailsDataProvider>(out var company));

            // the procedure resets the one flag row: one row affected
            Assert.That(model.ResetWorkshopLocationFlag(), Is.True);
            Assert.That(company.Call("usp_ResetOptimoGnssLocationFlag"), Is.Not.Null);
        }

        [Test]
        public void EditWorkshopSettings_StationNumberGoesToTheWorkshopSettingsProcedure()
        {
            var model = UpdateModel(out var company, out var settings, out _, out _);
            // The value is kept as a string, so the leading zero of "0123" reaches the procedure.
            model.WorkshopSettingsProperty = new StationNumber { FieldValue = "0123" };

            Assert.That(model.UpdateCompanyDetails(), Is.True);
            Assert.That(settings.Call("usp_WorkshopSettings_Update")["stationNumber"], Is.EqualTo("0123"));
            Assert.That(company.Calls, Is.Empty);
        }

        [Test]
        public void EditDsrcSettings_ServerUrlGoesToTheDsrcProcedure()
        {
            var model = UpdateModel(out _, out _, out var calibration, out var dsrc);
            model.WorkshopSettingsProperty = new DsrcServerUrl { FieldValue = "dsrc.example" };

            Assert.That(model.UpdateCompanyDetails(), Is.True);
            Assert.That(dsrc.Call("usp_DsrcSettings_Update")["dsrcServerUrl"], Is.EqualTo("dsrc.example"));
            // The DSRC URL goes to the DSRC provider alone; the calibration provider stays
            // uncalled.
            Assert.That(calibration.Calls, Is.Empty);
        }

        [Test]
        public void SelectRollingRoadType_StoresTheChosenId()
        {
            var model = new RollingRoadSelectModel(SqlStandIn.Of<RollingRoadDataProvider>(out var sql), null, null);

            // The id passed in is stored unchanged as rollingRoadType.
            Assert.That(model.UpdateRollingRoadType(4), Is.True);
            Assert.That(sql.Call("usp_RollingRoadSelected_Update")["rollingRoadType"], Is.EqualTo(4));
        }

        [Test]
        public void CalibrationSettingsPin_AcceptsOnlyTheStoredWorkshopPin()
        {
            var provider = SqlStandIn.Of<PinNumberDataProvider>(out var sql);
            // Three PINs are stored. Any one of them is accepted, and a PIN not among them is
            // refused.
            sql.Tables["usp_PinNumber_Select"] = a => SqlStandIn.Table(new[] { "PinNumber" }, new object[] { "1234" }, new object[] { "5555" }, new object[] { "9999" });
            var model = new PinNumberModel(provider);

            Assert.That(model.ValidateWorkshopPinNumber("1234"), Is.True);
            Assert.That(model.ValidateWorkshopPinNumber("9999"), Is.True);
            Assert.That(model.ValidateWorkshopPinNumber("0000"), Is.False);
        }

        [Test]
        public void CalibrationSetting_KFactorGoesToTheRollingRoadProcedure()
        {
            var model = UpdateModel(out var company, out var settings, out var calibration, out _);
            model.WorkshopSettingsProperty = new KFactor { FieldValue = "8000" };

            Assert.That(model.UpdateCompanyDetails(), Is.True);
            // The text "8000" reaches the rolling-road procedure as the integer 8000, and the
            // settings provider is not called.
            Assert.That(calibration.Call("usp_RollingRoad_Update")["kFactor"], Is.EqualTo(8000));
            Assert.That(settings.Calls, Is.Empty);
        }

        [Test]
        public void NumberSetting_SavedEmptyOrWithADecimalPointIsRefused()
        {
            var model = UpdateModel(out _, out _, out _, out _);

            // the number page starts empty, and its pad has a decimal point key
            foreach (var setting in new IIndividualSetting[] { new KFactor { FieldValue = "" }, new NumberLMeasurements { FieldValue = "" }, new MaxLFactorError { FieldValue = "" },
                new CurrentMaintenance { FieldValue = "" }, new TotalMaintenance { FieldValue = "" }, new MaximumDiscard { FieldValue = "1.5" }, new DsrcServerPort { FieldValue = "1.5" } })
            {
                model.WorkshopSettingsProperty = setting;
                // The setting's type name labels a failure, so the message shows which setting was
                // wrongly accepted.
                Assert.That(model.ValidatePropertyForSave(), Is.False, setting.GetType().Name);
            }
        }

        /// <summary>The number page's label for a setting is its translated resource id (NumberUpdateViewModel).</summary>
        [Test]
        public void NumberSetting_AutoCorrectionFactorIsLabelledAsItself()
        {
            // The setting's resource id, once translated, must equal the AutoCorrFact resource
            // text.
            Assert.That(Utils.Translate(new AutoCorrectionFactor().RetrieveResourceId()), Is.EqualTo(WPResources.AutoCorrFact));
        }

        [Test]
        public void IxladexCorrectionTable_IsReadFromTheDatabase()
        {
            var provider = SqlStandIn.Of<IxladexCorrectionTableDataProvider>(out var sql);
            sql.Tables["usp_IxladexCorrectionValues_Select"] = a => SqlStandIn.Table(new[] { "10" }, new object[] { "1000" });

            // The first cell comes back as the stored string "1000", unconverted.
            Assert.That(new IxladexCorrectionTableModel(provider).PopulateCorrectionTableFromDatabase().Rows[0][0], Is.EqualTo("1000"));
        }

        [Test]
        public void IxladexCorrectionTable_UnwrittenControllerCellsLoad()
        {
            // The controller's reply: header 0x93 0x96, 128 table bytes, never written so all ones.
            var reply = new byte[133];
            reply[0] = 0x93;
            reply[1] = 0x96;
            // Bytes 4 to 131 are the 128 table bytes, all 0xFF; bytes 2, 3 and 132 stay zero.
            for (var i = 4; i < 132; i++) reply[i] = 0xFF;
            // Only the IoC wiring is needed here, so the returned double is dropped.
            Box(sent => reply);

            // No data provider is passed, and the table is read from the box.
            var table = new IxladexCorrectionTableModel(null).PopulateCorrectionTableFromController();

            // Two 0xFF bytes make the cell 0xFFFF, held as an unsigned short rather than as -1.
            Assert.That(table.Rows[0][1], Is.EqualTo((ushort)0xFFFF));
        }

        [Test]
        public void TechnicianPinStorage_ListsTheStoredCardHolders()
        {
            var provider = SqlStandIn.Of<PinNumberStorageDataProvider>(out var sql);
            sql.Tables["usp_AllCardDetails_Select"] = a => SqlStandIn.Table(new[] { "CardHolderName", "CardPinCode" }, new object[] { "A. Smith", "4321" });

            var cards = new PinNumberStorageModel(provider).GetAllCardDetails();

            Assert.That(cards[0].WorkshopCardHolderName, Is.EqualTo("A. Smith"));
            Assert.That(cards[0].WorkshopCardPinCode, Is.EqualTo("4321"));
        }

        [Test]
        public void WirelessPanAndChannel_AreSentToTheInterfaceBox()
        {
            // The reply copies request bytes 4 to 6, the PAN and channel, back into the same
            // places.
            var box = Box(sent => new byte[] { 0x13, 0x84, 0, 0, sent[4], sent[5], sent[6], 0, 0, 0, 0 });

            Assert.That(new WirelessDetailsModel(new WirelessDetailsDataProvider()).SetWirelessPanChan("1A2B", "11").WirelessChanID, Is.EqualTo("11"));
            Assert.That(box.Call("SendMessage")[0], Is.EqualTo(MessageTypes.MSGID_GET_PAN_CHAN));
            // PAN "1A2B" is sent as 0x1A 0x2B and channel "11" as 0x11. The last byte, 0xD2, is
            // the low byte of the sum of the seven before it (0x31 + 0x48 + 0 + 3 + 0x1A + 0x2B +
            // 0x11 = 210).
            Assert.That(box.Call("SendMessage")[2], Is.EqualTo(new byte[] { (byte)'1', (byte)'H', 0, 3, 0x1A, 0x2B, 0x11, 0xD2 }));
        }

        [Test]
        public void IxladexRollerMaintenance_DistancesAreSentToTheInterfaceBox()
        {
            // The reply copies request bytes 4 to 11 into the same places, and the model must
            // report 5000 and 1200 from it.
            var box = Box(sent => new byte[] { 0xB3, 0xC3, 0, 8, sent[4], sent[5], sent[6], sent[7], sent[8], sent[9], sent[10], sent[11], 0 });

            var details = new IxladexRollerMaintenanceDetailsModel(new IxladexRollerMaintenanceDetailsDataProvider()).SetMaintenanceDetails(5000, 1200);

            Assert.That(details.TotalMaintenanceDistance, Is.EqualTo(5000u));
            Assert.That(details.CurrentMaintenance, Is.EqualTo(1200u));
            Assert.That(box.Call("SendMessage")[0], Is.EqualTo(MessageTypes.SetMaintenanceDetails));
        }

        [Test]
        public void DeviceInformation_JoinsDatabaseAndInterfaceBoxValues()
        {
            var database = SqlStandIn.Of<DeviceInformationDatabaseDataProvider>(out var sql);
            sql.Tables["usp_DeviceInformation_Select"] = a => SqlStandIn.Table(new[] { "SelectedLanguage", "SelectedCountry", "RollingRoadSpeed", "FixedDistance1", "FixedDistance2" },
                new object[] { "Deutsch", "Portugal", "40", "1", "2" });
            // A request starting with 1 gets the text bytes "R7" back, and any other request gets
            // two other bytes. Database fields such as the country come from the procedure row.
            Box(sent => sent[0] == 1 ? new byte[] { 1, (byte)'R', (byte)'7' } : new byte[] { 2, 0xAB, 0xCD });

            var info = new DeviceInformationModel(database, new DeviceInformationCommsDataProvider(), new DeviceInformation()).UpdateDeviceInformation(false);

            Assert.That(info.Country, Is.EqualTo("Portugal"));
            Assert.That(info.ProductRevision, Is.EqualTo("R7"));
        }
        [Test]
        public void AcceptEula_IsStoredInTheUsersRegistry()
        {
            // This works on the real current-user registry. The EULA value is removed first so the
            // check starts unsigned, and again at the end so no value is left. DeleteValue with
            // false does not throw when the value is absent.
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
            var model = new CustomBenchTestModel(SqlStandIn.Of<PinNumberDataProvider>(out _), SqlStandIn.Of<BenchTestSettingsDataProvider>(out var sql));

            model.SetBenchTestType(new BenchTestType("Custom", "Custom", true));
            model.SaveSelectedBenchTestType();

            // A custom type, once saved, is stored as bench-test type id 1, a short.
            Assert.That(sql.Call("usp_AnalogueBenchTestType_Update")["@benchTestTypeID"], Is.EqualTo((short)1));
        }

        [Test]
        public void CustomBenchTest_StepsPagedOnwardAreTheCurrentPage()
        {
            var steps = new CustomPaginObservableCollection<string> { TotalMaxItems = 10 };
            for (var i = 0; i < 10; i++) steps.Add(i.ToString());

            // the speed page: 7 steps first, then Next shows 8 at a time
            steps.First(7);
            // The first page holds items 0 to 6. The next page starts at item 7 and, with 8 per
            // page, gets only the three items left.
            steps.NextPage(8);

            Assert.That(steps.CurrentPage(), Is.EqualTo(new[] { "7", "8", "9" }));
            Assert.That(steps.CanPrevoius, Is.True);
        }
    }
}
