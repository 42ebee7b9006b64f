/*
 * Identifies the connected tachograph by asking the VU data provider for its name, then looking
 * that name up through the tacho data provider and keeping the result as CurrentTacho.
 * GetUpdateInfo likewise caches the provider's answer in UpdateInfo, while the database methods
 * pass straight through to the tacho data provider.
 */
using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Models;

public class TachoConnectModel : ITachoConnectModel
{
    private readonly IVUDataProvider vuDataProvider;
    private readonly ITachoDataProvider tachoDataProvider;
    private IInterfaceComms interfaceComms;
    public ITachoType CurrentTacho { get; private set; }
    public IUpdateInfo UpdateInfo { get; set; }

    public TachoConnectModel(IVUDataProvider vuDataProvider, ITachoDataProvider tachoDataProvider)
    {

        // Both providers are required, so a null one fails construction at once rather than on
        // first use.
        this.vuDataProvider = vuDataProvider ?? throw new ArgumentNullException(nameof(vuDataProvider));
        this.tachoDataProvider = tachoDataProvider ?? throw new ArgumentNullException(nameof(tachoDataProvider));
    }





    /// <summary>
    /// Cancellation is checked before and after the name lookup, and a cancelled run returns null
    /// and leaves CurrentTacho as it was.
    /// </summary>
    public ITachoType? GetTachoType(CancellationTokenSource token)
    {
        if(token.IsCancellationRequested)
        {
            return null;
        }
        string tachoName = string.Empty;
        // Call out to the tachographProvider service to obtain the name of the tacho
        tachoName = vuDataProvider.GetTachoName(token);
        // An empty name throws a SyleliaException with NoDataFound, which keeps this failure apart
        // from the null returned on cancellation.
        if (tachoName == string.Empty)
        {
            throw new SyleliaException("Could not connect to the tachograph", EnumErrorCode.NoDataFound);
        }

        if (token.IsCancellationRequested)
        {
            return null;
        }
        // Now that we have the part name, get the tacho data from the database
        return CurrentTacho = GetTachoTypeFromDB(tachoName);
    }

    public IUpdateInfo? GetUpdateInfo()
    {
        // Overwrites the cached UpdateInfo on each call, so the property holds whatever the
        // provider returned last.
        UpdateInfo = vuDataProvider.GetUpdateInfo();
        return UpdateInfo;

    }



    public ITachoType? GetTachoTypeFromDB(string name) => tachoDataProvider.GetTachoTypeFromDB(name);

    public void SetTachoTypeInDB(ITachoType tachoType) => tachoDataProvider.SetTachoTypeInDB(tachoType);

    public void ResetTachoType() => tachoDataProvider.ResetTachoTypeInDB();
}
