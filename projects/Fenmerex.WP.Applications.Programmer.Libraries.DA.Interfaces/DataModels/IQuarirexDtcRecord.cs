/*
 * One DTC record kept as raw numbers: three settable byte fields and two settable uint date-time
 * values.
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface IQuarirexDtcRecord
    {
        byte QuarirexMemCode { get; set; }
        byte DtcActive { get; set; }
        byte DtcOccurrances { get; set; }
        uint DtcDateTime1 { get; set; }
        uint DtcDateTime2 { get; set; }
    }
}
