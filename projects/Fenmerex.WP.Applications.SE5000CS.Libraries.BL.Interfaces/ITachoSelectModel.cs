/*
 * Sets the current tacho type, which returns an int, and reads tacho types from the database,
 * optionally by name.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface ITachoSelectModel
    {
        int SetCurrentTachoType(ITachoType currentTacho);
        ITachoType GetTachoTypeFromDB();
        ITachoType GetTachoTypeFromDB(string tachoName);
    }
}
