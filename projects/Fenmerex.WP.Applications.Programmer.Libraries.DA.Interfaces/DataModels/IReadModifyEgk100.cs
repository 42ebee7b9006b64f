/*
 * Read-modify values kept as strings next to the raw ReceivedData bytes, with ReadFlag and Error
 * flags. Every member is settable, and any parsing of the text falls to the holder.
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface IReadModifyEgk100
    {
        string KFactor { get; set; }
        string PulsesPerRev { get; set; }
        string LowPowerBand { get; set; }
        string EconomyBand { get; set; }
        string PoorEconomyBand { get; set; }
        byte[] ReceivedData { get; set; }
        bool ReadFlag { get; set; }
        bool Error { get; set; }
    }
}
