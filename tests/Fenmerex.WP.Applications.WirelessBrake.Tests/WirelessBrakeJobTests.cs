/*
 * Checks the wireless brake model's apply, release, cuckoo-lift and road-type jobs with the box,
 * allocation manager, brake database and settings provider all replaced by doubles. Brake builds a
 * fresh set for each scenario, so a test can build several models, and the comms, alloc and db
 * fields always point at the latest one. Sent messages are read back through comms.Call, and
 * replacing WaitForResponse with a function returning true makes the model see a missed response.
 */
using System;
using System.Data;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.BL.Models;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.WirelessBrake.Tests
{
    /// <summary>The brake jobs on a stand-in interface box, with the rolling road (the program's own RollingRoadDetails on the stored row) and country as the SQL store would give them.</summary>
    [TestFixture]
    public class WirelessBrakeJobTests
    {
        /// <summary>
        /// Doubles from the latest Brake call, kept so the tests can inspect or reprogram them.
        /// </summary>
        private Double comms, alloc, db;

        /// <summary>
        /// reply becomes every ReceivedData read; rollingRoad fills the RollingRoadType column of
        /// an otherwise zero settings row, read through the program's own RollingRoadDetails;
        /// country is what CurrentCountryId returns.
        /// </summary>
        private WirelessBrakeModel Brake(string rollingRoad, EnumSupportedCountry country, params byte[] reply)
        {
            var box = Double.Of<IInterfaceComms>(out comms, ("ReceivedData", reply));
            var manager = Double.Of<IAllocationManager>(out alloc);
            alloc.Returns["RequestComPort"] = a => box;
            IoC.GetInstance = (type, key) => manager; // CommsDisposableObject takes the manager from IoC
            var road = new DataTable();
            foreach (var column in new[] { "ID", "RollingRoadEnum", "RollingRoadType", "ResourceID", "AutoCorrFact" }) road.Columns.Add(column);
            road.Columns.Add("RoadTestSpeed", typeof(short));
            foreach (var column in new[] { "KFactor", "MultiFactor", "MaxLError", "NumLMeasures", "MaxDiscard", "LFactAutoCorrThresh" }) road.Columns.Add(column, typeof(int));
            road.Rows.Add("1", "", rollingRoad, "", "0", 0, 0, 0, 0, 0, 0, 0); // the row usp_CurrentRollingRoadDetails_Select gives
            var settings = Double.Of<ISettingsDataProvider>(out _, ("CurrentCountryId", country), ("CurrentRollingRoadDetails", new RollingRoadDetails(road.Rows[0])));
            return new WirelessBrakeModel(Double.Of<IWirelessBrakeDatabaseProvider>(out db), settings);
        }

        [Test]
        public void ApplyAndReleaseBrake_SendTheBrakeMessageAndWaitForItsAck()
        {
            var brake = Brake("Hartridge", EnumSupportedCountry.Germany);

            Assert.That(brake.ApplyWirelessBrake(), Is.True);
            // Apply sends six bytes ending in 0x01 and 0x79; the last byte is the sum of the five
            // before it, 0x30 + 0x47 + 0x00 + 0x01 + 0x01 = 0x79, so release with 0x00 gives 0x78.
            Assert.That(comms.Call("SendMessage"), Is.EqualTo(new object[] { MessageTypes.BidirTest, 6, new byte[] { 0x30, 0x47, 0x00, 0x01, 0x01, 0x79 } }));
            Assert.That(comms.Call("WaitForResponse")[0], Is.EqualTo(MessageTypes.BidirAck));
            Assert.That(brake.ReleaseWirelessBrake(), Is.True);
            Assert.That(comms.Call("SendMessage")[2], Is.EqualTo(new byte[] { 0x30, 0x47, 0x00, 0x01, 0x00, 0x78 }));
            // Apply and release each take the port and hand it back once.
            Assert.That(alloc.Calls.FindAll(c => c.Item1 == "ReleaseComPort"), Has.Count.EqualTo(2));

            comms.Returns["WaitForResponse"] = a => true; // no ack within the second
            // A missed acknowledgement makes apply return false instead of throwing.
            Assert.That(brake.ApplyWirelessBrake(), Is.False);
        }

        [Test]
        public void CuckooLiftStatus_IsReadOnlyForADutchCuckooRoller()
        {
            // The Cuckoo road type with Germany as country is not treated as a cuckoo roller; only
            // the Netherlands one is.
            Assert.That(Brake("Cuckoo", EnumSupportedCountry.Germany).IsCuckooRoller, Is.False);
            var brake = Brake("Cuckoo", EnumSupportedCountry.Netherlands, 0x01);

            Assert.That(brake.IsCuckooRoller, Is.True);
            // The reply byte 0x01 reads as status true.
            Assert.That(brake.ReadCuckooStatus(), Is.True);
            Assert.That(comms.Call("SendMessage")[0], Is.EqualTo(MessageTypes.LaptopSetupRequest));

            comms.Returns["WaitForResponse"] = a => true;
            // A missed response surfaces as an AggregateException wrapping a SyleliaException with
            // the no-comms error code.
            var error = Assert.Throws<AggregateException>(() => brake.ReadCuckooStatus()).InnerException;
            Assert.That(((SyleliaException)error).ErrorCode, Is.EqualTo(EnumErrorCode.ERR_NO_COMMS_ON_SELECTED_COM_PORT));
        }

        [Test]
        public void RollingRoadType_OnlyTheBrakeRollersAreValid()
        {
            var brake = Brake("Hartridge", EnumSupportedCountry.Germany);
            // A non-empty type string from the database is accepted and an empty one refused.
            db.Returns["GetRbtType"] = a => "Ixladex";
            Assert.That(brake.IsValidRbtType(), Is.True);
            db.Returns["GetRbtType"] = a => string.Empty;
            Assert.That(brake.IsValidRbtType(), Is.False);
        }
    }
}
