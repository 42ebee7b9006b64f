using System.Threading;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Sensor pairing model for the 1324 tachograph
    /// </summary>
    public interface ISensorPair1324Model : ISensorPairModel
    {
        /// <summary>
        /// Returns true if there's been a fatal comms problem
        /// </summary>
        bool CommsHasFailed
        {
            // Once set, the wizard should treat the session as unusable rather than retry the
            // pairing.
            get;
            set;
        }

        /// <summary>
        /// Returns the current sensor type
        /// </summary>
        KLineSensorTypes SensorType
        {
            // The sensor type decides which pairing exchange the tacho is asked to perform.
            get;
            set;
        }

        /// <summary>
        /// Sets this tacho up to send a pair command. Should lock in the tacho sensor.
        /// </summary>
        /// <returns>true or false, depending on the success of the transmission.</returns>
        bool PairSender(CancellationToken token);

        /// <summary>
        /// Resets the comms closure flags within the class
        /// </summary>
        void ResetCommsClosureFlags();

        /// <summary>
        /// has the pairing timed out
        /// </summary>
        bool SensorPairingHasTimedOut
        {
            // Set by the pairing wait when it runs out of time, and read back by the wizard to
            // report the failure.
            get; 
            set;
        }

        /// <summary>
        /// is there an exception pending from the sensor pairing
        /// </summary>
        bool SensorPairingExceptionPending
        {
            // Records a failure raised during pairing so it can be surfaced later on the calling
            // side.
            get;
            set;
        }
    }
}
