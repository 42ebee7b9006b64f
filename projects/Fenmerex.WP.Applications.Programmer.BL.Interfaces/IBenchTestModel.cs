using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Bench Test Model Interface
    /// </summary>
    public interface IBenchTestModel : IDisposable
    {
        /// <summary>
        /// the comms logic
        /// </summary>
        string Logic { get; }

        /// <summary>
        /// gets and sets the speed scale
        /// </summary>
        int SpeedScale { get; set; }

        /// <summary>
        /// gets the is passed value
        /// </summary>
        bool IsPassed { get; }

        /// <summary>
        /// gets the error code
        /// </summary>
        byte ErrorCode { get; }

        /// <summary>
        /// gets the test started flag
        /// </summary>
        bool TestStarted { get; }

        /// <summary>
        /// gets and sets the Kfactor
        /// </summary>
        int Kfactor { get; set; }

        /// <summary>
        /// gets and sets the start odometer value
        /// </summary>
        double StartOdometer { get; set; }

        /// <summary>
        /// gets and sets the end odometer value
        /// </summary>
        double EndOdometer { get; set; }

        /// <summary>
        /// gets the title
        /// </summary>
        string Title { get; }

        /// <summary>
        /// gets the current KFactor
        /// </summary>
        ushort? CurrentKFactor { get; }

        /// <summary>
        /// gets the locale
        /// </summary>
        ICountryType Locale { get; }

        /// <summary>
        /// gets the current speed
        /// </summary>
        double CurrentSpeed { get; }

        /// <summary>
        /// gets the current odometer
        /// </summary>
        double CurrentOdometer { get; }

        /// <summary>
        /// Initialises the bench test data.
        /// </summary>
        void InitialiseBenchTestData();

        /// <summary>
        /// Sets the tacho speed.
        /// </summary>
        /// <param name="toInt32">The speed.</param>
        /// <param name="time">The time.</param>
        /// <param name="stopPulses">if set to <c>true</c> [stop pulses].</param>
        void SetTachoSpeed(int toInt32, int time, bool stopPulses);

        /// <summary>
        /// Starts the test.
        /// </summary>
        void StartTest();

        /// <summary>
        /// Stops the test.
        /// </summary>
        void StopTest();

        /// <summary>
        /// Gets the tacho speed.
        /// </summary>
        /// <returns></returns>
        double GetTachoSpeed();

        /// <summary>
        /// Sets the driver duty.
        /// </summary>
        /// <param name="i">I.</param>
        /// <param name="driverMode">The driver mode.</param>
        void SetDriverDuty(int i, int driverMode);

        /// <summary>
        /// Gets the speed scale.
        /// </summary>
        /// <returns></returns>
        int GetSpeedScale();

        /// <summary>
        /// Gets the detailed odometer.
        /// </summary>
        /// <returns></returns>
        double GetDetailedOdometer();

        /// <summary>
        /// Sends the time to tacho.
        /// </summary>
        /// <param name="commandParam">The command parameter.</param>
        void SendTimeToTacho(string commandParam);

        /// <summary>
        /// Gets the odometer.
        /// </summary>
        /// <returns></returns>
        int GetOdometer();

        /// <summary>
        /// Gets the Kfactor.
        /// </summary>
        /// <returns></returns>
        double GetKfactor();

        /// <summary>
        /// Opens the comms.
        /// </summary>
        /// <returns></returns>
        bool OpenComms();

        /// <summary>
        /// Closes the comms.
        /// </summary>
        /// <param name="closeFlag">if set to <c>true</c> [close flag].</param>
        /// <returns></returns>
        bool CloseComms(bool closeFlag);

        /// <summary>
        /// Stops the collecting pulses.
        /// </summary>
        void StopCollectingPulses();

        /// <summary>
        /// Stops the tacho speed belgian.
        /// </summary>
        void StopTachoSpeedBelgian();

        /// <summary>
        /// Closes the interface com.
        /// </summary>
        void CloseInterfaceComms();

        /// <summary>
        /// Sets the wait time.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="action">The action.</param>
        void SetWaitTime(int time, Action action);

        /// <summary>
        /// Sets the tacho speed increment.
        /// </summary>
        /// <param name="updatePreviousSpeed">The update previous speed.</param>
        void SetTachoSpeedIncrement(int updatePreviousSpeed);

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
        /// Gets the driver duty.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns></returns>
        int GetDriverDuty(int driver);

        /// <summary>
        /// Gets the tacho type.
        /// </summary>
        /// <returns></returns>
        ITachoType TachoType();

        /// <summary>
        /// Gets the tacho clock.
        /// </summary>
        /// <returns></returns>
        DateTime GetTachoClock();

        /// <summary>
        /// Compares the time to reference time.
        /// </summary>
        /// <param name="tachoClock">The tacho clock.</param>
        /// <param name="referenceTime">The reference time.</param>
        /// <returns></returns>
        TimeSpan CompareTimeToReferenceTime(DateTime tachoClock, DateTime referenceTime);

        /// <summary>
        /// Gets the tacho speed background.
        /// </summary>
        void GetTachoSpeedBackground();

        /// <summary>
        /// Gets the steps.
        /// </summary>
        /// <returns></returns>
        IList<IBenchTestStep> GetSteps();

        /// <summary>
        /// Checks the step is valid.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns></returns>
        bool CheckStepIsValid(IBenchTestStep step);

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
        Annex1bTachoParameterBlock GetAnnex1bTachoParams(bool getK,bool getW,bool getL, bool getTyre, bool getVin, bool getVrn,bool getOdo, bool getSpAuth);
    }
}
