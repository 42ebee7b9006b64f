using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.BL.Models;
using NUnit.Framework;
using Unity;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Double = Fenmerex.WP.Tests.Shared.Double;
using SqlStandIn = Fenmerex.WP.Tests.Shared.SqlStandIn;
using TachoOnTheBox = Fenmerex.WP.Tests.Shared.TachoOnTheBox;

namespace Fenmerex.WP.Applications.SE5000CS.Tests
{
    /// <summary>
    /// The SE5000CS jobs through the program's own models and data providers, with the interface box (a stand-in with an
    /// SE5000 behind it) and SQL Server (SqlStandIn) replaced.
    /// </summary>
    [TestFixture]
    public class SE5000CSJobTests
    {
        private static readonly string[] ManufacturerColumns = { "ID", "VehicleManufacturer", "VehicleManufacturerImagePath", "ResourceID" };
        /// <summary>
        /// Column names for vehicle rows. ConfigFilePath is the field the Connekt test uses to name
        /// each vehicle's XML file.
        /// </summary>
        private static readonly string[] VehicleColumns = { "ID", "VehicleManufacturer", "VehicleModel", "ConfigFilePath" };

        [Test]
        public void ConnectAndIdentify_ReadsTheConnectedSE5000OverTheKLine()
        {
            // The records the identification reads over the K-line. The test expects the version
            // "07.06.08" to come back normalised as "7.6".
            var box = new TachoOnTheBox();
            box.Records[0xF197] = "SE5000";
            box.Records[0xF195] = "07.06.08";
            box.Records[0xF18C] = "ECU-1";
            foreach (var record in new[] { 0xF18A, 0xF192, 0xF193, 0xF194 }) box.Records[record] = "SRE";
            box.Records[0xF18B] = "240315";
            IUnityContainer container = new UnityContainer();
            container.RegisterInstance<IInterfaceComms>(box);
            container.RegisterInstance(Double.Of<IEventAggregator>(out _));
            container.RegisterType<ITachographInformation, TachographInformation>();
            // Only registered types resolve; anything else yields null rather than an object Unity
            // builds on its own. The key is ignored and the default registration is used.
            IoC.GetInstance = (type, key) => container.IsRegistered(type) ? container.Resolve(type, (string)null) : null;
            // The tacho-type lookup goes through the real TachoDataProvider. Its SQL calls land in
            // sql.
            var db = SqlStandIn.Of<TachoDataProvider>(out var sql, null, "server", "database");
            // Echoes back whatever TachoNameId the provider sends, as a digital SE5000 row. The
            // assertion below then shows which name the identification passed.
            sql.Tables["usp_TachoTypeByTachoNameId_Select"] = a => SqlStandIn.Table(new[] { "TachoNameId", "TachoId", "EnumName", "TachoTypeImageFilePath",
                "IsDigital", "IsAnalogue", "IsRadioStyle", "HasDilSwitches", "KFactorMin", "KFactorMax", "LFactorMin", "LFactorMax", "WFactorMin", "WFactorMax" },
                new object[] { a["@TachoNameId"], (int)EnumSupportedTachographModel.SE5000, "SE5000", "", "True", "False", "False", "False", 0, 0, 0, 0, 0, 0 });
            var fingerprint = Double.Of<IKLineFingerprint>(out _);
            var connect = new TachoConnectKLineProvider(fingerprint);
            // Must be registered before DetermineTachoType runs: the resolver above returns null
            // for anything unregistered. It shares the box and the fingerprint double with the
            // connect provider.
            container.RegisterInstance<ITachoInformationKLineProvider>(new TachoInformationKLineProvider(box, db, connect, new KLineMessageRoutines(), fingerprint));

            var tacho = new TachoConnectModel(connect, db).DetermineTachoType(new CancellationTokenSource());

            // Call returns the parameters of the recorded call, so this checks the name the
            // provider sent to the database.
            Assert.AreEqual("SE5000", sql.Call("usp_TachoTypeByTachoNameId_Select")["@TachoNameId"]);
            Assert.AreEqual(EnumSupportedTachographModel.SE5000, tacho.TachoId);
            Assert.AreEqual("ECU-1", tacho.EcuSerialNumber);
            Assert.AreEqual("7.6", tacho.NormalisedSwVersion);
        }

