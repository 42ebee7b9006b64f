using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.EventArgs;
using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Clock Test Model Interface
    /// </summary>
    public interface IClockTestModel
    {
        /// <summary>
        /// Return current active Tacho type
        /// </summary>
        ITachoType GetCurrentTachoType();

        /// <summary>
        /// Set the new wizard type
        /// </summary>
        void NextWizard(string wizardName);

        /// <summary>
        /// Closes the interface comms.
        /// </summary>
        void CloseInterfaceComms();

        /// <summary>
        /// Disposes of the threads.
        /// </summary>
        void DisposeThreads();

        /// <summary>
        /// Runs the get date times thread.
        /// </summary>
        void RunGetDateTimesThread();

        /// <summary>
        /// Configures the threads.
        /// </summary>
        void ConfigureThreads();

        /// <summary>
        /// Runs the edit local time thread.
        /// </summary>
        /// <param name="isIncrement">if set to <c>true</c> [is increment].</param>
        void RunEditLocalTimeThread(bool isIncrement);

        /// Event to update UI with pending Tacho Time.
        event EventHandler<ClockTestTimeEventArgs> TimesRetrieved;

        /// <summary>
        /// Event for to synchronise Tacho and computer times.
        /// </summary>
        event EventHandler<ClockTestSyncTimeEventArgs> SynchroniseTime;

        /// <summary>
        /// Event for when tacho time is set.
        /// </summary>
        event EventHandler TimeSentTacho;

        /// <summary>
        /// Event for when the current system time is given to the tacho.
        /// </summary>
        event EventHandler<ClockTestSendCurrentTimeEventArgs> SendTimeToTachoEvent;

        /// <summary>
        /// Configures the comms and file processor.
        /// </summary>
        void ConfigureComms();

        /// <summary>
        /// Runs the threaded send time to tacho method
        /// </summary>
        void RunSendTimeToTachoThread();

        /// <summary>
        /// to cancel the validation and reset
        /// </summary>
        void CancelThreadWork();

        /// <summary>
        /// Is the Model currently busy.
        /// </summary>
        bool ModelIsBusy { get; set; }

        /// <summary>
        /// Sets up the synchronizing timer.
        /// </summary>
        void ConfigureSynchronisationTimer();

        /// <summary>
        /// Stops the synchronization timer
        /// </summary>
        void StopSynchronisationTimer();

        /// <summary>
        /// Starts the synchronization timer.
        /// </summary>
        void StartSynchronisationTimer();
    }
}
