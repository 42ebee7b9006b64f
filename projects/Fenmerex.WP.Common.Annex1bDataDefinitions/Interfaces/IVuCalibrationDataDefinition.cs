/*
 * A byte count (0 to 255) plus the record list; keeping both in step is left to implementers.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuCalibrationDataDefinition
    {
        byte NoOfVuCalibrationRecords { get; set; }
        List<VuCalibrationRecordDefinition> VuCalibrationRecords { get; set; }
    }
}
