using System;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Bench test model for the 2400 tachograph.
    /// </summary>
    public class BenchTest2400Model : BenchTestModel
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the <see cref="BenchTest2400Model"/> class.
        /// </summary>
        /// <param name="tachoCommands">The tacho commands.</param>
        /// <param name="settingsDataProvider">The settings data provider.</param>
        /// <param name="customBenchTestDataProvider">The custom bench test data provider.</param>
        /// <param name="programmerDataProvider">The programmer data provider.</param>
        /// <param name="benchTestFactory">The bench test factory.</param>
        public BenchTest2400Model(IBenchTestTachoCommands tachoCommands, ISettingsDataProvider settingsDataProvider, 
                                    ICustomBenchTestDataProvider customBenchTestDataProvider, IProgrammerDataProvider programmerDataProvider,
                                    IBenchTestFactory benchTestFactory)
            : base(tachoCommands, settingsDataProvider, customBenchTestDataProvider, programmerDataProvider, benchTestFactory)
        { }

        #endregion

        #region METHODS

        ///  <summary>
        /// Sets the driver duty.
        /// </summary>
        /// <param name="newDriverDuty">Duty to set.</param>
        /// <param name="driverMode">The driver mode.</param>
        public override void SetDriverDuty(int newDriverDuty, int driverMode)
        {
            // Duty and mode are passed on unchanged; this model does no range checks of its own.
            _tachoCommands.SetDriverDuty(newDriverDuty, driverMode);
        }

        /// <summary>
        /// Gets the Speed (km/h) Scale.
        /// </summary>
        public override int GetSpeedScale()
        {
            return _tachoCommands.GetSpeedScale();
        }

        /// <summary>
        /// Gets the driver duty.
        /// </summary>
        /// <param name="driverNumber">Driver from which to get duty.</param>
        public override int GetDriverDuty(int driverNumber)
        {
            return _tachoCommands.GetDriverDuty(driverNumber);
        }

        /// <summary>
        /// Gets the tacho clock.
        /// </summary>
        public override DateTime GetTachoClock()
        {
            // Invoke BenchTestTacho
            var result = _tachoCommands.GetTachoClock();

            // Set error code
            ErrorCode = result.Item2;

            // Item1 contains DateTime
            return result.Item1;
        }

        /// <summary>
        /// Closes the comms.
        /// </summary>
        /// <param name="closeFlag">if set to <c>true</c> [close flag].</param>
        public override bool CloseComms(bool closeFlag)
        {
            // The flag is passed through and the result from the tachograph commands is returned
            // as is.
            return _tachoCommands.CloseComms(closeFlag);
        }

        #endregion
    }
}
