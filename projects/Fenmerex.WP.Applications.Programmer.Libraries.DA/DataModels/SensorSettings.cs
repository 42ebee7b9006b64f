namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Common.XCut.Enum;

    /// <summary>
    /// Groups the sensor pairing, its K-line type and the second-source options;
    /// SecondSourceOfMotion stays null until it is assigned.
    /// </summary>
    public class SensorSettings : ISensorSettings
    {
        #region Implementation of ISensorSettings

        /// <summary>
        /// Gets or sets the pair sensor.
        /// </summary>
        /// <value>
        /// The pair sensor.
        /// </value>
        public string PairSensor { get; set; }

        /// <summary>
        /// Gets or sets the type of the sensor.
        /// </summary>
        /// <value>
        /// The type of the sensor.
        /// </value>
        public KLineSensorTypes SensorType { get; set; }

        /// <summary>
        /// Gets or sets the second source of motion.
        /// </summary>
        /// <value>
        /// The second source of motion.
        /// </value>
        public ISecondSourceOfMotion SecondSourceOfMotion { get; set; }

        #endregion
    }
}
