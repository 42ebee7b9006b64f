/*
 * Runs the asynchronous download API against canned replies with no hardware. Each test points one
 * shared Download instance at a new comms stub and at an RS232 stub loaded with hex packets. It
 * then starts either a full legal download or a custom selection and blocks on
 * WaitForDownloadTaskCompletion before asserting. Successful runs compare GetDownloadData byte for
 * byte with a reference file, and failing runs are checked through the exception left in
 * exceptionForTest. Abort tests call WaitForSpecifiedDownload first, so that AbortDownload is
 * issued once the download has reached a given type.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Services.Libraries.RS232.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Exceptions;
using Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.Stubs;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test
{
    namespace TachoDldAPI.Test
    {
        /// <summary>
        /// The 120000 ms limit applies to each test in the fixture, so a hung wait fails only that
        /// test, after two minutes, instead of stalling the whole run.
        /// </summary>
        [TestFixture, Timeout(120000)] // a download task that faults early would leave WaitForSpecifiedDownload polling for ever
        public class DownloadTest
        {
            /// <summary>
            /// Created once and reused by every test, so whatever a test leaves on it is still
            /// there when the next test starts: its iRs232Msg stub, its exceptionForTest value and
            /// any other state Download keeps.
            /// </summary>
            private Download dlApi = null;

            /// <summary>
            /// Runs once before any test, and the one Download built here lives until ClassTearDown
            /// disposes it.
            /// </summary>
            [TestFixtureSetUpAttribute]
            public void ClassSetUp()
            {
                dlApi = new Download();
            }

            /// <summary>
            /// Runs before every test and gives the shared instance a new comms stub, while setting
            /// the RS232 stub is left to each test.
            /// </summary>
            [SetUp]
            public void TestSetUp()
            {
                // The stub answers a handful of members with fixed values and throws
                // NotImplementedException for the rest, so no board or serial port is needed.
                dlApi.iComms = new InterfaceCommsStub();
            }

            /// <summary>
            /// Nothing is undone per test: the next TestSetUp replaces the comms stub and the next
            /// test that needs one replaces the RS232 stub.
            /// </summary>
            [TearDown]
            public void TestTearDown()
            {
            }

            /// <summary>
            /// Dispose is called once, after the last test, on the instance all the tests shared.
            /// </summary>
            [TestFixtureTearDown]
            public void ClassTearDown()
            {
                dlApi.Dispose();
            }

            [Test]
            [Category("SampleDownloadData")] // needs the R:\ reference .HEX files, not in the first commit
            public void AllLegalFilesDownload_LastDownloadFalse()
            {
                // TestHelper builds the list of hex packet strings that the stub replays and reads
                // the expected bytes from a .HEX reference file.
                TestHelper helper = new TestHelper();

                // The stub hands out one packet string per download or acknowledge request, in
                // list order, so the list must hold at least as many entries as the download asks
                // for, or the stub's list index goes out of range.
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateFullDownloadData());
                byte[] expectedData = helper.ArrayFromHexFile(@"R:\Workshop_Platform\Common\Services\Libraries\TachoDldAPI.Test\SampleDownloadData\FullDownload3Days.HEX");

                // The download runs as a task, so GetDownloadData is only read after
                // WaitForDownloadTaskCompletion has returned.
                dlApi.AllLegalFilesDownload(false);
                dlApi.WaitForDownloadTaskCompletion();
                // NUnit compares the two byte arrays element by element, so any missing, extra or
                // reordered byte fails the test.
                Assert.AreEqual(expectedData, dlApi.GetDownloadData());
            }

            [Test]
            [Category("SampleDownloadData")] // needs the R:\ reference .HEX files, not in the first commit
            public void AllLegalFilesDownload_LastDownloadTrue()
            {
                TestHelper helper = new TestHelper();
                // Same flow as the full download, but with the last-download packet set and true
                // below. The flag and the packet set must match, because the stub replays its list
                // whatever is requested.
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateLastDownloadData());
                byte[] expectedData = helper.ArrayFromHexFile(@"R:\Workshop_Platform\Common\Services\Libraries\TachoDldAPI.Test\SampleDownloadData\LastDownload.HEX");

                dlApi.AllLegalFilesDownload(true);
                dlApi.WaitForDownloadTaskCompletion();

                Assert.AreEqual(expectedData, dlApi.GetDownloadData());
            }

            [Test]
            [Category("SampleDownloadData")] // needs the R:\ reference .HEX files, not in the first commit
            public void AllLegalFilesDownload_Aborted()
            {
                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateFullDownloadData());
                byte[] expectedData = helper.ArrayFromHexFile(@"R:\Workshop_Platform\Common\Services\Libraries\TachoDldAPI.Test\SampleDownloadData\FullDownload3Days.HEX");

                dlApi.AllLegalFilesDownload(false);
                // Blocks until the full download reaches the technical-data type, so the abort
                // falls inside a download that is already running.
                dlApi.WaitForSpecifiedDownload(DownloadType.DownloadTechnicalData);
                dlApi.AbortDownload();
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                // An abort is expected to show up as DownloadAbortedByUserException in
                // exceptionForTest, and the string is only the message NUnit prints on failure.
                Assert.IsInstanceOf<DownloadAbortedByUserException>(dlApi.exceptionForTest, "Download aborted by user");
            }

            [Test]
            [Category("SampleDownloadData")] // needs the R:\ reference .HEX files, not in the first commit
            public void CustomTachographDownload_Overview()
            {
                // A one-item selection, so the custom download is asked for the overview only.
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadOverview };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateOverviewDownloadData());
                byte[] expectedData = helper.ArrayFromHexFile(@"R:\Workshop_Platform\Common\Services\Libraries\TachoDldAPI.Test\SampleDownloadData\Overview.HEX");

                // Both date arguments are null, so no start or end bound is passed with the
                // request.
                dlApi.CustomTachographDownload(downloadSelection, null, null);
                dlApi.WaitForDownloadTaskCompletion();

                Assert.AreEqual(expectedData, dlApi.GetDownloadData());
            }

            /// <summary>
            /// This test has no category and needs no reference file, only the canned packet data,
            /// so it runs wherever the stubs build.
            /// </summary>
            [Test]
            public void CustomTachographDownload_OverviewAborted()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadOverview };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateOverviewDownloadData());

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                // The wait names the only selected type, so the abort is issued during that single
                // block. The 10 ms delay in each stub reply paces the packets while it is issued.
                dlApi.WaitForSpecifiedDownload(DownloadType.DownloadOverview);
                dlApi.AbortDownload();
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                Assert.IsInstanceOf<DownloadAbortedByUserException>(dlApi.exceptionForTest, "Download aborted by user");
            }

            [Test]
            [Category("SampleDownloadData")] // needs the R:\ reference .HEX files, not in the first commit
            public void CustomTachographDownload_ActivitiesAllDates()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadActivities };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateActivitiesDownloadData());
                byte[] expectedData = helper.ArrayFromHexFile(@"R:\Workshop_Platform\Common\Services\Libraries\TachoDldAPI.Test\SampleDownloadData\Activities.HEX");

                // Null for both dates, the same as the overview case, so the activities request
                // carries no caller-given bounds.
                dlApi.CustomTachographDownload(downloadSelection, null, null);
                dlApi.WaitForDownloadTaskCompletion();

                Assert.AreEqual(expectedData, dlApi.GetDownloadData());
            }

            [Test]
            public void CustomTachographDownload_ActivitiesAborted()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadActivities };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateActivitiesDownloadData());

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                // Same abort pattern as the overview test, with activities as both the selection
                // and the type that is waited for.
                dlApi.WaitForSpecifiedDownload(DownloadType.DownloadActivities);
                dlApi.AbortDownload();
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                Assert.IsInstanceOf<DownloadAbortedByUserException>(dlApi.exceptionForTest, "Download aborted by user");
            }

            [Test]
            public void CustomTachographDownload_ActivitiesBackwardsDates()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadActivities };

                // The start is now and the end is one day earlier (a TimeSpan of 1 day, 0 h, 0 m,
                // 0 s), so the range runs backwards and must end in InvalidEndDateException. This
                // test sets no iRs232Msg, so the shared Download keeps whichever stub an earlier
                // test left on it.
                dlApi.CustomTachographDownload(downloadSelection, DateTime.Now, DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0)));
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                Assert.IsInstanceOf<InvalidEndDateException>(dlApi.exceptionForTest, "End Date is before start date");
            }

            [Test]
            public void CustomTachographDownload_ActivitiesStartDateBeforeMinimum()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadActivities };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateActivitiesDownloadData());

                // DateTime.MinValue is the earliest value DateTime can hold, so any minimum-date
                // check set above it rejects it with InvalidStartDateException. The end date is
                // left null.
                dlApi.CustomTachographDownload(downloadSelection, DateTime.MinValue, null);
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                Assert.IsInstanceOf<InvalidStartDateException>(dlApi.exceptionForTest, "Start Date before minimum download date");
            }

            [Test]
            public void CustomTachographDownload_ActivitiesEndDateAfterMaximum()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadActivities };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateActivitiesDownloadData());

                // DateTime.MaxValue is the latest value DateTime can hold, so it exceeds any lower
                // maximum. It is reported as InvalidEndDateException, the same type as a reversed
                // range, so only the test setup tells the two cases apart.
                dlApi.CustomTachographDownload(downloadSelection, null, DateTime.MaxValue);
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                Assert.IsInstanceOf<InvalidEndDateException>(dlApi.exceptionForTest, "End Date after maximum download date");
            }

            [Test]
            [Category("SampleDownloadData")] // needs the R:\ reference .HEX files, not in the first commit
            public void CustomTachographDownload_EventsAndFaults()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadEventsAndFaults };

                TestHelper helper = new TestHelper();
                // Each download type has its own Create…DownloadData packet set, and pairing a
                // selection with another type's set would feed the download packets meant for a
                // different block.
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateEventsAndFaultsDownloadData());
                byte[] expectedData = helper.ArrayFromHexFile(@"R:\Workshop_Platform\Common\Services\Libraries\TachoDldAPI.Test\SampleDownloadData\EventsAndFaults.HEX");

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                dlApi.WaitForDownloadTaskCompletion();

                Assert.AreEqual(expectedData, dlApi.GetDownloadData());
            }

            [Test]
            public void CustomTachographDownload_EventsAndFaultsAborted()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadEventsAndFaults };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateEventsAndFaultsDownloadData());

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                // Events and faults is both the single selection and the point at which the abort
                // is issued.
                dlApi.WaitForSpecifiedDownload(DownloadType.DownloadEventsAndFaults);
                dlApi.AbortDownload();
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                Assert.IsInstanceOf<DownloadAbortedByUserException>(dlApi.exceptionForTest, "Download aborted by user");
            }

            [Test]
            [Category("SampleDownloadData")] // needs the R:\ reference .HEX files, not in the first commit
            public void CustomTachographDownload_DetailedSpeed()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadDetailedSpeed };

                TestHelper helper = new TestHelper();
                // The detailed-speed packet set pairs with DetailedSpeed.HEX, and the comparison
                // below only passes if the replayed packets build exactly that file.
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateDetailedSpeedDownloadData());
                byte[] expectedData = helper.ArrayFromHexFile(@"R:\Workshop_Platform\Common\Services\Libraries\TachoDldAPI.Test\SampleDownloadData\DetailedSpeed.HEX");

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                dlApi.WaitForDownloadTaskCompletion();

                Assert.AreEqual(expectedData, dlApi.GetDownloadData());
            }

            [Test]
            public void CustomTachographDownload_DetailedSpeedAborted()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadDetailedSpeed };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateDetailedSpeedDownloadData());

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                // Same abort pattern, waiting for the detailed-speed type before calling
                // AbortDownload.
                dlApi.WaitForSpecifiedDownload(DownloadType.DownloadDetailedSpeed);
                dlApi.AbortDownload();
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                Assert.IsInstanceOf<DownloadAbortedByUserException>(dlApi.exceptionForTest, "Download aborted by user");
            }

            [Test]
            [Category("SampleDownloadData")] // needs the R:\ reference .HEX files, not in the first commit
            public void CustomTachographDownload_TechnicalData()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadTechnicalData };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateTechnicalDownloadData());
                byte[] expectedData = helper.ArrayFromHexFile(@"R:\Workshop_Platform\Common\Services\Libraries\TachoDldAPI.Test\SampleDownloadData\TechnicalData.HEX");

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                dlApi.WaitForDownloadTaskCompletion();

                Assert.AreEqual(expectedData, dlApi.GetDownloadData());
            }

            [Test]
            public void CustomTachographDownload_TechnicalDataAborted()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadTechnicalData };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateTechnicalDownloadData());

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                // Technical data is the abort point both here and in
                // AllLegalFilesDownload_Aborted: here as the only block, there inside a full
                // download.
                dlApi.WaitForSpecifiedDownload(DownloadType.DownloadTechnicalData);
                dlApi.AbortDownload();
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                Assert.IsInstanceOf<DownloadAbortedByUserException>(dlApi.exceptionForTest, "Download aborted by user");
            }

            [Test]
            [Category("SampleDownloadData")] // needs the R:\ reference .HEX files, not in the first commit
            public void CustomTachographDownload_VehicleSpeed()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadVehicleSpeed };

                TestHelper helper = new TestHelper();
                // The vehicle-speed packet set, replayed in order against a one-type selection.
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateVehicleSpeedDownloadData());
                byte[] expectedData = helper.ArrayFromHexFile(@"R:\Workshop_Platform\Common\Services\Libraries\TachoDldAPI.Test\SampleDownloadData\VehicleSpeed.HEX");

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                dlApi.WaitForDownloadTaskCompletion();

                Assert.AreEqual(expectedData, dlApi.GetDownloadData());
            }

            [Test]
            public void CustomTachographDownload_VehicleSpeedAborted()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadVehicleSpeed };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateVehicleSpeedDownloadData());

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                // Abort once the vehicle-speed type is reached, then wait for the task before
                // reading exceptionForTest.
                dlApi.WaitForSpecifiedDownload(DownloadType.DownloadVehicleSpeed);
                dlApi.AbortDownload();
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                Assert.IsInstanceOf<DownloadAbortedByUserException>(dlApi.exceptionForTest, "Download aborted by user");
            }

            [Test]
            [Category("SampleDownloadData")] // needs the R:\ reference .HEX files, not in the first commit
            public void CustomTachographDownload_EngineSpeed()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadEngineSpeed };

                TestHelper helper = new TestHelper();
                // The engine-speed packet set, paired with the EngineSpeed.HEX reference below.
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateEngineSpeedDownloadData());
                byte[] expectedData = helper.ArrayFromHexFile(@"R:\Workshop_Platform\Common\Services\Libraries\TachoDldAPI.Test\SampleDownloadData\EngineSpeed.HEX");

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                dlApi.WaitForDownloadTaskCompletion();

                Assert.AreEqual(expectedData, dlApi.GetDownloadData());
            }

            [Test]
            public void CustomTachographDownload_EngineSpeedAborted()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadEngineSpeed };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateEngineSpeedDownloadData());

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                // Abort once the engine-speed type is reached. The wait for completion must come
                // before the assertions, or exceptionForTest may not be set yet.
                dlApi.WaitForSpecifiedDownload(DownloadType.DownloadEngineSpeed);
                dlApi.AbortDownload();
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                Assert.IsInstanceOf<DownloadAbortedByUserException>(dlApi.exceptionForTest, "Download aborted by user");
            }

            [Test]
            [Category("SampleDownloadData")] // needs the R:\ reference .HEX files, not in the first commit
            public void CustomTachographDownload_D1D2()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadD1D2 };

                TestHelper helper = new TestHelper();
                // The D1D2 packet set and the D1D2.HEX reference must correspond, since
                // GetDownloadData is compared with the file byte for byte.
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateD1D2DownloadData());
                byte[] expectedData = helper.ArrayFromHexFile(@"R:\Workshop_Platform\Common\Services\Libraries\TachoDldAPI.Test\SampleDownloadData\D1D2.HEX");

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                dlApi.WaitForDownloadTaskCompletion();

                Assert.AreEqual(expectedData, dlApi.GetDownloadData());
            }

            [Test]
            public void CustomTachographDownload_D1D2Aborted()
            {
                List<DownloadType> downloadSelection = new List<DownloadType> { DownloadType.DownloadD1D2 };

                TestHelper helper = new TestHelper();
                dlApi.iRs232Msg = new Rs232MessageRoutinesStub(helper.CreateD1D2DownloadData());

                dlApi.CustomTachographDownload(downloadSelection, null, null);
                // Same abort pattern, applied to the D1D2 type.
                dlApi.WaitForSpecifiedDownload(DownloadType.DownloadD1D2);
                dlApi.AbortDownload();
                dlApi.WaitForDownloadTaskCompletion();

                Assert.IsNotNull(dlApi.exceptionForTest);
                Assert.IsInstanceOf<DownloadAbortedByUserException>(dlApi.exceptionForTest, "Download aborted by user");
            }
        }
    }
}
