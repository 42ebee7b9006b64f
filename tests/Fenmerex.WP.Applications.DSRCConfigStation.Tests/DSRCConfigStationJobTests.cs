using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.BL.Models;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService;
using Fenmerex.WP.Common.Services.Libraries.Tests;
using NUnit.Framework;
using Fenmerex.WP.Tests.Shared;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Tests
{
    [TestFixture]
    public class DSRCConfigStationJobTests
    {
        /// <summary>The token comes from the local database; the rest of each call is the service's own.</summary>
        private class LocalUpgradeCentral : UpgradeCentralService
        {
            /// <summary>
            /// A fixed token, so no call needs a real token.
            /// </summary>
            protected override Task<string> GetToken() => Task.FromResult("test-token");
        }

        private HttpListener listener;
        /// <summary>
        /// Each request's path with its query, and its body, in the order they arrived.
        /// </summary>
        private readonly List<(string Path, string Body)> requests = new();
        /// <summary>
        /// Reply bodies keyed by absolute path, without the query; a test must set one before the
        /// model calls that path.
        /// </summary>
        private readonly Dictionary<string, string> replies = new();

        /// <summary>The test host is not the program: the settings (ServerName, DatabaseName) come from this assembly's config.</summary>
        [OneTimeSetUp]
        public void Settings() => AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", typeof(DSRCConfigStationJobTests).Assembly.Location + ".config");

        [SetUp]
        public void ServeUpgradeCentral()
        {
            // The fixture instance is shared by its tests, so the requests of the previous test
            // are dropped.
            requests.Clear();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            // The probe finds a free port and releases it so HttpListener can bind that port.
            probe.Stop();
            var names = new[] { "register", "token", "vuUpgrade", "vupInfo", "vupInfoPayload", "vup", "updateActivity", "dsrcUpgrade", "dsrcPostback", "dsrcConfigs", "dsrcData", "dsrcConfigPostback" };
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "api_manifest.xml"),
                "<api_manifest><debug><endpoints>" + string.Concat(names.Select(n => $"<{n}>http://127.0.0.1:{port}/api/{n}</{n}>")) + "</endpoints></debug></api_manifest>");
            listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/api/");
            listener.Start();
            // Serves requests until the listener is closed in TearDown, answering each with the
            // reply set for its path.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // The lock guards the list, which the tests read from their own thread.
                    lock (requests) requests.Add((context.Request.Url.PathAndQuery, body));
                    var bytes = Encoding.UTF8.GetBytes(replies[context.Request.Url.AbsolutePath]);
                    context.Response.OutputStream.Write(bytes);
                    context.Response.Close();
                }
            });
        }

        /// <summary>
        /// Closing the listener ends the serving loop.
        /// </summary>
        [TearDown]
        public void Stop() => listener.Close();

        private static DSRCConfigStationModel Model(out SqlStandIn sql)
        {
            var unit = Double.Of<IDSRCDataProvider>(out Double bus);
            bus.Returns["ReadDSRCData"] = a => new DSRCData(DevicePart.DSRC) { SerialNumber = "0000012345" };
            // The unit's serial has leading zeros; the cloud is queried with 12345.
            bus.Returns["ReadDSRCSerialNumber"] = a => "0000012345";
            // SQL Server under DSRCDatabaseProvider: no variants of the PC's own, B01 standing for A03
            var db = SqlStandIn.Of<DSRCDatabaseProvider>(out sql);
            // The PC's own variant table is empty, and the equivalence table has B01 standing for
            // A03.
            sql.Tables["usp_DSRCVariantsEquivalence_Select"] = a => SqlStandIn.Table(new[] { "Variant", "OldVariant" }, new object[] { "B01", "A03" });

            // the interface box refuses every diagnostic session (negative response 7F 10 22)
            var manager = Double.Of<IAllocationManager>(out Double alloc);
            alloc.Returns["RequestComPort"] = a => InterfaceBoxStandIn.Answering(new byte[] { 0, 0, 0, 0, 8, 0x03, 0x7F, 0x10, 0x22, 0xFF, 0xFF, 0xFF, 0xFF });
            // Components that resolve through IoC get this manager, so their COM port is the
            // refusing box.
            IoC.GetInstance = (type, key) => manager;

            var cloud = new DSRCCloudDataProvider();
            // GetField returns null if ucService is renamed, and SetValue then throws.
            typeof(DSRCCloudDataProvider).GetField("ucService", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cloud, new LocalUpgradeCentral());
            return new DSRCConfigStationModel(unit, new DSRCUpdateProvider(), db, cloud);
        }

        private static string Base64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        private void Identify(DSRCConfigStationModel model)
        {
            // Suffix A03 and revision R1 make the unit's HWVersion "A03R1".
            replies["/api/dsrcData"] = "{\"HardwareNumber\":\"HW1\",\"HardwareVersionSuffix\":\"A03\",\"HardwareVersionRevision\":\"R1\",\"SoftwareNumber\":\"SW1\",\"SoftwareVersion\":\"07\"}";
            model.ReadDSRCData();
        }

        [Test]
        public void Start_PluginMakesTheConfigStationWizardTheDefault()
        {
            Assert.AreEqual(typeof(DSRCConfigStationWizardDefinition), HostStart.PluginDefaultWizard("*DSRCConfigStation.Libraries.PL.dll"));
        }

        [Test]
        public void Identify_CompletesTheUnitFromTheCloud()
        {
            var model = Model(out _);
            Identify(model);

            // One request only, with the serial's leading zeros dropped in the query.
            Assert.AreEqual("/api/dsrcData?ecuSerialNumber=12345", requests.Single().Path);
            Assert.AreEqual("A03R1", model.DSRCData.HWVersion);
            Assert.AreEqual("SW1", model.DSRCData.SWNumber);
            Assert.IsTrue(model.Connected);
        }

        /// <summary>The next software is offered, fetched and flashed; the unit refusing the session is logged as a failed update.</summary>
        [Test]
        public void FirmwareUpdate_FailureOnTheUnitIsLogged()
        {
            var model = Model(out SqlStandIn sql);
            Identify(model);
            replies["/api/dsrcUpgrade"] = "{\"NextHardwareNumber\":\"HW1\",\"NextHardwareVersion\":\"A03R1\",\"NextSoftwareNumber\":\"SW2\",\"NextSoftwareVersion\":\"01\",\"SoftwareFile\":\""
                + Base64("binary") + "\",\"ConfigurationFile\":\"" + Base64("[HEAD]\r\n[EOL_DATA]\r\nF193 HWV=A03R1\r\nF1F0 ADDR=1A\r\n") + "\"}";
            model.GetUpdateInfo();
            // "SW201" is the next software number SW2 followed by its version 01.
            Assert.AreEqual("SW201", model.AvailableSW);

            model.RequestFlash();
            var states = new List<object>();
            // The flash throws once the box refuses the session; the progress callback collects
            // each reported state.
            Assert.Catch(() => model.ProcessFlashRequest((s, e) => states.Add(e.UserState), CancellationToken.None));

            // The body of the last request must carry UpdateCheck set to false.
            StringAssert.Contains("\"UpdateCheck\": false", requests.Last().Body);
            // Only STARTING is reported before the failure.
            CollectionAssert.AreEqual(new object[] { UpgradeState.STARTING }, states);
            var logged = sql.Call("usp_DSRCUpdates_Insert");
            // The failed update is logged with the unit's own serial and hardware version.
            Assert.AreEqual((model.DSRCData.SerialNumber, model.DSRCData.HWVersion), (logged["serialNumber"], logged["hardwareVersion"]));
            StringAssert.Contains("negative response 0x22 to service 0x10", (string)logged["failedMessage"]);
        }

        /// <summary>Only the unit's variant and those standing for it are listed; the chosen one is preloaded and its failed load logged.</summary>
        [Test]
        public void VariantConfiguration_ListedLoadedAndLogged()
        {
            var model = Model(out SqlStandIn sql);
            Identify(model);
            replies["/api/dsrcConfigs"] = "{\"HardwareVersions\":[\"A03X\",\"B01Y\",\"C07Z\"]}";
            replies["/api/dsrcUpgrade"] = "{\"ConfigurationFile\":\"" + Base64("[EOL_DATA]\nF1F0 ADDR=1A\nF193 HWV=A03X\n") + "\"}";

            // A03X matches the unit's A03 and B01Y the B01 that stands for A03; C07Z matches
            // neither and is left out.
            CollectionAssert.AreEqual(new[] { "A03X", "B01Y" }, model.GetConfigsList().Select(c => c.Name));
            model.SelectedConfig = model.DSRCConfigs.First();
            // No progress callback is given; the refused session makes the configuration throw.
            Assert.Catch(() => model.ConfigureDSRC(null, CancellationToken.None));

            // The last request asks for the configuration file alone.
            StringAssert.Contains("\"ConfigurationFileOnly\": true", requests.Last().Body);
            // a configuration alone keeps the unit's own hardware version (0xF193)
            CollectionAssert.AreEqual(new ushort[] { 0xF1F0 }, model.SelectedConfig.Parameters.Select(p => p.RDI));
            var logged = sql.Call("usp_DSRCConfigs_Insert");
            // The failed load is logged under the chosen configuration's hardware version, with
            // the box's refusal as its message.
            Assert.AreEqual("A03X", logged["hardwareVersion"]);
            StringAssert.Contains("negative response 0x22 to service 0x10", (string)logged["failedMessage"]);
        }
    }
}
