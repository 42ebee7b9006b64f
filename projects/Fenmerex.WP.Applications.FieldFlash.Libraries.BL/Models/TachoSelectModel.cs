using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using static Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.Enums.DbFilterEnums;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Models;

/// <summary>
/// Backs the manual tacho selection menu, reading from and writing to the tacho data provider.
/// </summary>
public class TachoSelectModel : ITachoSelectModel
{
    private ITachoDataProvider _tachoDataProvider;

    public TachoSelectModel(ITachoDataProvider tachoDataProvider)
    {
        // The parameter name reported in the exception is the interface name, not the constructor
        // argument.
        _tachoDataProvider = tachoDataProvider ?? throw new ArgumentNullException(nameof(ITachoDataProvider));
    }

    #region Attributes
    // The selected tacho
    public ITachoType? SelectedTachoType { get; set; }

    /// <summary>
    /// Records whether the tacho came from the menu rather than from detection.
    /// </summary>
    public bool TachoSelectedManually { get; set; }
    #endregion
    #region Methods

    // The menu options will always be all installed tachos
    public List<ITachoType> GetMenuOptions() => _tachoDataProvider.GetAllTachosFromDB(TachoTypeFilter.ALL);

    // Set the selected tacho type to the one selected in the menu
    public int SetCurrentTachoType(ITachoType parameterValue)
    {
        // The integer result of the database write is passed back to the caller unchanged.
        return _tachoDataProvider.SetTachoTypeInDB(parameterValue);
    }
    // Get the tacho type from the database
    public ITachoType? GetTachoTypeFromDB() => _tachoDataProvider.GetTachoTypeFromDB();

    // Get the tacho type from the database for a specific name
    public ITachoType? GetTachoTypeFromDB(string tachoName) => _tachoDataProvider.GetTachoTypeFromDB(tachoName);

    #endregion
}
