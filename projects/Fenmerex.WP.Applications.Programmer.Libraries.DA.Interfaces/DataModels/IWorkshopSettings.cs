/*
 * Workshop settings in which the approval date and the calibration-due date are DateTime and every
 * other member is a string, including the numeric-looking ones. IWorkshopCalibrationSettings
 * offers several of the same names as int or double; converting between the two forms happens
 * outside this contract.
 */
using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface IWorkshopSettings
    {
        string StationNumber { get; set; }
        DateTime DateOfAproval { get; set; }
        string StationSealNumber { get; set; }
        string WarningCalibrationDue { get; set; }
        DateTime DateCalibrationDue { get; set; }
        string TyreCorrectionFactor { get; set; }
        string DigitalBenchTestType { get; set; }
        string RollingRoadType { get; set; }
        string RollingRoadTestSpeed { get; set; }
        string FixedDistanceLength { get; set; }
        string FixedDistanceRunTolerance { get; set; }
        string FixedDistance1NumberOfRuns { get; set; }
        string FixedDistance2NumberOfRuns { get; set; }
    }
}
