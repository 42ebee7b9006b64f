namespace Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes
{
    /// <summary>
    /// Identity of a VU's firmware as read over UDS/K-line and as returned by the upgrade service
    /// (written from its users in parts 195, 187 and 089).
    /// </summary>
    public interface IUpdateInfo
    {
        string ECUSerialNumber { get; set; }
        string SoftwareId { get; set; }
        string MapId { get; set; }
        string TypeApprovalRevision { get; set; }
        string HardwareNumber { get; set; }
        string HardwareVersion { get; set; }
        string HardwareId { get; set; }
    }
}
