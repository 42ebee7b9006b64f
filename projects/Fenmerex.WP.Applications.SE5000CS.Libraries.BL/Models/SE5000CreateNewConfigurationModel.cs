/*
 * Fetches the configuration parameters for one tachograph. It builds a new
 * SE5000CreateNewConfigurationDataProvider from the tacho given at construction and passes it the
 * interface comms.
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
    public class SE5000CreateNewConfigurationModel : ISE5000CreateNewConfigurationModel
    {
        private ISE5000CreateNewConfigurationDataProvider _configurationDataProvider;
        protected readonly IInterfaceComms _interfaceComms;
        protected readonly ITachographInformation _tacho;


        #region Constructor

        public SE5000CreateNewConfigurationModel(IInterfaceComms interfaceComms, ITachographInformation tachoType)
        {
            _interfaceComms = interfaceComms;
            _tacho = tachoType;
        }        
        #endregion

        public List<ISE5000ConfigurationParameter> GetAllConfigurationParameters()
        {
            // A fresh provider is created on every call and replaces the one held in the field;
            // nothing else in this class reads the field.
            _configurationDataProvider = new SE5000CreateNewConfigurationDataProvider(_tacho);

            return _configurationDataProvider.GetAllConfigurationParameters(_interfaceComms);
        }

    }
}
