namespace Fenmerex.WP.Common.XCut.WpUtilTypes
{
    /// <summary>
    /// The vehicle type a digital tachograph's R39 CAN message setting takes (SensorSettingsDigitalViewModel,
    /// part 172). No part holds it; the values are those the code gives the same choice: the K-line value list
    /// of 023 (WPHeavyVehicle 0, WPLightVehicle 4) and EnumSecondSourceOfMotionCANMessage.
    /// </summary>
    public enum EnumTypeOfVehicle : byte
    {
        HeavyVehicles = 0x00,
        LightVehicles = 0x04,
    }
}
