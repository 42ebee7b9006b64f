/*
 * Downloads data from a tachograph over a serial link through an FTDI USB adapter and collects
 * every reply block in one byte list that callers read through DownloadData. PerformDownload
 * normalises and sorts the requested codes, opens and configures the adapter, then DownloadTacho
 * walks the codes in ascending order, which puts the overview (code 1) ahead of codes such as 2
 * for activities. Parsing the overview fixes the generation offset in addon and narrows the
 * activity date range that later requests use. Every frame goes out through SendRs232Message and
 * every reply lands in the shared rxdata field through GetRs232Message, which each Send method and
 * Add method inspects right after the call. A reply whose length byte is 255 is continued by
 * acknowledging each further part until a shorter one arrives.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FTD2XX_NET;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6
{
    public partial class Download
    {
        /// <summary>
        /// Single adapter handle shared by all methods; it is opened in PrepareComms or one of its
        /// fallback searches and closed by CloseComms from PerformDownload's finally block.
        /// </summary>
        private readonly FTDI ftdi = new FTDI();

        /// <summary>
        /// Requested codes after PerformDownload has added code 1 and sorted them; DownloadTacho
        /// handles them in this order.
        /// </summary>
        private List<byte> trepList = new List<byte>();

        /// <summary>
        /// Checked before each code, each activity day, each baud step and each continuation part;
        /// cancellation returns early instead of throwing.
        /// </summary>
        private CancellationToken token;

        /// <summary>
        /// Status of the most recent adapter call, overwritten by each one.
        /// </summary>
        private FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

        /// <summary>
        /// Last frame sent; each Send method rebuilds it, and SendRs232Message copies it again
        /// before writing.
        /// </summary>
        private byte[] txdata = Array.Empty<byte>();

        /// <summary>
        /// Last reply, trimmed to its received length. The Send and Add methods read it right after
        /// each exchange, so any later exchange overwrites what an earlier step still needs.
        /// </summary>
        private byte[]? rxdata = Array.Empty<byte>();

        private const string DESCRIPTION = "US232R";

        private const string DESCRIPTION2 = "USB Tacho DL Cable";

        /// <summary>
        /// Receive buffer size. A reply is at most 5 fixed bytes plus a length byte of 255, which
        /// is 260 bytes, so it fits.
        /// </summary>
        private const uint MAX_LENGTH = 268U;

        /// <summary>
        /// Blocks built by AddTrep start with two prefix bytes (118 and the code), so ParseOverview
        /// begins at index 2.
        /// </summary>
        private const ushort TREP_FIRST_DATA_BYTE = 2;

        private const ushort GEN1_CERTLEN = 194;

        private const ushort GEN2_CERTLEN = 164;

        private const ushort VIN_LEN = 17;

        private const ushort VRI_LEN = 15;

        /// <summary>
        /// Gen1 reads 13 VRN bytes; the Gen2 branch of ParseOverview reads one fewer.
        /// </summary>
        private const ushort VRN_LEN = 13;

        /// <summary>
        /// Offsets added to a base code to pick the generation-specific variant: base 1 becomes 1,
        /// 33 or 49. DownloadTacho tries them in this order when fetching the overview.
        /// </summary>
        private const byte GEN1_ADDON = 0;

        private const byte GEN2V1_ADDON = 32;

        private const byte GEN2V2_ADDON = 48;

        private const byte SID_STARTSESSION = 16;

        private const byte SID_BAUDRATE = 135;

        private const byte SID_REQUESTUPLOAD = 53;

        private const byte SID_TRANSFERDATA = 54;

        private const byte SID_ACK = 131;

        private const byte SID_READRECORD = 34;

        private const byte SID_TRANSFEREXIT = 55;

        private const byte SID_CLOSECOMMS = 130;

        /// <summary>
        /// Value at index 4 of a negative reply; GetRs232Message and SendDownloadActivitiesRequest
        /// check the bytes that follow it.
        /// </summary>
        private const byte SID_REJECT = 127;

        /// <summary>
        /// Reject code at index 6 that SendDownloadActivitiesRequest treats as no data for the
        /// requested day; AddActivities records this in ActivitiesSkipped instead of failing.
        /// </summary>
        private const byte DATA_NOT_AVAILABLE = 250;

        /// <summary>
        /// Blocks concatenated in request order. A block is appended only after all of its parts
        /// have arrived, so a block cut short by cancellation is left out.
        /// </summary>
        private List<byte> downloadData = new List<byte>();

        /// <summary>
        /// Whether code 6 downloads the card in slot 1; dldSlot2 does the same for slot 2.
        /// </summary>
        private bool dldSlot1 = false;

        private bool dldSlot2 = false;

        /// <summary>
        /// Generation offset set when an overview parses; later requests derive their codes from
        /// it. PerformDownload does not reset it.
        /// </summary>
        private byte addon;

        /// <summary>
        /// Activity range. It starts as the caller's range (Unix epoch and DateTime.MaxValue by
        /// default), and ParseOverview narrows it to the recorded range.
        /// </summary>
        private DateTime activitiesStart;

        private DateTime activitiesEnd;

        public DownloadMetadata Metadata { get; private set; } = new ();

        public bool DownloadIsComplete { get; private set; } = false;

        public bool ActivitiesSkipped { get; private set; } = false;

        /// <summary>
        /// Returns a new array on each call, so callers cannot change the internal list.
        /// </summary>
        public byte[] DownloadData => this.downloadData.ToArray();

        /// <summary>
        /// Runs the whole session. Device-specific failures surface as SyleliaException, and the device
        /// is always closed on exit. When the token is cancelled, the work stops early but
        /// DownloadIsComplete can still become true with partial data.
        /// </summary>
        public void PerformDownload(IEnumerable<byte> treps, CancellationToken token, DateTime? startDate = null, DateTime? endDate = null, bool cardSlot1 = false, bool cardSlot2 = false)
        {
            this.token = token;
            
            // Code 1 is added unless it is already present or the request is exactly one 21. For
            // example, {2} becomes {1,2}, {21} stays {21}, and {21,3} becomes {1,3,21} after
            // sorting.
            if ((!treps.Contains((byte)21) || treps.Count() > 1) && !treps.Contains((byte)1))
            {
                this.trepList = treps.Append((byte)1).ToList();
            }
            else
            {
                this.trepList = treps.ToList();
            }
            
            // Ascending order puts 1 before 2, so ParseOverview sets addon and the date range
            // before AddActivities uses them.
            this.trepList.Sort((byte a, byte b) => a.CompareTo(b));
            this.Metadata = new DownloadMetadata();
            // Local time as a placeholder; ParseOverview replaces it with the time recorded in the
            // overview when one parses.
            this.Metadata.DownloadDateTime = DateTime.Now;
            this.downloadData = new List<byte>();
            this.dldSlot1 = cardSlot1;
            this.dldSlot2 = cardSlot2;
            this.activitiesStart = startDate.HasValue ? startDate.Value : DateTime.UnixEpoch;
            this.activitiesEnd = endDate.HasValue ? endDate.Value : DateTime.MaxValue;
            // A request for code 21 alone is flagged as special; it is the only case that has no
            // overview.
            if (this.trepList.Contains(21) && this.trepList.Count == 1)
            {
                this.Metadata.SpecialDownload = true;
            }
            try
            {
                if (treps.Contains((byte)3) && treps.Count() == 2)
                {
                    this.PrepareComms();
                }
                else
                {
                    this.PrepareComms();
                }
                // Runs only after PrepareComms has opened the adapter and switched speed; a
                // failure in either step throws into the handlers below.
                this.DownloadTacho();
                this.DownloadIsComplete = true;
            }
            catch (SyleliaCommunicationException ex)
            {
                SyleliaCommunicationException sreCommunicationException = ex;
                // Only E2812 errors are split by message. A NACK code 0x20 in the text becomes a
                // card timeout (E2800), and anything else becomes an RS232 error (E2814).
                if (((SyleliaException)sreCommunicationException).ErrorCode == XCut.Enum.EnumErrorCode.E2812_ERR_CARD_COMMS_TIMEOUT)
                {
                    string arg = "Nack Error Code = {0}";
                    if (((Exception)sreCommunicationException).Message.Contains(string.Format(arg, "0x20")))
                    {
                        Trace.WriteLine("CardDownloadException(Card Comms Timeout)");
                        throw new SyleliaException("Card Comms Timeout!", XCut.Enum.EnumErrorCode.E2800_ERR_FTD2XX_TIMEOUT);
                    }
                    Trace.WriteLine("TachographDownloadCommunicationException (RS232 Comms Error)");
                    throw new SyleliaException("Tachograph RS232 communication exception!", XCut.Enum.EnumErrorCode.E2814_ERR_DOWNLOAD_RS232_COMMS);
                }
                else
                {
                    // Other communication errors keep their message but get the general error
                    // code.
                    Trace.WriteLine(sreCommunicationException.Message);
                    throw new SyleliaException(sreCommunicationException.Message, XCut.Enum.EnumErrorCode.E9999_ERR_GENERAL_EXCEPTION);
                }
            }
            catch (Exception ex)
            {
                // Any other exception, including a SyleliaException raised inside the try, is
                // rethrown with its message and the general error code.
                Trace.WriteLine(ex.Message);
                throw new SyleliaException(ex.Message, XCut.Enum.EnumErrorCode.E9999_ERR_GENERAL_EXCEPTION);
            }
            finally
            {
                // Runs on success, failure and cancellation alike.
                this.CloseComms();
            }
        }

        private void PrepareComms()
        {
            // Tries the two descriptions first, then a 232R device with the matching EEPROM
            // manufacturer, then any 232R device not described as "comms". Each fallback leaves
            // the device it finds open.
            this.ftStatus = this.ftdi.OpenByDescription("US232R");
            if (this.ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                this.ftStatus = this.ftdi.OpenByDescription("USB Tacho DL Cable");
                if (this.ftStatus != FTDI.FT_STATUS.FT_OK && !this.FindLisleComms() && !this.FindGenericComms())
                {
                    throw new SyleliaException("Serial to USB adapter with descriptions \"US232R\" or \"USB Tacho DL Cable\" could not be opened!", XCut.Enum.EnumErrorCode.E2814_ERR_DOWNLOAD_RS232_COMMS);
                }
            }
            
            // 9600 baud, 8 data bits, one stop bit, even parity and no flow control, with a 4000
            // ms read timeout and a 100 ms write timeout.
            this.ftStatus = this.ftdi.SetBaudRate(9600U);
            this.ftStatus = this.ftdi.SetDataCharacteristics(8, 0, 2);
            this.ftStatus = this.ftdi.SetFlowControl(0, 0, 0);
            this.ftStatus = this.ftdi.SetTimeouts(4000U, 100U);
            // These three exchanges run at 9600 baud in this order; NegotiateBaudRate changes the
            // adapter speed last.
            this.SendStartCommsRequest();
            this.SendStartDiagRequest();
            this.NegotiateBaudRate();
        }

        private bool FindLisleComms()
        {
            FTDI.FT232R_EEPROM_STRUCTURE eeprom = new FTDI.FT232R_EEPROM_STRUCTURE();
            // Fixed list of 20 entries. Entries past the last device stay null, and the first null
            // ends the scan.
            FTDI.FT_DEVICE_INFO_NODE[] devices = new FTDI.FT_DEVICE_INFO_NODE[20];
            this.ftdi.GetDeviceList(devices);
            foreach (FTDI.FT_DEVICE_INFO_NODE device in devices)
            {
                if (device == null)
                {
                    break;
                }
                if (device.Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
                {
                    // Each 232R candidate is opened so its EEPROM can be read. A manufacturer
                    // match returns with the device still open; any other candidate is closed
                    // before the next one is tried.
                    FTDI.FT_STATUS status = this.ftdi.OpenByLocation(device.LocId);
                    if (status == FTDI.FT_STATUS.FT_OK)
                    {
                        status = this.ftdi.ReadFT232REEPROM(eeprom);
                        // ToLower makes the manufacturer comparison ignore case.
                        if (status == FTDI.FT_STATUS.FT_OK && eeprom.Manufacturer.ToLower() == "lisle design")
                        {
                            return true;
                        }
                        this.ftdi.Close();
                    }
                    else
                    {
                        this.ftdi.Close();
                    }
                }
            }
            return false;
        }

        private bool FindGenericComms()
        {
            FTDI.FT_DEVICE_INFO_NODE[] devices = new FTDI.FT_DEVICE_INFO_NODE[20];
            this.ftdi.GetDeviceList(devices);
            foreach (FTDI.FT_DEVICE_INFO_NODE device in devices)
            {
                if (device == null)
                {
                    break;
                }
                // Accepts the first 232R device that opens and whose description is not exactly
                // "comms"; this comparison is case-sensitive.
                if (device.Type == FTDI.FT_DEVICE.FT_DEVICE_232R && !(device.Description == "comms"))
                {
                    FTDI.FT_STATUS status = this.ftdi.OpenByLocation(device.LocId);
                    if (status == FTDI.FT_STATUS.FT_OK)
                    {
                        return true;
                    }
                    this.ftdi.Close();
                }
            }
            return false;
        }

        private void DownloadTacho()
        {
            // The upload request is sent once before any code. The exit and close messages at the
            // end follow only after every code has been handled.
            this.SendUploadRequest();
            foreach (byte trep in this.trepList)
            {
                // Cancellation returns without sending the exit and close messages;
                // PerformDownload still closes the adapter.
                if (this.token.IsCancellationRequested)
                {
                    return;
                }
                // Code 6 downloads the card in each requested slot.
                if (trep == 6)
                {
                    if (this.dldSlot1)
                    {
                        this.AddCard(1);
                    }
                    if (this.dldSlot2)
                    {
                        this.AddCard(2);
                    }
                    continue;
                }
                if (trep == 1)
                {
                    bool overviewParsed = false;
                    // Tries each generation offset in turn. A candidate fails when
                    // SendDownloadRequest throws on an unexpected reply or when ParseOverview
                    // reads past the end of a shorter reply; the failure is swallowed and the next
                    // offset is tried. For example, if code 1 fails and 33 parses, addon becomes
                    // 32.
                    foreach (byte candidateAddon in new byte[]
                    {
                        GEN1_ADDON,
                        GEN2V1_ADDON,
                        GEN2V2_ADDON
                    })
                    {
                        try
                        {
                            this.ParseOverview(this.AddTrep((byte)(trep + candidateAddon)), candidateAddon);
                            this.addon = candidateAddon;
                            overviewParsed = true;
                            break;
                        }
                        catch
                        {
                        }
                    }
                    // Both Gen2 offsets mark the metadata as Gen2.
                    if (this.addon == GEN2V1_ADDON || this.addon == GEN2V2_ADDON)
                    {
                        this.Metadata.Gen2 = true;
                    }
                    if (!overviewParsed)
                    {
                        throw new SyleliaException("Unknown tachograph generation encountered!", XCut.Enum.EnumErrorCode.E2814_ERR_DOWNLOAD_RS232_COMMS);
                    }
                }
                else
                {
                    if (trep == 2)
                    {
                        this.AddActivities();
                    }
                    else
                    {
                        // With the Gen2 v2 offset, code 4 is requested with the Gen2 v1 offset: 36
                        // instead of 52.
                        if (trep == 4 && this.addon == GEN2V2_ADDON)
                        {
                            this.AddTrep((byte)(trep + GEN2V1_ADDON));
                        }
                        else
                        {
                            // Codes below 6 get the generation offset, so 3 becomes 35 with offset
                            // 32; codes above 6, such as 21, go out unchanged.
                            if (trep < 6)
                            {
                                this.AddTrep((byte)(trep + this.addon));
                            }
                            else
                            {
                                this.AddTrep(trep);
                            }
                        }
                    }
                }
            }
            this.SendTransferExitMessage();
            this.SendCloseCommsMessage();
        }

        private void CloseComms()
        {
            // Called from PerformDownload's finally block, including when opening the adapter
            // failed.
            this.ftStatus = this.ftdi.Close();
        }

        private void ParseOverview(byte[] overview, byte addon)
        {
            // Starts past the two prefix bytes added by AddTrep. A read past the end of a short
            // reply throws, and DownloadTacho takes that as the wrong generation.
            int index = TREP_FIRST_DATA_BYTE;
            switch (addon)
            {
                case GEN1_ADDON:
                    // Gen1 layout: a fixed 388-byte skip, then the VIN, country code, code page,
                    // VRN and three 4-byte second counts.
                    index += 388;
                    this.Metadata.VIN = Encoding.ASCII.GetString(overview[index..(index + VIN_LEN)]);
                    index += VIN_LEN;
                    this.Metadata.CountryCode = overview[index++];
                    this.Metadata.CodePage = overview[index++];
                    this.Metadata.VRN = Encoding.ASCII.GetString(overview[index..(index + VRN_LEN)]);
                    index += VRN_LEN;
                    // ReverseEndianness undoes the host byte order that BitConverter uses on
                    // little-endian machines, so the four bytes are read most significant first;
                    // 00 00 01 00 gives 256 seconds after the Unix epoch.
                    this.Metadata.DownloadDateTime =
                        DateTime.UnixEpoch.AddSeconds(BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt32(overview, index)));
                    index += 4;
                    DateTime recordedStart =
                        DateTime.UnixEpoch.AddSeconds(BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt32(overview, index)));
                    // The start becomes the later of the requested and recorded starts.
                    this.activitiesStart = ((this.activitiesStart.CompareTo(recordedStart) < 0) ? recordedStart : this.activitiesStart);
                    index += 4;
                    DateTime recordedEnd =
                        DateTime.UnixEpoch.AddSeconds(BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt32(overview, index)));
                    // The requested end is kept only if it is not after the recorded end and not
                    // before the start; otherwise the recorded end is used. With the default
                    // DateTime.MaxValue, the recorded end always wins.
                    this.activitiesEnd = (!(recordedEnd.CompareTo(this.activitiesEnd) >= 0 && this.activitiesEnd.CompareTo(this.activitiesStart) >= 0) ? recordedEnd : this.activitiesEnd);
                    index += 4;
                    break;
                case GEN2V1_ADDON:
                case GEN2V2_ADDON:
                {
                    // Gen2 data is a run of arrays, each with one leading byte, a 2-byte record
                    // size, a 2-byte record count, and then size × count bytes. ++index skips the
                    // leading byte, and index += 2 inside the call moves before reading. From
                    // index 2: size at 3, count at 5, records at 7; with size 10 and count 2, the
                    // next array starts at 27.
                    ushort recordSize = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, ++index));
                    ushort recordCount = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, index += 2));
                    // The first two arrays are skipped whole.
                    index += 2 + recordSize * recordCount;
                    recordSize = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, ++index));
                    recordCount = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, index += 2));
                    index += 2 + recordSize * recordCount;
                    recordSize = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, ++index));
                    recordCount = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, index += 2));
                    // The VIN comes from the first record of the third array. Index now points at
                    // that record, so adding size × count lands on the next array's leading byte.
                    this.Metadata.VIN = Encoding.ASCII.GetString(overview[(index += 2)..(index + VIN_LEN)]);
                    index += recordSize * recordCount;
                    recordSize = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, ++index));
                    recordCount = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, index += 2));
                    // In the fourth array, a v2 record has a country code before the code page;
                    // for v1, CountryCode is not set. Both read 12 VRN bytes.
                    if (addon == GEN2V2_ADDON)
                    {
                        this.Metadata.CountryCode = overview[index += 2];
                        this.Metadata.CodePage = overview[index + 1];
                        this.Metadata.VRN = Encoding.ASCII.GetString(overview[(index + 2)..(index + 2 + VRN_LEN - 1)]);
                    }
                    else
                    {
                        this.Metadata.CodePage = overview[index += 2];
                        this.Metadata.VRN = Encoding.ASCII.GetString(overview[(index + 1)..(index + 1 + VRN_LEN - 1)]);
                    }

                    index += recordSize * recordCount;
                    recordSize = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, ++index));
                    recordCount = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, index += 2));
                    // Fifth array: the download time comes from its first record.
                    this.Metadata.DownloadDateTime =
                        DateTime.UnixEpoch.AddSeconds(BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt32(overview, index += 2)));
                    index += recordSize * recordCount;
                    recordSize = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, ++index));
                    recordCount = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(overview, index += 2));
                    // Sixth array: the recorded start and end are the first 8 bytes of its first
                    // record, clamped as in the Gen1 branch.
                    DateTime gen2RecordedStart =
                        DateTime.UnixEpoch.AddSeconds(BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt32(overview, index += 2)));
                    this.activitiesStart = ((this.activitiesStart.CompareTo(gen2RecordedStart) < 0) ? gen2RecordedStart : this.activitiesStart);
                    DateTime gen2RecordedEnd =
                        DateTime.UnixEpoch.AddSeconds(BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt32(overview, index + 4)));
                    this.activitiesEnd = (!(gen2RecordedEnd.CompareTo(this.activitiesEnd) >= 0 && this.activitiesEnd.CompareTo(this.activitiesStart) >= 0) ? gen2RecordedEnd : this.activitiesEnd);
                    index += recordSize * recordCount;
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException(nameof(addon));
            }
        }

        private byte[] AddTrep(byte trep)
        {
            // Once cancelled, returns an empty array without sending anything.
            if (this.token.IsCancellationRequested)
            {
                return Array.Empty<byte>();
            }
            
            List<byte> list = new List<byte>();
            ushort submessageCounter = 1;
            this.SendDownloadRequest(trep);
            // Each stored block is 118, then the code, then the payload of every part without its
            // checksum.
            list.Add(118);
            list.Add(trep);
            // A length byte of 255, the largest a byte holds, marks a reply that continues in
            // further parts. Such parts carry payload from index 8 and a single reply from index
            // 6; ^1 drops the trailing checksum.
            if (this.rxdata![3] >= 255)
            {
                list.AddRange(this.rxdata![8..^1]);
            }
            else
            {
                list.AddRange(this.rxdata![6..^1]);
            }
            
            // Acknowledges using the reply's own byte 4 and a counter that starts at 2, since the
            // first part counts as 1, until a reply with a shorter length arrives. With three
            // parts, counters 2 and 3 are sent.
            while (this.rxdata![3] >= 255)
            {
                if (this.token.IsCancellationRequested)
                {
                    // Cancellation mid-transfer drops the parts already read, and nothing is
                    // appended to downloadData.
                    return Array.Empty<byte>(); 
                }
                this.SendRequestNextSubmessage(this.rxdata![4], submessageCounter += 1);
                list.AddRange(this.rxdata[8..^1]);
            }
            this.downloadData.AddRange(list);
            return list.ToArray();
        }

        private byte[] AddCard(byte slot)
        {
            byte[] cardData;
            if (this.token.IsCancellationRequested)
            {
                cardData = Array.Empty<byte>();
            }
            else
            {
                List<byte> list = new List<byte>();
                ushort submessageCounter = 1;
                // Same part handling as AddTrep, but the request names a slot and the stored block
                // is tagged 6 whatever the slot. Two card blocks therefore appear in slot order,
                // slot 1 first.
                this.SendDownloadCardRequest(slot);
                list.Add(118);
                list.Add(6);
                if (this.rxdata![3] >= byte.MaxValue)
                {
                    list.AddRange(this.rxdata[8..^1]);
                }
                else
                {
                    list.AddRange(this.rxdata[6..^1]);
                }
                while (this.rxdata[3] >= byte.MaxValue)
                {
                    if (this.token.IsCancellationRequested)
                    {
                        cardData = Array.Empty<byte>();
                        return cardData;
                    }
                    this.SendRequestNextSubmessage(this.rxdata[4], submessageCounter += 1);
                    list.AddRange(this.rxdata[8..^1]);
                }
                this.downloadData.AddRange(list);
                cardData = list.ToArray();
            }
            return cardData;
        }

        private void AddActivities()
        {
            // Whole days between start and end, truncated. For example, 2.5 days gives 2, so days
            // start+2, start+1 and start are requested, newest first. An end at least a whole day
            // before the start gives a negative count and no requests.
            int dayOffset = (int)(this.activitiesEnd - this.activitiesStart).TotalDays;
            while (dayOffset >= 0)
            {
                if (this.token.IsCancellationRequested)
                {
                    break;
                }
                List<byte> list = new List<byte>();
                ushort submessageCounter = 1;
                // Each day is sent as seconds since the Unix epoch and keeps the start's time of
                // day. A day reported as unavailable only sets ActivitiesSkipped, and the loop
                // moves on.
                if (!this.SendDownloadActivitiesRequest((uint)(this.activitiesStart.AddDays(dayOffset) - DateTime.UnixEpoch).TotalSeconds))
                {
                    this.ActivitiesSkipped = true;
                }
                else
                {
                    list.Add(118);
                    // The prefix uses the same offset as the request: 2, 34 or 50.
                    list.Add((byte)(2 + this.addon));
                    if (this.rxdata![3] >= 255)
                    {
                        list.AddRange(this.rxdata![8..^1]);
                    }
                    else
                    {
                        list.AddRange(this.rxdata![6..^1]);
                    }

                    while (this.rxdata![3] >= 255)
                    {
                        if (this.token.IsCancellationRequested)
                        {
                            // Returns rather than breaks, so the partially read day is dropped.
                            return;
                        }
                        this.SendRequestNextSubmessage(this.rxdata[4], submessageCounter += 1);
                        list.AddRange(this.rxdata[8..^1]);
                    }
                    this.downloadData.AddRange(list);
                }
                dayOffset--;
            }
        }

        private void SendStartCommsRequest()
        {
            this.txdata = new byte[]
            {
                129,
                238,
                240,
                129,
                224
            };
            // The fixed frame has no computed length or checksum. The reply must be exactly these
            // 8 bytes; any other reply, including a longer one, aborts.
            this.SendRs232Message(this.txdata);
            this.GetRs232Message();
            if (this.rxdata!.Length != 8 || !this.rxdata.AsSpan(0, 8).SequenceEqual(new byte[]
            {
                128,
                240,
                238,
                3,
                193,
                234,
                143,
                155
            }))
            {
                throw new SyleliaCommunicationException("Could not open tachograph communication!", XCut.Enum.EnumErrorCode.E2801_ERR_COMPORT_NOTREADY);
            }
        }

        private void SendStartDiagRequest()
        {
            this.txdata = new byte[]
            {
                128,
                238,
                240,
                0,
                SID_STARTSESSION,
                129,
                0
            };
            // The length byte counts everything except the 4-byte header and the checksum: here 7
            // - 5 = 2.
            this.txdata[3] = (byte)(this.txdata.Length - 5);
            // The checksum is summed while the last byte is still 0, so the placeholder adds
            // nothing.
            this.txdata[^1] = Download.Checksum(this.txdata);
            this.SendRs232Message(this.txdata);
            this.GetRs232Message();
            if (this.rxdata!.Length != 7 || !this.rxdata.AsSpan(0, 7).SequenceEqual(new byte[]
            {
                128,
                240,
                238,
                2,
                80,
                129,
                49
            }))
            {
                throw new SyleliaCommunicationException("Could not open diagnostics session!", XCut.Enum.EnumErrorCode.E2801_ERR_COMPORT_NOTREADY);
            }
        }

        private void NegotiateBaudRate()
        {
            EnumBaudRates acceptedRate = EnumBaudRates.Bd9600;
            // Enum.GetValues returns the rates sorted by underlying value. Each rate is offered up
            // to maxBaudRate, and the last confirmed one is kept. If the second offer is not
            // confirmed, the first stays accepted and the later rates are not tried.
            foreach (object obj in Enum.GetValues(typeof(EnumBaudRates)))
            {
                EnumBaudRates offeredRate = (EnumBaudRates)obj;
                if (offeredRate > this.maxBaudRate)
                {
                    break;
                }
                if (this.token.IsCancellationRequested)
                {
                    // Cancellation here leaves the link at 9600 baud with no switch frame sent.
                    return;
                }
                // The rate is sent as the enum's underlying value.
                this.txdata = new byte[]
                {
                    128,
                    238,
                    240,
                    0,
                    SID_BAUDRATE,
                    1,
                    1,
                    (byte)offeredRate,
                    0
                };
                this.txdata[3] = (byte)(this.txdata.Length - 5);
                this.txdata[^1] = Download.Checksum(this.txdata);
                this.SendRs232Message(this.txdata);
                this.GetRs232Message();
                // Only the first 7 bytes of the reply are compared.
                if (!this.rxdata!.AsSpan(0, 7).SequenceEqual(new byte[]
                {
                    128,
                    240,
                    238,
                    2,
                    199,
                    1,
                    40
                }))
                {
                    break;
                }
                acceptedRate = offeredRate;
            }
            // This frame is sent without reading a reply. The one-second waits separate sending
            // it, changing the adapter speed, and purging the adapter's receive buffer (Purge(1)
            // clears the receive side), so bytes left over from the change are dropped.
            this.txdata = new byte[]
            {
                128,
                238,
                240,
                0,
                SID_BAUDRATE,
                2,
                3,
                0
            };
            this.txdata[3] = (byte)(this.txdata.Length - 5);
            this.txdata[^1] = Download.Checksum(this.txdata);
            this.SendRs232Message(this.txdata);
            Task.Delay(1000).Wait();
            this.SetBaudRate(acceptedRate);
            Task.Delay(1000).Wait();
            this.ftdi.Purge(1U);
        }

        private void SendUploadRequest()
        {
            this.txdata = new byte[]
            {
                128,
                238,
                240,
                0,
                SID_REQUESTUPLOAD,
                0,
                0,
                0,
                0,
                0,
                byte.MaxValue,
                byte.MaxValue,
                byte.MaxValue,
                byte.MaxValue,
                0
            };
            // 10 bytes follow the header (15 - 5), and the reply must be exactly the 8 bytes
            // below.
            this.txdata[3] = (byte)(this.txdata.Length - 5);
            this.txdata[^1] = Download.Checksum(this.txdata);
            this.SendRs232Message(this.txdata);
            this.GetRs232Message();
            if (this.rxdata!.Length != 8 || !this.rxdata.SequenceEqual(new byte[]
            {
                128,
                240,
                238,
                3,
                117,
                0,
                byte.MaxValue,
                213
            }))
            {
                throw new SyleliaCommunicationException("Could not open diagnostics session!", XCut.Enum.EnumErrorCode.E2801_ERR_COMPORT_NOTREADY);
            }
        }

        private void SendDownloadCardRequest(byte slot)
        {
            // Only 1 and 2 pass; 0 or anything above 2 throws before sending.
            if (slot > 2 || slot == 0)
            {
                throw new ArgumentOutOfRangeException("Value of slot was out of range, possible values for slot are 1 and 2");
            }
            this.txdata = new byte[]
            {
                128,
                238,
                240,
                0,
                SID_TRANSFERDATA,
                6,
                slot,
                0
            };
            this.txdata[3] = (byte)(this.txdata.Length - 5);
            this.txdata[^1] = Download.Checksum(this.txdata);
            this.SendRs232Message(this.txdata);
            this.GetRs232Message();
            // The reply must carry 118 at index 4 and code 6 at index 5; AddCard then reads its
            // payload from rxdata.
            if (this.rxdata![4] != 118 || this.rxdata[5] != 6)
            {
                throw new SyleliaCommunicationException("Tachograph download communication error!", XCut.Enum.EnumErrorCode.E2801_ERR_COMPORT_NOTREADY);
            }
        }

        private void SendDownloadRequest(byte trep)
        {
            this.txdata = new byte[]
            {
                128,
                238,
                240,
                0,
                SID_TRANSFERDATA,
                trep,
                0
            };
            this.txdata[3] = (byte)(this.txdata.Length - 5);
            this.txdata[^1] = Download.Checksum(this.txdata);
            this.SendRs232Message(this.txdata);
            this.GetRs232Message();
            // The reply must answer the requested code. DownloadTacho relies on this throw to move
            // on to the next generation offset.
            if (this.rxdata![4] != 118 || this.rxdata[5] != trep)
            {
                throw new SyleliaCommunicationException("Tachograph download communication error!", XCut.Enum.EnumErrorCode.E2801_ERR_COMPORT_NOTREADY);
            }
        }

        private bool SendDownloadActivitiesRequest(uint date)
        {
            // The date goes out big-endian after the code, so 0x12345678 is sent as 12 34 56 78.
            // The masks 4278190080, 16711680 and 65280 are 0xFF000000, 0x00FF0000 and 0xFF00.
            this.txdata = new byte[]
            {
                128,
                238,
                240,
                0,
                SID_TRANSFERDATA,
                (byte)(2 + this.addon),
                (byte)((date & 4278190080U) >> 24),
                (byte)((date & 16711680U) >> 16),
                (byte)((date & 65280U) >> 8),
                (byte)(date & 255U),
                0
            };
            this.txdata[3] = (byte)(this.txdata.Length - 5);
            this.txdata[^1] = Download.Checksum(this.txdata);
            this.SendRs232Message(this.txdata);
            this.GetRs232Message();
            // A reject of this service with code 250 returns false; any other unexpected reply
            // throws.
            if (this.rxdata![4] == SID_REJECT && this.rxdata[5] == SID_TRANSFERDATA && this.rxdata[6] == DATA_NOT_AVAILABLE)
            {
                return false;
            }
            if (this.rxdata[4] != 118 || this.rxdata[5] != (byte)(2 + this.addon))
            {
                throw new SyleliaCommunicationException("Tachograph download communication error!", XCut.Enum.EnumErrorCode.E2801_ERR_COMPORT_NOTREADY);
            }
            return true;
        }

        private void SendRequestNextSubmessage(byte SID, ushort count)
        {
            // The SID to acknowledge, followed by the counter big-endian; 258 gives 0x01, 0x02.
            byte[] data = new byte[]
            {
                SID,
                (byte)((count & 65280) >> 8),
                (byte)(count & 255)
            };
            this.SendAckMessage(data);
        }

        private void SendAckMessage(IEnumerable<byte> data)
        {
            List<byte> list = new List<byte>();
            list.AddRange(new byte[]
            {
                128,
                238,
                240,
                0,
                SID_ACK
            });
            list.AddRange(data);
            list.Add(0);
            this.txdata = list.ToArray();
            // Header 5 + data 3 + checksum 1 makes 9 bytes, so the length byte is 4. The reply
            // replaces rxdata, and callers read the next part from it.
            this.txdata[3] = (byte)(this.txdata.Length - 5);
            this.txdata[^1] = Download.Checksum(this.txdata);
            this.SendRs232Message(this.txdata);
            this.GetRs232Message();
        }

        private void SendTransferExitMessage()
        {
            this.txdata = new byte[]
            {
                128,
                238,
                240,
                1,
                SID_TRANSFEREXIT,
                0
            };
            this.txdata[3] = (byte)(this.txdata.Length - 5);
            this.txdata[^1] = Download.Checksum(this.txdata);
            this.SendRs232Message(this.txdata);
            this.GetRs232Message();
            // The reply must be exactly these 6 bytes; SendCloseCommsMessage checks its reply the
            // same way.
            if (this.rxdata!.Length != 6 || !this.rxdata.SequenceEqual(new byte[]
            {
                128,
                240,
                238,
                1,
                119,
                214
            }))
            {
                throw new SyleliaCommunicationException("Could not close upload session!", XCut.Enum.EnumErrorCode.E2801_ERR_COMPORT_NOTREADY);
            }
        }

        private void SendCloseCommsMessage()
        {
            this.txdata = new byte[]
            {
                128,
                238,
                240,
                1,
                SID_CLOSECOMMS,
                0
            };
            this.txdata[3] = (byte)(this.txdata.Length - 5);
            this.txdata[^1] = Download.Checksum(this.txdata);
            this.SendRs232Message(this.txdata);
            this.GetRs232Message();
            if (this.rxdata!.Length != 6 || !this.rxdata.SequenceEqual(new byte[]
            {
                128,
                240,
                238,
                1,
                194,
                33
            }))
            {
                throw new SyleliaCommunicationException("Could not close comms session!", XCut.Enum.EnumErrorCode.E2801_ERR_COMPORT_NOTREADY);
            }
        }

        private void SendRs232Message(IEnumerable<byte> data)
        {
            this.txdata = data.ToArray();
            uint bytesWritten = 0U;
            string text = "";
            // The hex text is used both in the trace line and in the error message.
            for (int i = 0; i < this.txdata.Length; i++)
            {
                text += string.Format("0x{0:X2} ", this.txdata[i]);
            }
            this.ftStatus = this.ftdi.Write(this.txdata, this.txdata.Length, ref bytesWritten);
            // A short write fails as well as a bad status.
            if (this.ftStatus != FTDI.FT_STATUS.FT_OK || (long)((ulong)bytesWritten) != (long)this.txdata.Length)
            {
                throw new SyleliaCommunicationException(string.Format("Could not write message [{0}] to serial device \"{1}\"!", text, "US232R"), XCut.Enum.EnumErrorCode.E2814_ERR_DOWNLOAD_RS232_COMMS);
            }
            Trace.WriteLine(string.Format("[Rs232Comms][ThreadID = {0}][SendRs232Message()] Sent Message: {1}", Environment.CurrentManagedThreadId, text));
        }

        private IEnumerable<byte> GetRs232Message(int depth = 0, int maxDepth = 5)
        {
            uint received = 0U;
            // Four header bytes plus the checksum. When byte 3, the length, arrives, its value is
            // added, so length 3 means 8 bytes in all.
            uint expectedLength = 5U;
            // A fresh buffer on each call, so rxdata never holds bytes from an earlier reply.
            this.rxdata = new byte[MAX_LENGTH];
            DateTime startTime = DateTime.Now;
            while (received < expectedLength)
            {
                // The 6-second limit is checked before each single-byte read; each read can also
                // wait up to the read timeout set in PrepareComms.
                if ((DateTime.Now - startTime).TotalSeconds > 6)
                {
                    throw new SyleliaCommunicationException("UDS timed out on serial device \"US232R\"!", XCut.Enum.EnumErrorCode.E2814_ERR_DOWNLOAD_RS232_COMMS);
                }
                byte[] data = new byte[1];
                uint bytesRead = 0U;
                this.ftStatus = this.ftdi.Read(data, 1U, ref bytesRead);
                if (this.ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    throw new SyleliaCommunicationException("Invalid UDS message received on serial device \"US232R\"!", XCut.Enum.EnumErrorCode.E2814_ERR_DOWNLOAD_RS232_COMMS);
                }
                // A read that returns no byte is retried until the deadline.
                if (bytesRead != 0U)
                {
                    this.rxdata[(int)received] = data[0];
                    if (received == 3U)
                    {
                        expectedLength += (uint)this.rxdata![(int)received];
                    }
                    received += 1U;
                }
            }
            this.rxdata = this.rxdata![..(int)received];
            string text = "";
            for (int i = 0; i < received; i++)
            {
                text += $"0x{this.rxdata[i]:X2} ";
            }

            Trace.WriteLine($"[Rs232Comms][ThreadID = {Environment.CurrentManagedThreadId}][GetRs232Message()] Received Message: {text}");
            // Anything shorter than 6 bytes is rejected.
            if (received < 6U)
            {
                throw new SyleliaCommunicationException(string.Format("Invalid UDS message received [{0}] on serial device \"{1}\"!", text, "US232R"), XCut.Enum.EnumErrorCode.E2814_ERR_DOWNLOAD_RS232_COMMS);
            }
            // A reject with 120 at index 6 is followed by another reply, which is read recursively
            // and replaces rxdata. depth counts the extra reads; another such reply at depth 5
            // throws, so one call reads at most six replies.
            if (this.rxdata[4] == SID_REJECT && this.rxdata[6] == 120)
            {
                if (depth >= maxDepth)
                {
                    throw new SyleliaCommunicationException("UDS timed out on serial device \"US232R\"!", XCut.Enum.EnumErrorCode.E2814_ERR_DOWNLOAD_RS232_COMMS);
                }
                this.rxdata = (byte[])this.GetRs232Message(depth + 1, maxDepth);
            }
            return this.rxdata;
        }

        private void SetBaudRate(EnumBaudRates rate)
        {
            FTDI.FT_STATUS status;

            // Maps each enum value to the adapter speed; any other value throws.
            switch (rate)
            {

                case EnumBaudRates.Bd9600:
                    status = this.ftdi.SetBaudRate(9600U);
                    break;
                case EnumBaudRates.Bd19200:
                    status = this.ftdi.SetBaudRate(19200U);
                    break;
                case EnumBaudRates.Bd38400:
                    status = this.ftdi.SetBaudRate(38400U);
                    break;
                case EnumBaudRates.Bd57600:
                    status = this.ftdi.SetBaudRate(57600U);
                    break;
                case EnumBaudRates.Bd115200:
                    status = this.ftdi.SetBaudRate(115200U);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(rate));

            }

            this.ftStatus = status;
        }

        private static byte Checksum(IEnumerable<byte> data)
        {
            byte sum = 0;
            foreach (byte value in data)
            {
                // Byte addition wraps modulo 256 in the default unchecked context, so 200 + 100
                // gives 44.
                sum += value;
            }
            return sum;
        }
    }
}
