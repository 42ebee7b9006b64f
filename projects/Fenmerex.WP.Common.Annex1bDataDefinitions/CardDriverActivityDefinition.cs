/*
 * Holds a card's driver activity area: two 16-bit pointers, one to the oldest day record and one
 * to the newest record, plus the list of daily records. The pointers are plain values. Nothing
 * here ties them to the list's contents or count, so changing one does not change the other.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardDriverActivityDefinition : ICardDriverActivityDefinition
    {
        CardActivityLengthRangeDefinition activityPointerOldestDayRecord;
        public CardActivityLengthRangeDefinition ActivityPointerOldestDayRecord
        {
            get { return activityPointerOldestDayRecord; }
            set { activityPointerOldestDayRecord = value; }
        }

        CardActivityLengthRangeDefinition activityPointerNewestRecord;
        public CardActivityLengthRangeDefinition ActivityPointerNewestRecord
        {
            get { return activityPointerNewestRecord; }
            set { activityPointerNewestRecord = value; }
        }

        List<CardActivityDailyRecordDefinition> activityDailyRecords;
        public List<CardActivityDailyRecordDefinition> ActivityDailyRecords
        {
            get { return activityDailyRecords; }
            set { activityDailyRecords = value; }
        }

        /// <summary>
        /// Keeps the records list by reference, so the caller's later additions appear here.
        /// </summary>
        public CardDriverActivityDefinition(CardActivityLengthRangeDefinition oldest,
            CardActivityLengthRangeDefinition newest,
            List<CardActivityDailyRecordDefinition> records)
        {
            activityPointerOldestDayRecord = oldest;
            activityPointerNewestRecord = newest;
            activityDailyRecords = records;
        }

        /// <summary>
        /// Starts with both pointers at zero and an empty list, so ActivityDailyRecords can be
        /// appended to without a null check.
        /// </summary>
        public CardDriverActivityDefinition()
        {
            activityPointerOldestDayRecord = new CardActivityLengthRangeDefinition();
            activityPointerNewestRecord = new CardActivityLengthRangeDefinition();
            activityDailyRecords = new List<CardActivityDailyRecordDefinition>();
        }
    }
}
