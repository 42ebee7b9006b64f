/*
 * Exercises the Diagnostics tools from their models and pages: the default wizard found through
 * the plug-in, the serial number read from and written to the interface board and to the device
 * row in SQL Server, the reflash and Bluetooth reports, the machine's power plan, and the power
 * page's busy indicator when its model gives no timeout. The SerialNumber helper joins a Double of
 * the comms and of the allocation manager to the data provider. Several tests point
 * IoC.GetInstance at one object, so each test sets that resolver itself before building anything
 * that resolves through it. Model tasks are awaited with Wait, so their failures arrive wrapped in
 * AggregateException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Diagnostics.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Common.PowerManagement.Enum;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using NUnit.Framework;
using Fenmerex.WP.Tests.Shared;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Diagnostics.Tests
{
    [TestFixture]
    public class DiagnosticsJobTests
    {
        /// <summary>The host's MEF step: the wizard-definition plug-in found beside the program makes the menu wizard the default.</summary>
        [Test]
        public void Start_PluginMakesDiagnosticsWizardTheDefault()
        {
            // The file pattern picks the wizard-definition assembly among the files beside the
            // test run, and the default it reports must be the Diagnostics menu definition.
            Assert.AreEqual(typeof(DiagnosticsWizardDefinition), HostStart.PluginDefaultWizard("*Diagnostics.Libraries.PL.WizardDefinitions.dll"));
        }

        /// <summary>The model on SerialNumberDataProvider, SQL Server under it holding in the device row the serial number last written.</summary>
        private static SerialNumberModel SerialNumber(out SqlStandIn sql, out Double box, byte[] boardReply)
        {
            // The comms answer every ReceivedData read with boardReply and report no timeout; box
            // records the calls made on them, which the write test reads back.
            var comms = Double.Of<IInterfaceComms>(out box, ("ReceivedData", boardReply), ("TimeoutState", false));
            var manager = Double.Of<IAllocationManager>(out Double alloc);
            // Any port request gets these comms, and IoC hands out the manager for every type, so
            // whatever the provider resolves leads to the same comms.
            alloc.Returns["RequestComPort"] = a => comms;
            IoC.GetInstance = (type, key) => manager;
            var provider = SqlStandIn.Of<SerialNumberDataProvider>(out sql);
            // C# does not let a lambda capture an out parameter, so the select below reads through
            // this copy.
            var db = sql;
            // The select answers one DeviceSerialNumber row holding the @serialNumber of the last
            // usp_Device_Update call, so a read after an update returns exactly what was written.
            sql.Tables["usp_Device_Select"] = a => SqlStandIn.Table(new[] { "DeviceSerialNumber" }, new[] { db.Call("usp_Device_Update")?["@serialNumber"] ?? "" });
            return new SerialNumberModel(provider);
        }

        [Test]
        public void SerialNumber_IsReadFromTheBoardAndWrittenEncryptedToTheDatabaseAndTheBoard()
        {
            // The board's reply is the byte 0x02 followed by the ten ASCII digits, and the model
            // returns the digits alone.
            var model = SerialNumber(out SqlStandIn sql, out Double box, new byte[] { 0x02 }.Concat(Encoding.ASCII.GetBytes("0123456789")).ToArray());
            Assert.AreEqual("0123456789", model.GetSerialNumberFromIfBoard());

            model.UpdateSerialNumberInDb("9876543210").Wait();
            // The stored cell must differ from the plain text yet decrypt back to it, and
            // GetSerialNumberFromDb must give the plain text through the select that echoes the
            // update.
            var stored = (string)sql.Call("usp_Device_Update")["@serialNumber"];
            Assert.AreNotEqual("9876543210", stored);
            Assert.AreEqual("9876543210", new SerialNumberDecryption().SerialDecrypt(stored));
            Assert.AreEqual("9876543210", model.GetSerialNumberFromDb());

            // the board acknowledges the write with its sub-command
            var written = SerialNumber(out _, out Double box2, new byte[] { 0x03 });
            written.UpdateSerialNumberInIfBoard("9876543210").Wait();
            // In the recorded SendMessage arguments, [0] is the message type and [2] the payload:
            // 0x03 followed by the ten new digits.
            var sent = box2.Call("SendMessage");
            Assert.AreEqual(MessageTypes.IBIfStatus, sent[0]);
            CollectionAssert.AreEqual(new byte[] { 0x03 }.Concat(Encoding.ASCII.GetBytes("9876543210")), (byte[])sent[2]);
        }

        [Test]
        public void SerialNumber_UnanswereredOrUnstoredWriteFails()
        {
            // With a reply that starts 0x7F rather than 0x02 or 0x03, the read gives "N/A" and the
            // write's task faults.
            var model = SerialNumber(out SqlStandIn sql, out _, new byte[] { 0x7F });
            Assert.AreEqual("N/A", model.GetSerialNumberFromIfBoard());
            Assert.Throws<AggregateException>(() => model.UpdateSerialNumberInIfBoard("0123456789").Wait());
            // With no row affected, the database update counts as not stored and its task faults
            // as well.
            sql.RowsAffected = 0;
            Assert.Throws<AggregateException>(() => model.UpdateSerialNumberInDb("0123456789").Wait()); // no row updated
        }

        /// <summary>Without the interface box on its port the C8051 flash says so (the Renesas flash needs the FTDI driver).</summary>
        [Test]
        public void FirmwareReFlash_WithoutTheInterfaceBoxReportsNoDevice()
        {
            Assert.AreEqual("C8051 Firmware Upgrade Failed, No Comms Device Found.", new FirmwareReFlashModel().UpdateC8051());
        }

        /// <summary>An address that is not paired is reported by name as not unpaired.</summary>
        [Test, Category("WindowsOnly")]
        public void Bluetooth_UnpairReportsEachDevice()
        {
            var devices = Double.Of<IBluetoothClassicDeviceDataProvider>(out Double wmi);
            // One device, named Printer; the model reports each device as its name paired with
            // whether it was unpaired.
            wmi.Returns["GetBluetoothDevices"] = a => new List<(string, long)> { ("Printer", 0x001A7DDA7113) };
            CollectionAssert.AreEqual(new[] { ("Printer", false) }, new BluetoothAndPortResetModel(devices).UnpairBluetoothDevices());
        }

        [Test, Category("WindowsOnly")]
        public void PowerManagement_WritesAndReadsTheActivePlan()
        {
            // This reads and writes the machine's active power plan, so the old timeout is kept
            // here and restored in finally even when the assertion fails; .Value expects the plan
            // to answer a timeout.
            var model = new PowerManagementModel();
            uint before = model.GetTurnOffDisplayAfter(PowerSourceType.PluggedIn).Value;
            model.SetTurnOffDisplayAfter(600, PowerSourceType.PluggedIn);
            try
            {
                Assert.AreEqual(600u, model.GetTurnOffDisplayAfter(PowerSourceType.PluggedIn));
            }
            finally
            {
                model.SetTurnOffDisplayAfter(before, PowerSourceType.PluggedIn);
            }
        }

        /// <summary>A power plan that answers no screen-off timeout (the model's null): the page lowers the busy indicator it
        /// raised over the whole window and reports the failure.</summary>
        [Test]
        public void PowerManagement_APlanWithoutATimeoutDoesNotLeaveThePageBusy()
        {
            // seen collects every busy flag in order and is signalled by the threading-exception
            // message; IoC hands out this aggregator for every type, so the page publishes into
            // it.
            var seen = new PageMessages();
            var events = new EventAggregator();
            events.SubscribeOnPublishedThread(seen);
            IoC.GetInstance = (type, key) => events;
            // The model Double is given no answers; this is the null-timeout case the summary
            // describes.
            var page = new PowerManagementViewModel(Double.Of<IPowerManagementModel>(out _));

            page.Populate();

            // The failure may be reported after Populate returns, so the test waits up to five
            // seconds; the busy list must then be exactly raised, then lowered, once each, and it
            // is read under the same lock the handler takes.
            Assert.IsTrue(seen.Reported.Wait(5000), "the failure is reported");
            lock (seen.Busy) Assert.AreEqual(new[] { true, false }, seen.Busy);
        }

        /// <summary>
        /// Handles both messages the page publishes: busy flags are appended under a lock on the
        /// list, because a handler may run on the publishing thread, and the exception message sets
        /// Reported, which the test waits on.
        /// </summary>
        private class PageMessages : IHandle<WizardContentBusyIndicatorMessage>, IHandle<ThreadingExceptionMessage>
        {
            public readonly List<bool> Busy = new List<bool>();
            public readonly ManualResetEventSlim Reported = new ManualResetEventSlim();

            public Task HandleAsync(WizardContentBusyIndicatorMessage message, CancellationToken cancellationToken)
            {
                lock (Busy) Busy.Add(message.IsBusy);
                return Task.CompletedTask;
            }

            public Task HandleAsync(ThreadingExceptionMessage message, CancellationToken cancellationToken)
            {
                Reported.Set();
                return Task.CompletedTask;
            }
        }
    }
}
