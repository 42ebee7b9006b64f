namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    ///     Fixed2TestTypes
    /// </summary>
    public enum EnumFixed2TestType : byte
    {
        /// <summary>
        ///     FixedSpeedTest1
        /// </summary>
        FixedSpeedTest1 = 0x01,

        /// <summary>
        ///     FixedSpeedTest2
        /// </summary>
        FixedSpeedTest2 = 0x02,

        /// <summary>
        ///     FixedSpeedTest3
        /// </summary>
        FixedSpeedTest3 = 0x03,

        /// <summary>
        ///     FixedSpeedTest4
        /// </summary>
        FixedSpeedTest4 = 0x04,

        /// <summary>
        ///     FixedSpeedTest5
        /// </summary>
        FixedSpeedTest5 = 0x05,

        /// <summary>
        ///     AccelerationTest1
        /// </summary>
        AccelerationTest1 = 0x11,

        /// <summary>
        ///     AccelerationTest2
        /// </summary>
        AccelerationTest2 = 0x12,

        /// <summary>
        ///     AccelerationTest3
        /// </summary>
        AccelerationTest3 = 0x13,

        /// <summary>
        ///     DecelerationTest1
        /// </summary>
        DecelerationTest1 = 0x21,

        /// <summary>
        ///     DecelerationTest2
        /// </summary>
        DecelerationTest2 = 0x22,

        /// <summary>
        ///     DecelerationTest3
        /// </summary>
        DecelerationTest3 = 0x23,

        /// <summary>
        ///     SpeedCurveTest1
        /// </summary>
        SpeedCurveTest1 = 0x31,

        /// <summary>
        ///     SpeedCurveTest2
        /// </summary>
        SpeedCurveTest2 = 0x32,

        /// <summary>
        ///     SpeedCurveTest3
        /// </summary>
        SpeedCurveTest3 = 0x33,

        /// <summary>
        ///     CrawlSpeedTest1
        /// </summary>
        CrawlSpeedTest1 = 0x41,

        /// <summary>
        ///     VehicleHaltTest1
        /// </summary>
        VehicleHaltTest1 = 0x51,

        /// <summary>
        ///     VehicleHaltTest2
        /// </summary>
        VehicleHaltTest2 = 0x52,

        /// <summary>
        ///     VehicleHaltTest3
        /// </summary>
        VehicleHaltTest3 = 0x53
    }
}
