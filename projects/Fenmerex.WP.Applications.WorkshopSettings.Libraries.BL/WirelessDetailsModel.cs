/*
 * Caches wireless details fetched from the data provider and passes PAN and channel changes on to
 * it. The cache starts as an empty WirelessDetails object and is replaced only by GetWirelessInfo
 * or the public setter.
 */
using System.ComponentModel.Composition;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class WirelessDetailsModel : IWirelessDetailsModel
    {
        private readonly IWirelessDetailsDataProvider _wirelessDetailsDataProvider;

        private IWirelessDetails wirelessDetails;

        /// <summary>
        /// Only stored and returned here; no method in this class reads it.
        /// </summary>
        private EnumWirelessSettingType fieldToEdit;

        public WirelessDetailsModel(IWirelessDetailsDataProvider wirelessDetailsDataProvider)
        {
            this._wirelessDetailsDataProvider = wirelessDetailsDataProvider;
            this.wirelessDetails = new WirelessDetails();
        }

        public IWirelessDetails WirelessDetails
        {
            get
            {
                return this.wirelessDetails;
            }

            set
            {
                this.wirelessDetails = value;
            }
        }

        public EnumWirelessSettingType FieldToEdit
        {
            get
            {
                return fieldToEdit;
            }

            set
            {
                fieldToEdit = value;
            }
        }

        #region public methods
        public IWirelessDetails GetWirelessInfo()
        {
            // Assigns through the property setter, so the cached instance is replaced as a whole
            // rather than updated field by field.
            this.WirelessDetails = this._wirelessDetailsDataProvider.ReturnWirelessDetails();

            return this.wirelessDetails;
        }

        /// <summary>
        /// Returns the provider's result without storing it, so WirelessDetails keeps the earlier
        /// values until GetWirelessInfo runs again.
        /// </summary>
        public IWirelessDetails SetWirelessPanChan(string panId, string chanId)
        {
            var wirelessSettings = this._wirelessDetailsDataProvider.SetWirelessPanChanID(panId, chanId);
                      

            return wirelessSettings;
        }

        #endregion


    }
}
