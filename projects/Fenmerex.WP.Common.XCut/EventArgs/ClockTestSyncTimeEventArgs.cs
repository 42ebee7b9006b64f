/*
 * Passes a single DateTimeWrapper system time to handlers; it is given at construction and exposed
 * read-only.
 */
using System;
using Fenmerex.WP.Common.XCut.DTO;

namespace Fenmerex.WP.Common.XCut.EventArgs
{
    public class ClockTestSyncTimeEventArgs : System.EventArgs
    {
        private DateTimeWrapper _systemTime;
        public DateTimeWrapper SystemTime
        {
            get { return _systemTime; }
        }

        public ClockTestSyncTimeEventArgs(DateTimeWrapper systemTime)
        {
            _systemTime = systemTime;
        }
    }
}
