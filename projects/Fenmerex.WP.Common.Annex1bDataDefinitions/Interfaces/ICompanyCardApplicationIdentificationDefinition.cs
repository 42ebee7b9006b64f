/*
 * Declares a company card's application identification: its card type, its structure version and a
 * count of company activity records.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    interface ICompanyCardApplicationIdentificationDefinition
    {
        CardStructureVersionDefinition CardStructureVersion { get; set; }
        NoOfCompanyActivityRecordsDefinition NoOfCompanyActivityRecords { get; set; }
        EquipmentTypeDefinition TypeOfTachographCardId { get; set; }
    }
}
