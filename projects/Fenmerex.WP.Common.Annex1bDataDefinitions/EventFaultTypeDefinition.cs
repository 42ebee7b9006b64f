/*
 * Wraps one byte as an event or fault type, starting at 0; any value from 0 to 255 is accepted.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class EventFaultTypeDefinition : MimicType<byte>
    {
        public EventFaultTypeDefinition() 
        {
            this.Value = 0;
        }

        public EventFaultTypeDefinition(byte initVal) 
        {
            this.Value = initVal;
        }
    }
}
