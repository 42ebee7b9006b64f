using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Ixladex Fixed Distance Model Helper Interface
    /// </summary>
    public interface IIxladexFixedDistanceModelCommsHelper : IModelCommsHelperBase
    {
        /// <summary>
        /// gets and sets the W reference value
        /// </summary>
        ushort WReferenceValue { get; set; }

        /// <summary>
        /// gets the manual track length
        /// </summary>
        ushort ManualTrackLength { get; }

        /// <summary>
        /// gets the automatic track length
        /// </summary>
        ushort AutomaticTrackLength { get; }

        /// <summary>
        /// Starts the fixed distance manual test.
        /// </summary>
        /// <param name="theState">The state.</param>
        void StartFixedDistanceManualTest(ThreadStates theState);

        /// <summary>
        /// Ends the fixed distance manual test.
        /// </summary>
        void EndFixedDistanceManualTest();

        /// <summary>
        /// Starts the fixed distance automatic test.
        /// </summary>
        /// <param name="theState">The state.</param>
        void StartFixedDistanceAutomaticTest(ThreadStates theState);

        /// <summary>
        /// Ends the fixed distance automatic test.
        /// </summary>
        void EndFixedDistanceAutomaticTest();

        /// <summary>
        /// Starts the fixed distance L measurement test.
        /// </summary>
        /// <param name="theState">The state.</param>
        void StartFixedDistanceLMeasurementTest(ThreadStates theState);

        /// <summary>
        /// Ends the fixed distance L measurement test.
        /// </summary>
        void EndFixedDistanceLMeasurementTest();

        /// <summary>
        /// Gets the local time offset from the tachograph.
        /// </summary>
        /// <returns></returns>
        string GetLocalTimeOffsetFromTachograph();

        /// <summary>
        /// Switches the tester present to interface board.
        /// </summary>
        void SwitchTesterPresentToInterfaceBoard();

        /// <summary>
        /// Returns the tester present to the PC software.
        /// </summary>
        /// <param name="restartSoftwareTP">if set to <c>true</c> [restart software TP].</param>
        void ReturnTesterPresentToPCSoftware(bool restartSoftwareTP);

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
