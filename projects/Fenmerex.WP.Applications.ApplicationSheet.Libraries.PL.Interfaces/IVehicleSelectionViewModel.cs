namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.Interfaces
{
    /// <summary>
    /// The VehicleSelection page (implemented by VehicleSelectionViewModel, part 152).
    /// </summary>
    public interface IVehicleSelectionViewModel
    {
    }
}
