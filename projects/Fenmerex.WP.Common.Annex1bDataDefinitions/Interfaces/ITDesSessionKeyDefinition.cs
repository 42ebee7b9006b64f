/*
 * Holds two byte arrays, TDesKeyA and TDesKeyB; the interface fixes neither length.
 */
using System;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface ITDesSessionKeyDefinition
    {
        Byte[] TDesKeyA { get; set; }
        Byte[] TDesKeyB { get; set; }
    }
}
