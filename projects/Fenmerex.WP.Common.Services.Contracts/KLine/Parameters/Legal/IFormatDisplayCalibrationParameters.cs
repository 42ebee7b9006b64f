/*
 * Declares the read side of the calibration parameters. It has the same twenty methods as the
 * Annex 1B display contract, plus six more. FormatVrn also takes a text encoding, and
 * FormatEcuInstallationDate also needs the tacho version and an isDC flag. The last five methods
 * take only the connection.
 */
using System;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal
{
    /// <summary>
    /// Contract of FormatDisplayCalibrationParameters (part 059), written from its implementer and callers (no part holds it).
    /// </summary>
    public interface IFormatDisplayCalibrationParameters
    {
        string FormatTimeDateOffset(IInterfaceComms boardComms, string tacho);
        string FormatTime(IInterfaceComms boardComms, string tacho);
        string FormatDate(IInterfaceComms boardComms, string tacho);
        string FormatTimeOffset(IInterfaceComms boardComms, string tacho);
        byte[] FormatTimeDate(IInterfaceComms boardComms, string tacho);
        uint FormatTimeDate1324(IInterfaceComms boardComms, string tacho);
        uint FormatTimeOffset1324(IInterfaceComms boardComms, string tacho);
        ushort FormatWfactor(IInterfaceComms boardComms, string tacho);
        ushort FormatKfactor(IInterfaceComms boardComms, string tacho);
        uint FormatOdometer(IInterfaceComms boardComms, string tacho);
        decimal FormatOdometerToKm(IInterfaceComms boardComms, string tacho);
        ushort FormatLFactor(IInterfaceComms boardComms, string tacho);
        string FormatTyreSize(IInterfaceComms boardComms, string tacho);
        byte[] FormatNextCalDate(IInterfaceComms boardComms, string tacho);
        string FormatVehRegNation(IInterfaceComms boardComms, string tacho);
        /// <summary>
        /// Callers that omit encoding get "iso-8859-1". C# takes that default from the type the
        /// call is made through, so a call through the implementing class uses that class's own
        /// default.
        /// </summary>
        string FormatVrn(IInterfaceComms boardComms, string tacho, string encoding = "iso-8859-1");
        ushort FormatSpeedAuthorised(IInterfaceComms boardComms, string tacho);
        string FormatVin(IInterfaceComms boardComms, string tacho);
        string FormatDsrcSerialNumber(IInterfaceComms boardComms, string tacho);
        string FormatMotionSensorSerialNumber(IInterfaceComms boardComms, string tacho);
        string FormatEcuInstallationDate(IInterfaceComms boardComms, string tacho, string tachoVersion, bool isDC);
        /// <summary>
        /// From here on no tacho argument is passed, so results cannot depend on the tacho
        /// identifier through this contract.
        /// </summary>
        string FormatRepairShopCode(IInterfaceComms boardComms);
        string FormatProgrammingDate(IInterfaceComms boardComms);
        string FormatDSRCCertID(IInterfaceComms boardComms);
        string FormatCalibrationDate(IInterfaceComms boardComms);
        string FormatCalibrationEquipmentSWNumber(IInterfaceComms boardComms);
    }
}
