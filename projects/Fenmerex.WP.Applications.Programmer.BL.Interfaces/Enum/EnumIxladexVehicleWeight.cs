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
        // The page's (EnumIxladexVehicleWeight1-4), the texts' (WPIxladexVehicleWeight1-4) and the model's
        // names (its L-factor correction grows from Car to Lorry) for the four weights above.
        Bus = VehicleWeight3,
        Car = VehicleWeight1,
        EnumIxladexVehicleWeight1 = VehicleWeight1,
        EnumIxladexVehicleWeight2 = VehicleWeight2,
        EnumIxladexVehicleWeight3 = VehicleWeight3,
        EnumIxladexVehicleWeight4 = VehicleWeight4,
        GreaterThan16000Kg = VehicleWeight4,
        LessThan16000Kg = VehicleWeight3,
        LessThan3500Kg = VehicleWeight1,
        LessThan7500Kg = VehicleWeight2,
        Lorry = VehicleWeight4,
        Truck = VehicleWeight2,
    }
}
