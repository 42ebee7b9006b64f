namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms.Test
{
    using System;
    using System.Threading;

    using NUnit.Framework;

    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    /// <summary>
    /// Extension helpers shared by the test fixtures in this assembly.
    /// </summary>
    internal static class TestUtilities
    {
        /// <summary>
        /// Extends an array by duplicating its entire contents by a specified number of times.
        /// </summary>
        /// <typeparam name="T">The type of the item in the array.</typeparam>
        /// <param name="source">An array to repeat.</param>
        /// <param name="times">How many times to grow the array.</param>
        /// <returns>An array that is the original array repeated times times.</returns>
        /// <remarks>
        /// For speed, it's best that this method be called in advance of trying to send the message, rather than
        ///     when the message is being formed.  It only has to be done once, though, so it's okay if it's called inside the test method.
        /// For a test case you may want to combine this method with a for loop to test lots of different lengths of periodic arrays.
        /// This method creates a string of test data where *every* character can be tested against a known value.  For example
        ///     from 0-9 you'd expect to see {0,1,2,3,4,5,6,7,8,9,0,1,2,3,4,5,6,7,8,9}, and if you see anything else besides this
        ///     sequence then you immediately know it's incorrect and approximately where in the stream the error occurred.
        /// </remarks>
        public static T[] Repeat<T>(this T[] source, int times)
        {
            // Sizes the list up front to the final length, e.g. 10 bytes repeated 30 times
            // reserves 300 slots. A zero count gives an empty array.
            var listSource = new System.Collections.Generic.List<T>(source.Length * times);

            for (var i = 0; i < times; i++)
            {
                listSource.AddRange(source);
            }

            // Returns a new array, so the caller's source array is left untouched.
            return listSource.ToArray();
        }
    }

    /// <summary>
    /// Tests for <see cref="InterfaceComms"/>
    /// </summary>
    [TestFixture]
    public class InterfaceCommsTest
    {
        /// <summary>
        /// Neither of these fields is read by any test in this fixture.
        /// </summary>
        private const EnumErrorCode ErrorCode = EnumErrorCode.FDC3mmIFRenesasIpNotResponding;
        private readonly string mySyleliaExceptionPath = string.Format("{0}.{1}", typeof(SyleliaException).Namespace, typeof(SyleliaException).Name);

        /// <summary>
        /// A single instance is shared by every test in the fixture. TimeoutState and
        /// WaitForResponseResult therefore describe only the most recent WaitForResponse call, so
        /// each test checks them right after its own wait.
        /// </summary>
        private InterfaceComms theInterfaceComms;

        /// <summary>
        /// Sets up for each test
        /// </summary>
        [SetUp]
        public void ClassSetUp()
        {
        }

        /// <summary>
        /// Sets up the class in preparation for testing.
        /// </summary>
        [TestFixtureSetUp]
        public void TestSetUp()
        {
            // Created once per fixture rather than per test, and disposed in the fixture teardown.
            this.theInterfaceComms = new InterfaceComms(string.Empty, false);
        }

        /// <summary>
        /// Destroys the test class after testing
        /// </summary>
        [TestFixtureTearDown]
        public void TestTearDown()
        {
            this.theInterfaceComms.Dispose();
        }

        /// <summary>
        /// Cleans up after each test
        /// </summary>
        [TearDown]
        public void ClassTearDown()
        {
        }

        /// <summary>
        /// As an Integration Tester, I would like to put PSR system into Fixed 2 Test Mode
        /// </summary>
        /// <seealso cref="UserStories.IntegrationTester.IUS3074"/>
        [Test]
        [Category("NeedsInterfaceBox")] // needs the interface box attached (self-test start); left out of the CI run
        public void Fixed2TestMode_Test1()
        {
            // Sends the self-test start request with a one-byte payload. The test needs the
            // attached system to be present, unlike the other tests here.
            this.theInterfaceComms.SendMessage(MessageTypes.RequestForSelfTestStart, 1, new byte[] { 3 });

            // The boolean WaitForResponse returns true on timeout and false when the response
            // arrives, as the timeout tests below show. So true here means the start
            // acknowledgement never came within one second.
            if (this.theInterfaceComms.WaitForResponse(MessageTypes.SelfTestStartReceived, 1000))
            {
                Assert.Fail("Renesas did not respond to start test request");
                return;
            }

            // Waits up to a minute for the device's second message. A false result means it
            // arrived before the timeout.
            if (this.theInterfaceComms.WaitForResponse(MessageTypes.RequestForSelfTestStart, 60000) == false)
            {
                Assert.Pass();
                return;
            }

            Assert.Fail("The test timed out");
        }

        /// <summary>
        /// Both bounds of the enum are rejected, and the exception message must name the
        /// messageType parameter.
        /// </summary>
        [Test]
        [TestCase(MessageTypes.NULL)]
        [TestCase(MessageTypes.__MAX)]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "messageType", MatchType = MessageMatch.Contains)]
        public void BooleanWaitForResponseWithInvalidMessageTypeTest(MessageTypes messageType)
        {
            this.theInterfaceComms.WaitForResponse(messageType, 0);
        }

        /// <summary>
        /// A negative timeout is rejected by the boolean overload. The cancellable overload below
        /// accepts -1 instead.
        /// </summary>
        [Test]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "timeOut", MatchType = MessageMatch.Contains)]
        public void BooleanWaitForResponseWithNegativeTimeOutTest()
        {
            this.theInterfaceComms.WaitForResponse(MessageTypes.Error, -1);
        }

        /// <summary>
        /// A zero timeout expires at once, since nothing is sent. The method returns true and both
        /// state properties record a timeout.
        /// </summary>
        [Test]
        public void BooleanWaitForResponseWithZeroTimeOutTest()
        {
            Assert.IsTrue(this.theInterfaceComms.WaitForResponse(MessageTypes.Error, 0));
            Assert.IsTrue(this.theInterfaceComms.TimeoutState);
            Assert.AreEqual(EnumWaitForResponseResult.Timeout, this.theInterfaceComms.WaitForResponseResult);
        }

        [Test]
        public void cooleanWaitForResponseWith2SecondTimeOutTest()
        {
            // Nothing is fed to the instance, so the full two seconds pass before the timeout is
            // reported.
            Assert.IsTrue(this.theInterfaceComms.WaitForResponse(MessageTypes.Error, 2000));
            Assert.IsTrue(this.theInterfaceComms.TimeoutState);
            Assert.AreEqual(EnumWaitForResponseResult.Timeout, this.theInterfaceComms.WaitForResponseResult);
        }

        [Test]
        public void BooleanWaitForResponseWithValidResponseReceivedTest()
        {
            // Any Error packet fed in satisfies a wait for MessageTypes.Error, whatever its
            // payload byte.
            var thePacket = new Packet(MessageTypes.Error, 0x00);

            // Injects the packet through OnNext after two seconds. This is well inside the ten
            // second wait, so the response is seen before it times out.
            var waitThread = new Thread(() => this.SendPacket(this.theInterfaceComms, thePacket, 2000));
            waitThread.Start();
            Assert.IsFalse(this.theInterfaceComms.WaitForResponse(MessageTypes.Error, 10000));
            Assert.IsFalse(this.theInterfaceComms.TimeoutState);
            Assert.AreEqual(EnumWaitForResponseResult.ResponseReceived, this.theInterfaceComms.WaitForResponseResult);
        }

        [Test]
        [ExpectedException(typeof(SyleliaCommunicationException), ExpectedMessage = "Invalid Packet Header", MatchType = MessageMatch.Contains)]
        public void BooleanWaitForResponseWithInvalidResponseReceivedTest()
        {
            // A packet whose message type is __MAX makes the receiving side throw "Invalid Packet
            // Header". The exception surfaces from WaitForResponse on the test thread, not from
            // the sender thread.
            var thePacket = new Packet(MessageTypes.__MAX, new byte[] { 0x01, 0x01 });

            var waitThread = new Thread(() => this.SendPacket(this.theInterfaceComms, thePacket, 2000));
            waitThread.Start();
            this.theInterfaceComms.WaitForResponse(MessageTypes.Error, 10000);
        }

        [Test]
        [TestCase(MessageTypes.NULL)]
        [TestCase(MessageTypes.__MAX)]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "messageType", MatchType = MessageMatch.Contains)]
        public void TristateWaitForResponseWithInvalidMessageTypeTest(MessageTypes messageType)
        {
            // The token is never cancelled. Argument validation must fail before any waiting
            // starts.
            var theCancellationTokenSource = new CancellationTokenSource();

            this.theInterfaceComms.WaitForResponse(messageType, 0, theCancellationTokenSource.Token);
        }

        [Test]
        public void TristateWaitForResponseWithNegativeTimeOutTest()
        {
            var theCancellationTokenSource = new CancellationTokenSource();
            // Cancels after five seconds. With a timeout of -1 the wait has no deadline, so
            // cancellation is the only way this call returns.
            var waitThread = new Thread(() => this.CancelWait(theCancellationTokenSource, 5000));
            waitThread.Start();

            // The cancellable overload returns the enum result directly instead of a timeout flag.
            Assert.AreEqual(
                EnumWaitForResponseResult.Cancelled,
                this.theInterfaceComms.WaitForResponse(MessageTypes.Error, -1, theCancellationTokenSource.Token));
            // Cancellation is reported separately from a timeout, so TimeoutState stays false.
            Assert.IsFalse(this.theInterfaceComms.TimeoutState);
            Assert.AreEqual(EnumWaitForResponseResult.Cancelled, this.theInterfaceComms.WaitForResponseResult);
        }

        [Test]
        public void TristateWaitForResponseCancelledTest()
        {
            var theCancellationTokenSource = new CancellationTokenSource();
            // Cancels after two seconds, before the ten second timeout can expire.
            var waitThread = new Thread(() => this.CancelWait(theCancellationTokenSource, 2000));
            waitThread.Start();

            Assert.AreEqual(
                EnumWaitForResponseResult.Cancelled,
                this.theInterfaceComms.WaitForResponse(MessageTypes.Error, 10000, theCancellationTokenSource.Token));
            Assert.IsFalse(this.theInterfaceComms.TimeoutState);
            Assert.AreEqual(EnumWaitForResponseResult.Cancelled, this.theInterfaceComms.WaitForResponseResult);
        }

        [Test]
        public void TristateWaitForResponseWithZeroTimeOutTest()
        {
            var theCancellationTokenSource = new CancellationTokenSource();

            // An uncancelled token with a zero timeout yields Timeout, the same outcome as the
            // boolean overload.
            Assert.AreEqual(
                EnumWaitForResponseResult.Timeout,
                this.theInterfaceComms.WaitForResponse(MessageTypes.Error, 0, theCancellationTokenSource.Token));
            Assert.IsTrue(this.theInterfaceComms.TimeoutState);
            Assert.AreEqual(EnumWaitForResponseResult.Timeout, this.theInterfaceComms.WaitForResponseResult);
        }

        [Test]
        public void TristateWaitForResponseWith2SecondTimeOutTest()
        {
            var theCancellationTokenSource = new CancellationTokenSource();

            Assert.AreEqual(
                EnumWaitForResponseResult.Timeout,
                this.theInterfaceComms.WaitForResponse(MessageTypes.Error, 2000, theCancellationTokenSource.Token));
            Assert.IsTrue(this.theInterfaceComms.TimeoutState);
            Assert.AreEqual(EnumWaitForResponseResult.Timeout, this.theInterfaceComms.WaitForResponseResult);
        }

        [Test]
        public void TristateWaitForResponseWithValidResponseReceivedTest()
        {
            var theCancellationTokenSource = new CancellationTokenSource();
            var thePacket = new Packet(MessageTypes.Error, 0x00);

            // Same injection as the boolean test. Only the return type of the wait differs.
            var waitThread = new Thread(() => this.SendPacket(this.theInterfaceComms, thePacket, 2000));
            waitThread.Start();
            Assert.AreEqual(
                EnumWaitForResponseResult.ResponseReceived,
                this.theInterfaceComms.WaitForResponse(MessageTypes.Error, 10000, theCancellationTokenSource.Token));
            Assert.IsFalse(this.theInterfaceComms.TimeoutState);
            Assert.AreEqual(EnumWaitForResponseResult.ResponseReceived, this.theInterfaceComms.WaitForResponseResult);
        }

        [Test]
        [ExpectedException(typeof(SyleliaCommunicationException), ExpectedMessage = "Invalid Packet Header", MatchType = MessageMatch.Contains)]
        public void TristateWaitForResponseWithInvalidResponseReceivedTest()
        {
            var theCancellationTokenSource = new CancellationTokenSource();
            var thePacket = new Packet(MessageTypes.__MAX, new byte[] { 0x01, 0x01 });

            var waitThread = new Thread(() => this.SendPacket(this.theInterfaceComms, thePacket, 2000));
            waitThread.Start();
            // This calls the boolean overload. The token created above is never passed in.
            this.theInterfaceComms.WaitForResponse(MessageTypes.Error, 10000);
        }

        /// <summary>
        /// Runs on a worker thread. The sleep gives the test thread time to enter WaitForResponse
        /// before the packet is delivered.
        /// </summary>
        private void SendPacket(InterfaceComms interfaceComms, Packet packet, int wait)
        {
            Thread.Sleep(wait);
            interfaceComms.OnNext(packet);
        }

        /// <summary>
        /// Runs on a worker thread so that cancellation happens while the test thread is blocked
        /// waiting.
        /// </summary>
        private void CancelWait(CancellationTokenSource cancellationTokenSource, int wait)
        {
            Thread.Sleep(wait);
            cancellationTokenSource.Cancel();
        }
    }
}
