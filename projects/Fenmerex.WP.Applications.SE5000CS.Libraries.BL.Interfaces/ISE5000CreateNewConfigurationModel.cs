/*
 * Supplies the full list of configuration parameters used to build a new user configuration.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface ISE5000CreateNewConfigurationModel
    {
        List<ISE5000ConfigurationParameter> GetAllConfigurationParameters();
    }
}
