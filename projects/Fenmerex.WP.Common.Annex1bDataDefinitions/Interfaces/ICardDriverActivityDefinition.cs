using System.Collections.Generic;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// All daily activity records, with oldest and newest pointers measured from the start of the
    /// activity data.
    /// </summary>
    interface ICardDriverActivityDefinition
    {
        /// <summary>
        /// contains all daily records
        /// </summary>
        List<CardActivityDailyRecordDefinition> ActivityDailyRecords { get; set; }
        /// <summary>
        /// absolute pointer relative to beginning of data concerning daily driver
        /// activities, to the more recent daily record
        /// </summary>
        CardActivityLengthRangeDefinition ActivityPointerNewestRecord { get; set; }
        /// <summary>
        /// absolute pointer relative to beginning of data concerning daily driver 
        /// activities, to the oldest daily record
        /// </summary>
        CardActivityLengthRangeDefinition ActivityPointerOldestDayRecord { get; set; }
    }
}
