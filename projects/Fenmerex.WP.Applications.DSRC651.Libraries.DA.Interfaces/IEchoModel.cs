/*
 * Every member is nullable, so a value the result lacks reads as null. Check HasValue before using
 * it.
 */
namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces
{
    using System;

    /// <summary>One echo test result (implemented by EchoModel).</summary>
    public interface IEchoModel
    {
        int? StreamId { get; set; }
        int? MinimumSignalNoise { get; set; }
        int? MaximumSignalNoise { get; set; }
        int? AverageSignalNoise { get; set; }
        int? EchoSent { get; set; }
        int? EchoReceived { get; set; }
        DateTime? EchoTestTime { get; set; }
        /// <summary>
        /// Because this is nullable, null stays distinct from false.
        /// </summary>
        bool? NoSignal { get; set; }
    }
}
