using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.BL.Models;
using NUnit.Framework;
using Unity;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Double = Fenmerex.WP.Tests.Shared.Double;
using TachoOnTheBox = Fenmerex.WP.Tests.Shared.TachoOnTheBox;

namespace Fenmerex.WP.Applications.SE5000CS.Tests
{
    /// <summary>
    /// The SE5000CS jobs through the program's own models, with the interface box, the K-line tacho provider and the
    /// SQL data providers replaced by test doubles of their interfaces.
    /// </summary>
    [TestFixture]
    public class SE5000CSJobTests
    {
        [Test]
        public void ConnectAndIdentify_ReadsTheConnectedSE5000OverTheKLine()
        {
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
            IoC.GetInstance = (type, key) => container.IsRegistered(type) ? container.Resolve(type, (string)null) : null;
            var db = Double.Of<ITachoDataProvider>(out Double sql);
            sql.Returns["GetTachoTypeFromDB"] = a => Double.Of<ITachoType>(out _, ("TachoId", EnumSupportedTachographModel.SE5000));
            var fingerprint = Double.Of<IKLineFingerprint>(out _);
            var connect = new TachoConnectKLineProvider(fingerprint);
            container.RegisterInstance<ITachoInformationKLineProvider>(new TachoInformationKLineProvider(box, db, connect, new KLineMessageRoutines(), fingerprint));

            var tacho = new TachoConnectModel(connect, db).DetermineTachoType(new CancellationTokenSource());

            Assert.AreEqual("SE5000", sql.Call("GetTachoTypeFromDB")[0]);
            Assert.AreEqual(EnumSupportedTachographModel.SE5000, tacho.TachoId);
            Assert.AreEqual("ECU-1", tacho.EcuSerialNumber);
            Assert.AreEqual("7.6", tacho.NormalisedSwVersion);
        }

        [Test]
        public void ConfigureAnSE5000_ManufacturerThenVehicle_BothQueriesTakeTheTachosAdrAnswer()
        {
            var makers = Double.Of<IManufacturerDataProvider>(out Double makersDb);
            makersDb.Returns["GetAllManufacturersSE5000"] = a => new List<IManufacturer> { new Manufacturer(7) };
            makersDb.Returns["GetManufacturer"] = a => new Manufacturer((short)a[0]);
            var vehicles = Double.Of<IVehicleDataProvider>(out Double vehiclesDb);
            vehiclesDb.Returns["GetVehiclesByManufacturerSE5000"] = a => new List<IVehicle> { new Vehicle(3) };
            var tacho = new TachographInformation
            {
                TachoId = EnumSupportedTachographModel.Fenmerex, NormalisedSwVersion = "7.5", SystemSupplierEcuHardwareVersionNumber = "123R01"
            };
            var model = new SE5000CSModel(makers, vehicles) { CurrentTacho = tacho };

            model.Manufacturers.CurrentManufacturerObject = model.GetManufacturers()[0];
            tacho.TachoId = EnumSupportedTachographModel.SE4000; // the vehicle model's name for the SE5000
            Assert.AreEqual(3, model.GetVehicles()[0].VehicleID);

            // An SE5000 reports no ADR answer (Unknown): both lists are asked for without the non-ADR filter.
            CollectionAssert.AreEqual(new object[] { false, (byte)0 }, makersDb.Call("GetAllManufacturersSE5000"));
            CollectionAssert.AreEqual(new object[] { tacho.TachoId, (short)7, false, (byte)0 }, vehiclesDb.Call("GetVehiclesByManufacturerSE5000"));
        }

        [Test]
        public void VerifyTacho_QUARIREX1381_LooksUpTheSerialNumberIn1381Configurations()
        {
            var db = Double.Of<IVerifyTachoDataProvider>(out Double sql);
            sql.Returns["VerifyQUARIREX1381SerialData"] = a => new Vehicle(42);
            var model = new VerifyTachoModel(db, Double.Of<IManufacturerDataProvider>(out _), Double.Of<IVehicleDataProvider>(out _))
            {
                CurrentTacho = Double.Of<ITachographInformation>(out _, ("TachoId", EnumSupportedTachographModel.QUARIREX1381))
            };

            Assert.AreEqual(42, model.VerifyTachograph(1234).VehicleID);
            Assert.AreEqual(1234, sql.Call("VerifyQUARIREX1381SerialData")[0]);
        }

        [Test]
        public void UserConfigurations_LoadAndDeleteGoThroughTheUgcProvider()
        {
            var ugc = new SE5000UserConfig { Manufacturer = "M", Model = "X" };
            var files = Double.Of<ISE5000UserConfigsDataProvider>(out Double provider);
            provider.Returns["GetUserConfigs"] = a => new List<ISE5000UserConfig> { ugc };
            var model = new SE5000UserConfigsModel(files);

            Assert.AreSame(ugc, model.LoadUserConfigs()[0]);
            model.DeleteUserConfig(ugc);
            Assert.AreSame(ugc, provider.Call("DeleteUserConfig")[0]);
        }

        [Test]
        public void ProductKey_AKeyThatDoesNotDecryptIsRefusedAndTheProductStaysLocked()
        {
            var keys = Double.Of<IProductKeyDataProvider>(out Double db);
            var model = new ProductKeyModel(keys);

            Assert.IsFalse(model.IsProductRegistered((byte)EnumAppCode.SE5000CS1381));
            // ProductKeyViewModel shows WPProductKeyDecryptionFailed for this exception.
            Assert.Throws<CryptographicException>(() => model.StoreProductKey((byte)EnumAppCode.SE5000CS1381, new string('0', 48)));
            Assert.IsNull(db.Call("StoreProductKey"));
        }
    }
}
