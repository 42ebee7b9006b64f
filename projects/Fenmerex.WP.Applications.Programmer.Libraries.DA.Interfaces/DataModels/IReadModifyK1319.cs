/*
 * Read-modify snapshot that keeps eight values as strings, including three date values, next to
 * the raw ReceivedData bytes and the ReadFlag and Error flags. Every member is settable, and any
 * parsing of that text falls to the holder.
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface IReadModifyK1319
    {
        string KFactor { get; set; }
        string Odometer { get; set; }
        string Overspeed { get; set; }
        string SpeedUnits { get; set; }
        string CalibrationIdent { get; set; }
        string CalibrationDate { get; set; }
        string InstallDate { get; set; }
        string ClockSpeed { get; set; }
        byte[] ReceivedData { get; set; }
        bool ReadFlag { get; set; }
        bool Error { get; set; }
    }
}
