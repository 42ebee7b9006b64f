using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// the Ixladex bench clock test message
    /// </summary>
    public interface IIxladexBenchClockTestMessage
    {
        /// <summary>
        /// the clock test results
        /// </summary>
        ClockTestResultsArgs Result { get; }
    }
}
