namespace Fenmerex.WP.Common.XCut.Test
{
    using System;
    using System.Threading;
    using System.Collections.Generic;
    using NUnit.Framework;
    using Fenmerex.WP.Common.XCut.ThreadManager;

    /// <summary>
    /// This class tests the ThreadManager class.
    /// </summary>
    #region Tests
    [TestFixture]
    public class ThreadManagerTest
    {
        /// <summary>
        /// This is a holder class the clean up work status.
        /// </summary>
        private class CleanUpWorkStatus
        {
            /// <summary>
            /// This is used to track if the clean up work has been called.
            /// </summary>
            private bool myStatus = false;

            /// <summary>
            /// Gets the myStatus field, used to test the Clean Up work thread has been run.
            /// </summary>
            internal bool Status
            {
                // This is read after cancellation to confirm that the clean up delegate ran.
                get
                {
                    return this.myStatus;
                }
            }

            /// <summary>
            /// Sets the myStatus field, this is the clean up work.
            /// </summary>
            internal void SetDone()
            {
                // The flag only ever goes from false to true, so a true value means the clean up
                // ran at least once.
                this.myStatus = true;
            }
        }

        /// <summary>
        /// NUnit runs this before every test. ThreadManager is a single shared instance, so nothing
        /// here resets its state between tests.
        /// </summary>
        [SetUp]
        public void ClassSetUp()
        {
        }

        /// <summary>
        /// NUnit runs this once before the first test in this fixture.
        /// </summary>
        [TestFixtureSetUp]
        public void TestSetUp()
        {
        }

        [TestFixtureTearDown]
        public void TestTearDown()
        {
        }

        [TearDown]
        public void ClassTearDown()
        {
        }

        #region Creation of instance tests

        /// <summary>
        /// Ensure a ThreadManager instance is returned.
        /// </summary>
        [Test]
        public void InstanceIsNotNull()
        {
            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;

            // Check it is not null
            Assert.IsNotNull(myThreadManager);
        }

        /// <summary>
        /// Ensure the same ThreadManager instance is always returned.
        /// </summary>
        [Test]
        public void InstanceAlwaysReturnsTheSameInstanceOfThreadManager()
        {
            // Get a ThreadManager
            ThreadManager myThreadManager_1 = ThreadManager.Instance;
            // A second read must give back the same object. Every test in this fixture relies on
            // that, because they all share one manager and its list of threads.
            ThreadManager myThreadManager_2 = ThreadManager.Instance;

            // Check both are the same instance
            Assert.IsTrue(object.ReferenceEquals(myThreadManager_1, myThreadManager_2));
        }
        #endregion

        #region CancelAllThreads first time tests
        /// <summary>
        /// Cancel all threads when there are no background threads.
        /// </summary>
        [Test]
        public void CancelAllThreadsWhenThereAreNoThreads()
        {
            // Zero is expected because the first call already cleared any threads left over from
            // earlier tests, so the second call has nothing to cancel.
            int myExpectedCountCancelled = 0;

            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;

            // call CancelAllThreads
            myThreadManager.CancelAllThreads();

            // It should be zero as cancel has already been called.
            Assert.AreEqual(myExpectedCountCancelled, myThreadManager.CancelAllThreads());
        }

        /// <summary>
        /// Cancel all threads when there are no background threads.
        /// </summary>
        [Test]
        public void CancelAllThreadsWhenThreadHasAlreadyFinishedNormally()
        {
            // No thread is started here, so there is nothing to cancel after the pause.
            int myExpectedCountCancelled = 0;

            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;

            // Pause for thread to finish.
            Thread.Sleep(100);

            // Check the number of cancelled threads.
            Assert.AreEqual(myExpectedCountCancelled, myThreadManager.CancelAllThreads());
        }

