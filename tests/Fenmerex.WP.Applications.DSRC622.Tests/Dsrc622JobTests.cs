using System;
using Castle.DynamicProxy;
using Fenmerex.WP.Applications.DSRC622.Libraries.BL.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;

namespace Fenmerex.WP.Applications.DSRC622.Tests
{
    [TestFixture]
    public class Dsrc622JobTests
    {
        // Stands for the RSE622 on its serial port: answers each request after a short delay, counts the BST requests
        // and keeps the message handler.
        private sealed class Device : IInterceptor
        {
            public int BstRequests;
            public EventHandler<QMessageEventArgs> Handler;

            private static IQMessage Reply(string request)
            {
                switch (request)
                {
                    case "PingCommand": return new PingRsRoot();
                    case "StopTransaction": return new TransStopRsRoot();
                    case "SetTime": return new TimeSetRsRoot();
                    case "GetDateTime": return new TimeGetRsRoot { TimeGet_Rs = new TimeGetRs { TimeGetRsDataElement = new TimeGetRsData { Time = "20250101120000" } } };
                    case "GetDeviceStatus": return new StatusListRsRoot { StatusList_Rs = new StatusListRs { StatusListRsDataElement = new StatusListRsData { DevSerial = 622017 } } };
                    default: return null;
                }
            }

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "StartBstTest") BstRequests++;
                var reply = Reply(invocation.Method.Name);
                if (reply != null)
                    System.Threading.Tasks.Task.Delay(200).ContinueWith(t => Handler(this, new QMessageEventArgs(reply)));
                if (invocation.Method.Name == "add_MessageReceivedHandler") Handler += (EventHandler<QMessageEventArgs>)invocation.Arguments[0];
            }
        }

        [Test, Timeout(20000)]
        public void ConnectingInitialisesTheDeviceAndLogsTheTesterUse()
        {
            var provider = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IRSE622DataProvider>(new Device());
            var testers = Double.Of<IDSRCTesterDatabaseProvider>(out Double sql);
            var model = new DsrcRSE622Model(provider, new InitializeDevice(provider), null, null, null, null, null, null, testers);

            model.ConnectDevice();

            Assert.AreEqual(622017, model.DeviceProperties.DeviceStatus.SerialNumber);
            Assert.AreEqual("622017", sql.Call("LogDSRCTester")[0]);
        }

        [Test]
        public void SignalTestReportsTheBstStrength()
        {
            var device = new Device();
            var provider = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IRSE622DataProvider>(device);
            var bst = new BstTransaction(provider);
            var strength = -1;
            bst.DsrcSignalStrengthHandler += (s, e) => strength = e.DsrcStrength;

            bst.StartBstTransaction();
            device.Handler(provider, new QMessageEventArgs(new BstRunRoot { BstRun = new BstRun { BstRunDataElement = new BstRunData { SessionId = 1, Bsts = 20 } } }));

            Assert.AreEqual(1, device.BstRequests);
            Assert.AreEqual(20, strength);
        }
    }
}
