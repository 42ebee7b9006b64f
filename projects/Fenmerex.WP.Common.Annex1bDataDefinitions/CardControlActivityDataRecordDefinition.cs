/*
 * Groups the parts of one control record: the control type, the time of the control, the
 * controlling card's full number, the vehicle registration, and the begin and end of a download
 * period. One constructor stores the six given parts as they are, with no null checks. The
 * parameterless one builds a fresh default for each part. Each property simply reads or replaces
 * its field.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardControlActivityDataRecordDefinition : ICardControlActivityDataRecordDefinition
    {
        ControlTypeDefinition controlType;
        public ControlTypeDefinition ControlType
        {
            get { return controlType; }
            set { controlType = value; }
        }

        TimeRealDefinition controlTime;
        public TimeRealDefinition ControlTime
        {
            get { return controlTime; }
            set { controlTime = value; }
        }

        FullCardNumberDefinition controlCardNumber;
        public FullCardNumberDefinition ControlCardNumber
        {
            get { return controlCardNumber; }
            set { controlCardNumber = value; }
        }

        VehicleRegistrationIdentificationDefinition controlVehicleRegistration;
        public VehicleRegistrationIdentificationDefinition ControlVehicleRegistration
        {
            get { return controlVehicleRegistration; }
            set { controlVehicleRegistration = value; }
        }

        /// <summary>
        /// Begin and end are separate fields of the same type; nothing here checks that begin comes
        /// before end.
        /// </summary>
        TimeRealDefinition controlDownloadPeriodBegin;
        public TimeRealDefinition ControlDownloadPeriodBegin
        {
            get { return controlDownloadPeriodBegin; }
            set { controlDownloadPeriodBegin = value; }
        }

        TimeRealDefinition controlDownloadPeriodEnd;
        public TimeRealDefinition ControlDownloadPeriodEnd
        {
            get { return controlDownloadPeriodEnd; }
            set { controlDownloadPeriodEnd = value; }
        }

        /// <summary>
        /// Three arguments share the TimeRealDefinition type (time, begin, end), so passing them in
        /// the wrong order still compiles and stores each time in the wrong field.
        /// </summary>
        public CardControlActivityDataRecordDefinition(ControlTypeDefinition type, 
            TimeRealDefinition time, 
            FullCardNumberDefinition cardNumber, 
            VehicleRegistrationIdentificationDefinition registration, 
            TimeRealDefinition begin, 
            TimeRealDefinition end)
        {
            controlType = type;
            controlTime = time;
            controlCardNumber = cardNumber;
            controlVehicleRegistration = registration;
            controlDownloadPeriodBegin = begin;
            controlDownloadPeriodEnd = end;
        }

        /// <summary>
        /// Every part, including the three time fields, gets its own instance, so changing the
        /// default control time does not alter either download period bound.
        /// </summary>
        public CardControlActivityDataRecordDefinition()
        {
            controlType = new ControlTypeDefinition();
            controlTime = new TimeRealDefinition();
            controlCardNumber = new FullCardNumberDefinition();
            controlVehicleRegistration = new VehicleRegistrationIdentificationDefinition();
            controlDownloadPeriodBegin = new TimeRealDefinition();
            controlDownloadPeriodEnd = new TimeRealDefinition();
        }
    }
}
