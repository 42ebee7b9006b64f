/*
 * Plain value type holding a timer's tick unit, its duration and whether it counts up or down.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.PL.ViewModelHelpers
{
    #region Timer Definition

    public struct TimerDefinition
    {
        public TimerUnitInterval UnitInterval;
        public int Duration;
        public TimerCountDirection CountDirection;
    }
    #endregion
}
