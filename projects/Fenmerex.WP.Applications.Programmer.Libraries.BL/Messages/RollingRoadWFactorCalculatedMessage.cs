/*
 * Carries a calculated rolling-road W-factor as a read-only int. No range check is made, so any
 * value passed in, negative included, is reported as given.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    /// <summary>
    /// Rolling road w-factor calculated.
    /// </summary>
    internal sealed class RollingRoadWFactorCalculatedMessage : IRollingRoadWFactorCalculatedMessage
    {
        internal RollingRoadWFactorCalculatedMessage(int wfactor)
        {
            WFactor = wfactor;
        }

        public int WFactor { get; private set; }
    }
}
