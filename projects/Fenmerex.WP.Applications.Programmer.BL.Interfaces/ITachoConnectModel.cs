using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// interface for the connection check wizard model
    /// </summary>
    public interface ITachoConnectModel
    {
        /// <summary>
        /// Gets the tacho type required for fenmerex application
        /// </summary>
        /// <returns>tacho type</returns>
        ITachoType GetTachoType(CancellationTokenSource token);

        /// <summary>
        /// Turn off session to close all k lines before exiting
        /// </summary>
        bool CloseComms();

        /// <summary>
        /// Geta the tacho from the database
        /// </summary>
        /// <returns>tacho read from the database</returns>
        ITachoType GetTachoTypeFromDB();

        /// <summary>
        /// Gets the tacho from the database with the specified name from the parameter
        /// </summary>
        /// <param name="name">the name of the wizard</param>
        /// <returns>the tacho type being selected</returns>
        ITachoType GetTachoTypeFromDB(string name);

        /// <summary>
        /// Sets the tacho in the database
        /// </summary>
        /// <param name="tachoType">the tachotype to be set</param>
        void SetTachoTypeInDB(ITachoType tachoType);

        /// <summary>
        /// Resets the tacho type in the database
        /// </summary>
        void ResetTachoType();

        /// <summary>
        /// Resets the current tachographs L factor
        /// </summary>
        int ResetCurrentLFactor();
    }
}
