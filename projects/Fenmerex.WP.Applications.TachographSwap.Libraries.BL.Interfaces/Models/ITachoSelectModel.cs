using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces.Models
{
    /// <summary>
    /// Manual choice of the connected tachograph (same shape as FieldFlash's ITachoSelectModel, part 187).
    /// </summary>
    public interface ITachoSelectModel
    {
        ITachoType SelectedTachoType { get; set; }

        bool TachoSelectedManually { get; set; }

        List<ITachoType> GetMenuOptions();

        int SetCurrentTachoType(ITachoType parameterValue);

        ITachoType GetTachoTypeFromDB();

        ITachoType GetTachoTypeFromDB(string tachoName);
    }
}
