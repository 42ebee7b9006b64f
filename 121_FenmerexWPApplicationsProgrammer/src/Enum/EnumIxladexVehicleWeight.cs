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
        VehicleWeight4,
        Bus = 5,
        Car = 6,
        EnumIxladexVehicleWeight1 = 7,
        EnumIxladexVehicleWeight2 = 8,
        EnumIxladexVehicleWeight3 = 9,
        EnumIxladexVehicleWeight4 = 10,
        GreaterThan16000Kg = 11,
        LessThan16000Kg = 12,
        LessThan3500Kg = 13,
        LessThan7500Kg = 14,
        Lorry = 15,
        Truck = 16,
    }
}
