/*
 * Value type for the wait text shown while a timer runs: one or two messages, the seconds between
 * switches, the message now shown, and the timeout error code.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.PL.ViewModelHelpers
{
    #region Timer Wait Message Definition

    public struct TimerWaitMessageDefinition
    {
        public bool HasDualWaitMessage;

        public int MessageSwitchIntervalInSeconds;
        public string FirstWaitMessage;
        public string SecondWaitMessage;
        public string CurrentWaitMessage;
        public EnumErrorCode TimeoutExceptionErrorCode;
    }
    #endregion
}
