/*
 * One control record: the controlling card number, the control time, the control type, and the
 * begin and end of the download period.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuControlActivityRecordDefinition
    {
        FullCardNumberDefinition ControlCardNumber { get; set; }
        TimeRealDefinition ControlTime { get; set; }
        ControlTypeDefinition ControlType { get; set; }
        TimeRealDefinition DownloadPeriodBeginTime { get; set; }
        TimeRealDefinition DownloadPeriodEndTime { get; set; }
    }
}
