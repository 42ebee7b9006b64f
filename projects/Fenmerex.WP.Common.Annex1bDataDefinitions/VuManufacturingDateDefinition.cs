/*
 * Wraps a TimeRealDefinition as the MimicType base's Value: the default constructor supplies a new
 * one, and the other stores the value passed.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuManufacturingDateDefinition : MimicType<TimeRealDefinition>
  {
        #region Constructors 
        public VuManufacturingDateDefinition()
        {
            Value = new TimeRealDefinition();
        }

        public VuManufacturingDateDefinition(TimeRealDefinition initVal)
        {
            Value = initVal;
        }
        #endregion
    }
}
