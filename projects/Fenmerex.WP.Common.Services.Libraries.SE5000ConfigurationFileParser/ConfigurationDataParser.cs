/*
 * Turns SE 5000 configuration input into lists of BlockData records, each a two-byte RDI with its
 * data bytes, from one of three sources. For a raw byte image passed to the constructor,
 * GetIndexes finds the 0x80 marker bytes, ParseSE5000ConfigData gathers the packet bytes after
 * each marker into one buffer, and CreateRDIBlocks cuts that buffer into length-prefixed records.
 * For an XML file, ParseSE5000ConnektConfigData reads each parameter element, drops identifiers
 * held in the exclusion and read-only lists, moves the variant and identifier-version records to
 * the front and trims some records' data by the variant byte. For a text file,
 * ParseQUARIREX1381ConfigData reads one tagged record per line with the help of Between.
 */
namespace Fenmerex.WP.Common.Services.Libraries.SE5000ConfigurationFileParser
{
    #region

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Diagnostics;
    using System.Linq;
    using System.Xml;
    using System.Numerics;

    using static KLine.KlineMessage;

    using Utils;

    using XCut.Enum;

    #endregion

    /// <summary>
    ///     Parses ECU Configuration Data.
    /// </summary>
    public class ConfigurationDataParser
    {
        #region Constants and Fields

        /// <summary>
        ///     The open tag.
        /// </summary>
        private const string RDI_OPEN_TAG = "<RDI>";

        /// <summary>
        ///     The close tag.
        /// </summary>
        private const string RDI_CLOSE_TAG = "<RDI/>";

        /// <summary>
        ///     The open tag.
        /// </summary>
        private const string DATA_OPEN_TAG = "<Data>";

        /// <summary>
        ///     The close tag.
        /// </summary>
        private const string DATA_CLOSE_TAG = "<Data/>";

        /// <summary>
        ///     The index of first packet length.
        /// </summary>
        private const byte INDEX_OF_FIRST_PACKET_LENGTH = 1;

        /// <summary>
        /// List of RDI to skip.
        /// </summary>
        private readonly List<byte[]> exclusionList = new List<byte[]>()
            {
                new byte[] { 0xF1, 0xA6 },
                new byte[] { 0xF1, 0xAC },
                new byte[] { 0xF1, 0xAE },
                new byte[] { 0xF1, 0xB0 },
                new byte[] { 0xF9, 0x7D },
                new byte[] { 0xFD, 0x11 },
                new byte[] { 0xFD, 0x77 },
                new byte[] { 0xFD, 0x87 },
                new byte[] { 0xFE, 0x40 },
                new byte[] { 0xFE, 0x42 },
                new byte[] { 0xFE, 0x43 },
                new byte[] { 0xFE, 0x48 },
            };

