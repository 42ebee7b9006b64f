using System;
namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Can Bus Data Type
    /// </summary>
    [CLSCompliant(false)]
    public enum EnumCanBusDataType : uint
    {
        /// <summary>
        /// Standard Tachograph message Id
        /// </summary>
        Tco1Message = 0x67EA6CEE,
        /// <summary>
        /// Standard Date/Time message Id
        /// </summary>
        TimeDateMessage = 0xC7EAE6EE,
        /// <summary>
        /// Standard distance message Id
        /// </summary>
        DistanceMessage = 0xC7EAC1EE,

        /// <summary>
        /// Tachograph fast message for ERSL
        /// </summary>
        Tco1MessageFast = 0x76000000,
        /// <summary>
        /// Fast date/time message for ERSL
        /// </summary>
        TimeDateMessageFast = 0xB6000000,
        /// <summary>
        /// Fast distance message for ERSL
        /// </summary>
        DistanceMessageFast = 0x96000000,

        /// <summary>
        /// Standard PRG Diagnostic response message Id
        /// </summary>
        DiagResponseMessage = 0xE6CA177E,
        /// <summary>
        /// Standard PRG DSRC response message Id
        /// </summary>
        DsrcResponseMessage = 0xC7EACA7E,
        /// <summary>
        /// Standard PRG DSRC Serial response message Id
        /// </summary>
        DsrcSerialResponse = 0xC7EB107E,

        /// <summary>
        /// DC PRG Diagnostic response message Id
        /// </summary>
        DcDiagResponseMessage = 0xC6CA175D,
        /// <summary>
        /// DC PRG DSRC response message Id
        /// </summary>
        DcDsrcResponseMessage = 0xC7EB015D,
        /// <summary>
        /// DC PRG DSRC Serial response message Id
        /// </summary>
        DcDsrcSerialResponse = 0xC7EB105D,

        /// <summary>
        /// PRG Diagnostic response for ERSL message Id
        /// </summary>
        AltDiagResponseMessage = 0xC6CA177E
    }
}
