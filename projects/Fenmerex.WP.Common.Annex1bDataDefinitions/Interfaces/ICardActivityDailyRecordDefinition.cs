using System.Collections.Generic;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// One day's record of a card's activity, with its own length and the previous record's length.
    /// </summary>
    interface ICardActivityDailyRecordDefinition
    {
        /// <summary>
        /// contains a daily log of driver activities
        /// </summary>
        List<ActivityChangeInfoDefinition> ActivityChangeInfo { get; set; }
        /// <summary>
        /// number of minutes since midnight in the beginning of the day to which the
        /// relevant set of data relates
        /// </summary>
        DailyPresenceCounterDefinition ActivityDailyPresenceCounter { get; set; }
        /// <summary>
        ///  covered by vehicles driven, based on odometer readings at the beginning and
        ///  and at the end of each vehicle.
        ///  In whole kilometres
        /// </summary>
        DistanceDefinition ActivityDayDistance { get; set; }
        /// <summary>
        /// length of the previous record
        /// </summary>
        CardActivityLengthRangeDefinition ActivityPreviousRecordLength { get; set; }
        /// <summary>
        /// time to which the following set of activities relates (midnight real time)
        /// </summary>
        TimeRealDefinition ActivityRecordDate { get; set; }
        /// <summary>
        /// may be used to handle data efficiently
        /// </summary>
        CardActivityLengthRangeDefinition ActivityRecordLength { get; set; }
    }
}
