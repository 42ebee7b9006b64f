using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Interface for the portuguese rolling road model
    /// </summary>
    public interface IFenmerexRollingRoadPortugueseModel
    {
        /// <summary>
        /// property to set/get the l factor correction factor
        /// </summary>
        double LFactorCorrectionFactor { get; set; }

        /// <summary>
        /// Initiates the comms with the rolling road
        /// </summary>
        void InitiateComms();
        
        /// <summary>
        /// Caclulates LFactor using correction factor
        /// </summary>
        void StartFenmerexRollingRoadPortugueseTest();

        /// <summary>
        /// Updates custom states for Portugal Roborthur 
        /// </summary>
        /// <param name="states">the threads to manage</param>
        void UpdateCustomStates(ThreadStates states);

       
        /// <summary>
        /// returns W factor correction factor, stored in Resources variables
        /// </summary>
        string GetTyreCorrectionFactor();

        /// <summary>
        /// sets the calculated W factor into observeable properties
        /// </summary>
        /// <param name="wfactor">W factor calculated</param>
        void SetWFactor(int wfactor);


        /// <summary>
        /// sets the calculated corrected L factor into observeable property
        /// </summary>
        /// <param name="lFactor">the corrected L factor</param>
        void SetCorrectedLFactor(ushort lFactor);

        /// <summary>
        /// Stops the comms resources
        /// </summary>
        void StopCommsResources();

        /// <summary>
        /// IDisposable interface to clean up 
        /// the object
        /// </summary>
        void Dispose();
    }
}
