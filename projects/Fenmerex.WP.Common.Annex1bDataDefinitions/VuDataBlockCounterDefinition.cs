/*
 * Holds a byte-array value in the MimicType base's Value, which both constructors set.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuDataBlockCounterDefinition : MimicType<byte[]>
    {
        #region Constructors
        public VuDataBlockCounterDefinition()
        {
            // The default is two zero bytes; the other constructor stores any array passed,
            // whatever its length.
            Value = new byte[2];
        }

        public VuDataBlockCounterDefinition(byte[] initVal)
        {
            Value = initVal;
        }
        #endregion
    }
}
