/*
 * Wraps an OdometerShortDefinition for the midnight odometer reading, so the value is limited to
 * 24 bits when read.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class OdometerValueMidnightDefinition : MimicType<OdometerShortDefinition>
	{
		public OdometerValueMidnightDefinition(OdometerShortDefinition initVal) 
		{
			this.Value = initVal;
		}
        public OdometerValueMidnightDefinition() 
		{
			this.Value = new OdometerShortDefinition();
		}
	}
}
