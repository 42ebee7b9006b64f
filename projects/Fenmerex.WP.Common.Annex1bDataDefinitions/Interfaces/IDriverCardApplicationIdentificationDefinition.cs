/*
 * Groups seven settable properties, each typed as its own definition class, so an implementer
 * exposes application identification data as composed sub-objects rather than raw numbers.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IDriverCardApplicationIdentificationDefinition
    {
        CardActivityLengthRangeDefinition ActivityStructureLength { get; set; }
        CardStructureVersionDefinition CardStructureVersion { get; set; }
        NoOfCardPlaceRecordsDefinition NoOfCardPlaceRecords { get; set; }
        NoOfCardVehicleRecordsDefinition NoOfCardVehicleRecords { get; set; }
        NoOfEventsPerTypeDefinition NoOfEventsPerType { get; set; }
        NoOfFaultsPerTypeDefinition NoOfFaultsPerType { get; set; }
        /// <summary>
        /// Uses EquipmentTypeDefinition, the same type IFullCardNumberDefinition uses for CardType.
        /// </summary>
        EquipmentTypeDefinition TypeOfTachographCardId { get; set; }
    }
}
