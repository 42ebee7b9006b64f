/*
 * Holds one vehicle unit event record: its type and record purpose, its begin and end times, the
 * card numbers in the driver and codriver slots at the begin and at the end, and a similar-events
 * count. Properties are plain field accessors with no checks. Only the default constructor builds
 * a new value for every field; the other stores whatever it is given.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuEventRecordDefinition : IVuEventRecordDefinition
  {
        private EventFaultTypeDefinition eventType;
        private EventFaultRecordPurposeDefinition eventRecordPurpose;
        private TimeRealDefinition eventBeginTime;
        private TimeRealDefinition eventEndTime;
        /// <summary>
        /// The driver-slot and codriver-slot card numbers are each kept twice, once as at the
        /// event's begin and once as at its end, giving four independent fields.
        /// </summary>
        private FullCardNumberDefinition cardNumberDriverSlotBegin;
        private FullCardNumberDefinition cardNumberCodriverSlotBegin;
        private FullCardNumberDefinition cardNumberDriverSlotEnd;
        private FullCardNumberDefinition cardNumberCodriverSlotEnd;
        /// <summary>
        /// This counter is the one field that VuFaultRecordDefinition lacks; its first eight field
        /// types match that class in the same order.
        /// </summary>
        private SimilarEventsNumberDefinition similarEventsNumber;

        #region properties
        public EventFaultTypeDefinition EventType
        { get { return eventType; } set { eventType = value; } }

        public EventFaultRecordPurposeDefinition EventRecordPurpose
        { get { return eventRecordPurpose; } set { eventRecordPurpose = value; } }

        /// <summary>
        /// Begin and end are set independently; nothing here requires the begin to be at or before
        /// the end.
        /// </summary>
        public TimeRealDefinition EventBeginTime
        { get { return eventBeginTime; } set { eventBeginTime = value; } }

        public TimeRealDefinition EventEndTime
        { get { return eventEndTime; } set { eventEndTime = value; } }

        public FullCardNumberDefinition CardNumberDriverSlotBegin
        { get { return cardNumberDriverSlotBegin; } set { cardNumberDriverSlotBegin = value; } }

        public FullCardNumberDefinition CardNumberCodriverSlotBegin
        { get { return cardNumberCodriverSlotBegin; } set { cardNumberCodriverSlotBegin = value; } }

        public FullCardNumberDefinition CardNumberDriverSlotEnd
        { get { return cardNumberDriverSlotEnd; } set { cardNumberDriverSlotEnd = value; } }

        public FullCardNumberDefinition CardNumberCodriverSlotEnd
        { get { return cardNumberCodriverSlotEnd; } set { cardNumberCodriverSlotEnd = value; } }

        public SimilarEventsNumberDefinition SimilarEventsNumber
        { get { return similarEventsNumber; } set { similarEventsNumber = value; } }
        #endregion
    
    /// <summary>
    /// Fully populating constructor
    /// </summary>
    public VuEventRecordDefinition(EventFaultTypeDefinition type, EventFaultRecordPurposeDefinition purpose, 
                                    TimeRealDefinition beginTime, TimeRealDefinition endTime,
                                    FullCardNumberDefinition driverBegin, FullCardNumberDefinition codriverBegin,
                                    FullCardNumberDefinition driverEnd, FullCardNumberDefinition codriverEnd,
                                    SimilarEventsNumberDefinition similarEvents)
    {
            // Parameters map to fields in declared order: type, purpose, begin, end, driver begin,
            // codriver begin, driver end, codriver end, similar events. Swapping two same-typed
            // card arguments still compiles but puts the cards in the wrong slots.
            eventType = type;
            eventRecordPurpose = purpose;
            eventBeginTime = beginTime;
            eventEndTime = endTime;
            cardNumberDriverSlotBegin = driverBegin;
            cardNumberCodriverSlotBegin = codriverBegin;
            cardNumberDriverSlotEnd = driverEnd;
            cardNumberCodriverSlotEnd = codriverEnd;
            similarEventsNumber = similarEvents;
  }

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <remarks>
    /// Re-assignment via properties is possible.
    /// </remarks>
    public VuEventRecordDefinition()
    {
      // Each field gets a new instance of its own, so a default record has every field populated
      // and ready for reassignment one field at a time.
      eventType = new EventFaultTypeDefinition();
      eventRecordPurpose = new EventFaultRecordPurposeDefinition();
      eventBeginTime = new TimeRealDefinition();
      eventEndTime = new TimeRealDefinition();
      cardNumberDriverSlotBegin = new FullCardNumberDefinition();
      cardNumberCodriverSlotBegin = new FullCardNumberDefinition();
      cardNumberDriverSlotEnd = new FullCardNumberDefinition();
      cardNumberCodriverSlotEnd = new FullCardNumberDefinition();
      similarEventsNumber = new SimilarEventsNumberDefinition();
    }
  }
}
