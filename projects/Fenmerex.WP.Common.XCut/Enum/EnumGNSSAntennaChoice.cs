/*
 * Chooses the internal (0) or external (1) GNSS antenna; an unset value means internal.
 */
using System;
namespace Fenmerex.WP.Common.XCut.Enum
{
    public enum EnumGNSSAntennaChoice
    {
        InternalAntenna = 0,
        ExternalAntenna = 1
    }
}
