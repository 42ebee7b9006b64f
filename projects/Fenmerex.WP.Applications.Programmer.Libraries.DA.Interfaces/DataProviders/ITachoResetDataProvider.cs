namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Tacho reset data provider
    /// </summary>
    public interface ITachoResetDataProvider
    {
        /// <summary>
        /// The ResetTacho
        /// </summary>
        void ResetTacho();
    }
}
