/*
 * Declares the write side of the Annex 1B parameters. Each method takes the connection, the value
 * to send, the tacho identifier and a response byte, and returns a bool. The value types match the
 * read contracts: ushort for the factors and speed, uint for the odometer, and strings for time,
 * date, names and serial numbers.
 */
using System;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal
{
    /// <summary>
    /// Contract of FormatSendAnnex1bParameters (part 059), written from its implementer and callers (no part holds it).
    /// </summary>
    public interface IFormatSendAnnex1bParameters
    {
        /// <summary>
        /// The response byte is passed through unchanged. Which value counts as success, and what
        /// the returned bool reports, is up to the implementer.
        /// </summary>
        bool FormatKfactor(IInterfaceComms boardComms, ushort value, string tacho, byte response);
        bool FormatWfactor(IInterfaceComms boardComms, ushort value, string tacho, byte response);
        bool FormatOdometer(IInterfaceComms boardComms, uint value, string tacho, byte response);
        bool FormatTimeDate(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatTimeOffset(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatLFactor(IInterfaceComms boardComms, ushort value, string tacho, byte response);
        bool FormatTyreSize(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatNextCalDate(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatVehRegNation(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatVrn(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatSpeedAuthorised(IInterfaceComms boardComms, ushort value, string tacho, byte response);
        bool FormatVin(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatDsrcSerialNumber(IInterfaceComms boardComms, string value, string tacho, byte response);
        /// <summary>
        /// FormatPpr has no matching read method in either display contract.
        /// </summary>
        bool FormatPpr(IInterfaceComms boardComms, ushort value, string tacho, byte response);
    }
}
