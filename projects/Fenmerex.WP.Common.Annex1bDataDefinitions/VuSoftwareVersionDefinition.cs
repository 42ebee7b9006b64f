/*
 * Holds a software version as bytes, defaulting to a new zero-filled four-byte array.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuSoftwareVersionDefinition : BaseClasses.MimicType<byte[]>
    {
        public VuSoftwareVersionDefinition()
        {
            Value = new byte[4];
        }

        public VuSoftwareVersionDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
