namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Unknown is the default until a vehicle weight is chosen.
    /// </summary>
    public enum EnumIxladexVehicleWeight
    {
        Unknown,
        VehicleWeight1,
        VehicleWeight2,
        VehicleWeight3,
        VehicleWeight4
    }
}
