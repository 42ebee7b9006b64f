/*
 * Supplies only the three overview blocks as the test download. BuildDownload copies the list from
 * CreateOverViewData into a new list and returns it. Each call rebuilds both lists from the same
 * literals, so the result never varies and calls share nothing.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.DownloadBuilders
{
    internal class OverviewDownloadBuilder : IDownloadBuilder
    {
        /// <summary>
        /// Always returns three strings, the overview blocks in the order they were added.
        /// </summary>
        public List<string> BuildDownload()
        {
            List<string> downloadData = new List<string>();

            downloadData.AddRange(this.CreateOverViewData());

            return downloadData;
        }

        /// <summary>
        /// The block order here is the order BuildDownload returns, so swapping the Add calls
        /// reorders the download.
        /// </summary>
        internal List<string> CreateOverViewData()
        {
            List<string> overViewBlocks = new List<string>();

            // Same bytes as the first overview block in the other builders.
            overViewBlocks.Add("76 01 00 01 65 3E 4A 08 B9 1F 18 E4 9A 0B 36 AC " +
                               "CB 60 9D FE AF CC 1E 17 0F 10 58 CA 0B AE 48 06 " +
                               "95 EA ED 47 37 7A 4C DD 60 A7 20 A5 C2 00 2D E1 " +
                               "B7 C5 90 3D 52 6E F7 AD B3 C0 D6 00 BC E0 84 A8 " +
                               "A3 EA 34 2E 99 29 B9 15 7B 7E 22 45 39 85 CA 0B " +
                               "23 1E 55 53 E9 3F 2C 92 F1 67 58 B3 5F 4E FA 3D " +
                               "39 6C 81 93 F8 8D 81 DE 63 C2 0A 45 03 94 91 AE " +
                               "E1 80 EA 05 C1 A8 6B CC CB 8C 19 35 23 59 72 86 " +
                               "AF 68 77 D2 27 81 69 AB 11 F4 94 FC D4 2E 32 85 " +
                               "4C FE 79 2B 29 B9 CC EF F9 DC AB A8 41 0D 28 83 " +
                               "1E 62 72 EC BC 97 DD 2E 38 26 5B D7 AA 1F 01 3D " +
                               "EE B9 1B 5B 7F 77 00 00 00 00 00 01 00 01 FD 45 " +
                               "43 20 00 54 4B 01 97 B4 84 4C D8 62 69 A3 E1 FD " +
                               "D9 50 C9 89 08 B2 91 92 CD 41 28 97 E7 82 01 05 " +
                               "B1 4F 06 72 1D 9F B0 26 94 8C 78 40 EA 86 AB 6D " +
                               "7A 9F 5F E5 6C 6C DA 86 63 9A 47 AC 74 A0 8B");

            // Shares its opening bytes with the other builders' second overview block but differs
            // in a group of bytes past its middle and in its final bytes. Each copy must be edited
            // on its own.
            overViewBlocks.Add("76 01 00 02 29 D3 4B E6 14 50 2A 68 B5 7A 89 9C " +
                               "17 23 93 39 F8 C5 23 9E E3 4D 69 40 7D BD 55 4E " +
                               "FD CE 48 06 FE D4 37 AD 51 11 FC E7 3C 96 D9 F5 " +
                               "5C B5 DA C0 6E 09 FD A3 8A A9 4D 0D 49 FB F9 44 " +
                               "5B DB 51 BF 4A E1 E1 35 C9 2D 06 37 3E 43 61 0C " +
                               "B4 0C 9F AE F4 64 2B 28 23 1D CD 81 C8 00 4F C4 " +
                               "FD 0E AA 85 77 81 71 90 5F 94 68 5B 10 F4 46 D8 " +
                               "F3 C4 B4 B0 1F 07 F8 B2 BD 79 5B CD 3B 00 00 00 " +
                               "00 00 01 00 01 2C 53 20 20 06 54 4B 01 35 30 30 " +
                               "30 53 45 35 30 30 30 20 20 20 20 20 20 20 15 01 " +
                               "53 54 4F 4E 45 33 38 39 20 20 20 20 20 54 DB 43 " +
                               "23 54 D1 61 00 54 DA 9B 80 02 54 DB 42 36 02 15 " +
                               "53 52 45 30 30 30 30 30 30 30 30 30 31 34 4E 45 " +
                               "01 44 75 6E 64 65 65 20 2D 20 53 63 6F 74 6C 61 " +
                               "6E 64 20 20 20 20 20 20 20 20 20 20 20 20 20 20 " +
                               "20 20 20 20 00 00 30 EB 7C F3 4A 54 22 D1 A7");

            // Same length as the other builders' third blocks (7 × 16 + 11 = 123 bytes), but with
            // different bytes after the four-byte prefix.
            overViewBlocks.Add("76 01 00 03 78 2C D7 D0 DE 28 D4 88 03 20 4F 6B " +
                               "E5 31 8E A6 3E 02 C2 AC D7 8A 30 5B 9B 8A 13 F0 " +
                               "18 4B 42 3B 45 55 72 62 B9 E7 AE A9 65 33 4C 46 " +
                               "93 9A DE CF A6 92 A5 27 A5 29 72 4F D8 EA 6D 0C " +
                               "C7 91 AA 11 4D 63 AF 3B 01 DF 84 90 23 7D E1 7C " +
                               "2C CF 8F A5 45 AB 5A E9 FA 25 8E 2D 3B C0 CD F3 " +
                               "DC BA 17 31 90 EC 77 A2 10 7A 94 87 DC 20 AB 1B " +
                               "B3 76 05 B2 F2 56 32 E7 30 0F 2F");

            return overViewBlocks;
        }
    }
}
