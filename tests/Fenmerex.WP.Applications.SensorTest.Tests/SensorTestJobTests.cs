/*
 * Runs the sensor-test models (sensor information, divider, cable test) over their real data
 * providers, with the interface box and its allocation manager replaced by doubles built in Box.
 * Each test calls Box first, which sets the canned reply and repoints IoC at the manager, then
 * builds a model and checks both the decoded result and the message the model sent. SendMessage
 * arguments are read back through comms.Call, index 0 being the message type and index 2 the
 * payload bytes; a later call replaces what Call returns, so each check must follow the call it
 * belongs to.
 */
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using NUnit.Framework;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Double = Fenmerex.WP.Tests.Shared.Double;

namespace Fenmerex.WP.Applications.SensorTest.Tests
{
    /// <summary>The SensorTest jobs, as ApplicationBootstrapper joins model and data provider, on a stand-in interface box.</summary>
    [TestFixture]
    public partial class SensorTestJobTests
    {
        /// <summary>
        /// Every ReceivedData read gives reply and TimeoutState always reads false, so the box
        /// always seems to answer in time; RequestComPort hands out the same box each time.
        /// IoC.GetInstance ignores type and key and always returns the manager, so it must be set
        /// before a model opens the port. The comms and alloc doubles are passed back so the test
        /// can inspect the calls made on them.
        /// </summary>
        private static IAllocationManager Box(byte[] reply, out Double comms, out Double alloc)
        {
            var box = Double.Of<IInterfaceComms>(out comms, ("ReceivedData", reply), ("TimeoutState", false));
            var manager = Double.Of<IAllocationManager>(out alloc);
            alloc.Returns["RequestComPort"] = a => box;
            IoC.GetInstance = (type, key) => manager; // CommsDisposableObject takes the manager from IoC
            return manager;
        }

        [Test]
        public void ReadSensorInformation()
        {
            // Bytes 0x01 to 0x04 are expected to read big-endian as serial 0x01020304; 0x12 is
            // expected to give month 12 and 0x24 year 2024, then 0x05 is the sensor type and 0x07
            // the manufacturer.
            var manager = Box(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x12, 0x24, 0x05, 0x07 }, out var comms, out var alloc);
            var info = new SensorInformationModel(new SensorInformationDataProvider(manager)).GetSensorInfo();

            Assert.AreEqual(0x01020304u, info.SerialNumber);
            Assert.AreEqual(12, info.MonthOfProduction);
            Assert.AreEqual(2024, info.YearOfProduction);
            Assert.AreEqual(5, info.TypeOfSensor);
            Assert.AreEqual(7, info.Manufacturer);
            Assert.AreEqual(MessageTypes.SensorInfo, comms.Call("SendMessage")[0]);
            // A non-null record shows the port was handed back to the manager after the read.
            Assert.IsNotNull(alloc.Call("ReleaseComPort"));
        }

        [Test]
        public void ReadAndSetTheSensorDivider()
        {
            var manager = Box(new byte[] { 4 }, out var comms, out _);
            var model = new SensorDividerModel(new SensorDividerDataProvider(manager));

            Assert.AreEqual(4, model.GetDivider());
            // Reading the divider sends a one-byte payload of 0, and the reply byte 4 becomes the
            // divider.
            CollectionAssert.AreEqual(new byte[] { 0 }, (byte[])comms.Call("SendMessage")[2]);

            comms.Returns["get_ReceivedData"] = a => new byte[] { 0 }; // the box acknowledges the new ratio
            // DivideBy2 goes out as payload byte 2, and the new reply of 0 makes SetDivider report
            // success.
            Assert.IsTrue(model.SetDivider(EnumSensorDividerRatio.DivideBy2));
            Assert.AreEqual(MessageTypes.SetSensorDivider, comms.Call("SendMessage")[0]);
            CollectionAssert.AreEqual(new byte[] { 2 }, (byte[])comms.Call("SendMessage")[2]);
        }

        [Test]
        public void SettingTheDividerFailsWhenTheBoxSendsNoReply()
        {
            // A null reply makes SetDivider return false instead of throwing.
            var manager = Box(null, out _, out _);
            Assert.IsFalse(new SensorDividerModel(new SensorDividerDataProvider(manager)).SetDivider(EnumSensorDividerRatio.DivideBy2));
        }

        [Test]
        public void CableTest()
        {
            var manager = Box(new byte[] { 0x01 }, out var comms, out _);
            // RunCableTest is a property that sends the message when read; reply byte 0x01 reads
            // as a passed test.
            Assert.IsTrue(new CableTestModel(new CableTestDataProvider(manager)).RunCableTest);
            Assert.AreEqual(MessageTypes.RunCableTest, comms.Call("SendMessage")[0]);
        }
    }
}
