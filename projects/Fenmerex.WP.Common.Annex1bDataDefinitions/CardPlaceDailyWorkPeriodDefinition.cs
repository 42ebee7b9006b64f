/*
 * Holds a card's place records together with a pointer to the newest one.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardPlaceDailyWorkPeriodDefinition : ICardPlaceDailyWorkPeriodDefinition
    {
        /// <summary>
        /// This is a separate value; nothing here keeps it in step with the PlaceRecords list.
        /// </summary>
        NoOfCardPlaceRecordsDefinition placePointerNewestRecord;
        public NoOfCardPlaceRecordsDefinition PlacePointerNewestRecord
        {
            get { return placePointerNewestRecord; }
            set { placePointerNewestRecord = value; }
        }

        List<PlaceRecordDefinition> placeRecords;
        public List<PlaceRecordDefinition> PlaceRecords
        {
            get { return placeRecords; }
            set { placeRecords = value; }
        }

        /// <summary>
        /// Both arguments are stored as given, and the list is kept by reference.
        /// </summary>
        public CardPlaceDailyWorkPeriodDefinition(NoOfCardPlaceRecordsDefinition newest,
            List<PlaceRecordDefinition> records)
        {
            placePointerNewestRecord = newest;
            placeRecords = records;
        }

        /// <summary>
        /// Starts with a default pointer and an empty list, so records can be appended straight
        /// away.
        /// </summary>
        public CardPlaceDailyWorkPeriodDefinition()
        {
            placePointerNewestRecord = new NoOfCardPlaceRecordsDefinition();
            placeRecords = new List<PlaceRecordDefinition>();
        }
    }
}
