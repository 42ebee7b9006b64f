/*
 * Holds a workshop card PIN as bytes, defaulting to a new zero-filled eight-byte array.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class WorkshopCardPINDefinition : BaseClasses.MimicType<byte[]>
    {
        public WorkshopCardPINDefinition()
        {
            Value = new byte[8];
        }

        public WorkshopCardPINDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
