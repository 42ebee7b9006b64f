/*
 * Contract for identifying the connected tachograph, looking up, storing and resetting tacho types
 * in the database, and fetching update information, whose latest results stay readable as
 * properties.
 */
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Models;

public interface ITachoConnectModel
{
    ITachoType? CurrentTacho { get; }
    IUpdateInfo? UpdateInfo { get; set; }
    ITachoType? GetTachoType(CancellationTokenSource token);
    ITachoType? GetTachoTypeFromDB(string name);
    void SetTachoTypeInDB(ITachoType tachoType);
    void ResetTachoType();
    IUpdateInfo? GetUpdateInfo();

}
