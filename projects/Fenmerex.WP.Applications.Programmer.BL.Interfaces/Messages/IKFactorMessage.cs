namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// the K factor message
    /// </summary>
    public interface IKFactorMessage
    {
        /// <summary>
        /// the K factor
        /// </summary>
        ushort KFactor { get; }
        
        /// <summary>
        /// the minimum speed
        /// </summary>
        int MinimumSpeed { get; }
    }
}