        /// <summary>
        /// The OEM part-number model on the given box, for an SE5000 whose serial number the vehicle database
        /// gives to the named vehicle.
        /// </summary>
        private static OEMPartNumberModel OemPartNumberModelOn(TachoOnTheBox box, int id, string manufacturer, string vehicle, string configFile)
        {
            // Keeps the previous resolver so that every type except IInterfaceComms still resolves
            // through it. The ?. covers the case where no resolver was ever set. Each call nests
            // one more wrapper.
            var container = IoC.GetInstance;
            IoC.GetInstance = (type, key) => type == typeof(IInterfaceComms) ? box : container?.Invoke(type, key);
            var vehicles = SqlStandIn.Of<VerifyTachoDataProvider>(out var sql);
            // Returns the same vehicle row for any serial number, with the id, maker, model and
            // config file given by the caller.
            sql.Tables["usp_VehicleModelsBySerialNumber_Select"] = a => SqlStandIn.Table(
                new[] { "ID", "VehicleManufacturer", "VehicleModel", "VehicleModelYear", "ConfigFilePath", "ADRVehicle", "CANType" }, new object[] { id, manufacturer, vehicle, "2013 ON", configFile, "False", "" });
            return new OEMPartNumberModel(Double.Of<ISettingsDataProvider>(out _), Double.Of<IKLineFingerprint>(out _), vehicles)
            {
                // As SE5000CS's detection gave it (see ConnectAndIdentify).
                CurrentTacho = new TachographInformation { TachoId = EnumSupportedTachographModel.SE5000, TachoNameId = "SE5000", EcuSerialNumber = "1234", NormalisedSwVersion = "7.6", IsDigital = true }
            };
        }

        [Test]
        public void OemPartNumbers_OfAMANUnit_TheThreeNumbersAreReadAndAnEditedOneIsWritten()
        {
            var box = new TachoOnTheBox();
            box.Records[0xF187] = "81271016001";
            box.Records[0xF188] = "81271016002";
            box.Records[0xF191] = "81271016003";
            var model = OemPartNumberModelOn(box, 3, "MAN", "TGX", "tgx.cfg");

            model.PopulateParameterGroups();
            var rows = model.GetReadModifyParams();
            // A subset check, because GetReadModifyParams returns more rows than these three part
            // numbers.
            CollectionAssert.IsSubsetOf(new[] { "81271016001", "81271016002", "81271016003" }, rows.Select(r => r.Value));
            // A plain SE5000 has no application data identification (its formatter sends no request for the type).
            Assert.IsFalse(rows.Any(r => r.Type == ReadModifyParameterType.ApplicationDataIdentification));
            // Only this row is changed, so only this record should be written back by
            // SaveChangedData.
            rows.Single(r => r.Type == ReadModifyParameterType.VehicleManufacturerSparePartNumber).Value = "81271016099";
            model.SaveChangedData(rows);

            // The edited value replaces the record that held "81271016001".
            Assert.AreEqual("81271016099", box.Records[0xF187]);
        }

        [Test]
        public void OemPartNumbers_OfAMercedesUnit_AnEditedTruckHardwarePartNumberIsWritten()
        {
            var box = new TachoOnTheBox();
            // The unit holds the number padded with two trailing spaces (13 characters).
            box.Records[0xF116] = "A0004467021  ";
            var model = OemPartNumberModelOn(box, 5, "MERCEDES", "ACTROS", "actros.cfg");

            model.PopulateParameterGroups();
            var rows = model.GetReadModifyParams();
            var row = rows.Single(r => r.Type == ReadModifyParameterType.MercedesTruckHWPartNumber);
            // The read trims the padding: "A0004467021  " is shown as "A0004467021".
            Assert.AreEqual("A0004467021", row.Value);
            row.Value = "A0004467099";
            model.SaveChangedData(rows);

            // The write pads back to the stored width, so the 11-character edit is stored as
            // "A0004467099  ".
            Assert.AreEqual("A0004467099  ", box.Records[0xF116]);
            // A successful save clears the row's dirty flag.
            Assert.IsFalse(row.IsDirty);
        }

