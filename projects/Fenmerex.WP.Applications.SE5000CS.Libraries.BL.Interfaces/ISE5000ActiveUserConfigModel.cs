/*
 * Holds the active user configuration, which can be read and replaced through a single property.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface ISE5000ActiveUserConfigModel
    {
        ISE5000UserConfig UserConfig { get; set; }

    }
}
