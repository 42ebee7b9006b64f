/*
 * Describes one card fault by its type, its begin and end times and the vehicle registration it
 * occurred with, in the same layout as the event record. The four-argument constructor stores its
 * parts unchecked. The parameterless one creates a fresh default for each part, so no property
 * starts null.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardFaultRecordDefinition : ICardFaultRecordDefinition
    {
        EventFaultTypeDefinition faultType;
        public EventFaultTypeDefinition FaultType
        {
            get { return faultType; }
            set { faultType = value; }
        }

        TimeRealDefinition faultBeginTime;
        public TimeRealDefinition FaultBeginTime
        {
            get { return faultBeginTime; }
            set { faultBeginTime = value; }
        }

        /// <summary>
        /// The end time is a separate field with no check against the begin time.
        /// </summary>
        TimeRealDefinition faultEndTime;
        public TimeRealDefinition FaultEndTime
        {
            get { return faultEndTime; }
            set { faultEndTime = value; }
        }

        VehicleRegistrationIdentificationDefinition faultVehicleRegistration;
        public VehicleRegistrationIdentificationDefinition FaultVehicleRegistration
        {
            get { return faultVehicleRegistration; }
            set { faultVehicleRegistration = value; }
        }

        /// <summary>
        /// beginTime and endTime share a type, so swapping them still compiles and reverses the
        /// fault period.
        /// </summary>
        public CardFaultRecordDefinition(EventFaultTypeDefinition type,
            TimeRealDefinition beginTime,
            TimeRealDefinition endTime,
            VehicleRegistrationIdentificationDefinition regIdent)
        {
            faultType = type;
            faultBeginTime = beginTime;
            faultEndTime = endTime;
            faultVehicleRegistration = regIdent;
        }

        /// <summary>
        /// Each part is its own new instance.
        /// </summary>
        public CardFaultRecordDefinition()
        {
            faultType = new EventFaultTypeDefinition();
            faultBeginTime = new TimeRealDefinition();
            faultEndTime = new TimeRealDefinition();
            faultVehicleRegistration = new VehicleRegistrationIdentificationDefinition();
        }
    }
}
