using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Tacho-facing commands behind the bench test. The bench test model exposes a similar surface,
    /// but here GetKfactor returns int, GetTachoClock returns a tuple and SendTimeToTacho reports
    /// success, so results cannot simply be passed through unchanged.
    /// </summary>
    public interface IBenchTestTachoCommands
    {
        /// <summary>
        /// Gets the type of the tacho.
        /// </summary>
        /// <value>
        /// The type of the tacho.
        /// </value>
        ITachoType TachoType { get; }

        /// <summary>
        /// Gets or sets the K value.
        /// </summary>
        /// <value>
        /// The K.
        /// </value>
        int Kfactor { get; set; }

        /// <summary>
        /// Gets or sets the current speed.
        /// </summary>
        /// <value>
        /// The current speed.
        /// </value>
        double CurrentSpeed { get; set; }

        /// <summary>
        /// Gets or sets the current odometer.
        /// </summary>
        /// <value>
        /// The current odometer.
        /// </value>
        double CurrentOdometer { get; set; }

        /// <summary>
        /// Gets or sets the current speed scale.
        /// </summary>
        /// <value>
        /// The current speed scale.
        /// </value>
        int CurrentSpeedScale { get; set; }

        /// <summary>
        /// Gets a value indicating whether [test started].
        /// </summary>
        /// <value>
        /// <c>true</c> if [test started]; otherwise, <c>false</c>.
        /// </value>
        bool TestStarted { get; }

        /// <summary>
        /// Sets the wait time.
        /// </summary>
        /// <param name="durationInSeconds">The duration in seconds.</param>
        /// <param name="continuation">The continuation.</param>
        void SetWaitTime(int durationInSeconds, Action continuation);

        /// <summary>
        /// Opens the communications with the tacho.
        /// </summary>
        /// <returns></returns>
        bool OpenComms();

        /// <summary>
        /// Closes the communications with the tacho.
        /// </summary>
        /// <param name="closeFlag">if set to <c>true</c> [close flag].</param>
        /// <returns></returns>
        bool CloseComms(bool closeFlag);

        /// <summary>
        /// Gets the tacho odometer
        /// </summary>
        /// <returns>
        /// An integer datatype representing the distance in km
        /// </returns>
        int GetOdometer();

        /// <summary>
        /// Gets the tacho speed.
        /// </summary>
        /// <returns></returns>
        double GetTachoSpeed();

        /// <summary>
        /// Sets the tacho speed.
        /// </summary>
        /// <param name="speed">The new tacho speed</param>
        /// <param name="duration">The duration of the speed pulses in ms</param>
        /// <param name="isFinalSpeed">If true then this is the final speed we will set in this test</param>
        void SetTachoSpeed(int speed, int duration, bool isFinalSpeed);

        /// <summary>
        /// Gets the detailed odometer.
        /// </summary>
        /// <returns></returns>
        double GetDetailedOdometer();

        /// <summary>
        /// Gets the driver duty for the selected driver
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns></returns>
        int GetDriverDuty(int driver);

        /// <summary>
        /// Sets the driver duty for the selected driver to the new duty received
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <param name="duty">The duty to set the driver too.</param>
        void SetDriverDuty(int driver, int duty);

        /// <summary>
        /// Gets the kfactor.
        /// </summary>
        /// <returns></returns>
        int GetKfactor();

        /// <summary>
        /// Gets the tacho clock (with the local offset applied) and the LocalTsoLsRel value stored against the tacho.
        /// </summary>
        /// <returns>
        /// An object containing both an updated tacho clock <see cref="DateTime"/> and the LocalTsoLsRel value.
        /// Will be null if the comms are not available.
        /// </returns>
        Tuple<DateTime, byte> GetTachoClock();

        /// <summary>
        /// Disposes of the test run.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Gets the speed scale.
        /// </summary>
        /// <returns></returns>
        int GetSpeedScale();

        /// <summary>
        /// Starts the test.
        /// </summary>
        void StartTest();

        /// <summary>
        /// Stops the test.
        /// </summary>
        void StopTest();

        /// <summary>
        /// Sends a date/time string to the tacho.
        /// </summary>
        /// <param name="time">The time String to send to the Tachograph in the format YYMMDDHHMMSS</param>
        /// <returns></returns>
        bool SendTimeToTacho(string time);

        /// <summary>
        /// Sets the tacho speed increment.
        /// </summary>
        /// <param name="speed">The speed.</param>
        void SetTachoSpeedIncrement(int speed);

        /// <summary>
        /// Stops the tacho speed belgian.
        /// </summary>
        void StopTachoSpeedBelgian();

        /// <summary>
        /// Gets the belgian test mileage.
        /// </summary>
        /// <returns></returns>
        decimal GetBelgianTestMileage();

        /// <summary>
        /// Starts the collecting pulses.
        /// </summary>
        void StartCollectingPulses();

        /// <summary>
        /// Stops the collecting pulses.
        /// </summary>
        void StopCollectingPulses();

        /// <summary>
        /// Closes the interface com.
        /// </summary>
        void CloseInterfaceComms();

        /// <summary>
        /// Starts the clock test.
        /// </summary>
        void StartClockTest();

        /// <summary>
        /// Cancels the clock test.
        /// </summary>
        void CancelClockTest();

        /// <summary>
        /// Sounds the buzzer.
        /// </summary>
        void SoundBuzzer();

        /// <summary>
        /// Gets the annex1b tacho parameters.
        /// </summary>
        /// <param name="getK">if set to <c>true</c> [get k].</param>
        /// <param name="getW">if set to <c>true</c> [get w].</param>
        /// <param name="getL">if set to <c>true</c> [get l].</param>
        /// <param name="getTyre">if set to <c>true</c> [get tyre].</param>
        /// <param name="getVin">if set to <c>true</c> [get vin].</param>
        /// <param name="getVrn">if set to <c>true</c> [get vrn].</param>
        /// <param name="getOdo">if set to <c>true</c> [get odo].</param>
        /// <param name="getSpAuth">if set to <c>true</c> [get sp authinati].</param>
        /// <returns></returns>
        Annex1bTachoParameterBlock GetAnnex1bTachoParams(bool getK, bool getW, bool getL, bool getTyre, bool getVin, bool getVrn, bool getOdo, bool getSpAuth);
    }
}
