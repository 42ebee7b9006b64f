/*
 * Wraps a TimeRealDefinition as the current date and time. The default constructor creates a new
 * one, while the other stores the caller's instance, which is shared and may be null.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CurrentDateTimeDefinition : MimicType<TimeRealDefinition>
    {
        public CurrentDateTimeDefinition(TimeRealDefinition initVal) 
        {
            this.Value = initVal;
        }

        public CurrentDateTimeDefinition()
        {
            this.Value = new TimeRealDefinition();
        }
    }
}
