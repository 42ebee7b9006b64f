// Declared in no part: written from its implementer (WorkshopSettings, part 137) and its callers, in the namespace they use.
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels
{
    /// <summary>
    /// Compared with the Taximeter IWorkshopSettings, this one adds the digital bench test type,
    /// the run tolerance, and current and total maintenance, and it drops
    /// ConfigureAnalogueBenchTest.
    /// </summary>
    public interface IWorkshopSettings
    {
        string StationNumber { get; set; }
        /// <summary>
        /// The two dates are nullable; every other value is a string that callers parse.
        /// </summary>
        DateTime? DateOfAproval { get; set; }
        string StationSealNumber { get; set; }
        string WarningCalibrationDue { get; set; }
        DateTime? NextCalibrationDueDate { get; set; }
        string TyreCorrectionFactor { get; set; }
        string DigitalBenchTestType { get; set; }
        string RollingRoadType { get; set; }
        string RollingRoadTestSpeed { get; set; }
        string FixedDistanceLength { get; set; }
        string FixedDistanceRunTolerance { get; set; }
        string FixedDistance1NumberOfRuns { get; set; }
        string FixedDistance2NumberOfRuns { get; set; }
        string AnalogueBenchTestType { get; set; }
        /// <summary>
        /// These are strings here, while
        /// IIxladexRollerMaintenanceDetailsModel.SetMaintenanceDetails takes its total and current
        /// as uint.
        /// </summary>
        string CurrentMaintenance { get; set; }
        string TotalMaintenance { get; set; }
    }
}
