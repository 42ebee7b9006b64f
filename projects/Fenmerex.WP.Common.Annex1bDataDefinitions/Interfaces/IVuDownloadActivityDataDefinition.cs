/*
 * Records a download with its time, the card number used and a company or workshop name.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuDownloadActivityDataDefinition
    {
        NameDefinition CompanyOrWorkshopName { get; set; }
        TimeRealDefinition DownloadingTime { get; set; }
        FullCardNumberDefinition FullCardNumber { get; set; }
    }
}
