/*
 * Declares vehicles-used data: a list of card vehicle records and a pointer to the newest record.
 */
using System.Collections.Generic;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    interface ICardVehiclesUsedDefinition
    {
        List<CardVehicleRecordDefinition> CardVehicleRecords { get; set; }
        NoOfCardVehicleRecordsDefinition VehiclePointerNewestRecord { get; set; }
    }
}
