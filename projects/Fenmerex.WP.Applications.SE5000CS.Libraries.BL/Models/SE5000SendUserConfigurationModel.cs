/*
 * Writes a list of configuration parameters for one tachograph. It uses a new
 * SE5000CreateNewConfigurationDataProvider built from the tacho given at construction, together
 * with the interface comms.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    public class SE5000SendUserConfigurationModel : ISE5000WriteUserConfigurationModel
    {
        private ISE5000CreateNewConfigurationDataProvider configurationDataProvider;
        protected readonly IInterfaceComms interfaceComms;
        protected readonly ITachographInformation tacho;


        #region Constructor

        public SE5000SendUserConfigurationModel(IInterfaceComms interfaceComms, ITachographInformation tachoType)
        {
            this.interfaceComms = interfaceComms;
            tacho = tachoType;
        }
        #endregion

        /// <summary>
        /// Returns the provider's tuple unchanged: the number of parameters and the number left
        /// unvalidated.
        /// </summary>
        public (int numParams, int unvalidatedParams) SaveAllConfigurationParameters(List<ISE5000ConfigurationParameter> parameters)
        {
            // A new provider is built for every save and replaces the one held before.
            configurationDataProvider = new SE5000CreateNewConfigurationDataProvider(tacho);

            return configurationDataProvider.SaveAllConfigurationParameters(interfaceComms, parameters);
        }

    }
}
