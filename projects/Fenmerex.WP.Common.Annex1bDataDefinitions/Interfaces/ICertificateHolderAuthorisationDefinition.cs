namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Equipment type 0x01 is a vehicle unit, 0x02 a motion sensor and 0x03 a card; 0x04 to 0xFF
    /// are reserved.
    /// </summary>
    interface ICertificateHolderAuthorisationDefinition
    {
        /// <summary>
        /// type of equipment the certification service is made for as follows:
        /// 0x01: digital tachograph vehicle unit
        /// 0x02: motion sensor
        /// 0x03: tachograph card
        /// 0x04 to 0xFF: RFU
        /// </summary>
        EquipmentTypeDefinition EquipmentType { get; set; }

        /// <summary>
        /// defined by ERCA
        /// </summary>
        byte[] TachographApplicationID { get; set; }
    }
}
