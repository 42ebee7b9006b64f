/*
 * Builds TimerWaitMessageDefinition values in one of two shapes. Both set CurrentWaitMessage to
 * the first message, so the text to show is defined before any switch happens.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.PL.ViewModelHelpers
{
    public static class TimerWaitMessageFactory
    {
        /// <summary>
        /// Two-message form: sets HasDualWaitMessage and stores the switch interval in seconds
        /// exactly as given, with no range check.
        /// </summary>
        public static TimerWaitMessageDefinition CreateXSecondDualTimerWaitMessage(int messageSwitchInterval,
            string firstWaitMessage,
            string secondWaitMessage,
            EnumErrorCode timeoutExceptionErrorCode)
        {
            return new TimerWaitMessageDefinition
            {
                HasDualWaitMessage = true,
                MessageSwitchIntervalInSeconds = messageSwitchInterval,
                FirstWaitMessage = firstWaitMessage,
                SecondWaitMessage = secondWaitMessage,
                CurrentWaitMessage = firstWaitMessage,
                TimeoutExceptionErrorCode = timeoutExceptionErrorCode
            };
        }

        /// <summary>
        /// Single-message form: HasDualWaitMessage, SecondWaitMessage and the interval keep their
        /// defaults of false, null and zero.
        /// </summary>
        public static TimerWaitMessageDefinition CreateXSecondTimerWaitMessage(
            string firstWaitMessage,
            EnumErrorCode timeoutExceptionErrorCode)
        {
            return new TimerWaitMessageDefinition
            {
                FirstWaitMessage = firstWaitMessage,
                CurrentWaitMessage = firstWaitMessage,
                TimeoutExceptionErrorCode = timeoutExceptionErrorCode
            };
        }
    }
}
