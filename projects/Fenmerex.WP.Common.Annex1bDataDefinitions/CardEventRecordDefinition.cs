/*
 * Describes one card event by its type, its begin and end times and the vehicle registration it
 * happened with. The four-argument constructor stores its parts as given, with no null checks. The
 * parameterless one creates a fresh default for each part, so every property starts non-null.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardEventRecordDefinition : ICardEventRecordDefinition
    {
        EventFaultTypeDefinition eventType;
        public EventFaultTypeDefinition EventType
        {
            get { return eventType; }
            set { eventType = value; }
        }

        TimeRealDefinition eventBeginTime;
        public TimeRealDefinition EventBeginTime
        {
            get { return eventBeginTime; }
            set { eventBeginTime = value; }
        }

        /// <summary>
        /// Begin and end are independent fields; nothing here checks their order or requires an end
        /// to be set.
        /// </summary>
        TimeRealDefinition eventEndTime;
        public TimeRealDefinition EventEndTime
        {
            get { return eventEndTime; }
            set { eventEndTime = value; }
        }

        VehicleRegistrationIdentificationDefinition eventVehicleRegistration;
        public VehicleRegistrationIdentificationDefinition EventVehicleRegistration
        {
            get { return eventVehicleRegistration; }
            set { eventVehicleRegistration = value; }
        }

        /// <summary>
        /// beginTime and endTime share a type, so swapping them still compiles and silently
        /// reverses the event period.
        /// </summary>
        public CardEventRecordDefinition(EventFaultTypeDefinition type, 
            TimeRealDefinition beginTime, 
            TimeRealDefinition endTime, 
            VehicleRegistrationIdentificationDefinition regIdent)
        {
            eventType = type;
            eventBeginTime = beginTime;
            eventEndTime = endTime;
            eventVehicleRegistration = regIdent;
        }

        public CardEventRecordDefinition()
        {
            eventType = new EventFaultTypeDefinition();
            eventBeginTime = new TimeRealDefinition();
            eventEndTime = new TimeRealDefinition();
            eventVehicleRegistration = new VehicleRegistrationIdentificationDefinition();
        }
    }
}
