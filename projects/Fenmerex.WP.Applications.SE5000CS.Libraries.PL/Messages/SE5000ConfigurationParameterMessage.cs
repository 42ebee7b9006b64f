/*
 * Wraps a list of configuration parameters as a message object; the constructor keeps the given
 * list reference itself rather than a copy, and the public setter lets callers replace it later.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Messages
{
    public class SE5000ConfigurationParameterMessage
    {
        public SE5000ConfigurationParameterMessage(List<ISE5000ConfigurationParameter> configParams)
        {
            ConfigParams = configParams;
        }

        public List<ISE5000ConfigurationParameter> ConfigParams { get; set; }
    }
}
