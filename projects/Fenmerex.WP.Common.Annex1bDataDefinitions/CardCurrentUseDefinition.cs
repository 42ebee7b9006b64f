/*
 * Records when a card session was opened and in which vehicle, as a time and a vehicle
 * registration pair.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardCurrentUseDefinition : ICardCurrentUseDefinition
    {
        TimeRealDefinition sessionOpenTime;
        public TimeRealDefinition SessionOpenTime
        {
            get { return sessionOpenTime; }
            set { sessionOpenTime = value; }
        }

        VehicleRegistrationIdentificationDefinition sessionOpenVehicle;
        public VehicleRegistrationIdentificationDefinition SessionOpenVehicle
        {
            get { return sessionOpenVehicle; }
            set { sessionOpenVehicle = value; }
        }

        /// <summary>
        /// Stores the two given parts unchanged, so passing null leaves that property null; the
        /// parameterless constructor instead creates defaults for both.
        /// </summary>
        public CardCurrentUseDefinition(TimeRealDefinition time, VehicleRegistrationIdentificationDefinition vehicle)
        {
            sessionOpenTime = time;
            sessionOpenVehicle = vehicle;
        }

        public CardCurrentUseDefinition()
        {
            sessionOpenTime = new TimeRealDefinition();
            sessionOpenVehicle = new VehicleRegistrationIdentificationDefinition();
        }
    }
}
