/*
 * Defines the settings contract for one tacho model, with every parameter typed as a string.
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    /// <summary>
    /// Parameters of this model held as text.
    /// </summary>
    public interface IReadModifySre8400
    {
        string ScaleType { get; set; }
        string Overspeed { get; set; }
        string IgnitionOnRecord { get; set; }
        string PulsesPerRev { get; set; }
        string LowPowerBand { get; set; }
        string EconomyBand { get; set; }
        string PoorEconomyBand { get; set; }
        /// <summary>
        /// The only status flag here; unlike the K1319 and Egk100 models, this one has no ReadFlag
        /// or ReceivedData.
        /// </summary>
        bool Error { get; set; }
    }
}
