/*
 * Has the same shape as IVuEventRecordDefinition, with Fault-named times, type and purpose using
 * the same EventFault types, but no similar-events number.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuFaultRecordDefinition
    {
        FullCardNumberDefinition CardNumberCodriverSlotBegin { get; set; }
        FullCardNumberDefinition CardNumberCodriverSlotEnd { get; set; }
        FullCardNumberDefinition CardNumberDriverSlotBegin { get; set; }
        FullCardNumberDefinition CardNumberDriverSlotEnd { get; set; }
        TimeRealDefinition FaultBeginTime { get; set; }
        TimeRealDefinition FaultEndTime { get; set; }
        EventFaultRecordPurposeDefinition FaultRecordPurpose { get; set; }
        EventFaultTypeDefinition FaultType { get; set; }
    }
}
