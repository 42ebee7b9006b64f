/*
 * Runs an empty action through ThreadTaskFactory.Instance with a second delegate. It checks that
 * the task finishes within five seconds and that the second delegate does not run when the action
 * ends normally.
 */
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using NUnit.Framework;

namespace Fenmerex.WP.Common.XCut.Tests
{
    [TestFixture]
    public class ThreadTaskFactoryTests
    {
        [Test]
        public void WaitingOnAFinishedActionReturns()
        {
            var cleanedUp = false;
            var task = ThreadTaskFactory.Instance.StartNew(() => { }, () => cleanedUp = true);

            Assert.IsTrue(task.Wait(5000));
            Assert.IsFalse(cleanedUp);
        }
    }
}
