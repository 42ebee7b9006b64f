/*
 * Has the same members as IDriverCardApplicationIdentificationDefinition plus
 * NoOfCalibrationRecords, so eight settable definition objects instead of seven.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IWorkshopCardApplicationIdentificationDefinition
    {
        CardActivityLengthRangeDefinition ActivityStructureLength { get; set; }
        CardStructureVersionDefinition CardStructureVersion { get; set; }
        /// <summary>
        /// The same type is used for CalibrationPointerNewestRecord in
        /// IWorkshopCardCalibrationDataDefinition.
        /// </summary>
        NoOfCalibrationRecordsDefinition NoOfCalibrationRecords { get; set; }
        NoOfCardPlaceRecordsDefinition NoOfCardPlaceRecords { get; set; }
        NoOfCardVehicleRecordsDefinition NoOfCardVehicleRecords { get; set; }
        NoOfEventsPerTypeDefinition NoOfEventsPerType { get; set; }
        NoOfFaultsPerTypeDefinition NoOfFaultsPerType { get; set; }
        EquipmentTypeDefinition TypeOfTachographCardId { get; set; }
    }
}
