using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.EventArgs;
using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Clock Test Action Models Interface
    /// </summary>
    public interface IClockTestActionModel
    {
        /// <summary>
        /// Configure Comms when call this wizard is started.
        /// </summary>
        void ConfigureComms();

        /// <summary>
        /// Start the Tacho Timking.
        /// </summary>
        void BeginTachoClockTest();

        /// <summary>
        /// Cancel Clocking Procedure
        /// </summary>
        void CancelClockTest();

        /// <summary>
        /// close the comms
        /// </summary>
        void CloseComms();

        /// <summary>
        /// Inherits Comms Object from previous wizards.
        /// </summary>
        /// <param name="comms">An IInterfaceComms object.</param>
        void InheritComms(IInterfaceComms comms);

        /// <summary>
        /// current active tacho type
        /// </summary>
        ITachoType GetCurrentTachoType();

        /// <summary>
        /// Event called when all three files are found and values are returned.
        /// </summary>
        event EventHandler<ClockTestResultsArgs> ClockTestCompleted;

        /// <summary>
        /// Event for reading clock test results fails
        /// </summary>
        event EventHandler ClockTestFailed;

        /// <summary>
        /// Has the Clock Test been Loaded? 
        /// </summary>
        bool TestViewLoaded { get; set; }
    }
}
