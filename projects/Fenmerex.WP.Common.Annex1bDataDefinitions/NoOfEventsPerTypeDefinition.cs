/*
 * Wraps a one-byte events-per-type count in MimicType, from 0 to 255 and starting at zero.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class NoOfEventsPerTypeDefinition : MimicType<byte>
	{
		public NoOfEventsPerTypeDefinition(byte initVal) 
		{
			this.Value = initVal;
		}
        public NoOfEventsPerTypeDefinition() 
		{
			this.Value = 0;
		}
	}
}
