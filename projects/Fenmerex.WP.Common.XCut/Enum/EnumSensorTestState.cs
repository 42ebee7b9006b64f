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
        // The names the sensor test uses: its thread's steps (ThreadStates 0, 1, 2: TestSensor, StartPulseCapture,
        // TestSensor1PulsePerKm) and the model's states (Test1 until the first pulse, then Test2, the END its page waits for).
        END = Sensing,
        StartPulseCapture = WaitingForSensor,
        Test1 = WaitingForSensor,
        Test2 = Sensing,
        TestSensor = Inactive,
        TestSensor1PulsePerKm = Sensing,
    }
}
