/*
 * Contract behind a tacho selection menu that lists options, stores the chosen tacho type, reads
 * types back from the database and records whether the choice was manual.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Models
{
    public interface ITachoSelectModel
    {
        List<ITachoType> GetMenuOptions();

        int SetCurrentTachoType(ITachoType currentTacho);

        ITachoType? GetTachoTypeFromDB();

        ITachoType? GetTachoTypeFromDB(string tachoName);
        ITachoType? SelectedTachoType { get; set; }

        bool TachoSelectedManually { get; set; }

    }
}
