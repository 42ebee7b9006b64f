using System.Reflection;
using System.Text;
using Castle.DynamicProxy;
using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Models;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.DataTypes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;

namespace Fenmerex.WP.Applications.FieldFlash.Tests
{
    /// <summary>
    /// The FieldFlash jobs from its models down to a stand-in smart tachograph, which answers UDS on CAN through the
    /// interface box, and a local Upgrade Central; SQL (the tacho types, the API token) is replaced.
    /// </summary>
    [TestFixture]
    public partial class FieldFlashJobsTest
    {
        [SetUp]
        public void GiveTheProvidersTheBox()
        {
            // The SQL providers read ServerName/DatabaseName from this assembly's config (the test host has its own).
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", typeof(FieldFlashJobsTest).Assembly.Location + ".config");
            var vu = new StandInVU();
            vu.Data[0xF18C] = Encoding.ASCII.GetBytes("12345");
            vu.Data[0xF192] = Encoding.ASCII.GetBytes("0A005-RB-773");
            vu.Data[0xF193] = Encoding.ASCII.GetBytes("R2");
            vu.Data[0xF194] = Encoding.ASCII.GetBytes("SW1");
            vu.Data[0xF9D4] = BitConverter.GetBytes(12345u);
            vu.Data[0xFE7D] = Encoding.ASCII.GetBytes("MAP1");
            vu.Data[0xFE85] = Encoding.ASCII.GetBytes("TA1");
            vu.Data[0xFE86] = Encoding.ASCII.GetBytes("HW\0");
            var box = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IInterfaceComms>(vu);
            var manager = Double.Of<IAllocationManager>(out var allocation);
            allocation.Returns["RequestComPort"] = a => box;
            IoC.GetInstance = (type, key) => manager;
        }

        [Test]
        public void IdentifiesTheVU()
        {
            // SQL Server under the tacho provider: the tacho types table holds the Smart 2 row only.
            var tachoTypes = SqlStandIn.Of<TachoDataProvider>(out var sql, null!, "server", "db");
            var columns = new[] { "TachoNameId", "TachoId", "EnumName", "TachoTypeImageFilePath", "IsDigital", "IsAnalogue", "IsRadioStyle", "HasDilSwitches",
                "KFactorMin", "KFactorMax", "LFactorMin", "LFactorMax", "WFactorMin", "WFactorMax" };
            sql.Tables["usp_TachoTypeByTachoNameId_Select"] = p => (string)p["@TachoNameId"] == "Smart_2"
                ? SqlStandIn.Table(columns, new object[] { "Smart_2", 367, "Smart2", "", "True", "False", "False", "False", 0, 0, 0, 0, 0, 0 })
                : SqlStandIn.Table(columns);
            var model = new TachoConnectModel(new VUDataProvider(new TachoConnectKLineProvider(Double.Of<IKLineFingerprint>(out _))), tachoTypes);

            Assert.That(model.GetTachoType(new CancellationTokenSource())!.TachoNameId, Is.EqualTo("Smart_2"));
            var vu = model.GetUpdateInfo()!;
            Assert.That(new[] { vu.ECUSerialNumber, vu.SoftwareId, vu.MapId, vu.TypeApprovalRevision, vu.HardwareNumber, vu.HardwareId },
                Is.EqualTo(new[] { "0000012345", "SW1", "MAP1", "TA1", "0A005-RB-773", "HW0" }));
        }

        /// <summary>The API token normally comes from the local database.</summary>
        private class LocalUpgradeCentralService : UpgradeCentralService
        {
            protected override Task<string> GetToken() => Task.FromResult("test-token");
        }

        /// <summary>The update model with the identified unit, its Upgrade Central service local.</summary>
        private static VUUpdateModel UpdateModel()
        {
            var upgrade = new UpgradeDataProvider();
            typeof(UpgradeDataProvider).GetField("ucService", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(upgrade, new LocalUpgradeCentralService());
            return new VUUpdateModel(new VUUpdateProvider("fingerprint"), upgrade)
            {
                CurrentUpdate = new UpdateInfo { ECUSerialNumber = "0000012345", SoftwareId = "SW1", HardwareId = "HW\0" },
            };
        }

        [Test]
        public void AsksUpgradeCentralForTheNextFirmware()
        {
            using var upgradeCentral = new LocalService();
            var model = UpdateModel();

            var asked = upgradeCentral.Answer(200, "{\"RUPId\":\"RUP-1\",\"NextSoftwareId\":\"SW2\",\"NextMapId\":\"MAP2\"}");
            var (next, rupId) = model.GetNewUpdateInfo();

            Assert.That(asked.Result.Path, Is.EqualTo("/api/vuUpgrade"));
            StringAssert.Contains("\"HardwareId\": \"HW0\"", asked.Result.Body);
            Assert.That((next.SoftwareId, next.MapId, next.ECUSerialNumber, rupId), Is.EqualTo(("SW2", "MAP2", "0000012345", "RUP-1")));

            // No newer release: the unit is up to date.
            upgradeCentral.Answer(400, "{\"Errors\":{\"Messages\":[\"There are no new releases for this vehicle unit.\"]}}");
            var upToDate = model.GetNewUpdateInfo();
            Assert.That((upToDate.updateInfo.SoftwareId, upToDate.revupId), Is.EqualTo((string.Empty, string.Empty)));
        }

        /// <summary>
        /// A smart tachograph on the CAN bus behind a stand-in interface box: each single-frame request the box
        /// transmits (ISO 15765) is answered with the unit's reply frames, ReadDataByIdentifier from Data, other services
        /// positively; every other box command is confirmed.
        /// </summary>
        private sealed class StandInVU : IInterceptor
        {
            public readonly Dictionary<ushort, byte[]> Data = new Dictionary<ushort, byte[]>();
            private byte[] reply = new byte[13];

            public void Intercept(IInvocation invocation)
            {
                var a = invocation.Arguments;
                if (invocation.Method.Name == "SendMessage" && a.Length == 3 && (MessageTypes)a[0] == MessageTypes.TransmitDataMessage && a[2] is byte[] frame)
                    reply = Answer(frame.Skip(6).Take(frame[5] & 0x0F).ToArray());
                else if (invocation.Method.Name == "get_ReceivedData")
                    invocation.ReturnValue = reply;
                else if (invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void))
                    invocation.ReturnValue = Activator.CreateInstance(invocation.Method.ReturnType);
            }

            private byte[] Answer(byte[] request)
            {
                var id = (ushort)(request[1] << 8 | request[2]);
                var response = request[0] != 0x22 ? new byte[] { (byte)(request[0] + 0x40), request[1] }
                    : Data.TryGetValue(id, out var value) ? new byte[] { 0x62, request[1], request[2] }.Concat(value).ToArray()
                    : new byte[] { 0x7F, 0x22, 0x31 };
                // Single frame, or a first frame and its consecutive frames, each 8 data bytes behind id and length.
                var frames = response.Length <= 7
                    ? new[] { new byte[] { (byte)response.Length }.Concat(response) }
                    : new[] { new byte[] { 0x10, (byte)response.Length }.Concat(response.Take(6)) }
                        .Concat(response.Skip(6).Select((b, i) => i).Where(i => i % 7 == 0).Select((i, n) => new[] { (byte)(0x21 + n) }.Concat(response.Skip(6 + i).Take(7))));
                return frames.SelectMany(f => new byte[] { 0, 0, 0, 0, 8 }.Concat(f.Concat(Enumerable.Repeat((byte)0xFF, 8)).Take(8))).ToArray();
            }
        }
    }
}
