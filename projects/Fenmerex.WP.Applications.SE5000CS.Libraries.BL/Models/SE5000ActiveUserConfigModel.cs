/*
 * Holds one ISE5000UserConfig in a settable property and implements ISE5000ActiveUserConfigModel
 * with no further logic.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    public class SE5000ActiveUserConfigModel : ISE5000ActiveUserConfigModel
    {
        public ISE5000UserConfig UserConfig { get; set; }
    }
}
