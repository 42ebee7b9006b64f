/*
 * Holds one vehicle-use record as six typed parts: begin and end odometer values, first and last
 * use times, a vehicle registration and a block counter. Each part is a read-write property over a
 * private field. The record is built either from parts supplied by the caller or with fresh empty
 * parts. The class implements ICardVehicleRecordDefinition so other code can work with it through
 * that interface.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    //ICardVehicleRecord
    public class CardVehicleRecordDefinition : ICardVehicleRecordDefinition
    {
        private OdometerShortDefinition vehicleOdometerBegin;
        public OdometerShortDefinition VehicleOdometerBegin
        {
            get { return vehicleOdometerBegin; }
            set { vehicleOdometerBegin = value; }
        }

        private OdometerShortDefinition vehicleOdometerEnd;
        public OdometerShortDefinition VehicleOdometerEnd
        {
            get { return vehicleOdometerEnd; }
            set { vehicleOdometerEnd = value; }
        }

        private TimeRealDefinition vehicleFirstUse;
        public TimeRealDefinition VehicleFirstUse
        {
            get { return vehicleFirstUse; }
            set { vehicleFirstUse = value; }
        }

        private TimeRealDefinition vehicleLastUse;
        public TimeRealDefinition VehicleLastUse
        {
            get { return vehicleLastUse; }
            set { vehicleLastUse = value; }
        }

        private VehicleRegistrationIdentificationDefinition vehicleRegistration;
        public VehicleRegistrationIdentificationDefinition VehicleRegistration
        {
            get { return vehicleRegistration; }
            set { vehicleRegistration = value; }
        }

        private VuDataBlockCounterDefinition vuDataBlockCounter;
        public VuDataBlockCounterDefinition VuDataBlockCounter
        {
            get { return vuDataBlockCounter; }
            set { vuDataBlockCounter = value; }
        }

        /// <summary>
        /// Stores each argument reference as given, with no copy and no null check. The caller and
        /// this record therefore share the same part objects, and a change made through one is seen
        /// through the other. A null argument leaves that property null.
        /// </summary>
        public CardVehicleRecordDefinition(OdometerShortDefinition odoBegin, OdometerShortDefinition odoEnd,
            TimeRealDefinition firstUse, TimeRealDefinition lastUse, VehicleRegistrationIdentificationDefinition registration,
            VuDataBlockCounterDefinition blockCounter)
        {
            this.vehicleOdometerBegin = odoBegin;
            this.vehicleOdometerEnd = odoEnd;
            this.vehicleFirstUse = firstUse;
            this.vehicleLastUse = lastUse;
            this.vehicleRegistration = registration;
            this.vuDataBlockCounter = blockCounter;
        }

        /// <summary>
        /// Allocates a new instance for every part, so no property is null after default
        /// construction and callers can set nested values without creating the parts first.
        /// </summary>
        public CardVehicleRecordDefinition()
        {
            this.vehicleOdometerBegin = new OdometerShortDefinition();
            this.vehicleOdometerEnd = new OdometerShortDefinition();
            this.vehicleFirstUse = new TimeRealDefinition();
            this.vehicleLastUse = new TimeRealDefinition();
            this.vehicleRegistration = new VehicleRegistrationIdentificationDefinition();
            this.vuDataBlockCounter = new VuDataBlockCounterDefinition();
        }

    }
}
