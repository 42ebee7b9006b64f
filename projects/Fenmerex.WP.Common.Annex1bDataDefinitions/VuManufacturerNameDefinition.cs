/*
 * Wraps a NameDefinition as the MimicType base's Value: the default constructor supplies a new
 * one, and the other stores the value passed.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuManufacturerNameDefinition : MimicType<NameDefinition>
  {
        #region Constructors
        public VuManufacturerNameDefinition()
        {
            Value = new NameDefinition();
        }

        public VuManufacturerNameDefinition(NameDefinition initVal)
        {
            Value = initVal;
        }
        #endregion
    }
}
