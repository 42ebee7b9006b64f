using System.ComponentModel;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums
{

    /// <summary>
    /// Defines the types of tachograph manufacturers.
    /// This enum is defined as the primary key for the LookUp_Tacho_Version table.
    /// </summary>
    public enum LookUpTachoVersionId : ushort
    {
        /// <summary>
        /// Declaration order is not value order; Empty is 0 and so is the default. Values are table
        /// keys, so a new model needs a fresh unused value.
        /// </summary>
        [Description("SE 5000")] SreSE5000 = 1,
        [Description("SE 5000 Connekt")] SreSE5000_Connekt = 8,
        [Description("SE 24xx")] Sre2400 = 5,
        [Description("SE 2200")] Sre2200 = 7,
        [Description("DTCO 1381")] Quarirex1381 = 2,
        [Description("DTCO 1381 1c")] Quarirex1381_1C = 9,
        [Description("DTCO 1324")] Quarirex1324 = 6,
        [Description("Actia")] Actia = 3,
        [Description("Efkon")] Efkon = 4,
        [Description("-Empty-")] Empty = 0,
        Ignore = 10,
        LookupVersionByNonPersistentParameters = 11,
        Special2200 = 12,
        Special2400WithNoCustomerType = 13,
    }
}
