/*
 * Checks that the SE5000 configuration data parser returns a non-empty block list for each factory
 * .hex file in a fixed list. For each case, ParseConfigData calls GetByteArrayFromFile, which uses
 * GetHexFileAsString to read the file into one string and then turns each pair of characters into
 * a byte. That byte array goes to a new ConfigurationDataParser, and ParseSE5000ConfigData is
 * called on it. The fixture has no fields, so each case reads its own file and builds its own
 * parser, and the cases share nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NUnit.Framework;
using Fenmerex.WP.Common.Services.Libraries.SE5000ConfigurationFileParser;

namespace Fenmerex.WP.Applications.SE5000CS.Libaries.TE
{
    /// <summary>
    /// The category name tags every case in the fixture at once. A test runner can select or leave
    /// out the whole set by that single name, for example on machines where the share holding the
    /// files is not mapped.
    /// </summary>
    [TestFixture]
    [Category("SampleDownloadData")] // reads the factory .hex files from R:\, not in the first commit
    internal class ConfigurationFileParserTestFixture
    {
        /// <summary>
        /// Each case is an absolute path on the R: drive, so these tests only run where that share
        /// is mapped. A missing file fails in StreamReader, not in the parser. 6800-681R04.hex
        /// appears twice, so it runs twice.
        /// </summary>
        [Test]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-655R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-649R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-693R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-602R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-603R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-681R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-604R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-605R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-606R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-607R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-608R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-609R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-610R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-611R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-612R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-613R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-614R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-615R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-616R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-617R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-618R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-619R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-620R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-621R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-622R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-623R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-624R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-625R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-626R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-627R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-628R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-629R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-630R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-631R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-632R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-633R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-634R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-635R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-636R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-637R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-638R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-639R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-640R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-641R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-642R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-643R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-644R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-647R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-648R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-601R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-650R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-651R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-652R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-653R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-654R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-656R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-657R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-658R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-659R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-660R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-661R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-662R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-663R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-664R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-665R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-666R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-667R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-668R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-669R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-670R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-671R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-672R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-673R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-676R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-677R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-678R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-681R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-682R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-683R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-684R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-685R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-690R04.hex")]
        [TestCase("R:\\Workshop_Platform\\Applications\\SE5000CS\\Libraries\\BL\\ConfigFiles\\Rev 4\\6800-692R04.hex")]
        public void ParseConfigData(string configFilePath)
        {
            // The parser is handed the decoded bytes, not the hex text.
            var configDataFromConfigFile = GetByteArrayFromFile(configFilePath);

            // The byte array is given at construction, and ParseSE5000ConfigData takes no
            // arguments, so the parse below can only work on the data this parser was built with.
            // A fresh parser per case keeps one file's data out of another file's run.
            var _configDataParser = new ConfigurationDataParser(configDataFromConfigFile);

            // The null start value is always overwritten on the next line. The null check below is
            // only meaningful against what the parser returns.
            List<BlockData> configData = null;
            // Any exception thrown while parsing fails the case at this call, so the asserts below
            // never run for that file. The failure then shows the exception rather than an
            // assertion message.
            configData = _configDataParser.ParseSE5000ConfigData();

            // A test passes when the parser returns at least one block. Block contents, count and
            // order are not checked, so a parser that drops blocks would still pass.
            Assert.IsNotNull(configData);
            // The order of the two asserts matters. If configData were null, reading Count first
            // would throw NullReferenceException, and the case would fail with that error instead
            // of the clearer IsNotNull message.
            Assert.AreNotEqual(0, configData.Count);
        }

        /// <summary>
        /// Returns the whole file as one string with all line breaks removed.
        /// </summary>
        private string GetHexFileAsString(string filePath)
        {
            // The builder gathers every line and produces the joined string in one ToString call
            // at the end. Without it, a new string would be made for each appended line.
            StringBuilder hexString = new StringBuilder();
            // The using block closes the file after the last line is read, and also when ReadLine
            // throws part way through. StreamReader built from a path detects the encoding from a
            // byte order mark and otherwise reads UTF-8.
            using (var file = new StreamReader(filePath))
            {
                // ReadLine returns null only at end of file. An empty line in the file comes back
                // as an empty string, which appends nothing, so blank lines vanish from the result
                // without error.
                string line;
                // ReadLine strips line terminators, so lines are joined with nothing between them.
                // If a line has an odd length, every later byte pair straddles two lines.
                while ((line = file.ReadLine()) != null)
                {
                    // Lines are appended in file order, so the byte order later follows the line
                    // order. A file holding the lines "0A" and "1F" gives the string "0A1F" and,
                    // after decoding, the bytes { 0x0A, 0x1F }.
                    hexString.Append(line);
                }
            }
            // An empty file gives an empty string here. GetByteArrayFromFile then runs its loop
            // zero times and hands the parser an empty byte array.
            return hexString.ToString();
        }

        /// <summary>
        /// Decodes the hex text pairwise into raw bytes for the parser. No whitespace or checksum
        /// handling is done.
        /// </summary>
        private byte[] GetByteArrayFromFile(string filePath)
        {
            // The whole file is held in memory as one string before any byte is decoded. Decoding
            // therefore starts only after the file has been fully read and closed.
            var unParsedHexString = GetHexFileAsString(filePath);
            // A list is used because the byte count is only fixed once the loop ends. For
            // even-length text it is length / 2, so 8 characters give 4 bytes. For odd-length text
            // it is (length - 1) / 2, so 9 characters also give 4 bytes.
            var byteList = new List<byte>();
            // j holds the index of the second character of the current pair. It is declared
            // outside the loop but set from i on every pass, so no value carries from one pair to
            // the next.
            int j = 0;
            // Reads two characters per byte, so "0A1F" becomes { 0x0A, 0x1F }. When the total
            // length is odd, the `j` guard silently drops the last character, so "0A1" becomes {
            // 0x0A }.
            for (int i = 0; i < unParsedHexString.Length; i+=2)
            {
                // For example, i = 4 gives j = 5. That pair is the fifth and sixth characters of
                // the string, which become the third byte in the list.
                j = i + 1;
                // With an odd total length, this test fails only on the final pass, where i is the
                // last index. Every earlier pass has j in range, so only the trailing character is
                // ever skipped.
                if (j < unParsedHexString.Length)
                {
                    // The two characters are kept in their original case. Convert.ToByte with base
                    // 16 accepts both upper- and lower-case hex digits, so "0a" and "0A" both give
                    // 0x0A.
                    string value = string.Format("{0}{1}", unParsedHexString[i], unParsedHexString[j]);
                    // Convert.ToByte with base 16 throws FormatException on any non-hex character.
                    // The file must therefore hold only hex digits once line breaks are removed,
                    // and any separator or record prefix fails the test here, before the parser
                    // runs.
                    byteList.Add(Convert.ToByte(value, 16));
                }
            }

            // ToArray copies the list into a new array of exactly the decoded length. That array
            // is the one the parser constructor receives in ParseConfigData.
            return byteList.ToArray();
        }
    }
}
