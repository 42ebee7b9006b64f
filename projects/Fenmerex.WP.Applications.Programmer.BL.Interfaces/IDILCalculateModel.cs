using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// DIL Calculate Model Interface
    /// </summary>
    public interface IDILCalculateModel
    {
        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        string Title { get; }

        /// <summary>
        /// Gets the current tacho.
        /// </summary>
        /// <returns></returns>
        ITachoType GetCurrentTacho();

        /// <summary>
        /// W the factor in range.
        /// </summary>
        /// <param name="_wFactor">The w factor.</param>
        /// <returns></returns>
        bool WFactorInRange(int _wFactor);

        /// <summary>
        /// Gets the dil settings.
        /// </summary>
        /// <param name="wFactor"></param>
        void GetDilSettings(int wFactor);
    }
}
