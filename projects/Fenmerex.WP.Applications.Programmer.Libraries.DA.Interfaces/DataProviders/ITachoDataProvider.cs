using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Defines the <see cref="ITachoDataProvider" />
    /// </summary>
    public interface ITachoDataProvider
    {
        /// <summary>
        /// The GetTachoTypeFromDB
        /// </summary>
        /// <returns>The <see cref="ITachoType"/></returns>
        ITachoType GetTachoTypeFromDB();

        /// <summary>
        /// The GetTachoTypeFromDB
        /// </summary>
        /// <param name="tachoName">The tachoName<see cref="string"/></param>
        /// <returns>The <see cref="ITachoType"/></returns>
        ITachoType GetTachoTypeFromDB(string tachoName);

        /// <summary>
        /// The SetTachoTypeInDB
        /// </summary>
        /// <param name="newTachoDetails">The newTachoDetails<see cref="ITachoType"/></param>
        /// <returns>The <see cref="int"/></returns>
        int SetTachoTypeInDB(ITachoType newTachoDetails);

        /// <summary>
        /// The GetAllTachosFromDB
        /// </summary>
        /// <returns>The <see cref="List{ITachoType}"/></returns>
        List<ITachoType> GetAllTachosFromDB();

        /// <summary>
        /// The ResetTachoTypeInDB
        /// </summary>
        /// <returns>The <see cref="int"/></returns>
        int ResetTachoTypeInDB();

        /// <summary>
        /// The ResetCurrentLFactor
        /// </summary>
        /// <returns>The <see cref="int"/></returns>
        int ResetCurrentLFactor();
    }
}
