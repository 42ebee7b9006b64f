/*
 * Wraps a one-byte numeric nation code, zero by default. KeyIdentifierDefinition uses it as the
 * first identifier byte.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class NationNumericDefinition : MimicType<byte>
	{
		public NationNumericDefinition() 
		{
			this.Value = 0;
		}
		public NationNumericDefinition(byte initVal) 
		{
			this.Value = initVal;
		}
	}
}
