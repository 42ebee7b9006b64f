/*
 * Groups one day of card activity: the lengths of this record and the previous one, the record
 * date, a daily presence counter, the day's distance and a list of two-byte activity change
 * entries. The parameterless constructor fills every part with a fresh default instance, so no
 * property starts null. The other constructor stores what it is given, with no null or length
 * checks.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardActivityDailyRecordDefinition : ICardActivityDailyRecordDefinition
    {
        CardActivityLengthRangeDefinition activityPreviousRecordLength;
        public CardActivityLengthRangeDefinition ActivityPreviousRecordLength
        {
            get { return activityPreviousRecordLength; }
            set { activityPreviousRecordLength = value; }
        }

        CardActivityLengthRangeDefinition activityRecordLength;
        public CardActivityLengthRangeDefinition ActivityRecordLength
        {
            get { return activityRecordLength; }
            set { activityRecordLength = value; }
        }

        TimeRealDefinition activityRecordDate;
        public TimeRealDefinition ActivityRecordDate
        {
            get { return activityRecordDate; }
            set { activityRecordDate = value; }
        }

        DailyPresenceCounterDefinition activityDailyPresenceCounter;
        public DailyPresenceCounterDefinition ActivityDailyPresenceCounter
        {
            get { return activityDailyPresenceCounter; }
            set { activityDailyPresenceCounter = value; }
        }

        DistanceDefinition activityDayDistance;
        public DistanceDefinition ActivityDayDistance
        {
            get { return activityDayDistance; }
            set { activityDayDistance = value; }
        }

        /// <summary>
        /// Holds the day's changes in list order; nothing here sorts them or checks them against
        /// ActivityRecordLength.
        /// </summary>
        List<ActivityChangeInfoDefinition> activityChangeInfo;
        public List<ActivityChangeInfoDefinition> ActivityChangeInfo
        {
            get { return activityChangeInfo; }
            set { activityChangeInfo = value; }
        }

        /// <summary>
        /// Each field gets its own new instance, so editing one default part never changes another.
        /// </summary>
        public CardActivityDailyRecordDefinition()
        {
            activityPreviousRecordLength = new CardActivityLengthRangeDefinition();
            activityRecordLength = new CardActivityLengthRangeDefinition();
            activityRecordDate = new TimeRealDefinition();
            activityDailyPresenceCounter = new DailyPresenceCounterDefinition();
            activityDayDistance = new DistanceDefinition();
            activityChangeInfo = new List<ActivityChangeInfoDefinition>();
        }

        /// <summary>
        /// The info list is kept by reference, so later changes the caller makes to it show up
        /// here.
        /// </summary>
        public CardActivityDailyRecordDefinition(CardActivityLengthRangeDefinition previousLength,
            CardActivityLengthRangeDefinition length,
            TimeRealDefinition date,
            DailyPresenceCounterDefinition counter,
            DistanceDefinition distance,
            List<ActivityChangeInfoDefinition> info)
        {
            activityPreviousRecordLength = previousLength;
            activityRecordLength = length;
            activityRecordDate = date;
            activityDailyPresenceCounter = counter;
            activityDayDistance = distance;
            activityChangeInfo = info;
        }
    }
}
