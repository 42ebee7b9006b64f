using System;
using System.Linq;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.EventArgs;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    public partial class ProgrammerJobTests
    {
        /// <summary>
        /// The clock test page's read (ClockTestViewModel: ConfigureComms, RunGetDateTimesThread, TimesRetrieved):
        /// the session is opened, unlocked and fingerprinted, and the tachograph's time record read and shown.
        /// </summary>
        [Test]
        public void ClockTest_TheTachographsTimeIsReadInTheSessionTheProviderOpens()
        {
            // Seconds x4, minutes, hours, month, day x4, years since 1985, offset minutes and hours + 125.
            bench.Payload = request => request[0] == 0x22 ? new byte[] { 0, 30, 14, 7, 12, 39, 125, 126 } : new byte[0];
            var tacho = Tacho("SE5000");
            var model = new ClockTestModel(new ClockTestDataProvider(Fingerprint), tacho, Settings(tacho));
            var completion = new Completion();
            ClockTestTimeEventArgs times = null;
            model.TimesRetrieved += (s, e) => { times = e; completion.Set(); };
            SynchronizationContext.SetSynchronizationContext(completion);
            model.ConfigureComms();
            model.ConfigureThreads();

            model.RunGetDateTimesThread();

            Assert.IsTrue(completion.Wait(10000), completion.Error?.ToString());
            Assert.AreEqual("14:30", ((DateTimeWrapper)times.TachoUTC).Time);
            Assert.AreEqual("15:30", ((DateTimeWrapper)times.TachoLocal).Time);
            CollectionAssert.Contains(bench.KLineRequests.Select(r => BitConverter.ToString(r)), "10-87");
        }

        /// <summary>Runs the worker's completion where it is posted and keeps what it throws (the page rethrows it).</summary>
        private sealed class Completion : SynchronizationContext
        {
            private readonly ManualResetEventSlim done = new ManualResetEventSlim();
            public Exception Error;

            public override void Post(SendOrPostCallback callback, object state)
            {
                try { callback(state); }
                catch (Exception e) { Error = e; done.Set(); }
            }

            public void Set() => done.Set();

            public bool Wait(int milliseconds) => done.Wait(milliseconds) && Error == null;
        }
    }
}