        /// <summary>
        /// List of identifiers which are read only.
        /// </summary>
        private readonly List<byte[]> readOnlyList =
            new List<byte[]>()
                {
                    new byte[] { 0x1D, 0x00 },
                    new byte[] { 0x1E, 0x00 },
                    new byte[] { 0x2A, 0x30 },
                    new byte[] { 0xF1, 0x00 },
                    new byte[] { 0xF1, 0x11 },
                    new byte[] { 0xF1, 0x16 },
                    new byte[] { 0xF1, 0x26 },
                    new byte[] { 0xF1, 0x50 },
                    new byte[] { 0xF1, 0x51 },
                    new byte[] { 0xF1, 0x54 },
                    new byte[] { 0xF1, 0x55 },
                    new byte[] { 0xF1, 0x79 },
                    new byte[] { 0xF1, 0x7C },
                    new byte[] { 0xF1, 0x7D },
                    new byte[] { 0xF1, 0x7F },
                    new byte[] { 0xF1, 0x8A },
                    new byte[] { 0xF1, 0x8B },
                    new byte[] { 0xF1, 0x8C },
                    new byte[] { 0xF1, 0x92 },
                    new byte[] { 0xF1, 0x93 },
                    new byte[] { 0xF1, 0x94 },
                    new byte[] { 0xF1, 0x95 },
                    new byte[] { 0xF1, 0x96 },
                    new byte[] { 0xF1, 0x9E },
                    new byte[] { 0xF1, 0xA2 },
                    new byte[] { 0xF1, 0xA3 },
                    new byte[] { 0xF1, 0xAA },
                    new byte[] { 0xF9, 0x02 },
                    new byte[] { 0xF9, 0x03 },
                    new byte[] { 0xF9, 0x04 },
                    new byte[] { 0xF9, 0x05 },
                    new byte[] { 0xF9, 0x06 },
                    new byte[] { 0xF9, 0x07 },
                    new byte[] { 0xF9, 0x08 },
                    new byte[] { 0xF9, 0x09 },
                    new byte[] { 0xF9, 0x0A },
                    new byte[] { 0xF9, 0x14 },
                    new byte[] { 0xF9, 0x15 },
                    new byte[] { 0xF9, 0x16 },
                    new byte[] { 0xF9, 0x17 },
                    new byte[] { 0xF9, 0x19 },
                    new byte[] { 0xF9, 0x1B },
                    new byte[] { 0xF9, 0x23 },
                    new byte[] { 0xF9, 0x24 },
                    new byte[] { 0xF9, 0x25 },
                    new byte[] { 0xF9, 0x26 },
                    new byte[] { 0xF9, 0x27 },
                    new byte[] { 0xF9, 0x28 },
                    new byte[] { 0xF9, 0x30 },
                    new byte[] { 0xF9, 0x31 },
                    new byte[] { 0xF9, 0x32 },
                    new byte[] { 0xF9, 0x33 },
                    new byte[] { 0xF9, 0x36 },
                    new byte[] { 0xF9, 0x37 },
                    new byte[] { 0xF9, 0x38 },
                    new byte[] { 0xF9, 0x39 },
                    new byte[] { 0xF9, 0x60 },
                    new byte[] { 0xF9, 0x80 },
                    new byte[] { 0xF9, 0x81 },
                    new byte[] { 0xFD, 0x14 },
                    new byte[] { 0xFD, 0x1C },
                    new byte[] { 0xFD, 0x1F },
                    new byte[] { 0xFD, 0x4B },
                    new byte[] { 0xFD, 0x57 },
                    new byte[] { 0xFD, 0x59 },
                    new byte[] { 0xFD, 0x5A },
                    new byte[] { 0xFD, 0x5C },
                    new byte[] { 0xFD, 0x62 },
                    new byte[] { 0xFD, 0x6D },
                    new byte[] { 0xFD, 0x82 },
                    new byte[] { 0xFD, 0x83 },
                    new byte[] { 0xFD, 0x84 },
                    new byte[] { 0xFD, 0x85 },
                    new byte[] { 0xFE, 0x00 },
                    new byte[] { 0xFE, 0x04 },
                    new byte[] { 0xFE, 0x05 },
                    new byte[] { 0xF9, 0x97 },
                    new byte[] { 0xF9, 0x98 },
                    new byte[] { 0xF9, 0x99 },
                    new byte[] { 0xF9, 0x9A },
                    new byte[] { 0xF9, 0x9B },
                    new byte[] { 0xF9, 0x9C },
                    new byte[] { 0xF9, 0x9D },
                    new byte[] { 0xF9, 0x9E },
                    new byte[] { 0xF9, 0x9F },
                    new byte[] { 0xF9, 0xA0 },
                    new byte[] { 0xF9, 0xA1 },
                    new byte[] { 0xF9, 0xA2 },
                    new byte[] { 0xF9, 0xA3 },
                    new byte[] { 0xF9, 0xA4 },
                    new byte[] { 0xF9, 0xA5 },
                    new byte[] { 0xF9, 0xA6 },
                    new byte[] { 0xF9, 0xA7 },
                    new byte[] { 0xFE, 0x35 },
                    new byte[] { 0xFE, 0x36 },
                    new byte[] { 0xF9, 0xAB },
                    new byte[] { 0xF9, 0xAD },
                    new byte[] { 0xF9, 0xC0 },
                    new byte[] { 0xFE, 0x30 },
                    new byte[] { 0xF9, 0xAA },
                    new byte[] { 0xFE, 0x27 },
                    new byte[] { 0xFE, 0x28 },
                    new byte[] { 0xFE, 0x29 },
                    new byte[] { 0xFE, 0x2A },
                    new byte[] { 0xFE, 0x26 },
                    new byte[] { 0xFE, 0x2C },
                    new byte[] { 0xFE, 0x2D },
                    new byte[] { 0xFE, 0x2E },
                    new byte[] { 0xFE, 0x2F },
                    new byte[] { 0xFE, 0x31 },
                    new byte[] { 0xFE, 0x32 },
                    new byte[] { 0xF9, 0xC2 },
                    new byte[] { 0xF9, 0xB9 },
                    new byte[] { 0xF9, 0xB5 },
                    new byte[] { 0xF9, 0xB7 },
                    new byte[] { 0xF9, 0xB1 },
                    new byte[] { 0xF9, 0xC7 },
                    new byte[] { 0xF9, 0xC9 },
                    new byte[] { 0xF9, 0xCB },
                    new byte[] { 0xF9, 0xCD },
                    new byte[] { 0xF9, 0xCF },
                    new byte[] { 0xFE, 0x37 },
                    new byte[] { 0xFE, 0x38 },
                    new byte[] { 0xFD, 0xBA },
                    new byte[] { 0xFD, 0xB1 },
                    new byte[] { 0xFE, 0x49 },
                };

