namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// This enumeration is used to classify whether an attempted card download from a Ixladex tacho is classified as a current or total
    /// </summary>
    public enum EnumIxladexMaintenanceType
    {
        /// <summary>
        /// A current maintenance download
        /// </summary>
        CurrentMaintenance,

        /// <summary>
        /// A total maintenance donwload
        /// </summary>
        TotalMaintenance,
        ChanOffset = CurrentMaintenance,
        Current = CurrentMaintenance,
        PanDistance = TotalMaintenance,
        Total = TotalMaintenance,
    }
}
