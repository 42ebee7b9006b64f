/*
 * Pairs a newest-record pointer, typed as NoOfCardVehicleRecordsDefinition, with a list of
 * CardVehicleRecordDefinition entries. Nothing here ties the pointer to the list's count or order.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    //ICardVehiclesUsed
    public class CardVehiclesUsedDefinition : ICardVehiclesUsedDefinition
    {
        private NoOfCardVehicleRecordsDefinition vehiclePointerNewestRecord;
        public NoOfCardVehicleRecordsDefinition VehiclePointerNewestRecord
        {
            get { return vehiclePointerNewestRecord; }
            set { vehiclePointerNewestRecord = value; }
        }

        private List<CardVehicleRecordDefinition> cardVehicleRecords;
        public List<CardVehicleRecordDefinition> CardVehicleRecords
        {
            get { return cardVehicleRecords; }
            set { cardVehicleRecords = value; }
        }

        /// <summary>
        /// Keeps the list reference passed in rather than copying it, so later adds or removes by
        /// the caller show up here.
        /// </summary>
        public CardVehiclesUsedDefinition(NoOfCardVehicleRecordsDefinition newest, List<CardVehicleRecordDefinition> records)
        {
            this.vehiclePointerNewestRecord = newest;
            this.cardVehicleRecords = records;
        }

        /// <summary>
        /// Starts with an empty list, not null, so callers can add records at once.
        /// </summary>
        public CardVehiclesUsedDefinition()
        {
            this.vehiclePointerNewestRecord = new NoOfCardVehicleRecordsDefinition();
            this.cardVehicleRecords = new List<CardVehicleRecordDefinition>();
        }
    }
}
