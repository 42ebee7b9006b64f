/*
 * Wraps one byte as an event or fault record purpose, 0 by default, with no check on the value.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class EventFaultRecordPurposeDefinition : MimicType<byte>
    {
        public EventFaultRecordPurposeDefinition(byte initVal)
        {
            this.Value = initVal;
        }

        public EventFaultRecordPurposeDefinition()
        {
            this.Value = 0;
        }
    }
}
