/*
 * Carries clock test results as a message; it can only be created inside this assembly and its
 * Result cannot be changed afterwards.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public class IxladexBenchClockTestMessage : IIxladexBenchClockTestMessage
    {
        internal IxladexBenchClockTestMessage(ClockTestResultsArgs result)
        {
            Result = result;
        }

        public ClockTestResultsArgs Result { get; private set; }
    }
}
