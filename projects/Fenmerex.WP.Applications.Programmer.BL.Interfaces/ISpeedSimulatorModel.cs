namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// the model interface for the speed sumulator model class
    /// </summary>
    public interface ISpeedSimulatorModel : IKFactorRangeModel
    {
        #region Properties

        /// <summary>
        /// The end P3 title
        /// </summary>
        string Title
        {
            // Read only; the page text comes from the model.
            get;
        }

        /// <summary>
        /// The minimum speed setting
        /// </summary>
        int MinimumSpeed
        {
            // Lower bound checked by SpeedInRange.
            get;
        }

        /// <summary>
        /// the max speed setting
        /// </summary>
        int MaximumSpeed
        {
            // Upper bound checked by SpeedInRange; speeds are sent as a byte, so it is expected to
            // stay at or below 255.
            get;
        }

        #endregion

        #region Interface Members

        /// <summary>
        /// Interface method to start the speed simulation
        /// </summary>
        /// <param name="speed">the current speed</param>
        /// <param name="kFactor">the current speed query response</param>
        void StartTest(byte speed, ushort kFactor);

        /// <summary>
        /// Stops the speed simulation
        /// </summary>
        void StopTest();

        /// <summary>
        /// Starts a speed change
        /// </summary>
        /// <param name="speed">the current speed</param>
        /// <param name="kFactor">the current kLineSpeed query response</param>
        void StartSpeed(byte speed, ushort kFactor);

        /// <summary>
        /// Stops a speed
        /// </summary>
        void StopSpeed();

        /// <summary>
        /// Returns true if the speed is in range
        /// </summary>
        /// <param name="speed">the speed</param>
        /// <returns>true if the speed is in range</returns>
        bool SpeedInRange(int speed);

        /// <summary>
        /// Loads the starting speed and K factor shown before the first StartTest call.
        /// </summary>
        void GetInitialValues();

        /// <summary>
        /// Cleans up the resources when no longer required
        /// </summary>
        void CleanUp();

        /// <summary>
        /// IDisposable interface to clean up resources
        /// </summary>
        void Dispose();

        #endregion

    }
}
