/*
 * Workshop settings as the taximeter code reads and writes them. Every value except the two dates
 * is a string, so callers must parse numeric settings such as the test speed or run counts.
 */
namespace Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces.DataModels
{
    using System;

    /// <summary>
    /// The workshop's settings (implemented by WorkshopSettings, part 175).
    /// </summary>
    public interface IWorkshopSettings
    {
        string StationNumber { get; set; }

        /// <summary>
        /// Nullable, so a date that is absent stays null rather than taking a default value.
        /// </summary>
        DateTime? DateOfAproval { get; set; }

        string StationSealNumber { get; set; }

        string WarningCalibrationDue { get; set; }

        DateTime? NextCalibrationDueDate { get; set; }

        string TyreCorrectionFactor { get; set; }

        string RollingRoadType { get; set; }

        string RollingRoadTestSpeed { get; set; }

        string FixedDistanceLength { get; set; }

        string FixedDistance1NumberOfRuns { get; set; }

        string FixedDistance2NumberOfRuns { get; set; }

        string AnalogueBenchTestType { get; set; }

        string ConfigureAnalogueBenchTest { get; set; }
    }
}
