/*
 * Contract for reading, saving and resetting tacho types in the database, listing them through an
 * optional filter, and exposing the parameters provider.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.Enums;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders
{
    public interface ITachoDataProvider
    {
        ITachoType GetTachoTypeFromDB();
        ITachoType GetTachoTypeFromDB(string tachoName);
        int SetTachoTypeInDB(ITachoType newTachoDetails);

        /// <summary>
        /// With no argument the filter is AllTachoTypes, the same value as the ALL and NoFilter
        /// aliases.
        /// </summary>
        List<ITachoType> GetAllTachosFromDB(
            DbFilterEnums.TachoTypeFilter tachoTypeFilter = DbFilterEnums.TachoTypeFilter.AllTachoTypes);

        int ResetTachoTypeInDB();
        ITachoParametersDataProvider TachoParameters { get; }
        /// <summary>
        /// The information object is passed by ref, so an implementation may replace the caller's
        /// reference.
        /// </summary>
        bool GetTachoVersionDbInformation(ref ITachographInformation tachoInformation);
    }
}
