// Declared in no part: the models of the card/VU download and wireless diagnostics pages (part 193), which show their
// descriptions only and call nothing on their models.
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Models
{
    public class CardAndVuDownloadModel : ICardAndVuDownloadModel
    {
    }

    public class WirelessDiagnosticsModel : IWirelessDiagnosticsModel
    {
    }
}
