/*
 * Maps a one-byte character-set code to an encoding name. ParseForVrn reads that code from byte 2
 * of the decrypted card data and uses iso-8859-1 when the code is not in the table.
 */
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.BL.Helpers
{
    public static class CodepageDictionary
    {
        public static readonly Dictionary<Int32, string> CodepageValues = new Dictionary<Int32, string>()
        {
            { 1, "iso-8859-1" },
            { 2, "iso-8859-2" },
            { 3, "iso-8859-3" },
            { 5, "iso-8859-5" },
            { 7, "iso-8859-7" },
            { 9, "iso-8859-9" },
            { 13, "iso-8859-13" },
            { 15, "iso-8859-15" },
            { 16, "iso-8859-16" },
            { 80, "KOI8-R" },
            { 85, "KOI8-U" },
        };
    }
}
