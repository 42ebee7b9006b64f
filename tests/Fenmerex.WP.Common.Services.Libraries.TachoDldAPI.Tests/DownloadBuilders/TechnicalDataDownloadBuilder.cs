/*
 * Supplies overview blocks followed by technical-data blocks as the test download. BuildDownload
 * calls CreateOverViewData first and CreateTechnicalData second, copying each returned list into
 * one new list. Both section methods build new lists from fixed literals on every call, so results
 * repeat exactly and nothing is shared. Each string is space-separated hex bytes, and the
 * four-byte prefix of each block ends in 00 01, 00 02 or 00 03 in the order the blocks are added.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.DownloadBuilders
{
    internal class TechnicalDataDownloadBuilder : IDownloadBuilder
    {
        /// <summary>
        /// Returns five strings: three overview blocks, then two technical-data blocks. Reversing
        /// the two AddRange calls would put the technical data first.
        /// </summary>
        public List<string> BuildDownload()
        {
            List<string> downloadData = new List<string>();

            downloadData.AddRange(this.CreateOverViewData());
            downloadData.AddRange(this.CreateTechnicalData());

            return downloadData;
        }

        /// <summary>
        /// Returns three overview blocks, in order. Only the first matches the first block of the
        /// other builders byte for byte.
        /// </summary>
        internal List<string> CreateOverViewData()
        {
            List<string> overViewBlocks = new List<string>();

            // Identical to the first overview block in the other three builders.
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

            // Differs from the other builders' second overview block in bytes past the middle and
            // in the last bytes.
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
                               "53 54 4F 4E 45 33 38 39 20 20 20 20 20 54 DB 4C " +
                               "40 54 D1 61 00 54 DA 9B 80 02 54 DB 45 D2 02 15 " +
                               "53 52 45 30 30 30 30 30 30 30 30 30 31 34 4E 45 " +
                               "01 44 75 6E 64 65 65 20 2D 20 53 63 6F 74 6C 61 " +
                               "6E 64 20 20 20 20 20 20 20 20 20 20 20 20 20 20 " +
                               "20 20 20 20 00 00 16 78 34 92 3F 1B 76 40 71");

            // Different bytes from the other third overview blocks, at the same 123-byte length.
            overViewBlocks.Add("76 01 00 03 A3 6D 28 19 CC 3C 2D 86 35 A0 71 FA " +
                               "50 B8 2E 16 24 90 A1 F1 2A DD C2 61 65 96 28 B1 " +
                               "AE EA 47 EF 72 07 67 7F 6D 0C 34 AD 89 54 13 0F " +
                               "A9 E1 3C 7D 76 59 F7 3A 94 1F B9 EF 57 69 90 78 " +
                               "17 94 01 F0 76 15 2E F1 14 FE F5 DE FF 54 D6 F4 " +
                               "BA 84 CE 79 9C A7 C7 62 42 DC AC 56 4F 0C 4D D3 " +
                               "31 71 C6 3B E0 0A 22 36 3A 21 81 86 C8 84 00 95 " +
                               "A5 85 08 D5 66 CF 8B 2F 0A A6 98");

            return overViewBlocks;
        }


        /// <summary>
        /// Returns two technical-data blocks in prefix order 00 01, then 00 02.
        /// </summary>
        internal List<string> CreateTechnicalData()
        {
            List<string> technicalDataBlocks = new List<string>();

            // Matches the first technical-data block in LastDownloadBuilder exactly, including its
            // short first three pieces (15, 15 and 13 bytes). The split does not matter, because
            // every piece but the last ends with a space.
            technicalDataBlocks.Add("76 05 00 01 01 53 74 6F 6E 65 72 69 64 67 65 " + 
                                    "20 45 6C 65 63 74 72 6F 6E 69 63 73 20 20 20 " + 
                                    "20 20 20 20 20 20 20 20 20 20 01 47 E5 " +
                                    "72 64 73 66 6F 67 64 65 76 E4 67 65 6E 20 31 38 " +
                                    "41 20 53 2D 31 36 38 20 36 36 20 42 72 6F 6D 6D " +
                                    "61 39 30 30 32 34 36 54 36 2E 32 2F 30 31 52 30 " +
                                    "31 00 00 0A 84 06 07 06 A2 49 38 52 38 47 BD 58 " +
                                    "8E 47 BD 58 8E 65 35 39 39 39 39 20 20 58 14 10 " +
                                    "3E 05 04 14 A1 65 31 20 31 37 35 20 20 50 34 B1 " +
                                    "15 01 01 01 44 75 6E 64 65 65 20 2D 20 53 63 6F " +
                                    "74 6C 61 6E 64 20 20 20 20 20 20 20 20 20 20 20 " +
                                    "20 20 20 20 20 20 20 01 4E 45 20 45 75 72 6F 70 " +
                                    "65 20 20 20 20 20 20 20 20 20 20 20 20 20 20 20 " +
                                    "20 20 20 20 20 20 20 20 20 20 20 02 15 53 52 45 " +
                                    "30 30 30 30 30 30 30 30 30 31 34 4E 45 FF FF FF " +
                                    "FF 35 30 30 30 53 45 35 30 30 30 20 20 20 20 20 " +
                                    "20 20 15 01");

            // Starts like LastDownloadBuilder's second technical-data block but diverges in its
            // third piece. Apart from a short shared run, the bytes from there on are this
            // builder's own.
            technicalDataBlocks.Add("76 05 00 02 53 54 4F 4E 45 33 38 39 20 20 20 " +
                                    "20 20 1F 40 11 D7 6D 60 32 39 35 2F 38 30 52 2F " +
                                    "32 32 2E 35 20 20 20 6E 12 D6 87 12 D6 87 54 D1 " +
                                    "F4 68 54 D1 F4 68 4C 11 7C 80 96 21 E9 81 DA 87 " +
                                    "F6 D9 D1 FC 31 1F AD F0 92 06 E9 02 BD AA 5D B9 " +
                                    "04 A0 64 21 82 2F B2 48 27 41 52 C2 6E D9 3B 55 " +
                                    "7A 5B E5 F1 C2 D3 BC F0 51 24 5B FF 39 62 1E 6C " +
                                    "9F 3C 4A DA FC 41 AF D6 BA 38 FE D1 0D E8 20 8B " +
                                    "93 DB 18 DE C9 8A D0 CB 9A DF 44 0F C0 DD C0 B0 " +
                                    "E2 19 A0 D2 7B 7D 08 E5 FE 43 F4 0B 63 3E 34 96 " +
                                    "89 4E 54 64 87 D2 38 F5 32 9E 7A 4A DF C9 05 6E " +
                                    "A2 D6 52 C6 B2 CD D5 4A 25 08");

            return technicalDataBlocks;
        }
    }
}
