namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// KFactor Range Model Interface
    /// </summary>
    public interface IKFactorRangeModel : IFactorRangeModel
    {
        /// <summary>
        /// gets the k factor min
        /// </summary>
        int KFactorMin { get; }

        /// <summary>
        /// gets the k factor max
        /// </summary>
        int KFactorMax { get; }

        /// <summary>
        /// Ks the factor in range.
        /// </summary>
        /// <param name="kf">The kf.</param>
        /// <returns></returns>
        bool KFactorInRange(int kf);
    }
}