        /// <summary>
        ///     Field for DiagVariantRDI.
        /// </summary>
        private readonly byte[] diagVariantRdi = new byte[] { 0xFD, 0x45 };

        /// <summary>
        ///     Field for IdentifierVersionRDI.
        /// </summary>
        private readonly byte[] identifierVersionRdi = new byte[] { 0xFD, 0x51 };

        /// <summary>
        /// Field for EcuIdentificationRDI.
        /// </summary>
        private readonly byte[] ecuIdentificationRdi = new byte[] { 0xF1, 0x86 };

        /// <summary>
        /// Field for VehMfcSprPrtNumRDI.
        /// </summary>
        private readonly byte[] vehMfcSprPrtNumRdi = new byte[] { 0xF1, 0x87 };

        /// <summary>
        /// Field for VehMfcEcuSwNumRDI.
        /// </summary>
        private readonly byte[] vehMfcEcuSwNumRdi = new byte[] { 0xF1, 0x88 };

        /// <summary>
        /// Field for VehMfcEcuSwVerRDI.
        /// </summary>
        private readonly byte[] vehMfcEcuSwVerRdi = new byte[] { 0xF1, 0x89 };

        /// <summary>
        /// Field for VehMfcEcuHwNumRDI.
        /// </summary>
        private readonly byte[] vehMfcEcuHwNumRdi = new byte[] { 0xF1, 0x91 };

        /// <summary>
        /// Field for SysNameRdi.
        /// </summary>
        private readonly byte[] sysNameRdi = new byte[] { 0xF1, 0x97 };

