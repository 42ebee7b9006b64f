namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.Interfaces
{
    /// <summary>
    /// The ApplicationSheetTypeSelection page (implemented by ApplicationSheetTypeSelectionViewModel, part 152).
    /// </summary>
    public interface IApplicationSheetTypeSelectionViewModel
    {
    }
}
