/*
 * Declares the write side of the calibration parameters. It covers the Annex 1B send set and adds
 * FormatVehRegDate, FormatEcuInstallationDate and FormatPulsesPerRevOutputShaft. UInt16 and UInt32
 * are the same types as ushort and uint, so implementers of both send contracts can share value
 * handling.
 */
using System;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal
{
    /// <summary>
    /// Contract of FormatSendCalibrationParameters (part 059), written from its implementer and callers (no part holds it).
    /// </summary>
    public interface IFormatSendCalibrationParameters
    {
        bool FormatKfactor(IInterfaceComms boardComms, UInt16 value, string tacho, byte response);
        bool FormatWfactor(IInterfaceComms boardComms, UInt16 value, string tacho, byte response);
        bool FormatOdometer(IInterfaceComms boardComms, UInt32 value, string tacho, byte response);
        bool FormatVehRegDate(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatTimeDate(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatTimeOffset(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatLFactor(IInterfaceComms boardComms, UInt16 value, string tacho, byte response);
        bool FormatTyreSize(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatNextCalDate(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatVehRegNation(IInterfaceComms boardComms, string value, string tacho, byte response);
        /// <summary>
        /// codePage and encoding are separate defaults. Nothing ties them together, so passing only
        /// one leaves the other at its default value. Both defaults come from this declaration when
        /// the call goes through the interface.
        /// </summary>
        bool FormatVrn(IInterfaceComms boardComms, string value, string tacho, byte response, byte codePage = 1 /* Annex 1B code page ISO 8859-1 */, string encoding = "iso-8859-1");
        bool FormatSpeedAuthorised(IInterfaceComms boardComms, UInt16 value, string tacho, byte response);
        bool FormatVin(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatDsrcSerialNumber(IInterfaceComms boardComms, string value, string tacho, byte response);
        bool FormatPpr(IInterfaceComms boardComms, UInt16 value, string tacho, byte response);
        /// <summary>
        /// The argument order changes here. tacho comes before value, and the last byte is named
        /// serviceIdentifier, not response. Positional callers must follow this order, which the
        /// next method shares.
        /// </summary>
        bool FormatEcuInstallationDate(IInterfaceComms boardComms, string tacho, string tachoVersion, string value, byte serviceIdentifier, bool isDC);
        bool FormatPulsesPerRevOutputShaft(IInterfaceComms boardComms, string tacho, UInt16 value, byte serviceIdentifier);
    }
}
