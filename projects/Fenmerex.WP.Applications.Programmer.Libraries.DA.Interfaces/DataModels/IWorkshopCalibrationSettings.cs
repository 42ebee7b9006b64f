using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    /// <summary>
    /// Calibration settings held as typed values.
    /// </summary>
    public interface IWorkshopCalibrationSettings
    {
        int TestSpeed { get; }
        int TyreCorrectionFactor { get; }

        /// <summary>
        /// Digital only
        /// </summary>
        int DigitalBenchTestType { get; }
        int FixedDistanceTrackLength { get; }

        /// <summary>
        /// Type 1 calibration only (analogue only)
        /// </summary>
        int FixedDistance1NumberOfRuns { get; }

        /// <summary>
        /// Type 2 calibration only (analogue only)
        /// </summary>
        int FixedDistance2NumberOfRuns { get; }

        /// <summary>
        /// Digital only
        /// </summary>
        int RpmSensorTestRpm { get; }
        double FixedDistanceRunTolerance { get; }
    }
}
