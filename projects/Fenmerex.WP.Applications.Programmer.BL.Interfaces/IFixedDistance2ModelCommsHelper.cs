using System;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Fixed Distance 2 Model Helper Interface
    /// </summary>
    public interface IFixedDistance2ModelCommsHelper : IModelCommsHelperBase
    {
        /// <summary>
        /// Point 1 Sensor pulse received.
        /// </summary>
        event EventHandler<SensorPulseEventArgs> Point1SensorPulseReceived;

        /// <summary>
        /// Point 2 Sensor pulse received.
        /// </summary>
        event EventHandler<SensorPulseEventArgs> Point2SensorPulseReceived;

        /// <summary>
        /// Starts the sensor pulse and w pulse capture.
        /// </summary>
        /// <param name="theStates">The states.</param>
        void StartSensorPulseAndWPulseCapture(ThreadStates theStates);

        /// <summary>
        /// Sets the photocell to FD mode.
        /// </summary>
        void SetPhotocellToFDMode();

        /// <summary>
        /// Sets the photocell to idle mode.
        /// </summary>
        void SetPhotocellToIdleMode();

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
