using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Interface for the RPM sensor test.  Sets the speed, validates the pulse count, and sends
    /// information to the tachograph
    /// </summary>
    public interface IRpmSensorModel
    {
        /// <summary>
        /// Event raised when the model state changes
        /// </summary>
        event EventHandler StateChanged;

        /// <summary>
        /// gets the current state of the object
        /// </summary>
        EnumRpmSensorState CurrentState { get; }

        /// <summary>
        /// current RPM speed being tested at
        /// </summary>
        int CurrentRpmSensorTestRpm { get; }

        /// <summary>
        /// property to retrieve the number of pulses
        /// per revolution of the engine
        /// </summary>
        int PulsesPerRev { get; }

        /// <summary>
        /// property to retrieve if the tachograph can accept writes
        /// </summary>
        bool CurrentTachographCanBeUpdated { get; }

        /// <summary>
        /// Stop Step was pressed - if it is on the step for calculating RoB then 
        /// will do the next in the sequence otherwise we will display results with fail 
        /// </summary>
        void StopStepCompleted();

        /// <summary>
        /// Saves the result to the tachograph
        /// </summary>
        void SendResultsToTachograph();

        /// <summary>
        /// IDisposable interface to clean up 
        /// the object
        /// </summary>
        void Dispose();
    }
}
