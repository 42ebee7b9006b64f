/*
 * Checks that ConfigureTachoModel.Work, given a tacho whose ECU serial number and hardware version
 * match the records held by TachoOnTheBox, writes the configuration file's parameters into the box
 * and publishes SE5000CSConfigCompleteMessage with a true result. SetUp makes a fresh temporary
 * working directory holding ConfigFiles/TGX.xml, and TearDown puts the old working directory back
 * and deletes that folder.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using SqlStandIn = Fenmerex.WP.Tests.Shared.SqlStandIn;
using TachoOnTheBox = Fenmerex.WP.Tests.Shared.TachoOnTheBox;

namespace Fenmerex.WP.Applications.SE5000CS.Tests
{
    /// <summary>
    /// SE5000CS's configure through ConfigureTachoModel and its data providers, over a tachograph on the stand-in box:
    /// the model first reads back the unit it detected (ECU serial number, hardware version, activation), then writes
    /// the vehicle's configuration file.
    /// </summary>
    [TestFixture]
    public class ConfigureTachoTests
    {
        /// <summary>
        /// Wraps a lambda as Caliburn.Micro's IHandle&lt;T&gt; so the test can capture a published
        /// message; it runs the action at once and returns a completed task.
        /// </summary>
        private sealed class On<T> : IHandle<T>
        {
            private readonly Action<T> action;
            public On(Action<T> action) { this.action = action; }
            public Task HandleAsync(T message, CancellationToken cancellationToken) { action(message); return Task.CompletedTask; }
        }

        /// <summary>
        /// folder is this test's temporary directory; previousDirectory is kept so that TearDown
        /// can restore it.
        /// </summary>
        private string folder, previousDirectory;

        [SetUp]
        public void SetUp()
        {
            previousDirectory = Environment.CurrentDirectory;
            // Formatting the GUID with "N" gives 32 hex digits, so every run gets its own folder;
            // it becomes the working directory, so the relative ConfigFiles path below resolves
            // inside it.
            Environment.CurrentDirectory = folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            Directory.CreateDirectory("ConfigFiles");
            // Three parameters, in ASCII, hex and decimal form; the test asserts only F190, whose
            // three-character value is "VIN".
            File.WriteAllText(Path.Combine("ConfigFiles", "TGX.xml"),
                "<parameters><parameter RDI_ID=\"F190\"><size>3</size><dataAscii>VIN</dataAscii></parameter>" +
                "<parameter RDI_ID=\"FD51\"><size>1</size><dataHex>02</dataHex></parameter>" +
                "<parameter RDI_ID=\"FD45\"><size>1</size><dataDecimal>1</dataDecimal></parameter></parameters>");
        }

        [TearDown]
        public void TearDown()
        {
            // Restored before the delete, so the folder is no longer the working directory when it
            // is removed.
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(folder, true);
        }

        [Test]
        public void ConfigureWritesTheVehiclesFileToTheTachoItDetected()
        {
            var box = new TachoOnTheBox();
            // The values for F18C and F193 match the EcuSerialNumber and hardware version in the
            // TachographInformation passed to Work.
            box.Records[0xF18C] = "ECU-1";
            box.Records[0xF193] = "HW01";
            box.Records[0xFD14] = "\0";
            var ea = new EventAggregator();
            // Resolves only IEventAggregator, to this aggregator; every other type resolves to
            // null.
            IoC.GetInstance = (type, key) => type == typeof(IEventAggregator) ? ea : null;
            // Stays null if no completion message arrives, so the final assertion tells a missing
            // message apart from a false result.
            bool? result = null;
            ea.SubscribeOnPublishedThread(new On<SE5000CSConfigCompleteMessage>(m => result = m.Result));
            var provider = SqlStandIn.Of<ConfigureTachoDataProvider>(out _, Double.Of<IKLineFingerprint>(out _), "server", "database");
            var model = new ConfigureTachoModel(provider, box, SqlStandIn.Of<ManufacturerDataProvider>(out _));
            // As SE5000CS's detection gave it (see SE5000CSJobTests.ConnectAndIdentify).
            var tacho = new TachographInformation { TachoId = EnumSupportedTachographModel.SE5000, EcuSerialNumber = "ECU-1", SystemSupplierEcuHardwareVersionNumber = "HW01" };

            // The only sheet present is ConfigFiles/TGX.xml.
            model.Work(new Vehicle { ConfigSheetFilePath = "TGX" }, tacho, new CancellationTokenSource());

            Assert.AreEqual("VIN", box.Records[0xF190]);
            Assert.AreEqual(true, result);
        }
    }
}
