/*
 * A list of ushort values, each 0 to 65,535, with no fixed length.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces
{
    internal interface IVuRangeEngineSpeedDataDefiniton
    {
        List<ushort> RPMRange { get; set; }
    }
}
