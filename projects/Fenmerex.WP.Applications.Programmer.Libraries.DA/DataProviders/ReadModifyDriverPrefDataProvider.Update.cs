using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.XCut.Enum;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// The single-parameter writer the save switch of ReadModifyDriverPrefDataProvider calls (each other
    /// read/modify provider of part 134 has its own): every driver-preference setting it writes is one byte,
    /// sent to the setting's identifier.
    /// </summary>
    public partial class ReadModifyDriverPrefDataProvider
    {
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value, ReadModifyParameterType paramType)
            => new FormatSendDriverPreferenceParameters().FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
    }
}
