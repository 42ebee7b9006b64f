using System;
namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Rolling road type enumeration
    /// </summary>
    public enum EnumRollingRoadType
    {
        /// <summary>
        /// Selecting this configures the unit to trigger a Fenmerex roller
        /// </summary>
        FenmerexRoller = 1,

        /// <summary>
        /// Selecting this allows for a Hartridge Roller to be triggered instead
        /// </summary>
        HartridgeRoller,

        /// <summary>
        /// Selecting this removes the passing on a 1000m message to the C8051
        /// </summary>
        NoRollingRoad,
        FenmerexRR = FenmerexRoller,
        HartridgeRR = HartridgeRoller,
        NullRollingRoad = NoRollingRoad,
        RBTError = 7,
        ROLLING_ROAD_GENERIC = 8,
        Spidex = 9,
    }
}
