namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels
{

    /// <summary>
    /// Written from its implementer in part 110 (Manufacturer) and its callers.
    /// </summary>
    public interface IManufacturer
    {
        short ManufacturerID { get; }
        string Name { get; set; }
        string ResourceID { get; set; }
        string ButtonImage { get; set; }
        string LogoImage { get; set; }
    }
}
