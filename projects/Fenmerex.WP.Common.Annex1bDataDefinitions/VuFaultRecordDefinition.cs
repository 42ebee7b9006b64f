/*
 * Holds one vehicle unit fault record: its type and record purpose, its begin and end times, and
 * the card numbers in the driver and codriver slots at the begin and at the end. It has the same
 * first eight field types as VuEventRecordDefinition but no similar-events count. Properties are
 * plain field accessors with no checks.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuFaultRecordDefinition : IVuFaultRecordDefinition
  {
    
        private EventFaultTypeDefinition faultType;
        private EventFaultRecordPurposeDefinition faultRecordPurpose;
        private TimeRealDefinition faultBeginTime;
        private TimeRealDefinition faultEndTime;
        private FullCardNumberDefinition cardNumberDriverSlotBegin;
        private FullCardNumberDefinition cardNumberCodriverSlotBegin;
        private FullCardNumberDefinition cardNumberDriverSlotEnd;
        /// <summary>
        /// The four card fields are driver and codriver slot, each captured at the fault's begin
        /// and at its end, and they are stored independently of one another.
        /// </summary>
        private FullCardNumberDefinition cardNumberCodriverSlotEnd;

        #region properties
        public EventFaultTypeDefinition FaultType
        { get { return faultType; } set { faultType = value; } }

        public EventFaultRecordPurposeDefinition FaultRecordPurpose
        { get { return faultRecordPurpose; } set { faultRecordPurpose = value; } }

        /// <summary>
        /// Nothing here checks that FaultBeginTime is at or before FaultEndTime; the two are set
        /// separately.
        /// </summary>
        public TimeRealDefinition FaultBeginTime
        { get { return faultBeginTime; } set { faultBeginTime = value; } }

        public TimeRealDefinition FaultEndTime
        { get { return faultEndTime; } set { faultEndTime = value; } }

        public FullCardNumberDefinition CardNumberDriverSlotBegin
        { get { return cardNumberDriverSlotBegin; } set { cardNumberDriverSlotBegin = value; } }

        public FullCardNumberDefinition CardNumberCodriverSlotBegin
        { get { return cardNumberCodriverSlotBegin; } set { cardNumberCodriverSlotBegin = value; } }

        public FullCardNumberDefinition CardNumberDriverSlotEnd
        { get { return cardNumberDriverSlotEnd; } set { cardNumberDriverSlotEnd = value; } }

        public FullCardNumberDefinition CardNumberCodriverSlotEnd
        { get { return cardNumberCodriverSlotEnd; } set { cardNumberCodriverSlotEnd = value; } }
        #endregion

    /// <summary>
    /// Fully populating constructor
    /// </summary>
    public VuFaultRecordDefinition(EventFaultTypeDefinition type, EventFaultRecordPurposeDefinition purpose,
                                    TimeRealDefinition beginTime, TimeRealDefinition endTime,
                                    FullCardNumberDefinition driverBegin, FullCardNumberDefinition codriverBegin,
                                    FullCardNumberDefinition driverEnd, FullCardNumberDefinition codriverEnd)
    {
            // Parameters map to fields in declared order: type, purpose, begin, end, driver begin,
            // codriver begin, driver end, codriver end. The four card parameters share one type,
            // so passing them in another order compiles but swaps the slots.
            faultType = type;
            faultRecordPurpose = purpose;
            faultBeginTime = beginTime;
            faultEndTime = endTime;
            cardNumberDriverSlotBegin = driverBegin;
            cardNumberCodriverSlotBegin = codriverBegin;
            cardNumberDriverSlotEnd = driverEnd;
            cardNumberCodriverSlotEnd = codriverEnd;
  }

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <remarks>
    /// Re-assignment via properties is possible.
    /// </remarks>
    public VuFaultRecordDefinition()
    {
      // Each field gets a new instance of its own, so a default record has every field populated
      // before any property is reassigned.
      faultType = new EventFaultTypeDefinition();
      faultRecordPurpose = new EventFaultRecordPurposeDefinition();
      faultBeginTime = new TimeRealDefinition();
      faultEndTime = new TimeRealDefinition();
      cardNumberDriverSlotBegin = new FullCardNumberDefinition();
      cardNumberCodriverSlotBegin = new FullCardNumberDefinition();
      cardNumberDriverSlotEnd = new FullCardNumberDefinition();
      cardNumberCodriverSlotEnd = new FullCardNumberDefinition();
    }
  }
}
