/*
 * Wraps one byte through the inherited Value: zero when built without an argument, otherwise the
 * given byte.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CalibrationPurposeDefinition : MimicType<byte>
    {
        public CalibrationPurposeDefinition()
        {
            Value = 0x00;
        }

        public CalibrationPurposeDefinition(byte initVal)
        {
            Value = initVal;
        }
    }
}
