/*
 * Pairs one code page byte with a name held as raw bytes of open length.
 */
using System;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface INameDefinition
    {
        byte CodePage { get; set; }
        Byte[] Name { get; set; }
    }
}
