/*
 * Wraps a CertificateDefinition for a member state. The parameterless constructor supplies a new
 * default certificate, so Value does not start null.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class MemberStateCertificateDefinition : MimicType<CertificateDefinition>
	{
		public MemberStateCertificateDefinition(CertificateDefinition initVal) 
		{
			this.Value = initVal;
		}
        public MemberStateCertificateDefinition() 
		{
			this.Value = new CertificateDefinition();
		}
	}
}
