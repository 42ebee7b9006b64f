using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Defines the <see cref="ISpeedDataProvider" />
    /// </summary>
    public interface ISpeedDataProvider : IDisposable
    {
        /// <summary>
        /// Gets distance travelled. 
        /// </summary>
        decimal DistanceTravelled { get; }

        /// <summary>
        /// The StartTest
        /// </summary>
        /// <param name="speed"><see cref="byte"/></param>
        /// <param name="kFactor"><see cref="ushort"/></param>
        void StartTest(byte speed, ushort kFactor);

        /// <summary>
        /// The CancelTest
        /// </summary>
        void CancelTest();

        /// <summary>
        /// The StopTest
        /// </summary>
        void StopTest();

        /// <summary>
        /// The StartSpeed
        /// </summary>
        /// <param name="speed">The speed<see cref="byte"/></param>
        /// <param name="kFactor">The kFactor<see cref="ushort"/></param>
        void StartSpeed(byte speed, ushort kFactor);

        /// <summary>
        /// The StartSpeed
        /// </summary>
        /// <param name="speed">The speed<see cref="byte"/></param>
        /// <param name="kFactor">The kFactor<see cref="ushort"/></param>
        /// <param name="durationInSeconds">The durationInSeconds<see cref="int"/></param>
        /// <param name="continuation">The continuation<see cref="Action"/></param>
        /// <param name="isFinalSpeed">The isFinalSpeed<see cref="bool"/></param>
        void StartSpeed(byte speed, ushort kFactor, int durationInSeconds, Action continuation, bool isFinalSpeed);

        /// <summary>
        /// The StopSpeed
        /// </summary>
        /// <param name="durationInSeconds">The durationInSeconds<see cref="int"/></param>
        /// <param name="continuation">The continuation<see cref="Action"/></param>
        void StopSpeed(int durationInSeconds, Action continuation);

        /// <summary>
        /// The StopSpeed
        /// </summary>
        void StopSpeed();

        /// <summary>
        /// The CleanUp
        /// </summary>
        /// <param name="kLineInitialisationFailed"><see cref="bool"/></param>
        void CleanUp(bool kLineInitialisationFailed);

    }
}
