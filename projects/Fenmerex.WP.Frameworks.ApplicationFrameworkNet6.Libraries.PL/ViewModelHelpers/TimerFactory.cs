/*
 * Builds TimerDefinition values preset for common cases; the one factory here gives a descending
 * timer counting in seconds from the given duration.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.PL.ViewModelHelpers
{
    public static class TimerFactory
    {
        public static TimerDefinition CreateXSecondDescTimer(int duration)
        {
            return new TimerDefinition
            {
                CountDirection = TimerCountDirection.Descending,
                UnitInterval = TimerUnitInterval.Seconds,
                Duration = duration
            };
        }
    }
}
