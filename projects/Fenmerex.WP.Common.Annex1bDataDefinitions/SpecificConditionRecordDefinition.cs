/*
 * Pairs an entry time with a specific condition type, both as wrapper objects behind plain
 * properties. The parameterless constructor starts both at 0: a time of 0 and a type byte of 0.
 * The other constructor stores the caller's two references without copying or checking them.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SpecificConditionRecordDefinition : ISpecificConditionRecordDefinition
    {
        private TimeRealDefinition entryTime;
        public TimeRealDefinition EntryTime
        {
            get { return entryTime; }
            set { entryTime = value; }
        }

        private SpecificConditionTypeDefinition specificConditionType;

        public SpecificConditionTypeDefinition SpecificConditionType
        {
            get { return specificConditionType; }
            set { specificConditionType = value; }
        }

        public SpecificConditionRecordDefinition(
            TimeRealDefinition time,
            SpecificConditionTypeDefinition condType)
        {
            EntryTime = time;
            SpecificConditionType = condType;
        }

        public SpecificConditionRecordDefinition()
        {
            entryTime = new TimeRealDefinition();
            specificConditionType = new SpecificConditionTypeDefinition();
        }
    }
}
