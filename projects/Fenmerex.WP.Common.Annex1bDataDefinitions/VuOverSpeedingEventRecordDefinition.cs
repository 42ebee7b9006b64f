/*
 * Holds one vehicle unit overspeeding event record: its type and record purpose, its begin and end
 * times, its maximum and average speeds, the card in the driver slot at the begin, and a
 * similar-events count. Properties are plain field accessors with no checks. The default
 * constructor builds a new value for each field, and the other stores what it is given.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuOverSpeedingEventRecordDefinition : IVuOverSpeedingEventRecordDefinition
  {
    #region fields
        private EventFaultTypeDefinition eventType;
        private EventFaultRecordPurposeDefinition eventRecordPurpose;
        private TimeRealDefinition eventBeginTime;
        private TimeRealDefinition eventEndTime;

        /// <summary>
        /// Maximum and average speed are separate fields of different types, and nothing here
        /// checks that the average does not exceed the maximum.
        /// </summary>
        private SpeedMaxDefinition maxSpeedValue;
        private SpeedAverageDefinition averageSpeedValue;
        /// <summary>
        /// Unlike event and fault records, only one card number is kept: the driver slot at the
        /// event's begin.
        /// </summary>
        private FullCardNumberDefinition cardNumberDriverSlotBegin;
        private SimilarEventsNumberDefinition similarEventsNumber;
        #endregion

        #region Properties
    public EventFaultTypeDefinition EventType
        {
      get { return eventType; }
      set { eventType = value; }
    }

    public EventFaultRecordPurposeDefinition EventRecordPurpose
    {
      get { return eventRecordPurpose; }
      set { eventRecordPurpose = value; }
    }

    public TimeRealDefinition EventBeginTime
    {
      get { return eventBeginTime; }
      set { eventBeginTime = value; }
    }

    public TimeRealDefinition EventEndTime
    {
      get { return eventEndTime; }
      set { eventEndTime = value; }
    }

    public SpeedMaxDefinition MaxSpeedValue
    {
      get { return maxSpeedValue; }
      set { maxSpeedValue = value; }
    }
    
    public SpeedAverageDefinition AverageSpeedValue
    {
      get { return averageSpeedValue; }
      set { averageSpeedValue = value; }
    }

    public FullCardNumberDefinition CardNumberDriverSlotBegin
    {
      get { return cardNumberDriverSlotBegin; }
      set { cardNumberDriverSlotBegin = value; }
    }

    public SimilarEventsNumberDefinition SimilarEventsNumber
    {
      get { return similarEventsNumber; }
      set { similarEventsNumber = value; }
    }
    #endregion
    
    /// <summary>
    /// Default constructor
    /// </summary>
    /// <remarks>
    /// Re-assignment via properties is possible.
    /// </remarks>
    public VuOverSpeedingEventRecordDefinition()
    {
      // Each field gets a new instance of its own, so a default record has all eight fields
      // populated.
      eventType = new EventFaultTypeDefinition();
      eventRecordPurpose = new EventFaultRecordPurposeDefinition();
      eventBeginTime = new TimeRealDefinition();
      eventEndTime = new TimeRealDefinition();

      maxSpeedValue = new SpeedMaxDefinition();
      averageSpeedValue = new SpeedAverageDefinition();
      cardNumberDriverSlotBegin = new FullCardNumberDefinition();
      similarEventsNumber = new SimilarEventsNumberDefinition();
    }

    /// <summary>
    /// Fully populating value constructor
    /// </summary>
    public VuOverSpeedingEventRecordDefinition(EventFaultTypeDefinition type,
                                               EventFaultRecordPurposeDefinition purpose,
                                               TimeRealDefinition begin, TimeRealDefinition end,
                                               SpeedMaxDefinition maxSpeed, SpeedAverageDefinition aveSpeed, FullCardNumberDefinition cardNum, SimilarEventsNumberDefinition similarEvntsNum)
    {
      // Parameters map to fields in declared order: type, purpose, begin, end, maximum speed,
      // average speed, card, similar events. Begin and end share one type, so swapping them
      // compiles unnoticed.
      eventType = type;
      eventRecordPurpose = purpose;
      eventBeginTime = begin;
      eventEndTime = end;

      maxSpeedValue = maxSpeed;
      averageSpeedValue = aveSpeed;
      cardNumberDriverSlotBegin = cardNum;
      similarEventsNumber = similarEvntsNum;
    }
  }
}
