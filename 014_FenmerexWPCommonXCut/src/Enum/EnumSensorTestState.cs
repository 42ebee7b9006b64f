namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Enumeration of Sensor Test states
    /// </summary>
    public enum EnumSensorTestState
    {
        /// <summary>
        /// Test has not been started
        /// </summary>
        Inactive = 0,

        /// <summary>
        /// Test has been started and is waiting for a sensor pulse
        /// </summary>
        WaitingForSensor = 1,

        /// <summary>
        /// Test is active and is receiving sensor pulses
        /// </summary>
        Sensing = 2,
        END = 3,
        StartPulseCapture = 4,
        Test1 = 5,
        Test2 = 6,
        TestSensor = 7,
        TestSensor1PulsePerKm = 8,
    }
}
