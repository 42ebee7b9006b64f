/*
 * Declares a vehicle record: a read-only id, display texts and images, a model year in stored and
 * current-language form, and one flag for each kind of sheet that exists for it.
 */
namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels
{

    /// <summary>
    /// Written from its implementer in part 110 (Vehicle) and its callers.
    /// </summary>
    public interface IVehicle
    {
        int VehicleID { get; }
        string ManufacturerName { get; set; }
        string ModelName { get; set; }
        string ModelYear { get; set; }
        string ModelYearCurrentLanguage { get; set; }
        string ResourceID { get; set; }
        string ButtonImage { get; set; }
        bool HasDigitalSheet { get; set; }
        bool HasAnalogSheet { get; set; }
        bool HasM1N1Sheet { get; set; }
        bool HasERSLSheet { get; set; }
    }
}
