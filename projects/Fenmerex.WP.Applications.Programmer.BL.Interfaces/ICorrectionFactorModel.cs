namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Correction Factor Model
    /// </summary>
    public interface ICorrectionFactorModel : IChainedModel
    {
        /// <summary>
        /// Gets or sets the L factor correction factor.
        /// </summary>
        /// <value>
        /// The L factor correction factor.
        /// </value>
        double LFactorCorrectionFactor { get; set; }

        /// <summary>
        /// Gets or sets the last correction factor
        /// </summary>
        double LFactorTrackValue { get; set; }
    }
}
