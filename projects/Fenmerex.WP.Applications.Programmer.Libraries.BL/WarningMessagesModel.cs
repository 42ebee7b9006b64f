/*
 * Holds one warning text, starting as an empty string rather than null.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class WarningMessagesModel : IWarningMessagesModel
    {
        public string Message { get; set; } = string.Empty;
    }
}
