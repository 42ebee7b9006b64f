using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// The tachograph information data provider
    /// </summary>
    public interface ITachographInformationDataProvider
    {
        /// <summary>
        /// Parses the user card file in to the tachograph information
        /// </summary>
        /// <returns>Tachograph information populated/returned</returns>
        ITachographInformation ReturnTachographInformation();

    }
}
