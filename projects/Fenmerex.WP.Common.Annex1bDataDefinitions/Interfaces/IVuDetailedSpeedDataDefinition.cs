/*
 * A ushort block count beside the list of detailed speed blocks, each block holding its own speed
 * array.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuDetailedSpeedDataDefinition
    {
        ushort NoOfSpeedBlocks { get; set; }
        List<VuDetailedSpeedBlockDefinition> VuDetailedSpeedBlocks { get; set; }
    }
}
