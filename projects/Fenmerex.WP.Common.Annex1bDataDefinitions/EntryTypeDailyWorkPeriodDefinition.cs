/*
 * Wraps one byte as a daily work period entry type, 0 by default; any byte value is taken without
 * checking.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class EntryTypeDailyWorkPeriodDefinition : MimicType<byte>
    {
        public EntryTypeDailyWorkPeriodDefinition(byte initVal) 
        {
            this.Value = initVal;
        }

        public EntryTypeDailyWorkPeriodDefinition()
        {
            this.Value = 0;
        }
    }
}
