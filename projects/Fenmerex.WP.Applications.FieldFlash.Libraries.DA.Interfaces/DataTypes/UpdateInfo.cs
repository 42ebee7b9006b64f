using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.DA.DataTypes
{
    /// <summary>
    /// Firmware identity of a VU (written from its users in part 195); every field starts empty.
    /// </summary>
    public class UpdateInfo : IUpdateInfo
    {
        public string ECUSerialNumber { get; set; } = string.Empty;
        public string SoftwareId { get; set; } = string.Empty;
        public string MapId { get; set; } = string.Empty;
        public string TypeApprovalRevision { get; set; } = string.Empty;
        public string HardwareNumber { get; set; } = string.Empty;
        public string HardwareVersion { get; set; } = string.Empty;
        public string HardwareId { get; set; } = string.Empty;
    }
}
