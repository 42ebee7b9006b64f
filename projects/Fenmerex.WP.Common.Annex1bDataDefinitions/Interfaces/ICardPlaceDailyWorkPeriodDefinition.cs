/*
 * Declares a card's place data: a list of place records and a pointer to the newest one.
 */
using System.Collections.Generic;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    interface ICardPlaceDailyWorkPeriodDefinition
    {
        NoOfCardPlaceRecordsDefinition PlacePointerNewestRecord { get; set; }
        List<PlaceRecordDefinition> PlaceRecords { get; set; }
    }
}
