/*
 * Wraps a PublicKeyDefinition for a member state. By default it is a fresh key whose modulus is
 * 128 zero bytes.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class MemberStatePublicKeyDefinition : MimicType<PublicKeyDefinition>
	{
		public MemberStatePublicKeyDefinition(PublicKeyDefinition initVal) 
		{
			this.Value = initVal;
		}
        public MemberStatePublicKeyDefinition() 
		{
			this.Value = new PublicKeyDefinition();
		}
	}
}
