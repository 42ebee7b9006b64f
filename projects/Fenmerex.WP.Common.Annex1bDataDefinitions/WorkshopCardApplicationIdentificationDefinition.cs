/*
 * Groups the sizing values a workshop card reports: its card type and structure version, its event
 * and fault counts per type, its activity structure length, and its counts of vehicle, place and
 * calibration records. Each value has its own wrapper type, held in a backing field behind a
 * getter and setter that do no checking. The parameterless constructor fills all eight fields with
 * fresh default instances. The eight-argument constructor assigns its arguments as given, null
 * included.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class WorkshopCardApplicationIdentificationDefinition :IWorkshopCardApplicationIdentificationDefinition
    {
        /// <summary>
        /// Typed as EquipmentTypeDefinition, the same type
        /// ICertificateHolderAuthorisationDefinition uses for its EquipmentType.
        /// </summary>
        private EquipmentTypeDefinition typeOfTachographCardId;
        public EquipmentTypeDefinition TypeOfTachographCardId
        {
            get { return typeOfTachographCardId; }
            set { typeOfTachographCardId = value; }
        }

        private CardStructureVersionDefinition cardStructureVersion;
        public CardStructureVersionDefinition CardStructureVersion
        {
            get { return cardStructureVersion; }
            set { cardStructureVersion = value; }
        }

        private NoOfEventsPerTypeDefinition noOfEventsPerType;
        public NoOfEventsPerTypeDefinition NoOfEventsPerType
        {
            get { return noOfEventsPerType; }
            set { noOfEventsPerType = value; }
        }

        private NoOfFaultsPerTypeDefinition noOfFaultsPerType;
        public  NoOfFaultsPerTypeDefinition NoOfFaultsPerType
        {
            get { return noOfFaultsPerType; }
            set { noOfFaultsPerType = value; }
        }

        /// <summary>
        /// Typed as CardActivityLengthRangeDefinition, the same type ICardDriverActivityDefinition
        /// uses for its pointers to the newest and oldest records.
        /// </summary>
        private CardActivityLengthRangeDefinition activityStructureLength;
        public CardActivityLengthRangeDefinition ActivityStructureLength
        {
            get { return activityStructureLength; }
            set { activityStructureLength = value; }
        }

        /// <summary>
        /// Uses the same type as VehiclePointerNewestRecord in ICardVehiclesUsedDefinition.
        /// </summary>
        private NoOfCardVehicleRecordsDefinition noOfCardVehicleRecords;
        public NoOfCardVehicleRecordsDefinition NoOfCardVehicleRecords
        {
            get { return noOfCardVehicleRecords; }
            set { noOfCardVehicleRecords = value; }
        }

        /// <summary>
        /// Uses the same type as PlacePointerNewestRecord in ICardPlaceDailyWorkPeriodDefinition.
        /// </summary>
        private NoOfCardPlaceRecordsDefinition noOfCardPlaceRecords;
        public NoOfCardPlaceRecordsDefinition NoOfCardPlaceRecords
        {
            get { return noOfCardPlaceRecords; }
            set { noOfCardPlaceRecords = value; }
        }

        /// <summary>
        /// Shares its type with CalibrationPointerNewestRecord in
        /// WorkshopCardCalibrationDataDefinition.
        /// </summary>
        private NoOfCalibrationRecordsDefinition noOfCalibrationRecords;
        public  NoOfCalibrationRecordsDefinition NoOfCalibrationRecords
        {
            get { return noOfCalibrationRecords; }
            set { noOfCalibrationRecords = value; }
        }

        /// <summary>
        /// The parameters follow the field declaration order. All eight parameter types are
        /// distinct, so the compiler checks argument order by type and not just by position.
        /// </summary>
        public WorkshopCardApplicationIdentificationDefinition(EquipmentTypeDefinition cardType, CardStructureVersionDefinition cardStruct, NoOfEventsPerTypeDefinition noOfEvents, NoOfFaultsPerTypeDefinition noOfFaults, CardActivityLengthRangeDefinition activityStruct, NoOfCardVehicleRecordsDefinition noOfCrdVehRecs, NoOfCardPlaceRecordsDefinition noOfCrdPlcRecs, NoOfCalibrationRecordsDefinition noOfCalibRecs)
        {
            typeOfTachographCardId = cardType;
            cardStructureVersion = cardStruct;
            noOfEventsPerType = noOfEvents;
            noOfFaultsPerType = noOfFaults;
            activityStructureLength = activityStruct;
            noOfCardVehicleRecords = noOfCrdVehRecs;
            noOfCardPlaceRecords = noOfCrdPlcRecs;
            noOfCalibrationRecords = noOfCalibRecs;
        }

        public WorkshopCardApplicationIdentificationDefinition()
        {
            this.typeOfTachographCardId = new EquipmentTypeDefinition();
            this.cardStructureVersion = new CardStructureVersionDefinition();
            this.noOfEventsPerType = new NoOfEventsPerTypeDefinition();
            this.noOfFaultsPerType = new NoOfFaultsPerTypeDefinition();
            this.activityStructureLength = new CardActivityLengthRangeDefinition();
            this.noOfCardVehicleRecords = new NoOfCardVehicleRecordsDefinition();
            this.noOfCardPlaceRecords = new NoOfCardPlaceRecordsDefinition();
            this.noOfCalibrationRecords = new NoOfCalibrationRecordsDefinition();
        }
    }
}
