// Project-own type that no part declares; written from its one caller (059 FormatSendCalibrationParameters.FormatVrn).
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal
{
    /// <summary>
    /// Annex 1B code page byte sent in front of a vehicle registration number
    /// (1 = ISO/IEC 8859-1, matching FormatVrn's default encoding "iso-8859-1").
    /// </summary>
    public enum CodePage : byte
    {
        ISO_8859_1 = 1
    }
}
