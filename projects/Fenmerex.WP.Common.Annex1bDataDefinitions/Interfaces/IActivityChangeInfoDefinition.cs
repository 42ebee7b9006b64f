/*
 * Declares one activity change entry: three status flags, an activity bit array and a ushort
 * change time.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    interface IActivityChangeInfoDefinition
    {
        bool[] Activity { get; set; }
        bool CardStatus { get; set; }
        bool DrivingStatus { get; set; }
        bool Slot { get; set; }
        ushort TimeOfChange { get; set; }
    }
}