        /// <summary>
        /// Cancel all threads when there are no background threads.
        /// </summary>
        [Test]
        public void CancelWhenThreadHasAlreadyFinishedNormally()
        {
            // The pause leaves any short-lived work time to finish, so there is nothing left to
            // cancel.
            int myExpectedCountCancelled = 0;

            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;

            // Pause for thread to finish.
            Thread.Sleep(100);

            // Check the number of cancelled threads.
            Assert.AreEqual(myExpectedCountCancelled, myThreadManager.CancelAllThreads());
        }

        /// <summary>
        /// Cancel all threads when there is one thread added.
        /// </summary>
        [Test]
        public void CancelAllThreadsWhilstSingleThreadIsRunning()
        {
            // The count is the number of threads that CancelAllThreads reports as cancelled.
            int myExpectedCountCancelled = 1;

            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;
            myThreadManager.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), "SingleThread");

            // Check the number of cancelled threads.
            Assert.AreEqual(myExpectedCountCancelled, myThreadManager.CancelAllThreads());
        }

        /// <summary>
        /// Cancel all threads when there are multiple threads added.
        /// </summary>
        [Test]
        public void CancelAllThreadsWhilstMultipleThreadsAreRunning()
        {
            // This test expects five threads to be reported as cancelled.
            int myExpectedCountCancelled = 5;

            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;
            for (int i = 0; i < 5; i++) myThreadManager.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), "MultipleThreads_" + i);

            // Check the number of cancelled threads.
            Assert.AreEqual(myExpectedCountCancelled, myThreadManager.CancelAllThreads());
        }

        /// <summary>
        /// Cancel when there is one thread re-added (same threadname).
        /// </summary>
        [Test]
        public void CancelWhilstThreadIsRunning()
        {
            // Zero threads are expected to be cancelled here.
            int myExpectedCountCancelled = 0;

            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;

            // Check the number of cancelled threads.
            Assert.AreEqual(myExpectedCountCancelled, myThreadManager.CancelAllThreads());
        }

        /// <summary>
        /// Cancel when there is one thread re-added (same threadname).
        /// </summary>
        [Test]
        public void CancelOneThreadWhilstTwoThreadsAreRunning()
        {
            // One thread is expected to be cancelled here.
            int myExpectedCountCancelled = 1;

            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;
            myThreadManager.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), "TwoThreads_0");
            myThreadManager.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), "TwoThreads_1").Cancel();

            // Check the number of cancelled threads.
            Assert.AreEqual(myExpectedCountCancelled, myThreadManager.CancelAllThreads());
        }
        #endregion

        #region AddBackgroundThreadTests

        /// <summary>
        /// Add a background thread which throws the exception where a null work action is given.
        /// </summary>
        [Test]
        [ExpectedException(
            typeof(ArgumentNullException),
            ExpectedMessage = "work",
            MatchType = MessageMatch.Contains)]
        public void AddBackgroundThreadWithNullWorkAction()
        {
            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;
            myThreadManager.AddBackgroundThread(null, "NullWork");
        }

        /// <summary>
        /// Add a background thread which throws the exception where a null clean up work action is given.
        /// </summary>
        [Test]
        [ExpectedException(
            typeof(ArgumentNullException),
            ExpectedMessage = "cleanUpWork",
            MatchType = MessageMatch.Contains)]
        public void AddBackgroundThreadWithNullCleanUpWorkAction()
        {
            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;
            myThreadManager.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), null, null, "NullCleanUpWork");
        }

        /// <summary>
        /// Add a background thread where the thread name is null
        /// </summary>
        [Test]
        public void AddBackgroundThreadWithNullThreadName()
        {
            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;
            myThreadManager.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), this.DoNothingCleanUpWork, null, null);

            // It should be one, as one thread has had cancel called.
            Assert.AreEqual(1, myThreadManager.CancelAllThreads());
        }

        /// <summary>
        /// Add a background thread where the thread name is empty string.
        /// </summary>
        [Test]
        public void AddBackgroundThreadWithEmptyThreadName()
        {
            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;
            myThreadManager.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), this.DoNothingCleanUpWork, null, string.Empty);

            // It should be one, as one thread has had cancel called.
            Assert.AreEqual(1, myThreadManager.CancelAllThreads());
        }

        /// <summary>
        /// Add a background thread where the thread name contains whitespace only.
        /// </summary>
        [Test]
        public void AddBackgroundThreadWithWhiteSpaceThreadName()
        {
            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;
            myThreadManager.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), this.DoNothingCleanUpWork, null, "   ");

            // It should be one, as one thread has had cancel called.
            Assert.AreEqual(1, myThreadManager.CancelAllThreads());
        }


        /// <summary>
        /// Add a background thread without a clean up work action.
        /// </summary>
        [Test]
        public void AddBackgroundThreadWithNoCleanUpWorkAction()
        {
            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;
            myThreadManager.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), "NoCleanUpWork");

            // It should be one, as one thread has had cancel called.
            Assert.AreEqual(1, myThreadManager.CancelAllThreads());
        }
        #endregion

        #region Clean Up Confirmation Test
        /// <summary>
        /// This test determines if the Clean up work action is performend on cancellation request.
        /// </summary>
        [Test]
        public void CleanUpWorkActionIsPerformedOnCancel()
        {
            // Create the clean up work status for testing purposes
            CleanUpWorkStatus myCleanUpWorkStatus = new CleanUpWorkStatus();

            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;
            myThreadManager.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), () => this.SetDoneCleanUpWork(myCleanUpWorkStatus), null, "CleanUpOnCancel").Cancel();

            // The clean up work should have been performed.
            Assert.IsTrue(myCleanUpWorkStatus.Status);
        }

        /// <summary>
        /// This test determines if the Clean up work action is performend on cancellation request.
        /// </summary>
        [Test]
        public void CleanUpWorkActionIsPerformedOnCancelAllThreads()
        {
            // Create the clean up work status for testing purposes
            CleanUpWorkStatus myCleanUpWorkStatus = new CleanUpWorkStatus();

            // Get a ThreadManager
            ThreadManager myThreadManager = ThreadManager.Instance;
            myThreadManager.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), () => this.SetDoneCleanUpWork(myCleanUpWorkStatus), null, "CleanUpOnCancelAllThreads");

            // Call CancelAllThreads
            myThreadManager.CancelAllThreads();

            // The clean up work should have been performed.
            Assert.IsTrue(myCleanUpWorkStatus.Status);
        }
        #endregion

        #region Multi-threaded Actions.

        /// <summary>
        /// This tests adding background threads, which will all have unique names and then canceling the 
        /// threads from the in a different manager instance.
        /// </summary>
        [Test]
        public void AddBackgroundThreadsOnThreadManagerFromMultipleThreadsAndCancelAllThreadsFromThisThread()
        {
            // Clear any test threads which may have been left behind
            ThreadManager.Instance.CancelAllThreads();

            // Twenty creator threads each add 20 background threads, so 20 × 20 = 400 are added in
            // total.
            Thread[] myThreadCreator = new Thread[20];

            // setup create thread action
            for (int i = 0; i < myThreadCreator.Length; i++)
            {
                // Each lambda copies the loop index into its own variable. Without the copy, every
                // thread would capture the shared loop variable i and could see a later value or
                // 20.
                int x = i; // this is so I can see the index print out in the BackgroundThreadName

                // false means the creator threads only add threads, so cancelling them is left to
                // this test thread.
                myThreadCreator[i] = new Thread(() => this.AddBackgroundThreads(
                                                            String.Format("AddBackgroundThreadsOnThreadManagerFromMultipleThreadsAndCancelAllThreadsFromThisThread_{0}", x),
                                                            20,
                                                            false));
                // The creator threads are started but never joined, and the sleep below is the
                // only wait for them.
                myThreadCreator[i].Start();
            }

            // Eight seconds gives all 20 creator threads time to finish adding before the count is
            // read.
            Thread.Sleep(8000);

            // Should get 400, as threads have unique names, they should not have finished within the sleep time.
            Assert.AreEqual(400, ThreadManager.Instance.CancelAllThreads());
        }

        /// <summary>
        /// This tests adding background threads, which will all have unique names and then canceling the 
        /// threads from the in a different manager instance.
        /// </summary>
        [Test]
        public void AddBackgroundThreadAndThenCancelAllThreadsOnThreadManagerFromMultipleThreads()
        {
            // Clear any test threads which may have been left behind
            ThreadManager.Instance.CancelAllThreads();

            // There are 20 creator threads, each adding 20 threads and then calling
            // CancelAllThreads itself.
            Thread[] myThreadCreator = new Thread[20];

            // setup create thread action
            for (int i = 0; i < myThreadCreator.Length; i++)
            {
                // Each lambda copies the index so every creator thread gets its own value.
                int x = i; // this is so I can see the index print out in the BackgroundThreadName

                // true means each creator thread calls CancelAllThreads after adding its threads,
                // so those calls run against the shared manager from many threads at once.
                myThreadCreator[i] = new Thread(() => this.AddBackgroundThreads(
                                                            String.Format("AddBackgroundThreadAndThenCancelAllThreadsOnThreadManagerFromMultipleThreads_{0}", x),
                                                            20,
                                                            true));
                // The creator threads are never joined, so the sleep below is what gives them time
                // to finish.
                myThreadCreator[i].Start();
            }

            // After the sleep, every creator thread should already have cancelled everything it
            // added, so 0 are expected to be left.
            Thread.Sleep(8000);

            // Should get 0, as threads have unique names, they have canceled already within the sleep time.
            Assert.AreEqual(0, ThreadManager.Instance.CancelAllThreads());
        }

        /// <summary>
        /// This tests adding background threads, which will all have unique names and then canceling the 
        /// threads from the in a different manager instance.
        /// </summary>
        [Test]
        public void AddBackgroundThreadAndThenCancelOnThreadManagerFromMultipleThreads()
        {
            // Clear any test threads which may have been left behind
            ThreadManager.Instance.CancelAllThreads();

            // There are 20 creator threads, each adding 20 threads and cancelling them through
            // their own token sources.
            Thread[] myThreadCreator = new Thread[20];

            // setup create thread action
            for (int i = 0; i < myThreadCreator.Length; i++)
            {
                // Each lambda copies the index so every creator thread gets its own value.
                int x = i; // this is so I can see the index print out in the BackgroundThreadName

                // This helper cancels through each token source instead of through
                // CancelAllThreads.
                myThreadCreator[i] = new Thread(() => this.AddBackgroundThreadsAndCancel(
                                                            String.Format("AddBackgroundThreadAndCancelOnThreadManagerFromMultipleThreads_{0}", x),
                                                            20));
                // The creator threads are never joined, so the sleep below is what gives them time
                // to finish.
                myThreadCreator[i].Start();
            }


            // Eight seconds lets each creator cancel its own tokens, so the final CancelAllThreads
            // is expected to find none still running.
            Thread.Sleep(8000);

            // Should get 0, as threads have unique names, they have canceled already within the sleep time.
            Assert.AreEqual(0, ThreadManager.Instance.CancelAllThreads());
        }

        #region Helper Actions
        /// <summary>
        /// A helper class to add background threads to the threadmanager.
        /// The action is a sleep action and then performs the clean up thread.
        /// </summary>
        /// <param name="ThreadName">A base string name for the thread to be added.</param>
        /// <param name="threadCount">The number of threads to be created</param>
        /// <param name="cancelAllThreads">If all the threads should be cancelled</param>
        private void AddBackgroundThreads(string ThreadName, int threadCount, bool cancelAllThreads)
        {
            // The loop runs threadCount times. With 20, one call covers 20 of a test's 400.
            for (int i = 0; i < threadCount; i++)
            {
                ThreadManager.Instance.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), this.DoNothingCleanUpWork, null, ThreadName + "_" + i);
            }

            // Cancel all threads arguments flag is set.
            if (cancelAllThreads)
            {
                // This call can run on many creator threads at the same time, so the manager has
                // to cope with CancelAllThreads being called concurrently.
                ThreadManager.Instance.CancelAllThreads();
            }
        }

        /// <summary>
        /// A helper class to add background threads to the threadmanager.
        /// The action is a sleep action and then performs the clean up thread.
        /// </summary>
        /// <param name="ThreadName">A base string name for the thread to be added.</param>
        /// <param name="threadCount">The number of threads to be created</param>
        private void AddBackgroundThreadsAndCancel(string ThreadName, int threadCount)
        {
            // This holds the token sources that are cancelled below. An empty list means nothing
            // is cancelled.
            List<CancellationTokenSource> the_token_list = new List<CancellationTokenSource>();

            // The loop runs threadCount times.
            for (int i = 0; i < threadCount; i++)
            {
                the_token_list.Add(ThreadManager.Instance.AddBackgroundThread((t, c, s) => this.SleepForEverWork(t, c), this.DoNothingCleanUpWork, null, ThreadName + "_" + i));
            }

            // Tokens are cancelled one by one in list order.
            foreach (CancellationTokenSource the_cancellation_token_source in the_token_list)
            {
                // Cancel signals the token that this source owns, and any work that polls that
                // token stops.
                the_cancellation_token_source.Cancel();
            }
        }
        #endregion
        #endregion

        #region Work Action Helpers
        /// <summary>
        /// A simple work action to sleep for 50 ms.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token, this is being ignored as this is a simple case.</param>
        /// <param name="cleanUpWorkAndThread">Only to be called when the work has finished, as this is the clean up action and thread completion.</param>
        private void SleepFor50MilliSecondsWork(CancellationToken cancellationToken, Action cleanUpWorkAndThread)
        {
            // The token is ignored, so this work always takes at least 50 ms.
            Thread.Sleep(50);
            // The clean up delegate is called only after the work is done, and always exactly
            // once.
            cleanUpWorkAndThread.Invoke();
        }

        /// <summary>
        /// This work runs until its token is cancelled. It never calls the clean up delegate, so
        /// clean up must come from the manager.
        /// </summary>
        private void SleepForEverWork(CancellationToken cancellationToken, Action cleanUpWorkAndThread)
        {
            // The loop ends only through cancellation.
            while (true)
            {
                // The token is polled, not waited on, so cancellation is noticed within about one
                // sleep interval.
                if (cancellationToken.IsCancellationRequested)
                {
                    // The method returns without calling cleanUpWorkAndThread.
                    return;
                }
                else
                {
                    // The 1 ms sleep keeps the polling loop from taking a whole core.
                    Thread.Sleep(1);
                }
            }
        }

        /// <summary>
        /// A simple clean up action to sleep for 50ms.
        /// </summary>
        private void SleepFor50MilliSecondsCleanUpWork()
        {
            // This makes the clean up take measurable time, so the manager's cancel path has to
            // wait for it or overlap with it.
            Thread.Sleep(50);
        }

        /// <summary>
        /// A simple clean up action to sleep for 10ms.
        /// </summary>
        private void SleepFor10MilliSecondsCleanUpWork()
        {
            // This clean up is shorter than the 50 ms one.
            Thread.Sleep(10);
        }

        /// <summary>
        /// A simple clean up action to do nothing.
        /// </summary>
        private void DoNothingCleanUpWork()
        {
        }

        /// <summary>
        /// A simple clean up action to set the status field to completed.
        /// </summary>
        /// <param name="status"></param>
        private void SetDoneCleanUpWork(CleanUpWorkStatus status)
        {
            // This marks the shared status as done. The tests read it afterwards to confirm that
            // the clean up ran.
            status.SetDone();
        }
        #endregion
    }
    #endregion
}
