/*
 * Packs wait-message text and a timeout error code into a TimerWaitMessageDefinition. The dual
 * factory sets two messages and the interval for switching between them. The single factory leaves
 * HasDualWaitMessage false, the interval at 0 and SecondWaitMessage null. Both factories start
 * CurrentWaitMessage at the first message.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModelHelpers
{
    public static class TimerWaitMessageFactory
    {
        public static TimerWaitMessageDefinition CreateXSecondDualTimerWaitMessage(int messageSwitchInterval,
            string firstWaitMessage, string secondWaitMessage, EnumErrorCode timeoutExceptionErrorCode)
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

        public static TimerWaitMessageDefinition CreateXSecondTimerWaitMessage(string firstWaitMessage,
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

    public struct TimerWaitMessageDefinition
    {
        public bool HasDualWaitMessage;
        /// <summary>
        /// Only the dual factory sets this, and it takes the value as given, with no check for zero
        /// or negative seconds.
        /// </summary>
        public int MessageSwitchIntervalInSeconds;
        public string FirstWaitMessage;
        public string SecondWaitMessage;
        public string CurrentWaitMessage;
        public EnumErrorCode TimeoutExceptionErrorCode;
    }
}
