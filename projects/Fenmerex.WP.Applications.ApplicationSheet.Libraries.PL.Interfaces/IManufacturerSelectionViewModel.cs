namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.Interfaces
{
    /// <summary>
    /// The ManufacturerSelection page (implemented by ManufacturerSelectionViewModel, part 152).
    /// </summary>
    public interface IManufacturerSelectionViewModel
    {
    }
}
