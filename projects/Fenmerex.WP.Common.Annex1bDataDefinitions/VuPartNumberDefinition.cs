/*
 * Holds a byte-array value in the MimicType base's Value, which both constructors set.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuPartNumberDefinition : MimicType<byte[]>
    {
        #region Constructors
        public VuPartNumberDefinition()
        {
            // The default is sixteen zero bytes; the other constructor stores any array passed,
            // whatever its length.
            Value = new byte[16];
        }

        public VuPartNumberDefinition(byte[] initVal)
        {
            Value = initVal;
        }
        #endregion
    }
}
