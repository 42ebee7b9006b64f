using System;
using Castle.DynamicProxy;
using Fenmerex.WP.Applications.DSRC622.Libraries.BL.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.DSRC622.Tests
{
    [TestFixture]
    public class Dsrc622JobTests
    {
        // Stands for the RSE622 on its serial port: counts the requests and keeps the message handler.
        private sealed class Device : IInterceptor
        {
            public int BstRequests;
            public EventHandler<QMessageEventArgs> Handler;

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "StartBstTest") BstRequests++;
                if (invocation.Method.Name == "PingCommand")
                    System.Threading.Tasks.Task.Delay(200).ContinueWith(t => Handler(this, new QMessageEventArgs(new PingRsRoot())));
                if (invocation.Method.Name == "add_MessageReceivedHandler") Handler += (EventHandler<QMessageEventArgs>)invocation.Arguments[0];
            }
        }

        [Test, Timeout(10000)]
        public void ConnectingPingsTheDeviceAndWaitsForItsReply()
        {
            var device = new Device();
            var provider = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IRSE622DataProvider>(device);
            Assert.IsNotNull(new InitializeDevice(provider).Initialize().PingDevice());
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
