using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// interface to define the TachoProgrammerMenuModel class
    /// </summary>
    public interface ITachoProgrammerMenuModel
    {
        /// <summary>
        ///  Resets the tacho type to default (no type)
        /// </summary>
        void ResetTachoTypeInDB();

        /// <summary>
        /// Gets the tacho type from the database at the time when a tacho has been selected with 'tacho direct'
        /// </summary>
        /// <returns>tacho from DB or exception</returns>
        ITachoType GetTachoTypeFromDB();
    }
}
