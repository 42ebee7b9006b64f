/*
 * Supplies overview blocks followed by one vehicle-speed block as the test download. BuildDownload
 * calls CreateOverViewData, then CreateVehicleSpeedData, and copies both results into one new list
 * of four strings. Each method builds a new list from fixed literals on every call, so output
 * repeats exactly and there is no shared state.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.DownloadBuilders
{
    internal class VehicleSpeedDownloadBuilder : IDownloadBuilder
    {
        /// <summary>
        /// Always returns four strings: three overview blocks first, then the vehicle-speed block.
        /// </summary>
        public List<string> BuildDownload()
        {
            List<string> downloadData = new List<string>();

            downloadData.AddRange(this.CreateOverViewData());
            downloadData.AddRange(this.CreateVehicleSpeedData());

            return downloadData;
        }

        /// <summary>
        /// Returns three overview blocks in order. Only the first equals the other builders' first
        /// block.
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

            // Differs from the other builders' second overview block in a group of bytes past its
            // middle and in its final bytes.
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
                               "53 54 4F 4E 45 33 38 39 20 20 20 20 20 54 DC 9A " +
                               "BD 54 DA 9B 80 54 DB ED 00 02 54 DC 96 3E 02 15 " +
                               "53 52 45 30 30 30 30 30 30 30 30 30 31 34 4E 45 " +
                               "01 44 75 6E 64 65 65 20 2D 20 53 63 6F 74 6C 61 " +
                               "6E 64 20 20 20 20 20 20 20 20 20 20 20 20 20 20 " +
                               "20 20 20 20 00 00 41 20 38 C3 4B FD B7 E6 66");

            // Same 123-byte length as the other third overview blocks, with different bytes after
            // the four-byte prefix.
            overViewBlocks.Add("76 01 00 03 49 7C EF 41 ED 2C 3A 3A FA E4 98 3E " +
                               "35 8A 42 5D 37 E5 36 94 7D C7 0C 7F B6 45 66 6D " +
                               "61 B7 06 AB 3B 6B DE 3E D1 FE DF 2C 8C 1E CB A0 " +
                               "57 37 5B 03 00 01 2F 8B A9 19 E0 AB 44 E4 B6 D3 " +
                               "2C 88 EB 8E 6E 1D 59 B4 52 6D C6 34 FC F3 91 6B " +
                               "21 61 58 C7 F7 5D 08 9D CD 6E 13 1E 7B 2D 19 07 " +
                               "56 1A AA 28 AB 5B 65 E0 C8 E1 93 D0 2D A5 6D A3 " +
                               "E9 E5 92 83 8E 64 E1 AE 90 F6 6A");

            return overViewBlocks;
        }

        /// <summary>
        /// Returns a one-element list with the only vehicle-speed block. Unlike every other block
        /// in these builders, its third and fourth bytes are not 00 followed by a block number.
        /// </summary>
        internal List<string> CreateVehicleSpeedData()
        {
            List<string> technicalDataBlocks = new List<string>();
             
            // Twelve pieces of 16 bytes plus an 8-byte tail give 200 bytes in all. Every piece but
            // the last ends with a space, so the concatenated string keeps one space between each
            // pair of bytes.
            technicalDataBlocks.Add("76 11 0A 14 1E 28 32 3C 46 4B 50 55 5A 64 6E 78 " +
                                    "96 00 03 00 00 00 00 00 00 00 00 00 00 00 00 00 " +
                                    "00 00 00 00 00 54 DB 83 37 54 DB 83 79 00 16 00 " +
                                    "00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 " +
                                    "00 00 00 00 00 00 00 00 00 00 00 00 00 00 02 15 " +
                                    "53 52 45 30 30 30 30 30 30 30 30 30 31 34 4E 45 " +
                                    "54 DB 83 79 54 DB ED 01 23 2D 00 00 00 00 00 00 " +
                                    "00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 " +
                                    "00 00 00 00 00 00 00 00 00 00 00 00 02 15 53 52 " +
                                    "45 30 30 30 30 30 30 30 30 30 31 34 4E 45 54 DB " +
                                    "ED 01 54 DC 9A C4 39 86 00 37 00 00 00 2E 00 00 " +
                                    "00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 " +
                                    "00 00 00 00 00 00 00 00");

            return technicalDataBlocks;
        }
    }
}
