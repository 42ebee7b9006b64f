namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// the i w factor range model
    /// </summary>
    public interface IWFactorRangeModel : IFactorRangeModel
    {
        /// <summary>
        /// the minimum W Factor
        /// </summary>
        int WFactorMin
        {
            // Inclusive lower bound used by WFactorInRange.
            get;
        }

        /// <summary>
        /// the maximum W Factor
        /// </summary>
        int WFactorMax
        {
            // Inclusive upper bound used by WFactorInRange.
            get;
        }

        /// <summary>
        /// returns true if the W Factor is in range between the maximum and
        /// the minimum W Factor
        /// </summary>
        /// <param name="wf">the W Factor to check</param>
        /// <returns>true if the W Factor is in range between the maximum and
        /// the minimum W Factor</returns>
        bool WFactorInRange(int wf);
    }
}
