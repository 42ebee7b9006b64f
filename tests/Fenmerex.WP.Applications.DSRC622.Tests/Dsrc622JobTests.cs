using System;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.DSRC622.Libraries.BL.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Enums;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Messages;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Repositories;
using Fenmerex.WP.Tests.Shared;
using Newtonsoft.Json;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.DSRC622.Tests
{
    /// <summary>The DSRC622 jobs through the model and RSE622DataProvider with its queue and receiver, down to the port.</summary>
    [TestFixture]
    public class Dsrc622JobTests
    {
        // Stands for the RSE622 on its serial port: answers each JSON request the queue writes, after a short delay,
        // through the receiver; counts the BST requests.
        private sealed class Rse622 : IQSerialComms
        {
            /// <summary>
            /// The provider is built over this same receiver, so replies fed into it reach the
            /// provider.
            /// </summary>
            public readonly QMessageReceiver Receiver = new QMessageReceiver(new QMessageBuilderPort(), new QMessageDeserialize());
            public int BstRequests;
            /// <summary>
            /// Equal to FramesSent (25), so the echo passes; a test sets 24 to lose one frame.
            /// </summary>
            public long EchoFramesReceived = 25;
            /// <summary>
            /// Replies go through Receiver, not through these events.
            /// </summary>
            public event EventHandler<QNotifyEventArgs> DataReceived, StatusChanged;
            public bool IsPortOpen => true;
            public IQSerialComms SetPortConfiguration(IPortConfiguration portConfiguration) => this;
            public void OpenPort() { }
            public void ClosePort() { }
            public void Dispose() { }

            public void Send(string request)
            {
                // Requests begin with {" so the name starts at index 2 and ends at the next quote,
                // for example "TimeGet-Rq" from {"TimeGet-Rq":...}.
                string name = request.Substring(2, request.IndexOf('"', 2) - 2);
                object reply = null;
                switch (name)
                {
                    case "TimeGet-Rq": reply = new TimeGetRsRoot { TimeGet_Rs = new TimeGetRs { TimeGetRsDataElement = new TimeGetRsData { Time = "20250101120000" } } }; break;
                    case "StatusList-Rq": reply = new StatusListRsRoot { StatusList_Rs = new StatusListRs { StatusListRsDataElement = new StatusListRsData { DevSerial = 622017 } } }; break;
                    case "ParamList-Rq": reply = new ParamListRsRoot { ParamList_Rs = new ParamListRs { ParamListRsDataElement = new ParamListRsData { DSRCBeaconId = 5 } } }; break;
                    // Every BST request is counted before it is answered with session 1 and 20
                    // BSTs.
                    case "BstTest-Rq": BstRequests++; reply = new BstRunRoot { BstRun = new BstRun { BstRunDataElement = new BstRunData { SessionId = 1, Bsts = 20 } } }; break;
                    case "TransStart": reply = new ObuTransEchoRoot { ObuTransEcho = new ObuTransEcho { ObuTransDataElement = new ObuTransEchoData { TransactionModel = "ECHO_REPEAT_f013", ObuTransEchoReportElement = new ObuTransEchoReport { FramesSent = 25, FramesReceived = EchoFramesReceived } } } }; break;
                }
                // Unlisted requests get an empty body under the reply name, for example "Foo-Rq"
                // gives {"Foo-Rs":{}}.
                string json = reply != null ? JsonConvert.SerializeObject(reply) : "{\"" + name.Replace("-Rq", "-Rs") + "\":{}}";
                // The reply arrives 200 ms later on another thread, after Send has returned, and
                // the carriage return closes the frame for the receiver.
                Task.Delay(200).ContinueWith(t => Receiver.OnDataReceived(this, new QNotifyEventArgs(json + "\r")));
            }
        }

        // The provider as the host builds it, its queue writing to the device's port.
        private static RSE622DataProvider Provider(Rse622 device)
        {
            var queue = new QMessageQueue();
            // The processor must be running before the provider sends anything, or the queue's
            // requests never reach the device.
            queue.SetComPort(device).StartMessageProcessor();
            // Passing device.Receiver is what connects the device's replies to this provider.
            return new RSE622DataProvider(queue, new IdRepository(), device.Receiver, new QMessageBuilderUser());
        }

        // The model with SQL Server under its tester log.
        private static DsrcRSE622Model Model(RSE622DataProvider provider, out SqlStandIn testers)
        {
            return new DsrcRSE622Model(provider, new InitializeDevice(provider), new BstTransaction(provider), new EchoTransaction(provider),
                new RtmTransaction(provider), null, null, new KeepAliveProcess(provider), SqlStandIn.Of<DSRCTesterDatabaseProvider>(out testers));
        }

        /// <summary>
        /// The timeout makes a lost or unanswered request fail the test instead of hanging it.
        /// </summary>
        [Test, Timeout(20000)]
        public void ConnectingInitialisesTheDeviceAndLogsTheTesterUse()
        {
            var model = Model(Provider(new Rse622()), out var testers);

            model.ConnectDevice();

            // 622017 comes from the StatusList reply's DevSerial.
            Assert.AreEqual(622017, model.DeviceProperties.DeviceStatus.SerialNumber);
            // The serial reaches the tester insert procedure as text.
            Assert.AreEqual("622017", testers.Call("usp_DSRCTester_Insert")["serialNumber"]);
        }

        [Test, Timeout(10000)]
        public void SignalTestReportsTheBstStrength()
        {
            var device = new Rse622();
            var bst = new BstTransaction(Provider(device));
            var strength = new TaskCompletionSource<int>();
            // TrySetResult keeps the first strength and ignores any later event.
            bst.DsrcSignalStrengthHandler += (s, e) => strength.TrySetResult(e.DsrcStrength);

            bst.StartBstTransaction();

            // Result blocks until the first strength arrives; 20 matches the reply's Bsts.
            Assert.AreEqual(20, strength.Task.Result);
            // A single start sends exactly one BST request.
            Assert.AreEqual(1, device.BstRequests);
        }

        /// <summary>The detect page's echo test: the kind it sets is the one the model runs.</summary>
        [Test, Timeout(20000)]
        public void EchoTransactionReportsItsResult()
        {
            var model = Model(Provider(new Rse622()), out _);
            bool? passed = null;
            // passed stays null if the completion event is never raised.
            model.EchoTestCompleteHandler += (s, e) => passed = e.TransactionOk;

            // The kind must be set before the start, since the start runs the kind that is set.
            model.TransactionType = DsrcEnumerations.TransactionType.Echo;
            model.StartDsrcTransaction();

            // passed is read as soon as StartDsrcTransaction returns, so the echo result must have
            // been raised by then.
            Assert.AreEqual(true, passed);
        }

        /// <summary>An echo that loses a frame fails.</summary>
        [Test, Timeout(20000)]
        public void EchoTransactionWithALostFrameFails()
        {
            // 24 of the 25 frames sent come back.
            var model = Model(Provider(new Rse622 { EchoFramesReceived = 24 }), out _);
            bool? passed = null;
            model.EchoTestCompleteHandler += (s, e) => passed = e.TransactionOk;

            model.TransactionType = DsrcEnumerations.TransactionType.Echo;
            model.StartDsrcTransaction();

            Assert.AreEqual(false, passed);
        }
    }
}
