/*
 * Exposes read-only repair shop and calibration identification strings that together make up one
 * K-Line fingerprint record.
 */
namespace Fenmerex.WP.Common.Services.Contracts.KLine.Messaging
{
    public interface IKLineFingerprint
    {
        string RepairShopCode { get; }
        string CalibrationRepairShopCode { get; }
        string CalibrationIdentification { get; }
        string CalibrationSoftwareNumber { get; }
        string CalibrationEquipmentSWNumber { get; }
    }
}
