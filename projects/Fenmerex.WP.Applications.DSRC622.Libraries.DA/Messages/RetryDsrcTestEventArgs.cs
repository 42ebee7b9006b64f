/*
 * Carries a single flag, set by the constructor, saying whether the test run completed. Its public
 * setter lets any handler change the flag for later handlers.
 */
using System;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages
{
    public class RetryDsrcTestEventArgs : EventArgs
    {
        private bool _testRunComplete;

        public RetryDsrcTestEventArgs(bool testRunComplete)
        {
            TestRunComplete = testRunComplete;
        }

        public bool TestRunComplete
        {
            get
            {
                return _testRunComplete;
            }
            set
            {
                _testRunComplete = value;
            }
        }
    }
}
