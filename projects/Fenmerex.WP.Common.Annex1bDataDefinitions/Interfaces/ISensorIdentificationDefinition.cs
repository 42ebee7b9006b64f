/*
 * Groups four sensor identification parts, approval number, OS identifier, SC identifier and
 * serial number, as settable definition objects.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface ISensorIdentificationDefinition
    {
        SensorApprovalNumberDefinition SensorApprovalNumber { get; set; }
        SensorOSIdentifierDefinition SensorOSIdentifier { get; set; }
        SensorSCIdentifierDefinition SensorSCIdentifier { get; set; }
        SensorSerialNumberDefinition SensorSerialNumber { get; set; }
    }
}
