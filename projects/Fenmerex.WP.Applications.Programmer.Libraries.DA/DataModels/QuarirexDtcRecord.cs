/*
 * Holds one Quarirex DTC record as settable properties: a memory code, an active value and an
 * occurrence count as bytes, plus two unsigned 32-bit date-time values.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    public class QuarirexDtcRecord : IQuarirexDtcRecord
    {
        #region Implementation of IQuarirexDtcRecord

        public byte   QuarirexMemCode { get; set; }
        public byte   DtcActive { get; set; }
        public byte   DtcOccurrances { get; set; }
        public uint DtcDateTime1 { get; set; }
        public uint DtcDateTime2 { get; set; }
        #endregion
    }
}
