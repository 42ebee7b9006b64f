/*
 * Supplies a fixed, ordered list of hex-byte strings as test input, built by BuildDownload from
 * five section methods called in a set order: overview, events and faults, detailed speed,
 * technical data, then activities. Each section method makes a new list on every call, adds its
 * literal strings and returns the list, so no state is shared and the methods can be called in any
 * order or more than once. Every string is two-digit hex bytes separated by single spaces. Within
 * a section the blocks share their first two bytes, and the next two bytes run 00 01, 00 02, 00 03
 * in a multi-block section and are 00 00 in a single-block one.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.DownloadBuilders
{
    /// <summary>
    /// Of the four builders, only this one adds events and faults, detailed speed and activities
    /// data as well as overview and technical data.
    /// </summary>
    internal class LastDownloadBuilder : IDownloadBuilder
    {
        /// <summary>
        /// Copies each section's strings into one new list with AddRange, so later changes to the
        /// returned list never reach the section lists. The result always has 3 + 1 + 1 + 2 + 2 = 9
        /// strings.
        /// </summary>
        public List<string> BuildDownload()
        {
            List<string> downloadData = new List<string>();

            // The order of these AddRange calls is the order of blocks in the result, so moving a
            // line moves that whole section within the download.
            downloadData.AddRange(this.CreateOverViewData());
            downloadData.AddRange(this.CreateEventsAndFaultsData());
            downloadData.AddRange(this.CreateDetailedSpeedData());
            downloadData.AddRange(this.CreateTechnicalData());
            downloadData.AddRange(this.CreateActivitiesData());

            return downloadData;
        }

        /// <summary>
        /// Returns three blocks, to be used in the order they are added. The first block has the
        /// same bytes as the first overview block in the other three builders. The second and third
        /// blocks do not.
        /// </summary>
        internal List<string> CreateOverViewData()
        {
            List<string> overViewBlocks = new List<string>();

            // Every piece of a concatenated literal except the last ends in a space. Dropping that
            // space would join two bytes into one four-character token when the pieces are
            // concatenated.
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

            // Begins like the second overview block in the other builders but differs in a run of
            // bytes past its middle and in its last bytes. Editing one copy leaves the others
            // unchanged.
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
                               "53 54 4F 4E 45 33 38 39 20 20 20 20 20 54 DC 71 " +
                               "5F 54 DA 9B 80 54 DB ED 00 02 54 DB 84 82 02 15 " +
                               "53 52 45 30 30 30 30 30 30 30 30 30 31 34 4E 45 " +
                               "01 44 75 6E 64 65 65 20 2D 20 53 63 6F 74 6C 61 " +
                               "6E 64 20 20 20 20 20 20 20 20 20 20 20 20 20 20 " +
                               "20 20 20 20 00 00 91 CB 88 F5 AE 51 B7 88 0C");

            // This third block is shorter than the first two: seven full pieces of 16 bytes plus
            // an 11-byte tail. Its bytes after the four-byte prefix match none of the other
            // builders' third blocks.
            overViewBlocks.Add("76 01 00 03 0E E3 53 5E 92 C3 F3 C4 0B E7 C0 2A " +
                               "69 C3 9E DE BD 8A 6E A1 58 A3 38 59 1F A7 3C F1 " +
                               "5E 27 7C EC 30 41 6E C7 41 D3 EA 51 8D 34 1F C2 " +
                               "D1 98 09 0C 74 AC D1 8D 2D 14 E7 FD 78 72 27 14 " +
                               "48 34 DA 83 35 A0 18 E9 ED 14 92 08 03 6D 16 EC " +
                               "81 C4 EE CD 78 F9 C3 9F D4 7C 20 11 6D BD D3 2D " +
                               "EB 01 3B D3 18 B1 1F E1 0B FB E9 08 06 CF 22 16 " +
                               "8C 24 34 F9 87 F5 B4 8D CD AC 7C");

            return overViewBlocks;
        }

        /// <summary>
        /// Returns a list with exactly one block. Its prefix ends in 00 00 because it is the
        /// section's only block.
        /// </summary>
        internal List<string> CreateEventsAndFaultsData()
        {
            List<string> eventsAndFaultsBlocks = new List<string>();

            eventsAndFaultsBlocks.Add("76 03 00 00 FF FF FF FF FF FF FF FF 00 00 00 A4 " +
                                      "39 A8 29 C4 83 3A 43 1E 61 F2 86 EE D3 A3 E3 D8 " +
                                      "EE 6F A8 BE 6E 4F BC D6 11 8A 80 93 84 D5 B2 F8 " +
                                      "CD 6E B2 33 20 7F DC AE D1 91 4C 77 E5 B6 68 A6 " +
                                      "CE 14 5C 0A 40 26 5E D6 EE D3 DA 74 35 25 83 01 " +
                                      "59 8E 94 46 5F 0C 07 90 AA DF 2F DD 67 76 0E 8B " +
                                      "CB 1D 35 FC 44 5E 87 F5 89 DF BE B7 CB 0B FD 08 " +
                                      "38 48 C1 E1 64 1B C1 91 23 C3 18 8F D0 CD 3E 92 " +
                                      "2A F2 95 BD FE EB 9E FE 42 E3 B3 2E AC F9 5E");

            return eventsAndFaultsBlocks;
        }

        /// <summary>
        /// Returns a single detailed-speed block: eight pieces of 16 bytes plus a 4-byte tail, 132
        /// bytes in all.
        /// </summary>
        internal List<string> CreateDetailedSpeedData()
        {
            List<string> detailedSpeedBlocks = new List<string>();

            detailedSpeedBlocks.Add("76 04 00 00 80 80 DD 33 17 0D 33 8C 64 63 1C 60 " +
                                    "0B 9E 82 98 F1 5A D6 20 2E 8C BC 64 DC F5 A3 8E " +
                                    "FD DC FF 7E E5 10 BE 91 C4 B4 D0 A1 12 67 02 BA " +
                                    "1F 6C 3C 0D AD BC D4 95 17 06 D4 C0 B6 E0 F8 7F " +
                                    "97 21 91 1B 35 61 D2 32 4A F0 83 8C A9 98 B3 04 " +
                                    "BC C4 CA 9A BB 57 3B E9 41 1D A0 41 77 6E A5 48 " +
                                    "A9 23 74 03 1A 04 FA 3B 25 C7 CB 1C A1 BC 29 50 " +
                                    "EE 28 20 81 1F 57 C0 E9 B3 AA 8E 1A CD 1F 6D 2A " +
                                    "B0 9A AA 3B");

            return detailedSpeedBlocks;
        }

        /// <summary>
        /// Returns two blocks. The first is byte-for-byte the same as the first technical-data
        /// block in TechnicalDataDownloadBuilder. The second differs from that builder's second
        /// block, starting in its third piece.
        /// </summary>
        public List<string> CreateTechnicalData()
        {
            List<string> technicalDataBlocks = new List<string>();

            // The first three pieces hold 15, 15 and 13 bytes instead of 16. Where a piece breaks
            // does not matter, because each piece ends with a trailing space and the concatenation
            // gives one unbroken byte sequence.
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

            // The second technical-data block has this builder's own values in several bytes. Most
            // of the bytes after the shared opening differ from the other technical-data builder's
            // copy.
            technicalDataBlocks.Add("76 05 00 02 53 54 4F 4E 45 33 38 39 20 20 20 " +
                                    "20 20 1F 40 11 D7 6D 60 32 39 35 2F 38 30 52 2F " +
                                    "32 32 2E 35 20 20 20 6E 12 D6 C3 12 D6 C3 54 DB " +
                                    "83 CA 54 DB 83 CA 4C 11 7C 80 90 4D 76 DB 36 AE " +
                                    "BA EC BC 3E CC C6 E4 2E 8B 5D 09 26 A6 50 8B FF " +
                                    "6B 24 7A CB 46 C3 CD 30 D2 E1 99 EC B4 04 FB 0A " +
                                    "49 B0 D1 E2 A9 EA E4 A4 0A 7E DF 09 4C 1F 80 26 " +
                                    "6A 07 DE AD 91 0A 2B F8 AD 30 2E CC 3B 19 73 68 " +
                                    "9A F7 36 D9 94 40 DB CD DD 4B 70 16 9D 28 E4 F7 " +
                                    "03 9D 94 EB 84 95 D0 FA C2 5B A4 A1 16 56 F8 B7 " +
                                    "CC 86 09 D2 D8 4E 28 66 DF 53 F4 4E E2 AF 3D 6A " +
                                    "B2 12 EC 2E 51 C1 EA B8 7A 44");

            return technicalDataBlocks;
        }

        /// <summary>
        /// Collects activity blocks day by day, and only day one is added. The result therefore
        /// holds the same two strings as CreateActivitiesDay1Data. Another day's blocks would go
        /// after day one's, through a second AddRange here.
        /// </summary>
        internal List<string> CreateActivitiesData()
        {
            List<string> activitiesBlocks = new List<string>();

            // AddRange copies the strings out of the list that CreateActivitiesDay1Data returns,
            // so that list is dropped right after this call.
            activitiesBlocks.AddRange(CreateActivitiesDay1Data());

            return activitiesBlocks;
        }

        /// <summary>
        /// Returns day one's two blocks in order. The first is a full-length block of 16 pieces.
        /// The second is short, at 30 bytes (16 + 14), and it ends the day's data.
        /// </summary>
        internal List<string> CreateActivitiesDay1Data()
        {
            List<string> day1Blocks = new List<string>();

            day1Blocks.Add("76 02 00 01 54 DB 84 82 12 D6 C3 00 01 01 4D 61 " +
                           "63 44 6F 6E 61 6C 64 20 20 20 20 20 20 20 20 20 " +
                           "20 20 20 20 20 20 20 20 20 20 20 20 20 20 20 20 " +
                           "20 01 48 61 72 6F 6C 64 20 20 20 20 20 20 20 20 " +
                           "20 20 20 20 20 20 20 20 20 20 20 20 20 20 20 20 " +
                           "20 20 20 20 20 02 15 53 52 45 30 30 30 30 30 30 " +
                           "30 30 30 31 34 4E 45 FF FF FF FF 54 DB 83 77 12 " +
                           "D6 C3 00 FF FF FF FF 12 D6 C3 15 01 53 54 4F 4E " +
                           "45 33 38 39 20 20 20 20 20 54 DB 82 EB 00 00 03 " +
                           "30 00 A8 00 13 DD 00 00 00 34 94 8D 0F 9B 38 A7 " +
                           "BA 9E D2 D3 F5 0A 11 8B B0 47 C2 72 54 24 EA F2 " +
                           "B1 B5 FB 09 6F D3 E3 47 77 88 ED 62 5B E6 EA 4D " +
                           "A2 34 95 74 CF F6 43 86 8B BC D4 AB 06 00 26 58 " +
                           "7C 0C BD AB 40 D0 2C 6F 21 C7 A2 2D D6 6B 8C 2C " +
                           "55 1D 39 DD 54 5E 32 41 9B EB 82 E6 CC CE 70 DA " +
                           "8E D9 F9 8D B7 72 AA 30 07 BB 38 93 4A 8E 08");

            // The prefix 00 02 follows 00 01 in the first block, so the two Add calls must stay in
            // this order.
            day1Blocks.Add("76 02 00 02 DD A7 77 0D BA A0 E5 53 1A F4 94 11 " +
                           "36 38 6C EC 6E CB 26 22 08 DF 69 FA 5E 01");

            return day1Blocks;
        }
    }
}
