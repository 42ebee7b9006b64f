/*
 * Builds timer settings: TimerDefinition counts down in whole seconds from the given duration,
 * which is stored without any check, so zero or negative values pass straight through.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModelHelpers
{
    public static class TimerFactory
    {
        public static TimerDefinition CreateXSecondDescTimer(int duration)
        {
            return new TimerDefinition
            {
                CountDirection = TimerCountDirection.Descending, 
                UnitInterval = TimerUnitInterval.Second,
                Duration = duration
            };
        }
    }

    public struct TimerDefinition
    {
        public TimerUnitInterval UnitInterval;
        public int Duration;
        public TimerCountDirection CountDirection;
    }
}
