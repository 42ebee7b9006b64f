using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// message for the french rolling road
    /// </summary>
    public interface IRollingRoadFrenchStateMessage
    {
        /// <summary>
        /// the state
        /// </summary>
        EnumRollingRoadFrenchState State { get; }
    }
}
