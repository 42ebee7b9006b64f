/*
 * Wraps a one-byte manufacturer code. KeyIdentifierDefinition copies this byte into the last
 * position of its identifier.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class ManufacturerCodeDefinition : MimicType<byte>
	{
		public ManufacturerCodeDefinition() 
		{
			this.Value = 0;
		}
		public ManufacturerCodeDefinition(byte initVal) 
		{
			this.Value = initVal;
		}
	}
}
