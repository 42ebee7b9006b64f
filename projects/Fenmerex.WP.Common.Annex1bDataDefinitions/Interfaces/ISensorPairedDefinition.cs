/*
 * Carries a sensor approval number, serial number and first pairing date, using the same types as
 * the sensor installation and identification interfaces.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface ISensorPairedDefinition
    {
        SensorApprovalNumberDefinition SensorApprovalNumber { get; set; }
        SensorPairingDateDefinition SensorPairingDateFirst { get; set; }
        SensorSerialNumberDefinition SensorSerialNumber { get; set; }
    }
}
