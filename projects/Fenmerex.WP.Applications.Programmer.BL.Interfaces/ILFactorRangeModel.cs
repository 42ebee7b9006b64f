namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// LFactor Range Model Interface
    /// </summary>
    public interface ILFactorRangeModel : IFactorRangeModel
    {
        /// <summary>
        /// gets the LFactor min
        /// </summary>
        int LFactorMin { get; }

        /// <summary>
        /// gets the LFactor max
        /// </summary>
        int LFactorMax { get; }

        /// <summary>
        /// LFactors the in range.
        /// </summary>
        /// <param name="lf">The LF.</param>
        /// <returns></returns>
        bool LFactorInRange(int lf);
    }
}
