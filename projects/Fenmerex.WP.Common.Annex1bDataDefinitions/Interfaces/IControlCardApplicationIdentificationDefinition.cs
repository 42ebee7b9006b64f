/*
 * Declares a control card's application identification: its card type, its structure version and a
 * control activity record count, in the same shape as the company card's.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    interface IControlCardApplicationIdentificationDefinition
    {
        CardStructureVersionDefinition CardStructureVersion { get; set; }
        NoOfControlActivityRecordsDefinition NoOfControlActivityRecords { get; set; }
        EquipmentTypeDefinition TypeOfTachographCardId { get; set; }
    }
}
