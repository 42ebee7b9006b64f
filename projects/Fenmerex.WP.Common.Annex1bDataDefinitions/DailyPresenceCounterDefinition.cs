/*
 * Wraps a byte array as a daily presence counter, two zero bytes by default. The other constructor
 * keeps the caller's array without checking its length.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class DailyPresenceCounterDefinition : MimicType<byte[]>
    {
        public DailyPresenceCounterDefinition()
        {
            this.Value = new byte[2];
        }

        public DailyPresenceCounterDefinition(byte[] initVal) 
        {
            this.Value = initVal;
        }
    }
}
