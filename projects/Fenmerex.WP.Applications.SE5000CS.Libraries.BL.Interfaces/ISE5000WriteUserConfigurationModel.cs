/*
 * Saves a list of configuration parameters and returns a tuple with the total parameter count and
 * the number of unvalidated parameters.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface ISE5000WriteUserConfigurationModel
    {
        (int numParams, int unvalidatedParams) SaveAllConfigurationParameters(List<ISE5000ConfigurationParameter> parameters);
    }
}
