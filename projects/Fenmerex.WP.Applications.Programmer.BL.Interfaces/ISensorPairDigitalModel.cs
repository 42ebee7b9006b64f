using System.Threading;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Sensor pairing model for the digital tachograph
    /// </summary>
    public interface ISensorPairDigitalModel : ISensorPairModel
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
        /// Returns the second source of motion for the tacho
        /// </summary>
        string SecondSourceOfMotion
        {
            // Held as text, as read from or written to the tachograph, rather than as an
            // enumeration.
            get;
            set;
        }

        /// <summary>
        /// Sets this tacho up to send a pair command. Should close the valve on the sensor.
        /// </summary>
        /// <param name="tachographModel">the tachograph model</param>
        /// <param name="token">the cancellation token</param>
        /// <returns>true or false, depending on the success of the transmission.</returns>
        bool PairSender(EnumSupportedTachographModel tachographModel,
            CancellationToken token);

        /// <summary>
        /// Validates the current tachograph to be correct type
        /// </summary>
        /// <returns>Returns the tachographType parsed from the query response</returns>
        EnumSupportedTachographModel ValidateTachoType();

        /// <summary>
        /// Returns the Name and version with the Name formatted
        /// </summary>
        /// <returns>the Name and version in the form of common/name/version</returns>
        string GetTachoNameID();
    }
}
