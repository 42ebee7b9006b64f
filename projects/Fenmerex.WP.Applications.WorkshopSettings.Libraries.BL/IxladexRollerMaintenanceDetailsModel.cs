/*
 * Exposes roller maintenance details held in a cached field that starts as an empty
 * IxladexRollerMaintenanceDetails. Each GetIxladexMaintenanceInfo call replaces the field with the
 * provider's result, so reading the property before that call gives the empty default, not stored
 * data. SetMaintenanceDetails writes through the provider and returns its result without updating
 * the cached field, so the property keeps the old details until the next Get call.
 */
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    /// <summary>
    /// Model - responsible for providing access to roller maintenance information.
    /// </summary>
    public class IxladexRollerMaintenanceDetailsModel : IIxladexRollerMaintenanceDetailsModel
    {
        #region Fields

        private readonly IIxladexRollerMaintenanceDetailsDataProvider _ixladexRollerMaintenanceDetailsDataProvider;
        /// <summary>
        /// Cached details, not null after construction unless a null is later assigned through the
        /// setter or by the provider's result.
        /// </summary>
        private IIxladexRollerMaintenanceDetails ixladexRollerMaintenanceDetails;

        #endregion

        #region Instance constroctor.

        public IxladexRollerMaintenanceDetailsModel(IIxladexRollerMaintenanceDetailsDataProvider 
                                                       ixladexRollerMaintenanceDetailsDataProvider)
        {
            _ixladexRollerMaintenanceDetailsDataProvider = ixladexRollerMaintenanceDetailsDataProvider;
            ixladexRollerMaintenanceDetails = new IxladexRollerMaintenanceDetails();
        }

        #endregion
        
        public IIxladexRollerMaintenanceDetails IxladexRollerMaintenanceDetails
        {
            get
            {
                return ixladexRollerMaintenanceDetails;
            }
            set
            {
                ixladexRollerMaintenanceDetails = value;
            }
        }

        /// <summary>
        /// Only stored here; no method in this class reads it.
        /// </summary>
        public EnumIxladexMaintenanceType FieldToEdit { get; set; }

        public IIxladexRollerMaintenanceDetails GetIxladexMaintenanceInfo()
        {
            ixladexRollerMaintenanceDetails = _ixladexRollerMaintenanceDetailsDataProvider.ReturnIxladexRollerMaintenance();
            return ixladexRollerMaintenanceDetails;
        }

        public IIxladexRollerMaintenanceDetails SetMaintenanceDetails(uint total, uint current)
        {
           // total and current are uint, so negative values cannot be passed, and this method does
           // not check that current stays within total.
           IIxladexRollerMaintenanceDetails details = this._ixladexRollerMaintenanceDetailsDataProvider.SetMaintenanceDetails(total, current);
           return details;
        }
    }
}
