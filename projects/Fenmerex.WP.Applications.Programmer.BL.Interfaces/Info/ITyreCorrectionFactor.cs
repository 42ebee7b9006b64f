namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info
{
    /// <summary>
    /// Tyre Correction factor interface
    /// </summary>
    public interface ITyreCorrectionFactor
    {
        /// <summary>
        /// gets the the tyre size
        /// </summary>
        string TyreSize { get; }

        /// <summary>
        /// gets the the correction factor
        /// </summary>
        double CorrectionFactor { get; }
    }
}
