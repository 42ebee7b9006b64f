/*
 * Holds three identification values for a control card application, each in its own wrapper type,
 * behind plain read-write properties that implement
 * IControlCardApplicationIdentificationDefinition. Callers either pass all three parts to the full
 * constructor or start from the parameterless one, which gives every part a fresh default
 * instance.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class ControlCardApplicationIdentificationDefinition : IControlCardApplicationIdentificationDefinition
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

        private NoOfControlActivityRecordsDefinition noOfControlActivityRecords;
        public NoOfControlActivityRecordsDefinition NoOfControlActivityRecords
        {
            get { return noOfControlActivityRecords; }
            set { noOfControlActivityRecords = value; }
        }

        /// <summary>
        /// Stores the given references as they are, with no copy and no null check. A null argument
        /// gives a null property, and later changes to a passed object show up through this one.
        /// </summary>
        public ControlCardApplicationIdentificationDefinition(
            EquipmentTypeDefinition cardtypeId,
            CardStructureVersionDefinition structVers,
            NoOfControlActivityRecordsDefinition noOfRecords)
        {
            TypeOfTachographCardId = cardtypeId;
            CardStructureVersion = structVers;
            NoOfControlActivityRecords = noOfRecords;
        }

        /// <summary>
        /// Fills every field with its own new instance, so no property starts out null.
        /// </summary>
        public ControlCardApplicationIdentificationDefinition()
        {
            typeOfTachographCardId = new EquipmentTypeDefinition();
            cardStructureVersion = new CardStructureVersionDefinition();
            noOfControlActivityRecords = new NoOfControlActivityRecordsDefinition();
        }
    }
}
