using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Interface for the ITachographInformationModel. Contains the tachograph information defined in the DataModel and test data pages.
    /// </summary>
    public interface ITachographInformationModel : IModelPaging
    {
        /// <summary>
        /// Gets the fingerprint of the required tachograph for validation
        /// </summary>
        /// <returns>Returns the tachograph fingerprint required.</returns>
        ITachographInformation ReturnTachographInformation();
    }
}
