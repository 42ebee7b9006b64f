// Project-own type that no part declares; written from its caller (059 FormatDisplayAnnex1bParameters).
// Each member is the identifier the caller names in its error data (SupportingData = "digital_RDI_xx"),
// so its value is taken from that digital_RDI_xx member of part 155's KlineDigitalRDITypes.
using RDI = Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal
{
    /// <summary>
    /// Annex 1B record data identifiers read by FormatDisplayAnnex1bParameters.
    /// </summary>
    public enum EnumKLineDigital
    {
        Time_Date = RDI.digital_RDI_TD,
        High_Res_Total_Vehicle_Distance = RDI.digital_RDI_HRTVD,
        K = RDI.digital_RDI_KF,
        L = RDI.digital_RDI_LF,
        W = RDI.digital_RDI_WVCF,
        Tyre_Size = RDI.digital_RDI_TS,
        Next_Calibration_Date = RDI.digital_RDI_NCD,
        Speed_Authorised = RDI.digital_RDI_SA,
        Vehicle_Registration_Number_and_Nation = RDI.digital_RDI_RMS,
        Vehicle_Registration_Number = RDI.digital_RDI_VRN,
        Vehicle_ID_Number = RDI.digital_RDI_VIN
    }
}
