/*
 * Wraps a 16-bit count of control activity records in MimicType, ranging from 0 to 65535 and zero
 * by default.
 */
using System;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class NoOfControlActivityRecordsDefinition : MimicType<UInt16>
	{
		public NoOfControlActivityRecordsDefinition(UInt16 initVal) 
		{
			this.Value = initVal;
		}
        public NoOfControlActivityRecordsDefinition() 
		{
			this.Value = 0;
		}
	}
}
