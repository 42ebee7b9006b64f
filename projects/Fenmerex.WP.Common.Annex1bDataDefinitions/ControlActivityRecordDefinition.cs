/*
 * Represents one control activity entry: a control type whose bits are read as CardDownloading,
 * VuDownloading, Printing and Display flags, the control time, the controlled card number and
 * vehicle registration, and a download period with begin and end times. The parts sit in private
 * fields behind read-write properties and are reached through IControlActivityRecordDefinition.
 * The layout matches CompanyActivityRecordDefinition part for part, except that the first part is
 * a ControlTypeDefinition.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class ControlActivityRecordDefinition : IControlActivityRecordDefinition
    {
        /// <summary>
        /// Each flag property on ControlTypeDefinition changes only its own bit of the byte, so
        /// flags can be set one at a time without disturbing the others.
        /// </summary>
        private ControlTypeDefinition controlType;
        public ControlTypeDefinition ControlType
        {
            get { return controlType; }
            set { controlType = value; }
        }

        private TimeRealDefinition controlTime;
        public TimeRealDefinition ControlTime
        {
            get { return controlTime; }
            set { controlTime = value; }
        }

        private FullCardNumberDefinition controlledCardNumber;
        private VehicleRegistrationIdentificationDefinition controlledVehicleRegistration;
        public VehicleRegistrationIdentificationDefinition ControlledVehicleRegistration
        {
            get { return controlledVehicleRegistration; }
            set { controlledVehicleRegistration = value; }
        }
        public FullCardNumberDefinition ControlledCardNumber
        {
            get { return controlledCardNumber; }
            set { controlledCardNumber = value; }
        }
        /// <summary>
        /// Begin and end are independent values; nothing here makes begin come before end.
        /// </summary>
        private TimeRealDefinition controlDownloadPeriodBegin;
        public TimeRealDefinition ControlDownloadPeriodBegin
        {
            get { return controlDownloadPeriodBegin; }
            set { controlDownloadPeriodBegin = value; }
        }
        private TimeRealDefinition controlDownloadPeriodEnd;
        public TimeRealDefinition ControlDownloadPeriodEnd
        {
            get { return controlDownloadPeriodEnd; }
            set { controlDownloadPeriodEnd = value; }
        }

        /// <summary>
        /// Assigns all six arguments directly, so the parts are shared with the caller and a null
        /// stays null.
        /// </summary>
        public ControlActivityRecordDefinition(ControlTypeDefinition conType, TimeRealDefinition conTime,
            FullCardNumberDefinition cardNumInf, VehicleRegistrationIdentificationDefinition vehicleRegInfo,
            TimeRealDefinition dlPeriodBegin, TimeRealDefinition dlPeriodEnd) 
        {
            this.controlType = conType;
            this.controlTime = conTime;
            this.controlledCardNumber = cardNumInf;
            this.controlledVehicleRegistration = vehicleRegInfo;
            this.controlDownloadPeriodBegin = dlPeriodBegin;
            this.controlDownloadPeriodEnd = dlPeriodEnd;
        }

        /// <summary>
        /// Every part is a new object, including separate begin and end times.
        /// </summary>
        public ControlActivityRecordDefinition()
        {
            this.controlType = new ControlTypeDefinition();
            this.controlTime = new TimeRealDefinition();
            this.controlledCardNumber = new FullCardNumberDefinition();
            this.controlledVehicleRegistration = new VehicleRegistrationIdentificationDefinition();
            this.controlDownloadPeriodBegin = new TimeRealDefinition();
            this.controlDownloadPeriodEnd = new TimeRealDefinition();
        }
    }
}
