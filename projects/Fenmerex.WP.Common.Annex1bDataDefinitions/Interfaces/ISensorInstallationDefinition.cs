/*
 * Holds first and current values side by side for VU approval number, VU serial number and sensor
 * pairing date, so six properties form three first/current pairs, each pair sharing one type.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface ISensorInstallationDefinition
    {
        VuApprovalNumberDefinition CurrentVuApprovalNumber { get; set; }
        VuSerialNumberDefinition CurrentVuSerialNumber { get; set; }
        VuApprovalNumberDefinition FirstVuApprovalNumber { get; set; }
        VuSerialNumberDefinition FirstVuSerialNumber { get; set; }
        SensorPairingDateDefinition SensorPairingDateCurrent { get; set; }
        SensorPairingDateDefinition SensorPairingDateFirst { get; set; }
    }
}
