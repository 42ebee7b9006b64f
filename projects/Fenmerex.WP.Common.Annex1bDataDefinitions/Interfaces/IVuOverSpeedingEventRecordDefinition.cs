/*
 * One overspeeding event: begin and end times, type, purpose, similar-events number, average and
 * maximum speed, and one card number.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuOverSpeedingEventRecordDefinition
    {
        SpeedAverageDefinition AverageSpeedValue { get; set; }
        /// <summary>
        /// Only the driver slot at begin is kept, unlike the four card numbers of
        /// IVuEventRecordDefinition.
        /// </summary>
        FullCardNumberDefinition CardNumberDriverSlotBegin { get; set; }
        TimeRealDefinition EventBeginTime { get; set; }
        TimeRealDefinition EventEndTime { get; set; }
        EventFaultRecordPurposeDefinition EventRecordPurpose { get; set; }
        EventFaultTypeDefinition EventType { get; set; }
        SpeedMaxDefinition MaxSpeedValue { get; set; }
        SimilarEventsNumberDefinition SimilarEventsNumber { get; set; }
    }
}