        [Test]
        public void OemPartNumbers_LeftBeforeTheFirstRead_CommsStopWithoutError()
        {
            var container = IoC.GetInstance;
            // A fresh box with no records, since nothing is read here.
            IoC.GetInstance = (type, key) => type == typeof(IInterfaceComms) ? new TachoOnTheBox() : container?.Invoke(type, key);
            var model = new OEMPartNumberModel(Double.Of<ISettingsDataProvider>(out _), Double.Of<IKLineFingerprint>(out _), SqlStandIn.Of<VerifyTachoDataProvider>(out _))
            {
                CurrentTacho = new TachographInformation { TachoId = EnumSupportedTachographModel.SE5000, TachoNameId = "SE5000", NormalisedSwVersion = "7.6", IsDigital = true }
            };
            // Sets up the comms that StopCommsResources then has to release without any read in
            // between.
            model.PopulateParameterGroups();

            // OEMPartNumberViewModel does this when its load is cancelled before it has read anything.
            Assert.DoesNotThrow(model.StopCommsResources);
        }

        [Test]
        public void ConfigureAnSE5000_ManufacturerThenVehicle_BothQueriesTakeTheTachosAdrAnswer()
        {
            var makers = SqlStandIn.Of<ManufacturerDataProvider>(out var makersDb);
            // Always answers with manufacturer 7 (MAN).
            makersDb.Tables["usp_SE5000VehicleManufacturersByTachoProperties_Select"] = a => SqlStandIn.Table(ManufacturerColumns, new object[] { 7, "MAN", "man.png", "R7" });
            // Echoes the requested id, so the selected manufacturer keeps id 7.
            makersDb.Tables["usp_VehicleManufacturersById_Select"] = a => SqlStandIn.Table(ManufacturerColumns, new object[] { a["@manufacturerID"], "MAN", "man.png", "R7" });
            var vehicles = SqlStandIn.Of<VehicleDataProvider>(out var vehiclesDb);
            vehiclesDb.Tables["usp_SE5000VehicleModelsByManufacturerAndTachoProperties_Select"] = a => SqlStandIn.Table(
                new[] { "ID", "VehicleManufacturer", "VehicleModel", "VehicleModelYear", "ConfigFilePath", "ADRVehicle", "CANType" }, new object[] { 3, "MAN", "TGX", "2013 ON", "tgx.cfg", "False", "" });
            var tacho = new TachographInformation
            {
                TachoId = EnumSupportedTachographModel.Fenmerex, NormalisedSwVersion = "7.5", SystemSupplierEcuHardwareVersionNumber = "123R01"
            };
            var model = new SE5000CSModel(makers, vehicles) { CurrentTacho = tacho };

            // Selecting the first manufacturer (id 7) is what GetVehicles filters on.
            model.Manufacturers.CurrentManufacturerObject = model.GetManufacturers()[0];
            tacho.TachoId = EnumSupportedTachographModel.SE4000; // the vehicle model's name for the SE5000
            Assert.AreEqual(3, model.GetVehicles()[0].VehicleID);

            // An SE5000 reports no ADR answer (Unknown): both lists are asked for without the non-ADR filter.
            CollectionAssert.AreEqual(new object[] { false, (byte)0 }, makersDb.Call("usp_SE5000VehicleManufacturersByTachoProperties_Select").Values);
            // The boxed types matter here: the manufacturer id must be passed as a short and the
            // last value as a byte, or AreEqual fails.
            CollectionAssert.AreEqual(new object[] { (short)7, false, (byte)0 }, vehiclesDb.Call("usp_SE5000VehicleModelsByManufacturerAndTachoProperties_Select").Values);
        }

