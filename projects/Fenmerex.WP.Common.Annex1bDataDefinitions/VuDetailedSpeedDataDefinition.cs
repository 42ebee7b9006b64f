/*
 * Holds a vehicle unit's detailed-speed block as a count and a list of speed blocks. The count is
 * a ushort, so it can hold up to 65535, unlike the byte counts of the sibling data blocks. Nothing
 * here ties NoOfSpeedBlocks to the list's Count, so whoever fills the object must keep them equal.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuDetailedSpeedDataDefinition : IVuDetailedSpeedDataDefinition
  {
        private ushort noOfSpeedBlocks;
        private List<VuDetailedSpeedBlockDefinition> vuDetailedSpeedBlocks;

        public ushort NoOfSpeedBlocks
        {
            get { return noOfSpeedBlocks; }
            set { noOfSpeedBlocks = value; }
        }

        // There is no range check here as this field is an explicit count field
        public List<VuDetailedSpeedBlockDefinition> VuDetailedSpeedBlocks
        {
            get { return vuDetailedSpeedBlocks; }
            set { vuDetailedSpeedBlocks = value; }
        }

        // Fully populating constructor
        public VuDetailedSpeedDataDefinition(ushort number, List<VuDetailedSpeedBlockDefinition> blocks)
        {
            noOfSpeedBlocks = number;
            // Stores the caller's List object itself, so later edits to that list show through
            // VuDetailedSpeedBlocks.
            vuDetailedSpeedBlocks = blocks;
        }

        // Default constructor
        public VuDetailedSpeedDataDefinition()
        {
        NoOfSpeedBlocks = 0;
        VuDetailedSpeedBlocks = new List<VuDetailedSpeedBlockDefinition>();
      }
    }
}
