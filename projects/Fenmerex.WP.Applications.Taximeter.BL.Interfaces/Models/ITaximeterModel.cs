/*
 * Contract that the taximeter pages drive. It holds six distance and error values, the L-factor
 * track, roller, correction and corrected values, the tariff count, the state, the serial number
 * and the VRN. It also has calls that start and stop the speed and L-factor thread and the
 * real-time capture threads, pause and resume updates, and compute and apply a correction factor.
 */
namespace Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models
{
    using System;
    using System.Threading;

    using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Enums;

    /// <summary>
    /// The Taximeter model (implemented by TaximeterModel, part 086; used by the page view models, part 020).
    /// </summary>
    public interface ITaximeterModel
    {
        double Distance1 { get; set; }
        double Distance2 { get; set; }
        double Distance3 { get; set; }
        double Distance4 { get; set; }
        double Distance5 { get; set; }
        double Distance6 { get; set; }
        double Error1 { get; set; }
        double Error2 { get; set; }
        double Error3 { get; set; }
        double Error4 { get; set; }
        double Error5 { get; set; }
        double Error6 { get; set; }

        bool HasUnitBeenCalibrated { get; }

        string Description { get; }

        uint GetRollingRoadKFactor { get; }

        bool GetAutoCorrectionFactorSetting { get; }

        double LFactorCorrectionFactor { get; set; }

        UInt16 LFactorTrack { get; set; }

        UInt16 LFactorRoller { get; set; }

        UInt16 CorrectedLFactor { get; set; }

        byte NumberOfTariffs { get; set; }

        EnumTaximeterState CurrentTaximeterState { get; set; }

        string TaximeterSerialNumber { get; set; }

        string Vrn { get; set; }

        void StartSpeedAndLFactorThread();

        void StopSpeedAndLFactorThread();

        void StartRealTimeCaptureThreads();

        void StopRealTimeCaptureThreads();

        void PauseRealTimeUpdates();

        void RestartRealTimeUpdates();

        void InterfaceCommsDisposal();

        void ResetCaptureValues();

        void IncrementThreadState();

        /// <summary>
        /// Takes a uint K factor, the same type GetRollingRoadKFactor returns, and a token the
        /// caller cancels to end the calculation; the ushort result matches the type of the
        /// L-factor properties.
        /// </summary>
        ushort CalculateLFactorWithSpeedMessages(uint rollerK, CancellationToken token);

        void CalculateCorrectionFactor();

        void ApplyCorrectionFactor();
    }
}
