namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Fixed Distance 1 Dutch Model Interface
    /// </summary>
    public interface IFixedDistance1DutchModel : IFixedDistance1Model
    {
        /// <summary>
        /// gets a flag to indicate a W Factor has been calculated
        /// </summary>
        bool WFactorCalculated { get; }
    }
}
