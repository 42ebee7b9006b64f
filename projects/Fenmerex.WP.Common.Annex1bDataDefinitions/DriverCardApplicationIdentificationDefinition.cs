/*
 * Collects the typed parts of a driver card's application identification: a card type held as
 * EquipmentTypeDefinition, a card structure version, event and fault counts per type, an activity
 * structure length, and the numbers of vehicle and place records. Each part is a private field
 * behind a read-write property, and the type is reached through
 * IDriverCardApplicationIdentificationDefinition. One constructor takes all seven parts in that
 * order, and the other builds empty ones.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class DriverCardApplicationIdentificationDefinition : IDriverCardApplicationIdentificationDefinition
    {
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
        /// <summary>
        /// The event and fault counts are separate types and separate objects, set independently.
        /// </summary>
        private NoOfEventsPerTypeDefinition noOfEventsPerType;
        public NoOfEventsPerTypeDefinition NoOfEventsPerType
        {
            get { return noOfEventsPerType; }
            set { noOfEventsPerType = value; }
        }
        private NoOfFaultsPerTypeDefinition noOfFaultsPerType;
        public NoOfFaultsPerTypeDefinition NoOfFaultsPerType
        {
            get { return noOfFaultsPerType; }
            set { noOfFaultsPerType = value; }
        }
        /// <summary>
        /// The activity structure length is held as CardActivityLengthRangeDefinition, and this
        /// class sets no limit on it.
        /// </summary>
        private CardActivityLengthRangeDefinition activityStructureLength;
        public CardActivityLengthRangeDefinition ActivityStructureLength
        {
            get { return activityStructureLength; }
            set { activityStructureLength = value; }
        }
        /// <summary>
        /// Uses the same type as the newest-record pointer in CardVehiclesUsedDefinition, though
        /// nothing here ties the two together or to the size of any list.
        /// </summary>
        private NoOfCardVehicleRecordsDefinition noOfCardVehicleRecords;
        public NoOfCardVehicleRecordsDefinition NoOfCardVehicleRecords
        {
            get { return noOfCardVehicleRecords; }
            set { noOfCardVehicleRecords = value; }
        }
        private NoOfCardPlaceRecordsDefinition noOfCardPlaceRecords;
        public NoOfCardPlaceRecordsDefinition NoOfCardPlaceRecords
        {
            get { return noOfCardPlaceRecords; }
            set { noOfCardPlaceRecords = value; }
        }

        /// <summary>
        /// The arguments are stored in order as references, without copying or null checks.
        /// </summary>
        public DriverCardApplicationIdentificationDefinition(EquipmentTypeDefinition typOfCrdId, CardStructureVersionDefinition structVers,
            NoOfEventsPerTypeDefinition evntsPerTyp, NoOfFaultsPerTypeDefinition fltsPerTyp, CardActivityLengthRangeDefinition actStructLngth, 
            NoOfCardVehicleRecordsDefinition noCrdVehRcds, NoOfCardPlaceRecordsDefinition noCrdPlcRcds) 
        {
            this.typeOfTachographCardId = typOfCrdId;
            this.cardStructureVersion = structVers;
            this.noOfEventsPerType = evntsPerTyp;
            this.noOfFaultsPerType = fltsPerTyp;
            this.activityStructureLength = actStructLngth;
            this.noOfCardVehicleRecords = noCrdVehRcds;
            this.noOfCardPlaceRecords = noCrdPlcRcds;
        }

        /// <summary>
        /// Every part is new, so a default instance has no null property.
        /// </summary>
        public DriverCardApplicationIdentificationDefinition()
        {
            this.typeOfTachographCardId = new EquipmentTypeDefinition();
            this.cardStructureVersion = new CardStructureVersionDefinition();
            this.noOfEventsPerType = new NoOfEventsPerTypeDefinition();
            this.noOfFaultsPerType = new NoOfFaultsPerTypeDefinition();
            this.activityStructureLength = new CardActivityLengthRangeDefinition();
            this.noOfCardVehicleRecords = new NoOfCardVehicleRecordsDefinition();
            this.noOfCardPlaceRecords = new NoOfCardPlaceRecordsDefinition();
        }
    }
}
