using System.Threading;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Sensor pairing model for the 2400i tachograph
    /// </summary>
    public interface ISensorPair2400Model : ISensorPairModel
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
        /// Sets this tacho up to send a pair command. Should close the valve on the sensor.
        /// </summary>
        /// <returns>true or false, depending on the success of the transmission.</returns>
        bool PairSender(CancellationToken token);
    }
}
