/*
 * A ushort count (0 to 65,535) of engine speed histogram records alongside the list holding them.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces
{
    internal interface IVuEngineSpeedHistogramDataDefinition
    {
        ushort NoOfEngineSpeedHistogramRecords { get; set; }
        List<VuEngineSpeedHistogramRecordDefinition> VuEngineSpeedHistogramRecords { get; set; }
    }
}
