/*
 * Wraps an AddressDefinition as the MimicType base's Value: the default constructor supplies a new
 * one, and the other stores the value passed.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuManufacturerAddressDefinition : MimicType<AddressDefinition>
    {
        #region Constructors
        public VuManufacturerAddressDefinition()
        {
            Value = new AddressDefinition();
        }

        public VuManufacturerAddressDefinition(AddressDefinition initVal)
        {
            Value = initVal;
        }
        #endregion
    }
}
