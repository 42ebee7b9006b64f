/*
 * Message carrying a DateTimeWrapper system time. The value is stored in a readonly field by the
 * constructor and can afterwards only be read through SystemTime.
 */
using Fenmerex.WP.Common.XCut.DTO;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public class ClockTestSyncTimeMessage
    {
        #region Member Param
        /// <summary>
        /// Readonly, so the reference cannot be replaced after construction.
        /// </summary>
        private readonly DateTimeWrapper _systemTime;
        #endregion

        #region Constructor(s)
        public ClockTestSyncTimeMessage(DateTimeWrapper systemTime)
        {
            _systemTime = systemTime;
        }
        #endregion

        #region Public properties

        public DateTimeWrapper SystemTime
        {
            get { return _systemTime; }
        }

        #endregion
    }
}
