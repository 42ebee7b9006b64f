/*
 * Wraps a TimeRealDefinition for the last card download. When built without a value, it holds a
 * new default TimeRealDefinition rather than null.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class LastCardDownloadDefinition : MimicType<TimeRealDefinition>
	{
		public LastCardDownloadDefinition(TimeRealDefinition initVal) 
		{
			this.Value = initVal;
		}
        public LastCardDownloadDefinition() 
		{
			this.Value = new TimeRealDefinition();
		}
	}
}
