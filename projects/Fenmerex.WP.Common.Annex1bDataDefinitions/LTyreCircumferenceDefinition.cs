/*
 * Wraps a 16-bit tyre circumference value in MimicType. The parameterless constructor sets it to
 * zero.
 */
using System;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class LTyreCircumferenceDefinition : MimicType<UInt16>
	{
		public LTyreCircumferenceDefinition(UInt16 initVal) 
		{
			this.Value = initVal;
		}
		public LTyreCircumferenceDefinition() 
		{
			this.Value = 0;
		}
	}
}
