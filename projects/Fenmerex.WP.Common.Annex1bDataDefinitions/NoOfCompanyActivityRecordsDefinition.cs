/*
 * Wraps a 16-bit count of company activity records in MimicType, ranging from 0 to 65535 and zero
 * by default.
 */
using System;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class NoOfCompanyActivityRecordsDefinition : MimicType<UInt16>
	{
		public NoOfCompanyActivityRecordsDefinition(UInt16 initVal) 
		{
			this.Value = initVal;
		}
        public NoOfCompanyActivityRecordsDefinition() 
		{
			this.Value = 0;
		}
	}
}
