/*
 * Combines the calibration record list with a ushort total count and a pointer to the newest
 * record.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IWorkshopCardCalibrationDataDefinition
    {
        /// <summary>
        /// Typed NoOfCalibrationRecordsDefinition, the same type as NoOfCalibrationRecords in the
        /// workshop application identification.
        /// </summary>
        NoOfCalibrationRecordsDefinition CalibrationPointerNewestRecord { get; set; }
        List<WorkshopCardCalibrationRecordDefinition> CalibrationRecords { get; set; }
        ushort CalibrationTotalNumber { get; set; }
    }
}
