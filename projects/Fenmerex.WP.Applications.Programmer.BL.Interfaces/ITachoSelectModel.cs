using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// interface for the tacho select model
    /// </summary>
    public interface ITachoSelectModel
    {
        /// <summary>
        /// Gets the menu options - list of tachographs
        /// </summary>
        /// <returns>list of tachoTypes</returns>
        List<ITachoType> GetMenuOptions();

        /// <summary>
        /// Sets the current tacho type is DB
        /// </summary>
        /// <param name="currentTacho">the current tacho selected</param>
        /// <returns>the number of tachographs that currently have
        /// calibration settings</returns>
        int SetCurrentTachoType(ITachoType currentTacho);

        /// <summary>
        /// Gets the tacho type from DB
        /// </summary>
        /// <returns>the current tacho type selected in the DB</returns>
        ITachoType GetTachoTypeFromDB();

        /// <summary>
        /// Gets the current tacho selected from the database
        /// </summary>
        /// <param name="tachoName">Th etacho name requested</param>
        /// <returns>the tacho selected from the database</returns>
        ITachoType GetTachoTypeFromDB(string tachoName);

        /// <summary>
        /// Deletes all xml files that have ixladex since the file format changed
        /// made current scrapped in March 2015
        /// </summary>
        void FindAndDeleteIxladexXMLFiles();
    }
}
