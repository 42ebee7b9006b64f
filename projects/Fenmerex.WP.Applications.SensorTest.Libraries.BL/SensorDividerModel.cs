/*
 * Forwards sensor divider reads and writes unchanged to an injected data provider, and disposes
 * that provider when the model is disposed.
 */
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models
{
    public class SensorDividerModel:DisposableObject,ISensorDividerModel
    {
        #region Fields

        /// <summary>
        /// Ownership of the provider passes to the model, since disposing the model disposes it.
        /// </summary>
        private ISensorDividerDataProvider _dataProvider;
        #endregion

        #region Constructor
        public SensorDividerModel(ISensorDividerDataProvider provider)
        {
            _dataProvider = provider;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The provider's value is returned as is, including null.
        /// </summary>
        public int? GetDivider()
        {
            return _dataProvider.GetDivider();
        }

        public bool SetDivider(EnumSensorDividerRatio divider)
        {
            return _dataProvider.SetDivider(divider);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Any other holder of the same provider instance finds it disposed after this runs.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            _dataProvider.Dispose();
        }
        #endregion
    }
}