        [Test]
        public void ConfigureAConnekt_AVehicleFileWithoutACanBlock_Is255AndTheNextVehicleIsStillProcessed()
        {
            var previousDirectory = Environment.CurrentDirectory;
            // The model reads config files from a relative ConfigFiles folder, so the working
            // directory is moved to a new temp folder.
            var folder = Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                Directory.CreateDirectory("ConfigFiles");
                const string Variant = "<parameter RDI_ID=\"FD51\"><size>1</size><dataHex>02</dataHex></parameter><parameter RDI_ID=\"FD45\"><size>1</size><dataDecimal>1</dataDecimal></parameter>";
                // TGX lacks the FD4F parameter, which is expected to give the CAN type 255.
                File.WriteAllText(Path.Combine("ConfigFiles", "TGX.xml"), "<parameters>" + Variant + "</parameters>");
                // TGS carries FD4F with dataHex 02, expected to give CAN type 2.
                File.WriteAllText(Path.Combine("ConfigFiles", "TGS.xml"), "<parameters>" + Variant + "<parameter RDI_ID=\"FD4F\"><size>1</size><dataHex>02</dataHex></parameter></parameters>");
                var vehicles = SqlStandIn.Of<VehicleDataProvider>(out var db);
                // ConfigFilePath holds the bare file names TGX and TGS, which must match the XML
                // files written above.
                db.Tables["usp_SE5000ConnektVehicleModelsAll_Select"] = a => SqlStandIn.Table(VehicleColumns,
                    new object[] { 3, "MAN", "TGX", "TGX" }, new object[] { 4, "MAN", "TGS", "TGS" });
                var model = new SE5000CSModel(SqlStandIn.Of<ManufacturerDataProvider>(out _), vehicles)
                {
                    CurrentTacho = new TachographInformation { TachoId = EnumSupportedTachographModel.SE5000Connekt }
                };

                model.ProcessConfigs();

                // Picks the CAN-type updates out of all recorded calls as "vehicleId:canType"
                // strings.
                var canTypes = db.Calls.Where(c => c.Item1 == "usp_SE5000ConnektVehicleModelCANType_Update").Select(c => (int)c.Item2["@vehicleID"] + ":" + c.Item2["@canType"]);
                // Ordered comparison: vehicle 3 gets 255, and vehicle 4 still gets its value
                // afterwards.
                CollectionAssert.AreEqual(new[] { "3:255", "4:2" }, canTypes);
            }
            finally
            {
                // The working directory is restored before the temp folder is deleted, so the
                // folder is no longer in use as the current directory.
                Environment.CurrentDirectory = previousDirectory;
                Directory.Delete(folder, true);
            }
        }

        [Test]
        public void VerifyTacho_QUARIREX1381_LooksUpTheSerialNumberIn1381Configurations()
        {
            var db = SqlStandIn.Of<VerifyTachoDataProvider>(out var sql);
            // Returns vehicle 42 for any serial number.
            sql.Tables["usp_VehicleModelsByQUARIREX1381SerialNumber_Select"] = a => SqlStandIn.Table(VehicleColumns, new object[] { 42, "MAN", "TGX", "tgx.cfg" });
            var model = new VerifyTachoModel(db, SqlStandIn.Of<ManufacturerDataProvider>(out _), SqlStandIn.Of<VehicleDataProvider>(out _))
            {
                CurrentTacho = Double.Of<ITachographInformation>(out _, ("TachoId", EnumSupportedTachographModel.QUARIREX1381))
            };

            // The serial number goes to the QUARIREX1381 procedure because of the tacho's TachoId;
            // the row's id comes back as VehicleID.
            Assert.AreEqual(42, model.VerifyTachograph(1234).VehicleID);
            // Confirms the serial number 1234 was passed through unchanged.
            Assert.AreEqual(1234, sql.Call("usp_VehicleModelsByQUARIREX1381SerialNumber_Select")["@serialNumber"]);
        }

        [Test]
        public void UserConfigurations_LoadAndDeleteGoThroughTheUgcProvider()
        {
            var ugc = new SE5000UserConfig { Manufacturer = "M", Model = "X" };
            var files = Double.Of<ISE5000UserConfigsDataProvider>(out Double provider);
            // The double hands back a list holding this one instance.
            provider.Returns["GetUserConfigs"] = a => new List<ISE5000UserConfig> { ugc };
            var model = new SE5000UserConfigsModel(files);

            // A reference check: the model returns the provider's object itself, not a copy.
            Assert.AreSame(ugc, model.LoadUserConfigs()[0]);
            model.DeleteUserConfig(ugc);
            // The delete reaches the provider with that same instance as its first argument.
            Assert.AreSame(ugc, provider.Call("DeleteUserConfig")[0]);
        }

        [Test]
        public void ProductKey_AKeyThatDoesNotDecryptIsRefusedAndTheProductStaysLocked()
        {
            var keys = SqlStandIn.Of<ProductKeyDataProvider>(out var db);
            var model = new ProductKeyModel(keys);

            Assert.IsFalse(model.IsProductRegistered((byte)EnumAppCode.SE5000CS1381));
            // ProductKeyViewModel shows WPProductKeyDecryptionFailed for this exception.
            Assert.Throws<CryptographicException>(() => model.StoreProductKey((byte)EnumAppCode.SE5000CS1381, new string('0', 48)));
            // Null means the update procedure was never called: nothing was stored after the
            // refused key.
            Assert.IsNull(db.Call("usp_ProductKey_Update"));
        }
    }
}
