using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    ///the Ixladex fixed distance status message
    /// </summary>
    public interface IIxladexFixedDistanceStatusMessage
    {
        /// <summary>
        /// the fixed distance status
        /// </summary>
        EnumIxladexFixedDistanceStatus Status { get; }
    }
}
