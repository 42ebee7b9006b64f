/*
 * A ushort vehicle speed histogram record count beside the record list, in the same shape as the
 * engine speed histogram data.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces
{
    internal interface IVuVehicleSpeedHistogramDataDefinition
    {
        ushort NoOfVuVehicleSpeedHistogramRecords { get; set; }
        List<VuVehicleSpeedHistogramRecordDefinition> VuVehicleSpeedHistogramRecords { get; set; }
    }
}
