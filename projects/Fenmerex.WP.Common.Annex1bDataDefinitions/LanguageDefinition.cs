/*
 * Wraps a language code as bytes. The default is two zero bytes; the other constructor keeps the
 * given array.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class LanguageDefinition : MimicType<byte[]>
	{
		public LanguageDefinition() 
		{
			this.Value = new byte[2];
		}
		public LanguageDefinition(byte[] initVal) 
		{
			this.Value = initVal;
		}
	}
}
