namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info
{
    /// <summary>
    /// Interface for DIL information.
    /// </summary>
    public interface IDILInformation
    {
        /// <summary>
        /// Valid Flag
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets the K factor.
        /// </summary>
        long KFactor { get; }

        /// <summary>
        /// Gets the Switch setting.
        /// </summary>
        bool[] SwitchSetting { get; }
    }
}
