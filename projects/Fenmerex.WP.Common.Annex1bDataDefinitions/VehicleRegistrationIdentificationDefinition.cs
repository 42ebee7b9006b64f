/*
 * Combines a registration nation and a registration number into one vehicle registration identity,
 * each part in its own wrapper behind a plain property.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VehicleRegistrationIdentificationDefinition : IVehicleRegistrationIdentificationDefinition
    {
        private NationNumericDefinition vehicleRegistrationNation;
        public NationNumericDefinition VehicleRegistrationNation
        {
            get { return vehicleRegistrationNation; }
            set { vehicleRegistrationNation = value; }
        }

        private VehicleRegistrationNumberDefinition vehicleRegistrationNumber;
        public VehicleRegistrationNumberDefinition VehicleRegistrationNumber
        {
            get { return vehicleRegistrationNumber; }
            set { vehicleRegistrationNumber = value; }
        }

        /// <summary>
        /// Takes both parts from the caller and stores the references unchanged, with no null
        /// check.
        /// </summary>
        public VehicleRegistrationIdentificationDefinition(NationNumericDefinition regNation,
            VehicleRegistrationNumberDefinition vrn)
        {
            VehicleRegistrationNation = regNation;
            VehicleRegistrationNumber = vrn;
        }

        /// <summary>
        /// By default the number gets a 14-byte buffer (one code page byte plus 13 registration
        /// bytes), and the nation gets its own default instance.
        /// </summary>
        public VehicleRegistrationIdentificationDefinition()
        {
            vehicleRegistrationNation = new NationNumericDefinition();
            vehicleRegistrationNumber = new VehicleRegistrationNumberDefinition();
        }
    }
}
