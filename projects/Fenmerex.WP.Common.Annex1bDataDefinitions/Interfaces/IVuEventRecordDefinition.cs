/*
 * One event record: begin and end times, type, record purpose, similar-events number, and the card
 * numbers in the driver and co-driver slots at begin and at end.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuEventRecordDefinition
    {
        /// <summary>
        /// Four FullCardNumberDefinition properties cover each combination of driver or co-driver
        /// slot with begin or end.
        /// </summary>
        FullCardNumberDefinition CardNumberCodriverSlotBegin { get; set; }
        FullCardNumberDefinition CardNumberCodriverSlotEnd { get; set; }
        FullCardNumberDefinition CardNumberDriverSlotBegin { get; set; }
        FullCardNumberDefinition CardNumberDriverSlotEnd { get; set; }
        TimeRealDefinition EventBeginTime { get; set; }
        TimeRealDefinition EventEndTime { get; set; }
        EventFaultRecordPurposeDefinition EventRecordPurpose { get; set; }
        EventFaultTypeDefinition EventType { get; set; }
        SimilarEventsNumberDefinition SimilarEventsNumber { get; set; }
    }
}
