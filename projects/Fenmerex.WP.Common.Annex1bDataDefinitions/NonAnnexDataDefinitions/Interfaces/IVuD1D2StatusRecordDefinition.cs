/*
 * One status change: a D1D2Status byte, two boolean flags, InputChannel and SignalState, and the
 * time of the change.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces
{
    internal interface IVuD1D2StatusRecordDefinition
    {
        byte D1D2Status { get; set; }
        TimeRealDefinition DateTimeOfStateChange { get; set; }
        bool InputChannel { get; set; }
        bool SignalState { get; set; }
    }
}
