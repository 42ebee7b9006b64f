using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Model Comms Helper Base Interface
    /// </summary>
    public interface IModelCommsHelperBase
    {
        /// <summary>
        /// Initiates the comms.
        /// </summary>
        /// <param name="openForWriting">if set to <c>true</c> [open for writing].</param>
        /// <returns></returns>
        bool InitiateComms(bool openForWriting = false);

        /// <summary>
        /// Stops the comms resources.
        /// </summary>
        /// <returns></returns>
        bool StopCommsResources();

        /// <summary>
        /// Initiates the comms on a thread.
        /// </summary>
        /// <param name="openForWriting">if set to <c>true</c> [open for writing].</param>
        /// <returns></returns>
        bool InitiateCommsThreaded(bool openForWriting = false);

        /// <summary>
        /// Stops the comms resources on a thread.
        /// </summary>
        /// <returns></returns>
        bool StopCommsResourcesThreaded();

        /// <summary>
        /// Starts the kline programming session.
        /// </summary>
        /// <returns></returns>
        EnumErrorCode StartKlineProgrammingSession();

        /// <summary>
        /// Writes the kline fingerprint.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <returns></returns>
        EnumErrorCode WriteKlineFingerprint(ITachoType tachoType);

        /// <summary>
        /// Gets the VIN from the tachograph.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <returns></returns>
        string GetVINFromTachograph(ITachoType tachoType);

        /// <summary>
        /// Gets the ECU serial number from the tachograph.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <returns></returns>
        string GetECUSerialNumberFromTachograph(ITachoType tachoType);

        /// <summary>
        /// Gets the existing W factor from the tachograph.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <returns></returns>
        int GetExistingWFactorFromTachograph(ITachoType tachoType);

        /// <summary>
        /// Sends the W factor to the tachograph.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <param name="wFactor">The w factor.</param>
        /// <returns></returns>
        bool SendWFactorToTachograph(ITachoType tachoType, int wFactor);

        /// <summary>
        /// Sends the K factor to the tachograph.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <param name="kFactor">The k factor.</param>
        /// <returns></returns>
        bool SendKFactorToTachograph(ITachoType tachoType, int kFactor);

        /// <summary>
        /// Sends the L factor to the tachograph.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <param name="lFactor">The l factor.</param>
        /// <returns></returns>
        bool SendLFactorToTachograph(ITachoType tachoType, ushort lFactor);

        /// <summary>
        /// Sends the pulses per revolution to the tachograph.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <param name="pulsesPerRev">The pulses per rev.</param>
        /// <returns></returns>
        bool SendPulsesPerRevToTachograph(ITachoType tachoType, int pulsesPerRev);

        /// <summary>
        /// Sends the next calibration date to the tachograph.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <param name="nextCalibDate">The next calibration date.</param>
        /// <returns></returns>
        bool SendNextCalibDateToTachograph(ITachoType tachoType, string nextCalibDate);

        /// <summary>
        /// Sends the time and date to the tachograph.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <param name="timeDate">The time and date.</param>
        /// <returns></returns>
        bool SendTimeDateToTachograph(ITachoType tachoType, string timeDate);

        /// <summary>
        /// Sends the service delay to the tachograph.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <param name="serviceDelay">The service delay.</param>
        /// <returns></returns>
        bool SendServiceDelayToTachograph(ITachoType tachoType, byte serviceDelay);

        /// <summary>
        /// Sends the frequency adjustment to the renesas.
        /// </summary>
        /// <param name="frequencyAdjustment">The frequency adjustment.</param>
        /// <returns></returns>
        bool SendFrequencyAdjustmentToRenesas(byte frequencyAdjustment);
    }
}
