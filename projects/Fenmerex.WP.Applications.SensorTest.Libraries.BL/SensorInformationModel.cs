/*
 * Exposes sensor information from a SensorInformationDataProvider and ties the provider's lifetime
 * to this model. GetSensorInfo forwards each call to the provider, and disposing the model through
 * DisposableObject disposes the provider.
 */
using System;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataModels;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models
{
    public class SensorInformationModel : DisposableObject, ISensorInformationModel
    {
        private SensorInformationDataProvider _dataProvider;

        public SensorInformationModel(ISensorInformationDataProvider provider)
        {
            if (provider != null)
            {
                // The cast requires the concrete SensorInformationDataProvider; any other
                // ISensorInformationDataProvider implementation throws InvalidCastException, and
                // null is rejected in the else branch.
                _dataProvider = (SensorInformationDataProvider)provider;
            }
            else
            {
                throw new ArgumentNullException("provider", "SensorInformationModel instance created with null provider");
            }
        }

        #region ISensorInformationModel Members

        public SensorInfo GetSensorInfo()
        {
            return _dataProvider.GetSensorInfo();
        }

        #endregion

        #region DisposableObject Members

        /// <summary>
        ///     Override this to disposed of any managed resources in derived classes.
        /// </summary> <remarks>It is mandatory to override this for derived objects.</remarks>
        protected override void DisposeOfManagedObjects()
        {
            // Disposing the model disposes the provider too, so a provider shared with other code
            // is closed for that code as well.
            _dataProvider.Dispose();
        }
        #endregion
    }
}
