/*
 * Pairs an entry time with a specific condition type, both settable definition objects.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface ISpecificConditionRecordDefinition
    {
        TimeRealDefinition EntryTime { get; set; }
        SpecificConditionTypeDefinition SpecificConditionType { get; set; }
    }
}
