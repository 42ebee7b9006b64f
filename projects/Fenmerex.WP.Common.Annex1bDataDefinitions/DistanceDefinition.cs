/*
 * Wraps an unsigned 16-bit distance, so values run from 0 to 65535, starting at 0 by default.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class DistanceDefinition : MimicType<ushort>
    {  
        public DistanceDefinition() 
        {
            this.Value = 0;
        }

        public DistanceDefinition(ushort initVal)
        {
            this.Value = initVal;
        }
    }
}