        /// <summary>
        ///     Field for configurationData.
        /// </summary>
        private readonly byte[] _configurationData = null;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConfigurationDataParser" /> class.
        /// </summary>
        /// <param name="configData">
        ///     The configuration data.
        /// </param>
        public ConfigurationDataParser(byte[] configData, EnumSupportedTachographModel tachographModel = default) : this(tachographModel)
        {
            // Only this constructor stores a byte image, and ParseSE5000ConfigData reads that
            // image through GetIndexes, so instances built by the other constructors leave it null
            // there.
            if (configData == null)
            {
                throw new ArgumentNullException("configData");
            }

            this._configurationData = configData;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConfigurationDataParser" /> class.
        /// </summary>
        public ConfigurationDataParser()
        {
        }

        /// <summary>
        /// Leaves the byte image null, so such an instance only suits the file-based parsers, which
        /// take a filename instead.
        /// </summary>
        public ConfigurationDataParser(EnumSupportedTachographModel tachographModel)
        {
            this.TachographModel = tachographModel;
        }

        /// <summary>
        ///     The tachograph model the configuration data is for.
        /// </summary>
        public EnumSupportedTachographModel TachographModel { get; }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Parses SE 5000 configuration Data.
        /// </summary>
        /// <returns>
        ///     Returns list.
        /// </returns>
        public List<BlockData> ParseSE5000ConfigData()
        {
            // Each index is the position of a 0x80 marker byte, and the byte right after each
            // marker gives that packet's length.
            IEnumerable<int> indices = this.GetIndexes();

            // 1st part is variable part, 2nd part is constant part.
            bool firstBytesFlag = true;
            int startIndex = 0;
            int packetLength = 0;
            int totalByteCount = 0;
            int blockEndIndex = 2; // 2 bytes before eight code block are consumed by encryption key 0x00 0x80.
            // Grows by one for every packet after the first and is added to totalByteCount each
            // time, so the extra offset climbs 0, 1, 2 and so on.
            int constant = 0;
            // Bytes from every packet are appended here in marker order, forming one stream that
            // CreateRDIBlocks later splits into records.
            List<byte> packetList = new List<byte>();
            foreach (int i in indices)
            {
                if (firstBytesFlag)
                {
                    startIndex = 0x0A; // Index of very first packet data after start bytes 0xA5,0x45,0x84,0xA0 and encryption key 0x00,0x80.
                    firstBytesFlag = false;
                }
                else
                {
                    // Packets after the first start eight bytes past their marker instead of ten.
                    startIndex = 0x08;
                    constant += 1;
                }

                // Absolute position of the packet's first data byte; e.g. a first marker at 0
                // gives 10, and a later marker at 40 gives 48.
                int index = startIndex + i;

                // The length byte sits directly after the marker, so for a marker at 40 it is read
                // from position 41.
                packetLength = this._configurationData[INDEX_OF_FIRST_PACKET_LENGTH + i];
                // Running position at which a 0x00 0x80 pair ends a packet early; e.g. packets of
                // lengths 20 and 30 give 20 + 2 + 0 = 22, then 22 + 30 + 2 + 1 = 55.
                totalByteCount += packetLength + blockEndIndex + constant;
                for (int j = 0; j < packetLength; j++)
                {
                    // Bytes are copied from index onward; the guard below skips any position whose
                    // next byte lies past the end, so the image's final byte is never copied.
                    int packetIndex = j + index;

                    // This condition handles RBO files containing encryption key 0000 in during eight byte encryption block.
                    // This creates problem in decryption,because 0000 represents required to be consumed by encryption key not by actual data.
                    if (packetIndex + 1 < this._configurationData.Length)
                    {
                        // A 0x00 0x80 pair counts as key bytes only when it starts exactly at
                        // totalByteCount; the same pair elsewhere is kept as data. The break ends
                        // only this packet's copy, and the next marker is still processed.
                        if (this._configurationData[packetIndex] == 0x00 && this._configurationData[packetIndex + 1] == 0x80
                            && packetIndex == totalByteCount)
                        {
                            break;
                        }

                        packetList.Add(this._configurationData[packetIndex]);
                    }
                }
            }

            // The gathered bytes carry their own length prefixes, so CreateRDIBlocks can split
            // them without the marker positions.
            List<BlockData> rdiBlocks = this.CreateRDIBlocks(packetList.ToArray());
            return rdiBlocks;
        }

        /// <summary>
        ///     Parses SE5000 Connekt configuration Data.
        /// </summary>
        /// <returns>
        ///     Returns list.
        /// </returns>
        public List<BlockData> ParseSE5000ConnektConfigData(string filename)
        {
            List<BlockData> rdiBlocks = new List<BlockData>();

            XmlReaderSettings settings = new XmlReaderSettings();
            // Fragment conformance lets the file hold several top-level elements rather than one
            // root element.
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.IgnoreWhitespace = false;
            settings.IgnoreComments = true;

            using (XmlReader reader = XmlReader.Create(filename, settings))
            {
                while (reader.Read())
                {
                    // Name also matches the closing tag of a parameter, hence the EndElement
                    // check, so each start tag yields one block.
                    if (reader.Name == "parameter" && reader.NodeType != XmlNodeType.EndElement)
                    {
                        BlockData block = new BlockData();

                        // Read while still on the parameter element, since ReadToFollowing below
                        // moves the reader on to the size element.
                        string rdiStr = reader.GetAttribute("RDI_ID");

                        // Searches forward for the next size element; its integer is the data
                        // length in bytes, kept apart from the two RDI bytes.
                        reader.ReadToFollowing("size");
                        int rdiLength = reader.ReadElementContentAsInt();
                                              
                        // Stays zero-filled when the data element has a name other than the three
                        // handled below, so such a block carries rdiLength zero bytes.
                        byte[] dataBytes = new byte[rdiLength]; /* Initialize the array with expected size */
                        // After ReadElementContentAsInt the reader sits just past the size
                        // element; this lands it on the next element, whose name picks the case.
                        reader.MoveToContent(); // skip whitespace, etc.
                        switch (reader.Name)
                        {
                            case "dataHex":
                                // Fills at most rdiLength bytes of the preallocated array; if the
                                // hex text holds fewer, the remaining bytes stay zero.
                                reader.ReadElementContentAsBinHex(dataBytes, 0, rdiLength);
                                break;
                            case "dataAscii":
                                // Replaces the array, so the data length follows the text, e.g.
                                // "AB" gives two bytes, while Length still records the size
                                // element's value.
                                dataBytes = Encoding.ASCII.GetBytes(reader.ReadElementContentAsString());
                                break;
                            case "dataDecimal":
                                // Decimal values are stored most significant byte first, with the
                                // integer type chosen by the declared size.
                                if (rdiLength == 1)
                                {
                                    var value = reader.ReadElementContentAs(typeof(byte), null);
                                    dataBytes[0] = (byte)value;
                                }
                                else if (rdiLength == 2)
                                {
                                    var value = reader.ReadElementContentAs(typeof(UInt16), null);
                                    // BitConverter yields the host's byte order, little-endian on
                                    // common hosts, so reversing gives big-endian: 258 becomes
                                    // {02,01} and then {01,02}.
                                    dataBytes = BitConverter.GetBytes((UInt16)value);
                                    Array.Reverse(dataBytes);
                                }
                                else if (rdiLength > 2 && rdiLength <= 4)
                                {
                                    // Sizes 3 and 4 are both read as four bytes; leading bytes
                                    // beyond the size are then dropped.
                                    var value = reader.ReadElementContentAs(typeof(UInt32), null);
                                    // Example for size 3: 0x010203 becomes {03,02,01,00}, reversed
                                    // to {00,01,02,03}, then one leading byte is skipped, leaving
                                    // {01,02,03}.
                                    dataBytes = BitConverter.GetBytes((UInt32)value);
                                    Array.Reverse(dataBytes);
                                    dataBytes = dataBytes.Skip(dataBytes.Length - rdiLength).ToArray();
                                }
                                else if (rdiLength > 4 && rdiLength <= 8)
                                {
                                    var value = reader.ReadElementContentAs(typeof(UInt64), null);
                                    List<byte> result = BitConverter.GetBytes((UInt64)value).ToList();
                                    // The eight bytes are cut to the low rdiLength bytes before
                                    // reversing; size 5 with 0x0102030405 keeps {05,04,03,02,01}
                                    // and ends as {01,02,03,04,05}.
                                    if (result.Count > rdiLength)
                                    {
                                        result.RemoveRange(rdiLength, result.Count - rdiLength);
                                    }
                                    dataBytes = result.ToArray();
                                    Array.Reverse(dataBytes);
                                }
                                else
                                {
                                    string stringValue = reader.ReadElementContentAsString();
                                    BigInteger value = BigInteger.Parse(stringValue);
                                    // BigInteger.ToByteArray is little-endian two's complement and
                                    // may add a sign byte, e.g. 255 gives {FF,00}; a shorter
                                    // result is zero-padded at the high end, a longer one is kept
                                    // whole.
                                    dataBytes = value.ToByteArray();
                                    if (dataBytes.Length < rdiLength)
                                    {
                                        List<byte> result = dataBytes.ToList();
                                        for (int i = result.Count; i < rdiLength; i++)
                                        {
                                            result.Add(0x00);
                                        }

                                        dataBytes = result.ToArray();
                                    }
                                    // Reversal turns the padded little-endian bytes into
                                    // big-endian, so any padding zeros come first.
                                    Array.Reverse(dataBytes);                                 
                                }
                                break;
                        }

                        block.RDI = HexByteArrayConverter.HexToByteArray(rdiStr);
                        // Length is the size element's value even when the ASCII or large decimal
                        // path produced a longer or shorter data array.
                        block.Length = rdiLength;
                        block.Data = dataBytes;
                        rdiBlocks.Add(block);
                    }
                }
            }

            // Single throws unless exactly one block has RDI FD 45, and the next line needs
            // exactly one with FD 51; both need at least one data byte. These two first bytes
            // steer every trim below.
            byte variantValue = rdiBlocks.Where(block => block.RDI.SequenceEqual(diagVariantRdi)).Select(block => block.Data[0]).Single();
            byte identifierVersion = rdiBlocks.Where(block => block.RDI.SequenceEqual(identifierVersionRdi)).Select(block => block.Data[0]).Single();

            var correctedRDIlist = new List<BlockData>();
            // Each block is appended first and then may be removed, moved or trimmed; resizing
            // replaces Data on the same object the list holds, so the trimmed data is what gets
            // returned.
            foreach (BlockData rdiBlock in rdiBlocks)
            {
                BlockData block = rdiBlock;
                correctedRDIlist.Add(block);

                // removes whatever rdi blocks that are in the exclusion list
                foreach (var item in exclusionList)
                {
                    var exclusionBlock = item;
                    // SequenceEqual compares the RDI byte by byte, so identifier arrays match by
                    // content rather than by reference.
                    if (block.RDI.SequenceEqual(exclusionBlock))
                    {
                        correctedRDIlist.Remove(block);

                        Trace.WriteLine("Removing block with RDI = " + HexByteArrayConverter.ByteArrayToHex(block.RDI));
                    }
                }

                // removes whatever rdi blocks that are read only
                foreach (var item in readOnlyList)
                {
                    var exclusionBlock = item;
                    if (block.RDI.SequenceEqual(exclusionBlock))
                    {
                        correctedRDIlist.Remove(block);

                        Trace.WriteLine("Removing block with RDI = " + HexByteArrayConverter.ByteArrayToHex(block.RDI));
                    }
                }

                // moves the diagVariantRDI to the top of the list
                if (block.RDI.SequenceEqual(diagVariantRdi))
                {
                    // Inserted at 0 whenever it is met, which pushes an identifier-version block
                    // placed earlier from index 0 to index 1.
                    correctedRDIlist.Remove(block);
                    correctedRDIlist.Insert(0, block);
                }

                // moves the identifierVersionRDI to the top or second of the list
                if (block.RDI.SequenceEqual(identifierVersionRdi))
                {
                    correctedRDIlist.Remove(block);

                    // With no other block left in the list, this block goes to index 0.
                    if (correctedRDIlist.Count > 0 && correctedRDIlist[0].RDI.SequenceEqual(diagVariantRdi))
                    {
                        // With the variant block already first, this block lands second; otherwise
                        // a later variant block pushes it from 0 to 1, giving the same final
                        // order.
                        correctedRDIlist.Insert(1, block);
                    }
                    else
                    {
                        correctedRDIlist.Insert(0, block);
                    }
                }

                #region Adjust the RDI's to fit the data in the Trip file
                // condition cleans up the sw number values
                if (block.RDI.SequenceEqual(ecuIdentificationRdi))
                {
                    // Only variant 1 keeps the ECU identification record; for any other variant it
                    // is dropped from the result.
                    if (variantValue != 1)
                    {
                        correctedRDIlist.Remove(block);
                    }
                }

                // conditions cleans up the SPR part number uniquely for each version
                if (block.RDI.SequenceEqual(vehMfcSprPrtNumRdi))
                {
                    // Each trim keeps the leading bytes, and resizeRdiData throws if the data is
                    // shorter than the target, so a record must hold at least the size used for
                    // its variant.
                    if (variantValue == 2)
                    {
                        resizeRdiData(ref block, 11);
                    }
                    else if (variantValue == 1 && identifierVersion == 1)
                    {
                        resizeRdiData(ref block, 5);
                    }
                    else if (!(variantValue == 2 || variantValue == 0 || identifierVersion == 1))
                    {
                        // Reached for variants other than 0 and 2 whose identifier version is not
                        // 1, e.g. variant 3 with version 2 keeps 7 bytes; variant 0, or variant 3
                        // with version 1, stays untouched.
                        resizeRdiData(ref block, 7);
                    }
                }

                // conditions cleans up the SW number
                if (block.RDI.SequenceEqual(vehMfcEcuSwNumRdi))
                {
                    // Variants 1, 2 and 3 all cut the software number to 10 bytes; variant 0 or
                    // any other value keeps it whole.
                    if (variantValue == 1 || variantValue == 2)
                    {
                        resizeRdiData(ref block, 10);
                    }
                    else if (variantValue == 3)
                    {
                        resizeRdiData(ref block, 10);
                    }
                }

                // cleans up the ECU SW version
                if (block.RDI.SequenceEqual(vehMfcEcuSwVerRdi))
                {
                    // Only variant 3 trims the software version, down to 3 bytes.
                    if (variantValue == 3)
                    {
                        resizeRdiData(ref block, 3);
                    }
                }

                // conditions cleans up the TM HW number
                if (block.RDI.SequenceEqual(vehMfcEcuHwNumRdi))
                {
                    // Variant 0 keeps 13 bytes of the hardware number, variants 1 and 2 keep 11,
                    // and any other value leaves it whole.
                    if (variantValue == 0)
                    {
                        resizeRdiData(ref block, 13);
                    }
                    else if (variantValue == 1 || variantValue == 2)
                    {
                        resizeRdiData(ref block, 11);
                    }
                }

                // conditions cleans up system name
                if (block.RDI.SequenceEqual(sysNameRdi))
                {
                    // System name keeps 13 bytes for variant 2 and 8 for variant 3, and stays
                    // whole for other variants.
                    if (variantValue == 2)
                    {
                        resizeRdiData(ref block, 13);
                    }
                    else if (variantValue == 3)
                    {
                        resizeRdiData(ref block, 8);
                    }
                }
                #endregion
            }

            Trace.WriteLine("********** LIST OF RDIS IN CONFIG **********");
            // Logs the final order and contents of every kept block before they are returned.
            foreach (BlockData hi in correctedRDIlist)
            {
                hi.PrintRDIData();
            }

            Trace.WriteLine("********** END OF RDI LIST **********");

            // The variant block comes first, the identifier-version block second, then the
            // remaining kept blocks in file order.
            return correctedRDIlist;
        }

        /// <summary>
        ///     Parses QUARIREX 1381 configuration Data.
        /// </summary>
        /// <returns>
        ///     Returns list.
        /// </returns>
        public List<BlockData> ParseQUARIREX1381ConfigData(string filename)
        {
            // Returned empty when the file does not exist, so that case raises no exception.
            List<BlockData> rdiBlocks = new List<BlockData>();

            // Read the file and display it line by line.
            if (File.Exists(filename))
            {
                using StreamReader expEcuConfigReader = new StreamReader(filename);
                try
                {
                    string curEcuConfigLine;
                    while ((curEcuConfigLine = expEcuConfigReader.ReadLine()) != null)
                    {
                        BlockData block = new BlockData();
                        Trace.WriteLine(curEcuConfigLine);
                        // Each line must hold both tag pairs; e.g.
                        // "<RDI>F1,90,<RDI/><Data>41,42,<Data/>" gives RDI {F1,90} and data
                        // {41,42}.
                        string rdiLine = Between(curEcuConfigLine, RDI_OPEN_TAG, RDI_CLOSE_TAG);
                        // Trailing commas are trimmed so Split gives no empty last entry.
                        string rdiString = rdiLine.TrimEnd(',');
                        Trace.WriteLine("rdi :" + rdiString);
                        string[] rdibyteslist = rdiString.Split(',');
                        for (int i = 0; i < rdibyteslist.Length; i++)
                        {
                            // RDI has two slots, so more than two values on a line throws
                            // IndexOutOfRangeException, and fewer leave the remaining slot zero.
                            block.RDI[i] = Convert.ToByte(rdibyteslist[i], 16);
                        }

                        string dataStringLine = Between(curEcuConfigLine, DATA_OPEN_TAG, DATA_CLOSE_TAG);
                        string dataString = dataStringLine.TrimEnd(',');
                        Trace.WriteLine("dataString :" + dataString);
                        string[] datalist = dataString.Split(',');
                        // Sized by the number of comma-separated values, so Length below equals
                        // the count of hex bytes on the line.
                        byte[] dataByte = new byte[datalist.Length];
                        for (int i = 0; i < datalist.Length; i++)
                        {
                            dataByte[i] = Convert.ToByte(datalist[i], 16);
                        }

                        block.Data = dataByte;
                        block.Length = dataByte.Length;

                        rdiBlocks.Add(block);
                    }
                }
                catch (Exception exception)
                {
                    // Only InnerException is logged; throw then rethrows the caught exception with
                    // its stack intact.
                    Trace.WriteLine(exception.InnerException);
                    throw;
                }
            }

            return rdiBlocks;
        }

        /// <summary>
        ///     Creates RDI data blocks.
        /// </summary>
        /// <param name="configData">
        ///     The configuration data.
        /// </param>
        /// <returns>
        ///     The Block data.
        /// </returns>
        public List<BlockData> CreateRDIBlocks(byte[] configData)
        {
            int count = 0;
            List<BlockData> rdiBlocksList = new List<BlockData>();
            // Records are laid out as a length byte, two RDI bytes in reverse order, then length
            // minus 2 data bytes; e.g. 05 86 F1 AA BB CC gives Length 5, RDI {F1,86} and data
            // {AA,BB,CC}.
            while (count < configData.Length)
            {
                BlockData block = new BlockData();
                // Length counts the two RDI bytes plus data; int.Parse of the byte's text just
                // gives the byte's value.
                block.Length = int.Parse(configData[count].ToString());
                count++;

                // Creates RDI set in each block.
                if (block.Length > 0)
                {
                    // A zero length byte consumes only itself and adds no block; lengths 1 and 2
                    // still take two RDI bytes and leave Data null.
                    block.RDI[0] = configData[count + 1];
                    block.RDI[1] = configData[count];
                    count = count + 2; // Skipping previously added two RDI's.

                    // Creates data bytes in each block.
                    if (block.Length > 2)
                    {
                        int dataBytes = block.Length - 2; // Skipping previously added two RDI's.
                        byte[] blockData = new byte[dataBytes];
                        for (int j = 0; j < dataBytes; j++)
                        {
                            blockData[j] = configData[count + j];
                        }

                        block.Data = blockData;
                        count = count + dataBytes; // Skipping previously added data bytes.
                    }

                    rdiBlocksList.Add(block);
                }
            }

            return rdiBlocksList;
        }
        #endregion

        #region Methods
        /// <summary>
        ///     Gets the indexes.
        /// </summary>
        /// <returns>
        ///     The System.Collections.Generic.IEnumerable`1[T -&gt; System.Int32].
        /// </returns>
        private IEnumerable<int> GetIndexes()
        {
            // Collects the positions of marker bytes that start packets, jumping over each
            // packet's contents so 0x80 bytes inside data are not taken as markers.
            List<int> indices = new List<int>();
            const byte RDI_TYPE_MASK = 0x80;
            int currentIndex = 0;
            bool executionFlag = false;
            for (int i = 0; i < this._configurationData.Length; i++)
            {
                // Searching switches on only when i reaches currentIndex exactly; bytes before it,
                // inside the previous packet, are not tested.
                if (i == currentIndex)
                {
                    executionFlag = true;
                }

                if (executionFlag)
                {
                    if (this._configurationData[i] == RDI_TYPE_MASK)
                    {
                        // 1st byte of RDI contains mask value to identify type of RDI.
                        currentIndex = (i + 1) + this._configurationData[i + 1] + 2; // Skip 2 RDI,followed by configuration data length.
                        // E.g. a marker at 4 with length byte 16 sets currentIndex to 5 + 16 + 2 =
                        // 23, so bytes 5 to 22 are passed over and testing resumes at 23.
                        indices.Add(i);
                        executionFlag = false;
                    }
                }
            }

            return indices;
        }
     

        /// <summary>
        /// The between.
        /// </summary>
        /// <param name="content">
        /// The line.
        /// </param>
        /// <param name="firstString">
        /// The first string.
        /// </param>
        /// <param name="lastString">
        /// The last string.
        /// </param>
        /// <returns>
        /// The returns the string between
        /// </returns>
        private string Between(string content, string firstString, string lastString)
        {
            string retString = content;
            // Start is just past the first opening tag; e.g. in "<RDI>F1,90,<RDI/>" that is 5, the
            // closing tag is at 11, and the result is "F1,90,".
            int firstNumber = retString.IndexOf(firstString, StringComparison.Ordinal) + firstString.Length;
            int lastNumber = retString.IndexOf(lastString, StringComparison.Ordinal);
            // The closing tag must come after the opening tag, otherwise the length goes negative
            // and Substring throws.
            string finalString = retString.Substring(firstNumber, lastNumber - firstNumber);
            return finalString;
        }
        #endregion
        /// <summary>
        /// Keeps the first length bytes of Data and sets Length to match; Data must hold at least
        /// length bytes or RemoveRange throws. Assigning through the block object updates the
        /// instance the caller's list holds.
        /// </summary>
        void resizeRdiData(ref BlockData block, int length)
        {
            var r = block.Data.ToList();
            r.RemoveRange(length, block.Data.Length - length);
            block.Data = r.ToArray();
            block.Length = length;
        }
    }
}
