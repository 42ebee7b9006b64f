/*
 * Reads a smart card's files in a fixed order and packs them into one byte stream, with a
 * five-byte tag before each file's data and before its signature. CardDownload starts
 * DoCardDownload on a task. That method takes a com port, initialises the card, reads the common
 * files and selects DF_TACHOGRAPH. It then reads the application identification first, because its
 * record counts size most later reads, then reads the rest by card type and writes a download
 * marker. When the second-generation select succeeds, the sequence repeats under it. Each step
 * receives the previous response by ref and runs only if that response succeeded and no
 * cancellation is pending.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Diagnostics;

using Fenmerex.WP.Common.Services.Libraries.CardComms;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Libraries.CardDldAPI.Exceptions;
using Fenmerex.WP.Common.Services.Libraries.CardComms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;

namespace Fenmerex.WP.Common.Services.Libraries.CardDldAPI
{
    /// <summary>
    /// Download class
    /// </summary>
    public class Download : ICommsDisposableObject
    {
        /// <summary>
        /// Card type values compared with file byte 0 of the application identification file; only
        /// the driver and workshop values have a read path in GetEFApplicationIdentfication, any
        /// other value ends in NotSupportedException.
        /// </summary>
        const byte DRIVER_CARD = 0x01;
        const byte WORKSHOP_CARD = 0x02;
        const byte CONTROL_CARD = 0x03;
        const byte COMPANY_CARD = 0x04;
        const UInt16 NO_FILE = 0;
        /// <summary>
        /// File identifiers passed to SelectCardFile and written as the first two bytes of every
        /// download tag; EF_ICC and EF_IC are read before any application is selected.
        /// </summary>
        const UInt16 EF_ICC = 0x0002;
        const UInt16 EF_IC = 0x0005;
        /// <summary>
        /// Passed to both application select messages; the generation is chosen by which select
        /// message is sent, not by a different identifier.
        /// </summary>
        const UInt16 DF_TACHOGRAPH = 0x0500;
        const UInt16 EF_APPLICATION_IDENT = 0x0501;
        const UInt16 EF_EVENTS_DATA = 0x0502;
        const UInt16 EF_FAULTS_DATA = 0x0503;
        const UInt16 EF_DRIVER_ACTIVITY_DATA = 0x0504;
        /// <summary>
        /// Evaluates to 0x0500 + 13 = 0x050D, the only file id in this block written as an offset
        /// from DF_TACHOGRAPH.
        /// </summary>
        const UInt16 EF_COMPANY_ACTIVITY_DATA = DF_TACHOGRAPH + 13;
        const UInt16 EF_VEHICLES_USED = 0x0505;
        const UInt16 EF_PLACES = 0x0506;
        const UInt16 EF_CURRENT_USAGE = 0x0507;
        const UInt16 EF_CONTROL_ACTIVITY_DATA = 0x0508;
        const UInt16 EF_WORKSHOP_CARD_DOWNLOAD = 0x0509;
        const UInt16 EF_CALIBRATION = 0x050A;
        const UInt16 EF_SENSOR_INSTALLATION_DATA = 0x050B;
        const UInt16 EF_DRIVER_CARD_DOWNLOAD = 0x050E;

        /// <summary>
        /// Identification-group file ids; EF_SPECIFIC_CONDITIONS has its own read path because its
        /// length and block handling depend on card type and generation.
        /// </summary>
        const UInt16 EF_IDENTIFICATION = 0x0520;
        const UInt16 EF_DRIVING_LICENCE_INFO = 0x0521;
        const UInt16 EF_SPECIFIC_CONDITIONS = 0x0522;

        /// <summary>
        /// The card and CA certificates are read in both passes with a fixed 194-byte length, while
        /// the sign and link certificates are read only in the second-generation pass with a length
        /// taken from the card.
        /// </summary>
        const UInt16 EF_CARD_CERTIFICATE = 0xC100;
        const UInt16 EF_CA_CERTIFICATE = 0xC108;
        const UInt16 EF_CARD_SIGN_CERTIFICATE = 0xC101;
        const UInt16 EF_LINK_CERTIFICATE = 0xC109;
        /// <summary>
        /// EF_VEHICLE_UNITS_USED and EF_GNSS_PLACES are read in each second-generation pass of a
        /// non-company card; EF_APP_ID_V2 through EF_CALIBRATION_ADD_DATA are read in that pass
        /// only when cardVer is 2.
        /// </summary>
        const UInt16 EF_VEHICLE_UNITS_USED = 0x0523;
        const UInt16 EF_GNSS_PLACES = 0x0524;
        const UInt16 EF_APP_ID_V2 = 0x0525;
        const UInt16 EF_PLACES_AUTH = 0x0526;
        const UInt16 EF_GNSS_PLACES_AUTH = 0x0527;
        const UInt16 EF_BORDER_CROSSINGS = 0x0528;
        const UInt16 EF_LOAD_UNLOAD_OPER = 0x0529;

        const UInt16 EF_LOAD_TYPE_ENTRIES = 0x0530;
        const UInt16 EF_CALIBRATION_ADD_DATA = 0x0531;
        const UInt16 EF_VU_CONFIGURATION = 0x0540;

        /// <summary>
        /// Whole-file byte lengths used directly as the read length when a file's size does not
        /// depend on record counts.
        /// </summary>
        const UInt16 EF_ICC_FILE_LEN = 25;
        const UInt16 EF_IC_FILE_LEN = 8;
        const UInt16 EF_CARD_CERT_FILE_LEN = 194;
        const UInt16 EF_CA_CERT_FILE_LEN = 194;
        const UInt16 EF_CURRENT_USAGE_FILE_LEN = 19;
        const UInt16 EF_CONTROL_ACT_DATA_FILE_LEN = 46;
        /// <summary>
        /// Record sizes are multiplied by counts parsed from the application identification file to
        /// size variable files; pointer lengths are added once per file.
        /// </summary>
        const UInt16 EF_COMPANY_ACTIVITY_DATA_POINTER_LEN = 2;
        const UInt16 EF_COMPANY_ACTIVITY_DATA_RECORD_LEN = 46;
        const UInt16 EF_APPL_ID_CARDTYPE_LEN = 1;
        /// <summary>
        /// Number of event types in the events file: 6 in the first pass and 11 in the second,
        /// picked by gen2 in GetEFEventsData.
        /// </summary>
        const UInt16 EF_EVENTS_DATA_TYPES = 6;
        const UInt16 EF_G2_EVENTS_DATA_TYPES = 11;
        const UInt16 EF_EVENTS_DATA_LENGTH = 24;
        const UInt16 EF_VEHICLES_USED_LENGTH = 31;
        /// <summary>
        /// Second-generation record sizes; each pairs with a first-generation constant and gen2
        /// selects between them.
        /// </summary>
        const UInt16 EF_G2_VEHICLE_USED_LENGTH = 48;
        const UInt16 EF_PLACE_LENGTH = 10;
        const UInt16 EF_G2_PLACE_LENGTH = 21;
        /// <summary>
        /// One-byte pointer used only for first-generation places; the second pass uses the
        /// two-byte EF_NEWEST_RECORD_POINTER_LEN instead.
        /// </summary>
        const UInt16 EF_PLACE_POINT_LENGTH = 1;
        const UInt16 EF_GNSS_PLACE_LEN = 18;
        const UInt16 EF_VEHICLE_UNIT_USED_LEN = 10;

        const UInt16 EF_PLACES_AUTH_LEN = 5;
        const UInt16 EF_GNSS_PLACES_AUTH_LEN = 5;
        const UInt16 EF_BORDER_CROSSINGS_LEN = 17;
        const UInt16 EF_LOAD_UNLOAD_OPER_LEN = 20;

        const UInt16 EF_LOAD_TYPE_ENTRIES_LEN = 5;
        /// <summary>
        /// 3072 bytes are read as 12 full 240-byte blocks plus a 192-byte remainder, unless a
        /// second-generation pass replaces the length with the one the card reports.
        /// </summary>
        const UInt16 EF_VU_CONFIGURATION_LEN = 3072;

        const UInt16 EF_NEWEST_RECORD_POINTER_LEN = 2;
        /// <summary>
        /// Application identification and identification lengths per card type; the driver and
        /// workshop application identification lengths have first- and second-generation variants
        /// picked by gen2.
        /// </summary>
        const UInt16 COMPANY_EF_APPL_ID_FILE_LEN = 5;
        const UInt16 COMPANY_EF_ID_FILE_LEN = 139;
        const UInt16 DRIVER_EF_APPL_ID_FILE_LEN = 10;
        const UInt16 DRIVER_G2_EF_APPL_ID_FILE_LEN = 17;
        const UInt16 DRIVER_EF_ID_FILE_LEN = 143;
        const UInt16 DRIVER_EF_CARD_DWL_FILE_LEN = 4;
        const UInt16 DRIVER_EF_DRV_LIC_INFO_FILE_LEN = 53;
        /// <summary>
        /// 280 and 562 bytes both exceed one block, so GetDriverCardSpecificCondtions splits them:
        /// 280 = 240 + 40 and 562 = 2 x 240 + 82.
        /// </summary>
        const UInt16 DRIVER_EF_SPECIFIC_CONDITIONS_FILE_LEN = 280;
        const UInt16 DRIVER_EF_G2_SPECIFIC_CONDITIONS_FILE_LEN = 562;
        const UInt16 WORKSHOP_EF_APPL_ID_FILE_LEN = 11;
        const UInt16 WORKSHOP_G2_EF_APPL_ID_FILE_LEN = 19;
        const UInt16 WORKSHOP_EF_ID_FILE_LEN = 211;
        const UInt16 WORKSHOP_EF_CARD_DWL_WS_FILE_LEN = 2;
        const UInt16 WORKSHOP_EF_SENSOR_INSTAL_DATA_FILE_LEN = 16;
        /// <summary>
        /// One workshop specific-condition record; the first pass reads two records (10 bytes), the
        /// second pass reads the parsed record count times 5 plus a two-byte pointer.
        /// </summary>
        const UInt16 WORKSHOP_EF_SPECIFIC_CONDITIONS_LEN = 5;
        /// <summary>
        /// Calibration record sizes per generation and the one-byte first-generation pointer,
        /// combined in GetEFCalibration.
        /// </summary>
        const UInt16 WORKSHOP_EF_CALIB_RECORD_LEN = 105;
        const UInt16 WORKSHOP_EF_G2_CALIB_RECORD_LEN = 178;
        const UInt16 WORKSHOP_EF_CALIB_POINTER_LEN = 1;
        const UInt16 WORKSHOP_EF_APP_ID_V2_LEN = 10;
        /// <summary>
        /// 6887 bytes are read as 28 full blocks (6720 bytes) plus a 167-byte remainder.
        /// </summary>
        const UInt16 WORKSHOP_EF_CALIBRATION_ADD_DATA_LEN = 6887;
        const UInt16 CO_EF_APPL_ID_FILE_LEN = 5;
        /// <summary>
        /// Largest byte count requested per read; longer files are fetched as consecutive 240-byte
        /// reads, with a byte-sized counter passed as the last argument of each read.
        /// </summary>
        const byte CARD_BLOCK_LENGTH = 240;
        /// <summary>
        /// Leading bytes of every receivedData buffer that are not file content. Each copy skips
        /// them, and parsing offsets count them, so receivedData[2] is file byte 0 and
        /// receivedData[4] is file byte 2.
        /// </summary>
        const byte PROTOCOL_OFFSET = 2;

        /// <summary>
        /// Shared with callers through GetDownloadStatus; each file step stores its DownloadType on
        /// entry, and AllDownloadsComplete is set only at the end of a successful run.
        /// </summary>
        private DownloadStatus status = new DownloadStatus();
        /// <summary>
        /// Replaced on every CardDownload call; AbortDownload cancels the latest one, and the steps
        /// check its token before and after each card exchange.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Grows in read order with tags and file bytes for both passes; GetDownloadData hands out
        /// a fresh array built from it.
        /// </summary>
        private List<byte> listDownloadData = new List<byte>();
        /// <summary>
        /// Record counts parsed from the application identification file. Every count-sized read
        /// depends on them, so that file must be read first in each pass, and the second pass
        /// overwrites the first pass's counts.
        /// </summary>
        private CardRecords cardRec = new CardRecords();
        /// <summary>
        /// Date, member state, card number, holder names and generation flag, returned by the
        /// getters once the download completes.
        /// </summary>
        private DownloadMetadata downloadMetadata = new DownloadMetadata();
        private Task currentTask = null;
        /// <summary>
        /// Set true only after the second-generation select succeeds. It switches record sizes and
        /// pointer lengths, turns on the card-reported length in GetCommonEFFile, adds 2 to each
        /// tag's type byte and is passed to every signature read.
        /// </summary>
        private bool gen2 = false;
        /// <summary>
        /// Set as receivedData[4] + 1 when the application identification file is parsed;
        /// DoCardDownload reads the extra second-generation files only when it equals 2.
        /// </summary>
        private byte cardVer = 0;
        /// <summary>
        /// Card message layer and interface used by every step; DoCardDownload creates each one
        /// only when it is still null, so a value assigned beforehand is kept.
        /// </summary>
        internal ICardMessageRoutines iCardMsg;
        internal IInterfaceComms iComms;
        /// <summary>
        /// Allocation manager singleton; DoCardDownload requests the com port with this instance
        /// and releases it in a finally block.
        /// </summary>
        internal AllocationManager allocMan;
        /// <summary>
        /// Holds the exception that a public method or the abort check is about to throw; it is
        /// assigned just before each such throw.
        /// </summary>
        internal Exception exceptionForTest = null;

        public Download()
        {
            // Only the allocation manager is fetched here; no com port is requested until the
            // download task runs.
            allocMan = AllocationManager.Instance;
        }

        /// <summary>
        /// Card Download
        /// </summary>
        public void CardDownload()
        {
            // A fresh token source and task are made on each call. Because the token also goes to
            // the Task constructor, a cancel that arrives before the task starts stops
            // DoCardDownload from running at all.
            cancellationTokenSource = new CancellationTokenSource();
            CancellationToken token = cancellationTokenSource.Token;
            currentTask = new Task(() => DoCardDownload(token), token);
            // Start returns at once; completion is observed through IsCompleted, the status object
            // or WaitForDownloadTaskCompletion.
            currentTask.Start();
        }

        /// <summary>
        /// Abort download
        /// </summary>
        public void AbortDownload()
        {
            // Cancelling only sets the token, and the running task stops at the next check inside
            // a step. Before any CardDownload call there is no source, so an
            // InvalidOperationException is thrown instead.
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }
            else
            {
                exceptionForTest = new InvalidOperationException("Unable to abort download");
                throw exceptionForTest;
            }
        }

        /// <summary>
        /// Gets the download status object
        /// </summary>
        public DownloadStatus GetDownloadStatus()
        {
            return status;
        }

        /// <summary>
        /// Gets the downloaded TV tag data
        /// </summary>
        public byte[] GetDownloadData()
        {
            // The buffer is returned only after AllDownloadsComplete is set; a running, failed or
            // aborted download throws DownloadNotCompleteException. Each metadata getter below
            // uses the same gate.
            if (status.AllDownloadsComplete)
            {
                return listDownloadData.ToArray();
            }
            else
            {
                exceptionForTest = new DownloadNotCompleteException();
                throw exceptionForTest;
            }
        }

        /// <summary>
        /// Gets the download date and time
        /// </summary>
        public DateTime GetDownloadDateTime()
        {
            if (status.AllDownloadsComplete)
            {
                // Taken from DateTime.Now when the task begins, before the card is initialised, so
                // it marks the start of the read.
                return downloadMetadata.DownloadDateTime;
            }
            else
            {
                exceptionForTest = new DownloadNotCompleteException();
                throw exceptionForTest;
            }
        }

        /// <summary>
        /// Gets the download card issue member state
        /// </summary>
        public UInt16 GetDownloadCardIssueMemberState()
        {
            if (status.AllDownloadsComplete)
            {
                // Filled from the single file byte 0 of the identification response, so the value
                // stays within 0 to 255 despite the UInt16 type.
                return downloadMetadata.CardIssueMemberState;
            }
            else
            {
                exceptionForTest = new DownloadNotCompleteException();
                throw exceptionForTest;
            }
        }

        /// <summary>
        /// Gets the value of cards holder surname.
        /// </summary>
        public string GetDownloadCardSurname()
        {
            if (status.AllDownloadsComplete)
            {
                // Thirty-five bytes decoded with Encoding.Default; no trimming is done, so any
                // padding the card stores stays in the string.
                return downloadMetadata.HolderSurname;
            }
            else
            {
                exceptionForTest = new DownloadNotCompleteException();
                throw exceptionForTest;
            }
        }

        /// <summary>
        /// Gets the value of cards holder name.
        /// </summary>
        public string GetDownloadCardName()
        {
            if (status.AllDownloadsComplete)
            {
                // Taken from the type-specific identification helper, which reads from a different
                // offset for driver and workshop cards.
                return downloadMetadata.HolderName;
            }
            else
            {
                exceptionForTest = new DownloadNotCompleteException();
                throw exceptionForTest;
            }
        }
        /// <summary>
        /// Gets the value of cards holder CardNumber
        /// </summary>
        public string GetDownloadCardNumber()
        {
            if (status.AllDownloadsComplete)
            {
                // Sixteen bytes following the member state byte, decoded with Encoding.Default.
                return downloadMetadata.CardNumber;
            }
            else
            {
                exceptionForTest = new DownloadNotCompleteException();
                throw exceptionForTest;
            }
        }

        /// <summary>
        /// Gets whether the downloaded card is a second generation card
        /// </summary>
        public bool GetDownloadCardGen2()
        {
            if (status.AllDownloadsComplete)
            {
                // True once the card accepted the second-generation application select, which is
                // what starts the second pass.
                return downloadMetadata.Gen2;
            }
            else
            {
                exceptionForTest = new DownloadNotCompleteException();
                throw exceptionForTest;
            }
        }

        /// <summary>
        /// Returns a bool value weather the download operation is complete.
        /// </summary>
        public bool IsCompleted()
        {
            // Unlike the getters this never throws; it returns false while the task runs and after
            // any failure or abort.
            return status.AllDownloadsComplete;
        }

        /// <summary>
        /// Wait for card download to complete
        /// </summary>
        public void WaitForDownloadTaskCompletion()
        {
            // Blocks until the task ends; an exception thrown inside DoCardDownload comes out of
            // Wait wrapped in an AggregateException, so the trace line runs only after a normal
            // finish.
            currentTask.Wait();
            Trace.WriteLine("Download Task " + currentTask.Status.ToString());
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~Download()
        {
            // The finalizer path passes false, so only DisposeOfUnmanagedObjects is reached.
            Dispose(false);
        }

        #region Private members

        private void DoCardDownload(CancellationToken token)
        {
            // The card message layer and com port are set up here on the task thread; a com port
            // taken here is handed back in the finally block below.
            if (iCardMsg == null)
            {
                iCardMsg = new CardMessageRoutines();
            }

            if (iComms == null)
            {
                // The allocation manager keys the com port on this instance; the same instance is
                // passed when it is released.
                iComms = (IInterfaceComms)allocMan.RequestComPort(this);
            }

            try
            {
                // cardType stays 0 until the application identification step writes it through
                // ref; the branches that follow rely on that value.
                byte cardType = 0;
                downloadMetadata.DownloadDateTime = DateTime.Now;
                // Reset at the start so the flag reflects only this run; SelectDFTachographG2 sets
                // it true on success.
                downloadMetadata.Gen2 = false;
                // The initialisation response seeds retVal; if its status is false, GetEFICC
                // throws at its entry check and nothing is read.
                CardMessage.responseMessage retVal = iCardMsg.SendCardInitialisationMessage(iComms);
                // EF_ICC and EF_IC are read before any application select, while gen2 is still
                // false, so their tags carry type byte 0.
                GetEFICC(ref retVal, token);
                GetEFIC(ref retVal, token);
                // Selects the first-generation application and resets gen2; the select's own
                // result is judged by the next step's entry check.
                SelectDFTachograph(ref retVal, token);
                // Pauses 45 ms between the application select and the first file read inside it;
                // the second pass repeats the same pause.
                System.Threading.Thread.Sleep(45);
                // Must precede every count-sized read: it sets cardType and fills cardRec with the
                // counts that size the events, faults, activity, vehicles, places and calibration
                // reads.
                GetEFApplicationIdentfication(ref retVal, token, ref cardType);
                GetEFCardCertificate(ref retVal, token);
                GetEFCACertificate(ref retVal, token);
                // Identification also fills the holder names, member state and card number in
                // downloadMetadata.
                GetEFIdentification(ref retVal, token, cardType);

                // Type-specific files: a driver card adds the driving licence file and a workshop
                // card adds calibration; other type values skip both.
                if (cardType == DRIVER_CARD)
                {
                    GetEFDrivingLicenceInfo(ref retVal, token);
                }
                if (cardType == WORKSHOP_CARD)
                {
                    GetEFCalibration(ref retVal, token);
                }

                // A company card value reads only the company activity file; every other value
                // reads the shared event, fault, activity, vehicle, place, usage, control and
                // specific-conditions files in this order.
                if (cardType != COMPANY_CARD)
                {
                    GetEFEventsData(ref retVal, token);
                    GetEFFaultsData(ref retVal, token);
                    GetEFDriverActivityData(ref retVal, token);
                    GetEFVehiclesUsed(ref retVal, token);
                    GetEFPlaces(ref retVal, token);
                    GetEFCurrentUsage(ref retVal, token);
                    GetEFControlActivityData(ref retVal, token);
                    // Specific conditions are read by a per-type helper, so it needs cardType as
                    // well.
                    GetEFSpecificConditionsData(ref retVal, token, cardType);
                }
                else
                {
                    GetEFCompanyActivityData(ref retVal, token);
                }

                //Quick save function
                //********************
                if (cardType == WORKSHOP_CARD)
                {
                    // The marker write comes after all first-pass reads, so it runs only when each
                    // of them succeeded; a failed write throws before the second-generation select
                    // is tried.
                    WriteEFWorkshopCardDownload(ref retVal, token);
                }
                if (cardType == DRIVER_CARD)
                {
                    WriteEFCardDownload(ref retVal, token);
                }

                // The second-generation select has its own handler. A NACK whose message contains
                // code 0x23 or 0x20 is swallowed, leaving gen2 false so the second pass is skipped
                // and the download ends with first-generation data only.
                try
                {
                    SelectDFTachographG2(ref retVal, token);
                }
                catch (SyleliaCommunicationException e)
                {
                    // A NACK whose message contains neither 0x23 nor 0x20, and every other
                    // communication error, goes on to the outer handler, which maps it by code.
                    if (e.ErrorCode == EnumErrorCode.ZERR_CARD_COMMS_ERR_NACK)
                    {
                        string errCode = "Nack Error Code = {0}";
                        if (!e.Message.Contains(string.Format(errCode, "0x23")) && !e.Message.Contains(string.Format(errCode, "0x20")))
                        {
                            Trace.WriteLine(e.Message);
                            throw e;
                        }
                    }
                    else
                    {
                        Trace.WriteLine(e.Message);
                        throw e;
                    }
                }

                // Second pass under the second-generation application. It rereads the application
                // identification, so cardRec and cardVer take the second-generation values. Its
                // tags have 2 added to the type byte, which keeps them apart from first-pass
                // copies with the same file ids.
                if (gen2)
                {
                    Thread.Sleep(45);

                    GetEFApplicationIdentfication(ref retVal, token, ref cardType);
                    // The sign and link certificates are added only in this pass, between the card
                    // and CA certificates.
                    GetEFCardCertificate(ref retVal, token);
                    GetEFCardSignCertificate(ref retVal, token);
                    GetEFCACertificate(ref retVal, token);
                    GetEFLinkCertificate(ref retVal, token);
                    GetEFIdentification(ref retVal, token, cardType);

                    if (cardType == DRIVER_CARD)
                    {
                        GetEFDrivingLicenceInfo(ref retVal, token);
                    }
                    if (cardType == WORKSHOP_CARD)
                    {
                        GetEFCalibration(ref retVal, token);
                    }

                    if (cardType != COMPANY_CARD)
                    {
                        GetEFEventsData(ref retVal, token);
                        GetEFFaultsData(ref retVal, token);
                        GetEFDriverActivityData(ref retVal, token);
                        GetEFVehiclesUsed(ref retVal, token);
                        // Vehicle units used and GNSS places are read only in this pass, using
                        // counts parsed by the second-generation application identification read.
                        GetEFVehicleUnitsUsed(ref retVal, token);
                        GetEFPlaces(ref retVal, token);
                        GetEFCurrentUsage(ref retVal, token);
                        GetEFControlActivityData(ref retVal, token);
                        GetEFSpecificConditionsData(ref retVal, token, cardType);
                        GetEFGNSSPlaces(ref retVal, token);

                        // EF_APP_ID_V2 must be read first, because it sets the counts that size
                        // the border crossing, load/unload and load type reads that follow.
                        if (cardVer == 0x02)
                        {
                            GetEFApplicationIdentficationV2(ref retVal, token, cardType);
                            GetEFPlacesAuth(ref retVal, token);
                            GetEFGNSSPlacesAuth(ref retVal, token);
                            GetEFBorderCrossings(ref retVal, token);
                            GetEFLoadUnloadOperations(ref retVal, token);
                            GetEFLoadTypeEntries(ref retVal, token);
                            if (cardType == WORKSHOP_CARD)
                            {
                                // The additional calibration data is read only for a workshop card
                                // with cardVer 2.
                                GetEFCalibrationAddData(ref retVal, token);
                            }
                        }
                    }
                    else
                    {
                        GetEFCompanyActivityData(ref retVal, token);
                    }

                    //Quick save function
                    //********************
                    if (cardType == WORKSHOP_CARD)
                    {
                        // The marker is written again, now under the second-generation
                        // application, after that pass's reads succeed.
                        WriteEFWorkshopCardDownload(ref retVal, token);
                    }
                    if (cardType == DRIVER_CARD)
                    {
                        WriteEFCardDownload(ref retVal, token);
                    }

                }

                // Completion depends only on the last response. If a swallowed NACK came from the
                // select call itself, retVal was never reassigned and still holds the marker
                // write's response.
                if (retVal.status)
                {
                    status.AllDownloadsComplete = true;
                }

                // Deactivation is the last card exchange and comes after the completion flag is
                // set.
                retVal = iCardMsg.SendDeactivateCardMessage(iComms);
            }
            catch (SyleliaCommunicationException comEx)
            {
                // NACKs are mapped by the code found in the message text: 0x20 and 0x22 become
                // SyleliaExceptions with the comms timeout code, 0x21 one with the no-card code,
                // and 0x23 a CardDownloadException. Matching depends on the exact "Nack Error Code
                // = 0x.." wording.
                if (comEx.ErrorCode == EnumErrorCode.ZERR_CARD_COMMS_ERR_NACK)
                {
                    string error = "Nack Error Code = {0}";

                    if (comEx.Message.Contains(string.Format(error, "0x20")))
                    {
                        Trace.WriteLine("CardDownloadException(Card Comms Timeout)");
                        throw new SyleliaException("Card Comms Timeout!", EnumErrorCode.ZERR_CARD_COMMS_TIMEOUT);
                    }
                    else if (comEx.Message.Contains(string.Format(error, "0x21")))
                    {
                        Trace.WriteLine("CardDownloadException(Card Not Present)");
                        throw new SyleliaException("Card Not Present!", EnumErrorCode.ZERR_CARD_COMMS_NO_CARD);
                    }
                    else if (comEx.Message.Contains(string.Format(error, "0x22")))
                    {
                        Trace.WriteLine("CardDownloadException(Card Incorrect Convention)");
                        throw new SyleliaException("Card Incorrect Convention!", EnumErrorCode.ZERR_CARD_COMMS_TIMEOUT);
                    }
                    else if (comEx.Message.Contains(string.Format(error, "0x23")))
                    {
                        Trace.WriteLine("CardDownloadException(Card File Not Found)");
                        throw new CardDownloadException("Card File Not Found");
                    }
                    else
                    {
                        Trace.WriteLine(comEx.Message);
                        // A NACK with any other code, and a non-NACK communication error below,
                        // are rethrown as they are.
                        throw comEx;
                    }
                }
                else
                {
                    Trace.WriteLine(comEx.Message);
                    throw comEx;
                }
            }
            catch (Exception ex)
            {
                // Each exception not caught above, such as the NotSupportedException for an
                // unsupported card type, becomes a SyleliaException with the comms timeout code
                // and the original message.
                Trace.WriteLine(ex.Message);
                throw new SyleliaException(ex.Message, EnumErrorCode.ZERR_CARD_COMMS_TIMEOUT);
            }
            finally
            {
                // Runs on success and on every throw, so the com port always goes back to the
                // allocation manager.
                allocMan.ReleaseComPort(this);
            }

            // Reached only when the try block finished without throwing, since every catch
            // rethrows; this fires only when cancellation arrives after the last step's checks.
            if (token.IsCancellationRequested)
            {
                exceptionForTest = new DownloadAbortedByUserException("Download aborted by user");
                throw exceptionForTest;
            }
        }

        /// <summary>
        /// Size is the company activity record count times 46 plus the two-byte pointer; for
        /// example 200 records give 9202 bytes. Because dynamicLen is true, a second-generation
        /// pass uses the card's length instead.
        /// </summary>
        private void GetEFCompanyActivityData(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFVUConfiguration");
            status.CurrentDownloadType = DownloadType.EF_COMPANY_ACTIVITY_DATA;
            UInt16 fileLength = (UInt16)((cardRec.NoOfCompanyActivityRecords * EF_COMPANY_ACTIVITY_DATA_RECORD_LEN) + EF_NEWEST_RECORD_POINTER_LEN);
            GetCommonEFFile(ref cardResponse, token, EF_COMPANY_ACTIVITY_DATA, fileLength, true, true);
        }

        /// <summary>
        /// Fixed 3072-byte read with signature; in a second-generation pass the card's reported
        /// length replaces it.
        /// </summary>
        private void GetEFVUConfiguration(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFVUConfiguration");
            status.CurrentDownloadType = DownloadType.EF_VU_CONFIGURATION;
            GetCommonEFFile(ref cardResponse, token, EF_VU_CONFIGURATION, EF_VU_CONFIGURATION_LEN, true, true);
        }

        /// <summary>
        /// Fixed 6887-byte workshop file read with its signature; dynamicLen is false, so the
        /// constant length is used even in the second pass.
        /// </summary>
        private void GetEFCalibrationAddData(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFCalibrationAddData");
            status.CurrentDownloadType = DownloadType.EF_CALIBRATION_ADD_DATA;
            GetCommonEFFile(ref cardResponse, token, EF_CALIBRATION_ADD_DATA, WORKSHOP_EF_CALIBRATION_ADD_DATA_LEN, false, true);
        }

        /// <summary>
        /// Sized from the load type count that GetEFApplicationIdentficationV2 parses; for example
        /// 10 entries give 10 x 5 + 2 = 52 bytes in one partial-block read.
        /// </summary>
        private void GetEFLoadTypeEntries(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFLoadTypeEntries");
            status.CurrentDownloadType = DownloadType.EF_LOAD_TYPE_ENTRIES;
            UInt16 fileLength = (UInt16)((cardRec.NoOfLoadTypeEntryRecords * EF_LOAD_TYPE_ENTRIES_LEN) + EF_NEWEST_RECORD_POINTER_LEN);
            GetCommonEFFile(ref cardResponse, token, EF_LOAD_TYPE_ENTRIES, fileLength, false, true);
        }

        /// <summary>
        /// For example 50 records give 50 x 20 + 2 = 1002 bytes, read as 4 full blocks and a
        /// 42-byte remainder.
        /// </summary>
        private void GetEFLoadUnloadOperations(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFLoadUnloadOperations");
            status.CurrentDownloadType = DownloadType.EF_LOAD_UNLOAD_OPER;
            UInt16 fileLength = (UInt16)((cardRec.NoOfLoadUnloadRecords * EF_LOAD_UNLOAD_OPER_LEN) + EF_NEWEST_RECORD_POINTER_LEN);
            GetCommonEFFile(ref cardResponse, token, EF_LOAD_UNLOAD_OPER, fileLength, false, true);
        }

        /// <summary>
        /// For example 30 records give 30 x 17 + 2 = 512 bytes, read as 2 full blocks plus 32
        /// bytes.
        /// </summary>
        private void GetEFBorderCrossings(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFBorderCrossings");
            status.CurrentDownloadType = DownloadType.EF_BORDER_CROSSINGS;
            UInt16 fileLength = (UInt16)((cardRec.NoOfBorderCrossingRecords * EF_BORDER_CROSSINGS_LEN) + EF_NEWEST_RECORD_POINTER_LEN);
            GetCommonEFFile(ref cardResponse, token, EF_BORDER_CROSSINGS, fileLength, false, true);
        }

        /// <summary>
        /// Uses the same NoOfGNSSADRecords as EF_GNSS_PLACES but with 5-byte records; for example
        /// 20 records give 102 bytes.
        /// </summary>
        private void GetEFGNSSPlacesAuth(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFGNSSPlacesAuth");
            status.CurrentDownloadType = DownloadType.EF_GNSS_PLACES_AUTH;
            UInt16 fileLength = (UInt16)((cardRec.NoOfGNSSADRecords * EF_GNSS_PLACES_AUTH_LEN) + EF_NEWEST_RECORD_POINTER_LEN);
            GetCommonEFFile(ref cardResponse, token, EF_GNSS_PLACES_AUTH, fileLength, false, true);
        }

        /// <summary>
        /// Shares NoOfCardPlaceRecords with EF_PLACES, so its count comes from the application
        /// identification file rather than from EF_APP_ID_V2.
        /// </summary>
        private void GetEFPlacesAuth(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFPlacesAuth");
            status.CurrentDownloadType = DownloadType.EF_PLACES_AUTH;
            UInt16 fileLength = (UInt16)((cardRec.NoOfCardPlaceRecords * EF_PLACES_AUTH_LEN) + EF_NEWEST_RECORD_POINTER_LEN);
            GetCommonEFFile(ref cardResponse, token, EF_PLACES_AUTH, fileLength, false, true);
        }

        /// <summary>
        /// Selects, hashes and reads the 10-byte file in one request, parses five big-endian 16-bit
        /// fields from file bytes 0 to 9, then appends the data tag and the signature tag. A false
        /// status or cancellation at any exchange throws through DetermineExceptionType.
        /// </summary>
        private void GetEFApplicationIdentficationV2(ref CardMessage.responseMessage cardResponse, CancellationToken token, UInt16 cardType)
        {
            Trace.WriteLine("GetEFApplicationIdentficationV2");
            status.CurrentDownloadType = DownloadType.EF_APP_ID_V2;
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardResponse = iCardMsg.SelectCardFile(iComms, EF_APP_ID_V2);
                if (cardResponse.status && !token.IsCancellationRequested)
                {
                    cardResponse = iCardMsg.SendPerformFileHashMessage(iComms, EF_APP_ID_V2);
                    if (cardResponse.status && !token.IsCancellationRequested)
                    {
                        cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_APP_ID_V2, WORKSHOP_EF_APP_ID_V2_LEN, 0);
                        if (cardResponse.status && !token.IsCancellationRequested)
                        {
                            // Each field is high byte shifted left 8 plus low byte; for example
                            // 0x00 and 0x1E give 30.
                            cardRec.LengthOfFollowingData = (UInt16)(cardResponse.receivedData[2] << 8);
                            cardRec.LengthOfFollowingData += (UInt16)(cardResponse.receivedData[3]);

                            cardRec.NoOfBorderCrossingRecords = (UInt16)(cardResponse.receivedData[4] << 8);
                            cardRec.NoOfBorderCrossingRecords += (UInt16)(cardResponse.receivedData[5]);

                            cardRec.NoOfLoadUnloadRecords = (UInt16)(cardResponse.receivedData[6] << 8);
                            cardRec.NoOfLoadUnloadRecords += (UInt16)(cardResponse.receivedData[7]);

                            cardRec.NoOfLoadTypeEntryRecords = (UInt16)(cardResponse.receivedData[8] << 8);
                            cardRec.NoOfLoadTypeEntryRecords += (UInt16)(cardResponse.receivedData[9]);

                            // Stored in cardRec next to the other counts parsed from this file.
                            cardRec.VUConfigurationLengthRange = (UInt16)(cardResponse.receivedData[10] << 8);
                            cardRec.VUConfigurationLengthRange += (UInt16)(cardResponse.receivedData[11]);

                            // Tag and copy use the received size minus the two protocol bytes, not
                            // the requested 10.
                            UInt16 length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                            listDownloadData.AddRange(CreateDownloadTag(EF_APP_ID_V2, false, length));

                            byte[] fileData = new byte[length];
                            Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, length);
                            listDownloadData.AddRange(fileData);
                        }
                        else
                        {
                            DetermineExceptionType(cardResponse, token);
                        }
                        // The signature follows the data read and is tagged with digSig true,
                        // giving type byte 3 in this pass.
                        cardResponse = iCardMsg.SendReadFileDigitalSignature(iComms, gen2);
                        if (cardResponse.status && !token.IsCancellationRequested)
                        {
                            UInt16 length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                            listDownloadData.AddRange(CreateDownloadTag(EF_APP_ID_V2, true, length));

                            byte[] fileData = new byte[length];
                            Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, length);
                            listDownloadData.AddRange(fileData);
                        }
                        else
                        {
                            DetermineExceptionType(cardResponse, token);
                        }
                    }
                    else
                    {
                        DetermineExceptionType(cardResponse, token);
                    }
                }
                else
                {
                    DetermineExceptionType(cardResponse, token);
                }
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// For example 200 records give 200 x 10 + 2 = 2002 bytes.
        /// </summary>
        private void GetEFVehicleUnitsUsed(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFVehicleUnitsUsed");
            status.CurrentDownloadType = DownloadType.EF_VEHICLE_UNITS_USED;
            UInt16 fileLength = (UInt16)((cardRec.NoOfCardVehicleUnitRecords * EF_VEHICLE_UNIT_USED_LEN) + EF_NEWEST_RECORD_POINTER_LEN);
            GetCommonEFFile(ref cardResponse, token, EF_VEHICLE_UNITS_USED, fileLength, false, true);
        }

        /// <summary>
        /// For example 252 records give 252 x 18 + 2 = 4538 bytes, read as 18 full blocks plus 218
        /// bytes.
        /// </summary>
        private void GetEFGNSSPlaces(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFGNSSPlaces");
            status.CurrentDownloadType = DownloadType.EF_GNSS_PLACES;
            UInt16 fileLength = (UInt16)((cardRec.NoOfGNSSADRecords * EF_GNSS_PLACE_LEN) + EF_NEWEST_RECORD_POINTER_LEN);
            GetCommonEFFile(ref cardResponse, token, EF_GNSS_PLACES, fileLength, false, true);
        }

        /// <summary>
        /// Called with length 0 and dynamicLen, so the size comes only from the card; it runs only
        /// in the second pass, where gen2 makes that path active. No signature is read for it.
        /// </summary>
        private void GetEFLinkCertificate(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFLinkCertificate");
            status.CurrentDownloadType = DownloadType.EF_LINK_CERTIFICATE;
            GetCommonEFFile(ref cardResponse, token, EF_LINK_CERTIFICATE, 0, true, false);
        }

        /// <summary>
        /// Same shape as the link certificate: length taken from the card in the second pass and no
        /// signature read.
        /// </summary>
        private void GetEFCardSignCertificate(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFCardSignCertificate");
            status.CurrentDownloadType = DownloadType.EF_CARD_SIGN_CERTIFICATE;
            GetCommonEFFile(ref cardResponse, token, EF_CARD_SIGN_CERTIFICATE, 0, true, false);
        }

        /// <summary>
        /// Reads the 25-byte file in one request with no hash or signature step; the tag length is
        /// the received byte count minus the protocol bytes, not the requested 25.
        /// </summary>
        private void GetEFICC(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFICC");
            status.CurrentDownloadType = DownloadType.EF_ICC;
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardResponse = iCardMsg.SelectCardFile(iComms, EF_ICC);
                if (cardResponse.status && !token.IsCancellationRequested)
                {
                    cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_ICC, EF_ICC_FILE_LEN, 0);
                    if (cardResponse.status && !token.IsCancellationRequested)
                    {
                        UInt16 length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                        listDownloadData.AddRange(CreateDownloadTag(EF_ICC, false, length));

                        byte[] fileData = new byte[length];
                        Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, length);
                        listDownloadData.AddRange(fileData);
                    }
                    else
                    {
                        DetermineExceptionType(cardResponse, token);
                    }
                }
                else
                {
                    DetermineExceptionType(cardResponse, token);
                }
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Same single-read pattern as GetEFICC for the 8-byte EF_IC file, again without hash or
        /// signature.
        /// </summary>
        private void GetEFIC(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFIC");
            status.CurrentDownloadType = DownloadType.EF_IC;
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardResponse = iCardMsg.SelectCardFile(iComms, EF_IC);
                if (cardResponse.status && !token.IsCancellationRequested)
                {
                    cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_IC, EF_IC_FILE_LEN, 0);
                    if (cardResponse.status && !token.IsCancellationRequested)
                    {
                        UInt16 length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                        listDownloadData.AddRange(CreateDownloadTag(EF_IC, false, length));

                        byte[] fileData = new byte[length];
                        Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, length);
                        listDownloadData.AddRange(fileData);
                    }
                    else
                    {
                        DetermineExceptionType(cardResponse, token);
                    }
                }
                else
                {
                    DetermineExceptionType(cardResponse, token);
                }
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Only the entry status and token are checked here; the select's response reaches the next
        /// step through the ref parameter, and that step's entry test throws on failure.
        /// </summary>
        private void SelectDFTachograph(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("SelectDFTachograph");
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardResponse = iCardMsg.SendSelectCardApplicationMessage(iComms, DF_TACHOGRAPH);
                // Resetting gen2 here keeps the first pass on first-generation sizes and type
                // bytes.
                gen2 = false;
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Sends the second-generation select with the same DF_TACHOGRAPH id. On success both the
        /// working flag and the metadata flag are set; on a false status DetermineExceptionType
        /// throws and gen2 stays false.
        /// </summary>
        private void SelectDFTachographG2(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("SelectDFG2Tachograph");
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardResponse = iCardMsg.SendSelectCardG2ApplicationMessage(iComms, DF_TACHOGRAPH);

                if (cardResponse.status && !token.IsCancellationRequested)
                {
                    gen2 = true;
                    downloadMetadata.Gen2 = true;
                }
                else
                {
                    DetermineExceptionType(cardResponse, token);
                }
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// The file is read twice: one byte first to learn the card type from receivedData[2], then
        /// the helper for that type rereads the whole file at its generation's length and parses
        /// the counts. Hash comes before the reads and the signature read follows them.
        /// </summary>
        private void GetEFApplicationIdentfication(ref CardMessage.responseMessage cardResponse, CancellationToken token, ref byte cardType)
        {
            Trace.WriteLine("GetEFApplicationIdentfication");
            status.CurrentDownloadType = DownloadType.EF_APPLICATION_IDENT;
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardResponse = iCardMsg.SelectCardFile(iComms, EF_APPLICATION_IDENT);
                if (cardResponse.status && !token.IsCancellationRequested)
                {
                    cardResponse = iCardMsg.SendPerformFileHashMessage(iComms, EF_APPLICATION_IDENT);
                    if (cardResponse.status && !token.IsCancellationRequested)
                    {
                        // Requests only EF_APPL_ID_CARDTYPE_LEN (1) byte, which is enough to
                        // choose the helper.
                        cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_APPLICATION_IDENT, EF_APPL_ID_CARDTYPE_LEN, 0);
                        if (cardResponse.status && !token.IsCancellationRequested)
                        {
                            cardType = cardResponse.receivedData[PROTOCOL_OFFSET];

                            switch (cardType)
                            {
                                case DRIVER_CARD:
                                    {
                                        GetDriverCardAppId(ref cardResponse, token);
                                        break;
                                    }
                                case WORKSHOP_CARD:
                                    {
                                        GetWorkshopCardAppId(ref cardResponse, token);
                                        break;
                                    }
                                // Other type values append the raw one-byte response, protocol
                                // bytes included, then throw NotSupportedException.
                                default:
                                    {
                                        listDownloadData.AddRange(cardResponse.receivedData);
                                        throw new NotSupportedException("Downloading of the inserted card type is not supported");
                                    }
                            }

                            // The signature tag carries digSig true, so its type byte is 1 in the
                            // first pass and 3 in the second.
                            cardResponse = iCardMsg.SendReadFileDigitalSignature(iComms, gen2);
                            if (cardResponse.status && !token.IsCancellationRequested)
                            {
                                UInt16 length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                                listDownloadData.AddRange(CreateDownloadTag(EF_APPLICATION_IDENT, true, length));

                                byte[] fileData = new byte[length];
                                Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, length);
                                listDownloadData.AddRange(fileData);
                            }
                            else
                            {
                                DetermineExceptionType(cardResponse, token);
                            }
                        }
                        else
                        {
                            DetermineExceptionType(cardResponse, token);
                        }
                    }
                    else
                    {
                        DetermineExceptionType(cardResponse, token);
                    }
                }
                else
                {
                    DetermineExceptionType(cardResponse, token);
                }
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Fixed 194 bytes with dynamicLen and no signature; 194 is under one block, so
        /// GetCommonEFFile sends a single 194-byte read.
        /// </summary>
        private void GetEFCardCertificate(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFCardCertificate");
            status.CurrentDownloadType = DownloadType.EF_CARD_CERTIFICATE;
            GetCommonEFFile(ref cardResponse, token, EF_CARD_CERTIFICATE, EF_CARD_CERT_FILE_LEN, true, false);
        }

        /// <summary>
        /// Same shape as GetEFCardCertificate, using the CA certificate file id and its 194-byte
        /// length.
        /// </summary>
        private void GetEFCACertificate(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFCACertificate");
            status.CurrentDownloadType = DownloadType.EF_CARD_CERTIFICATE;
            GetCommonEFFile(ref cardResponse, token, EF_CA_CERTIFICATE, EF_CA_CERT_FILE_LEN, true, false);
        }

        /// <summary>
        /// After the hash, the type helper reads the file, adds the data tag and fills the holder
        /// names. This method then takes the member state and card number from that same response,
        /// and finally reads and tags the signature.
        /// </summary>
        private void GetEFIdentification(ref CardMessage.responseMessage cardResponse, CancellationToken token, byte cardType)
        {
            Trace.WriteLine("GetEFIdentification");
            status.CurrentDownloadType = DownloadType.EF_IDENTIFICATION;
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardResponse = iCardMsg.SelectCardFile(iComms, EF_IDENTIFICATION);
                if (cardResponse.status && !token.IsCancellationRequested)
                {
                    cardResponse = iCardMsg.SendPerformFileHashMessage(iComms, EF_IDENTIFICATION);
                    if (cardResponse.status && !token.IsCancellationRequested)
                    {
                        switch (cardType)
                        {
                            case DRIVER_CARD:
                                {
                                    GetDriverCardId(ref cardResponse, token);
                                    break;
                                }
                            case WORKSHOP_CARD:
                                {
                                    GetWorkshopCardId(ref cardResponse, token);
                                    break;
                                }
                            default:
                                {
                                    // Other type values append the hash response and throw
                                    // NotSupportedException before any read of the file.
                                    listDownloadData.AddRange(cardResponse.receivedData);
                                    throw new NotSupportedException("Downloading of the inserted card type is not supported");
                                }
                        }

                        // receivedData[2] is file byte 0, and receivedData[3] to [18] are file
                        // bytes 1 to 16, decoded with the platform's default encoding.
                        downloadMetadata.CardIssueMemberState = cardResponse.receivedData[PROTOCOL_OFFSET];
                        byte[] cardValue = new byte[16];
                        Array.Copy(cardResponse.receivedData, 3, cardValue, 0, 16);
                        downloadMetadata.CardNumber = System.Text.Encoding.Default.GetString(cardValue);

                        cardResponse = iCardMsg.SendReadFileDigitalSignature(iComms, gen2);
                        if (cardResponse.status && !token.IsCancellationRequested)
                        {
                            UInt16 length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                            listDownloadData.AddRange(CreateDownloadTag(EF_IDENTIFICATION, true, length));

                            byte[] fileData = new byte[length];
                            Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, length);
                            listDownloadData.AddRange(fileData);
                        }
                        else
                        {
                            DetermineExceptionType(cardResponse, token);
                        }
                    }
                    else
                    {
                        DetermineExceptionType(cardResponse, token);
                    }
                }
                else
                {
                    DetermineExceptionType(cardResponse, token);
                }
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Selects the driver marker file and sends a write carrying the driver type byte; no hash,
        /// read or tag follows, so nothing is added to the output. A false status or cancellation
        /// throws through DetermineExceptionType.
        /// </summary>
        private void WriteEFCardDownload(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("WriteEFCardDownload");
            status.CurrentDownloadType = DownloadType.EF_CARD_DOWNLOAD;
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardResponse = iCardMsg.SelectCardFile(iComms, EF_DRIVER_CARD_DOWNLOAD);
                if (cardResponse.status && !token.IsCancellationRequested)
                {
                    cardResponse = iCardMsg.SendWriteCardMessage(iComms, EF_DRIVER_CARD_DOWNLOAD, DRIVER_CARD);
                    if (!cardResponse.status || token.IsCancellationRequested)
                    {
                        DetermineExceptionType(cardResponse, token);
                    }
                }
                else
                {
                    DetermineExceptionType(cardResponse, token);
                }
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Workshop form of WriteEFCardDownload, writing EF_WORKSHOP_CARD_DOWNLOAD with the
        /// workshop type byte.
        /// </summary>
        private void WriteEFWorkshopCardDownload(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("WriteEFWorkshopCardDownload");
            status.CurrentDownloadType = DownloadType.EF_WORKSHOP_CARD_DOWNLOAD;
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardResponse = iCardMsg.SelectCardFile(iComms, EF_WORKSHOP_CARD_DOWNLOAD);
                if (cardResponse.status && !token.IsCancellationRequested)
                {
                    cardResponse = iCardMsg.SendWriteCardMessage(iComms, EF_WORKSHOP_CARD_DOWNLOAD, WORKSHOP_CARD);
                    if (!cardResponse.status || token.IsCancellationRequested)
                    {
                        DetermineExceptionType(cardResponse, token);
                    }
                }
                else
                {
                    DetermineExceptionType(cardResponse, token);
                }
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Fixed 53-byte licence file with signature; dynamicLen is false, so the second pass uses
        /// the same length.
        /// </summary>
        private void GetEFDrivingLicenceInfo(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFDrivingLicenceInfo");
            status.CurrentDownloadType = DownloadType.EF_DRIVING_LICENCE_INFO;
            GetCommonEFFile(ref cardResponse, token, EF_DRIVING_LICENCE_INFO, DRIVER_EF_DRV_LIC_INFO_FILE_LEN, false, true);
        }

        private void GetEFCalibration(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFCalibration");
            status.CurrentDownloadType = DownloadType.EF_CALIBRATION;
            // First pass: records x 105 plus a 1-byte pointer plus 2. Second pass: records x 178
            // plus 2 plus 2. For example 3 records give 318 bytes in the first pass and 538 in the
            // second.
            UInt16 calibrationRecLength = gen2 ? WORKSHOP_EF_G2_CALIB_RECORD_LEN : WORKSHOP_EF_CALIB_RECORD_LEN;
            UInt16 calibrationpointerLength = gen2 ? EF_NEWEST_RECORD_POINTER_LEN : WORKSHOP_EF_CALIB_POINTER_LEN;
            UInt16 fileLength = (UInt16)((cardRec.NoOfCalibrationRecords * calibrationRecLength) + calibrationpointerLength + EF_NEWEST_RECORD_POINTER_LEN);
            GetCommonEFFile(ref cardResponse, token, EF_CALIBRATION, fileLength, false, true);
        }


        private void GetEFEventsData(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFEventsData");
            status.CurrentDownloadType = DownloadType.EF_EVENTS_DATA;
            // Events per type x 24 bytes x type count, with no pointer bytes; for example 12 per
            // type gives 1728 bytes in the first pass and 3168 in the second.
            int noOfEventsPerTypes = gen2 ? EF_G2_EVENTS_DATA_TYPES : EF_EVENTS_DATA_TYPES;
            UInt16 fileLength = (UInt16)((cardRec.NoOfEventsPerType * EF_EVENTS_DATA_LENGTH) * noOfEventsPerTypes);
            GetCommonEFFile(ref cardResponse, token, EF_EVENTS_DATA, fileLength, false, true);
        }

        private void GetEFFaultsData(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFFaultsData");
            status.CurrentDownloadType = DownloadType.EF_FAULTS_DATA;
            // Faults use the 24-byte event record size and two groups; for example 24 per type
            // gives 24 x 24 x 2 = 1152 bytes.
            UInt16 fileLength = (UInt16)((cardRec.NoOfFaultsPerType * EF_EVENTS_DATA_LENGTH) * 2);
            GetCommonEFFile(ref cardResponse, token, EF_FAULTS_DATA, fileLength, false, true);
        }

        private void GetEFDriverActivityData(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFDriverActivityData");
            status.CurrentDownloadType = DownloadType.EF_DRIVER_ACTIVITY_DATA;
            // The activity structure length plus two 2-byte pointers; for example 13776 + 4 =
            // 13780 bytes, read as 57 full blocks plus 100 bytes.
            UInt16 fileLength = (UInt16)(cardRec.ActivityStructureLength + EF_NEWEST_RECORD_POINTER_LEN + EF_NEWEST_RECORD_POINTER_LEN);
            GetCommonEFFile(ref cardResponse, token, EF_DRIVER_ACTIVITY_DATA, fileLength, false, true);
        }

        private void GetEFVehiclesUsed(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFVehiclesUsed");
            status.CurrentDownloadType = DownloadType.EF_VEHICLES_USED;
            // Records x 31 + 2 in the first pass, records x 48 + 2 in the second; for example 84
            // records give 2606 and 4034 bytes.
            int noOfBytes = gen2 ? EF_G2_VEHICLE_USED_LENGTH : EF_VEHICLES_USED_LENGTH;
            UInt16 fileLength = (UInt16)((cardRec.NoOfCardVehicleRecords * noOfBytes) + EF_NEWEST_RECORD_POINTER_LEN);
            GetCommonEFFile(ref cardResponse, token, EF_VEHICLES_USED, fileLength, false, true);
        }

        private void GetEFPlaces(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFPlaces");
            status.CurrentDownloadType = DownloadType.EF_PLACES;
            // First pass: records x 10 plus a 1-byte pointer. Second pass: records x 21 plus 2.
            // For example 112 records give 1121 and 2354 bytes.
            int noOfBytes = gen2 ? EF_G2_PLACE_LENGTH : EF_PLACE_LENGTH;
            int pointerLength = gen2 ? EF_NEWEST_RECORD_POINTER_LEN : EF_PLACE_POINT_LENGTH;
            UInt16 fileLength = (UInt16)((cardRec.NoOfCardPlaceRecords * noOfBytes) + pointerLength);
            GetCommonEFFile(ref cardResponse, token, EF_PLACES, fileLength, false, true);
        }

        private void GetEFCurrentUsage(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFCurrentUsage");
            status.CurrentDownloadType = DownloadType.EF_CURRENT_USAGE;
            // Fixed 19-byte file with signature; the constant length is kept in both passes.
            GetCommonEFFile(ref cardResponse, token, EF_CURRENT_USAGE, EF_CURRENT_USAGE_FILE_LEN, false, true);
        }

        private void GetEFControlActivityData(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetEFControlActivityData");
            status.CurrentDownloadType = DownloadType.EF_CONTROL_ACTIVITY_DATA;
            // Fixed 46-byte file with signature, read in one partial-block request.
            GetCommonEFFile(ref cardResponse, token, EF_CONTROL_ACTIVITY_DATA, EF_CONTROL_ACT_DATA_FILE_LEN, false, true);
        }

        /// <summary>
        /// Uses the same select, hash and signature frame as GetEFIdentification, but a per-type
        /// helper does the read because driver files span blocks while workshop files are sized by
        /// record count.
        /// </summary>
        private void GetEFSpecificConditionsData(ref CardMessage.responseMessage cardResponse, CancellationToken token, byte cardType)
        {
            Trace.WriteLine("GetEFSpecificConditionsData");
            status.CurrentDownloadType = DownloadType.EF_SPECIFIC_CONDITIONS;
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardResponse = iCardMsg.SelectCardFile(iComms, EF_SPECIFIC_CONDITIONS);
                if (cardResponse.status && !token.IsCancellationRequested)
                {
                    cardResponse = iCardMsg.SendPerformFileHashMessage(iComms, EF_SPECIFIC_CONDITIONS);
                    if (cardResponse.status && !token.IsCancellationRequested)
                    {
                        switch (cardType)
                        {
                            case DRIVER_CARD:
                                {
                                    GetDriverCardSpecificCondtions(ref cardResponse, token);
                                    break;
                                }
                            case WORKSHOP_CARD:
                                {
                                    GetWorkshopCardSpecificCondtions(ref cardResponse, token);
                                    break;
                                }
                            default:
                                {
                                    // Other type values append the hash response and throw
                                    // NotSupportedException without reading the file.
                                    listDownloadData.AddRange(cardResponse.receivedData);
                                    throw new NotSupportedException("Downloading of the inserted card type is not supported");
                                }
                        }

                        cardResponse = iCardMsg.SendReadFileDigitalSignature(iComms, gen2);
                        if (cardResponse.status && !token.IsCancellationRequested)
                        {
                            UInt16 length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                            listDownloadData.AddRange(CreateDownloadTag(EF_SPECIFIC_CONDITIONS, true, length));

                            byte[] fileData = new byte[length];
                            Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, length);
                            listDownloadData.AddRange(fileData);
                        }
                        else
                        {
                            DetermineExceptionType(cardResponse, token);
                        }

                    }
                    else
                    {
                        DetermineExceptionType(cardResponse, token);
                    }
                }
                else
                {
                    DetermineExceptionType(cardResponse, token);
                }
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Shared block reader: select, optionally take the length from the card, hash, read in
        /// 240-byte blocks plus a remainder, then optionally read the signature. The data tag is
        /// written once, before the first piece, and declares the whole length. For example 1002
        /// bytes give 4 full reads of 240 and a fifth read of 42.
        /// </summary>
        private void GetCommonEFFile(ref CardMessage.responseMessage cardResponse, CancellationToken token, UInt16 fileID, UInt16 fileLength, bool dynamicLen = false, bool hasSignature = true)
        {
            byte NoOfBlocks, lastBlockBytes;
            byte protocolType = 0x0;
            UInt16 length = 0;

            // Both results are cast to byte; the remainder is always below 240, so it fits.
            NoOfBlocks = (byte)(fileLength / CARD_BLOCK_LENGTH);
            lastBlockBytes = (byte)(fileLength % CARD_BLOCK_LENGTH);
            
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardResponse = iCardMsg.SelectCardFile(iComms, fileID);
                if (cardResponse.status && !token.IsCancellationRequested)
                {
                    // Only a second-generation pass asks the card for the length, read big-endian
                    // from receivedData[2] and [3]; for example 0x02 0x50 gives 592, which becomes
                    // 2 blocks plus 112. A false status here returns without throwing, and the
                    // next step's entry check raises it.
                    if (dynamicLen && gen2)
                    {
                        cardResponse = iCardMsg.SendReadFileLengthMessage(iComms);
                        fileLength = (UInt16)(cardResponse.receivedData[2] << 8);
                        fileLength += (UInt16)(cardResponse.receivedData[3]);
                        NoOfBlocks = (byte)(fileLength / CARD_BLOCK_LENGTH);
                        lastBlockBytes = (byte)(fileLength % CARD_BLOCK_LENGTH);
                    }

                    if (cardResponse.status && !token.IsCancellationRequested)
                    {
                        cardResponse = iCardMsg.SendPerformFileHashMessage(iComms, fileID);
                        if (cardResponse.status && !token.IsCancellationRequested)
                        {
                            // protocolType counts the reads sent and is passed with each one; the
                            // do-while sends at least one full block when NoOfBlocks is positive.
                            if (NoOfBlocks > 0)
                            {
                                do
                                {
                                    cardResponse = iCardMsg.SendReadCardFileMessage(iComms, fileID, CARD_BLOCK_LENGTH, protocolType);
                                    if (cardResponse.status && !token.IsCancellationRequested)
                                    {
                                        // Only the first block computes length and adds the tag;
                                        // later full blocks reuse that length when copying.
                                        if (protocolType == 0)
                                        {
                                            length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                                            listDownloadData.AddRange(CreateDownloadTag((UInt16)fileID, false, fileLength));
                                        }
                                        byte[] fileData = new byte[length];
                                        Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, length);
                                        listDownloadData.AddRange(fileData);
                                        protocolType++;
                                    }
                                    else
                                    {
                                        DetermineExceptionType(cardResponse, token);
                                    }
                                }
                                while (protocolType < NoOfBlocks);
                            }

                            // The remainder read continues the counter. With no full blocks it is
                            // the first read and adds the tag itself. A length that is an exact
                            // multiple of 240 skips it, and a zero length sends no data read at
                            // all.
                            if (lastBlockBytes > 0)
                            {
                                cardResponse = iCardMsg.SendReadCardFileMessage(iComms, fileID, lastBlockBytes, protocolType);
                                if (cardResponse.status && !token.IsCancellationRequested)
                                {
                                    length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                                    if (protocolType == 0)
                                    {
                                        listDownloadData.AddRange(CreateDownloadTag((UInt16)fileID, false, fileLength));
                                    }
                                    byte[] fileData = new byte[length];
                                    Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, length);
                                    listDownloadData.AddRange(fileData);
                                }
                                else
                                {
                                    DetermineExceptionType(cardResponse, token);
                                }
                            }

                            // Signatures get their own tag with digSig true, sized by the bytes
                            // actually received.
                            if (hasSignature)
                            {
                                cardResponse = iCardMsg.SendReadFileDigitalSignature(iComms, gen2);
                                if (cardResponse.status && !token.IsCancellationRequested)
                                {
                                    length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                                    listDownloadData.AddRange(CreateDownloadTag((UInt16)fileID, true, length));

                                    byte[] fileData = new byte[length];
                                    Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, length);
                                    listDownloadData.AddRange(fileData);
                                }
                                else
                                {
                                    DetermineExceptionType(cardResponse, token);
                                }
                            }
                        }
                        else
                        {
                            DetermineExceptionType(cardResponse, token);
                        }
                    }
                }
                else
                {
                    DetermineExceptionType(cardResponse, token);
                }
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }

        }

        /// <summary>
        /// Rereads the application identification at 10 bytes in the first pass or 17 in the second
        /// and parses counts at fixed offsets. Second-generation counts are 16-bit big-endian pairs
        /// up to receivedData[18]; in the first generation the place count is the single byte
        /// receivedData[11].
        /// </summary>
        private void GetDriverCardAppId(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetDriverCardAppId");
            status.CurrentDownloadType = DownloadType.EF_APPLICATION_IDENT;
            UInt16 length = gen2 ? DRIVER_G2_EF_APPL_ID_FILE_LEN : DRIVER_EF_APPL_ID_FILE_LEN;
            cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_APPLICATION_IDENT, length, 0);
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                if (gen2)
                {
                    // For example receivedData[4] of 1 gives cardVer 2, which turns on the extra
                    // reads in DoCardDownload.
                    cardVer = (byte)(cardResponse.receivedData[4] + 1);

                    cardRec.NoOfEventsPerType = cardResponse.receivedData[5];

                    cardRec.NoOfFaultsPerType = cardResponse.receivedData[6];

                    // For example 0x35 and 0xD0 give 0x35D0 = 13776.
                    cardRec.ActivityStructureLength = (UInt16)(cardResponse.receivedData[7] << 8);
                    cardRec.ActivityStructureLength += (UInt16)(cardResponse.receivedData[8]);

                    cardRec.NoOfCardVehicleRecords = (UInt16)(cardResponse.receivedData[9] << 8);
                    cardRec.NoOfCardVehicleRecords += (UInt16)(cardResponse.receivedData[10]);

                    cardRec.NoOfCardPlaceRecords = (UInt16)(cardResponse.receivedData[11] << 8);
                    cardRec.NoOfCardPlaceRecords += (UInt16)(cardResponse.receivedData[12]);

                    cardRec.NoOfGNSSADRecords = (UInt16)(cardResponse.receivedData[13] << 8);
                    cardRec.NoOfGNSSADRecords += (UInt16)(cardResponse.receivedData[14]);

                    cardRec.NoOfSpecificConditionRecords = (UInt16)(cardResponse.receivedData[15] << 8);
                    cardRec.NoOfSpecificConditionRecords += (UInt16)(cardResponse.receivedData[16]);

                    cardRec.NoOfCardVehicleUnitRecords = (UInt16)(cardResponse.receivedData[17] << 8);
                    cardRec.NoOfCardVehicleUnitRecords += (UInt16)(cardResponse.receivedData[18]);
                }
                else
                {
                    cardVer = (byte)(cardResponse.receivedData[4] + 1);

                    cardRec.NoOfEventsPerType = cardResponse.receivedData[5];

                    cardRec.NoOfFaultsPerType = cardResponse.receivedData[6];

                    cardRec.ActivityStructureLength = (UInt16)(cardResponse.receivedData[7] << 8);
                    cardRec.ActivityStructureLength += (UInt16)(cardResponse.receivedData[8]);

                    cardRec.NoOfCardVehicleRecords = (UInt16)(cardResponse.receivedData[9] << 8);
                    cardRec.NoOfCardVehicleRecords += (UInt16)(cardResponse.receivedData[10]);

                    cardRec.NoOfCardPlaceRecords = (UInt16)(cardResponse.receivedData[11]);
                }

                // Tag and data use the received size minus the protocol bytes, not the requested
                // length.
                UInt16 dataLength = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                listDownloadData.AddRange(CreateDownloadTag(EF_APPLICATION_IDENT, false, dataLength));

                byte[] responseData = new byte[dataLength];
                Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, responseData, 0, dataLength);
                listDownloadData.AddRange(responseData);
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Workshop layout: 11 bytes in the first generation, 19 in the second. It adds
        /// NoOfCalibrationRecords, which is one byte at receivedData[12] in the first generation
        /// and a 16-bit value at [13] and [14] in the second. That places the GNSS,
        /// specific-condition and vehicle-unit counts two bytes later than on a driver card.
        /// </summary>
        private void GetWorkshopCardAppId(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetWorkshopCardAppId");
            status.CurrentDownloadType = DownloadType.EF_APPLICATION_IDENT;
            UInt16 length = !gen2 ? WORKSHOP_EF_APPL_ID_FILE_LEN : WORKSHOP_G2_EF_APPL_ID_FILE_LEN;

            cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_APPLICATION_IDENT, length, 0);
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                if (gen2)
                {
                    cardVer = (byte)(cardResponse.receivedData[4] + 1);

                    cardRec.NoOfEventsPerType = cardResponse.receivedData[5];

                    cardRec.NoOfFaultsPerType = cardResponse.receivedData[6];

                    cardRec.ActivityStructureLength = (UInt16)(cardResponse.receivedData[7] << 8);
                    cardRec.ActivityStructureLength += (UInt16)(cardResponse.receivedData[8]);

                    cardRec.NoOfCardVehicleRecords = (UInt16)(cardResponse.receivedData[9] << 8);
                    cardRec.NoOfCardVehicleRecords += (UInt16)(cardResponse.receivedData[10]);

                    cardRec.NoOfCardPlaceRecords = (UInt16)(cardResponse.receivedData[11] << 8);
                    cardRec.NoOfCardPlaceRecords += (UInt16)(cardResponse.receivedData[12]);

                    cardRec.NoOfCalibrationRecords = (UInt16)(cardResponse.receivedData[13] << 8);
                    cardRec.NoOfCalibrationRecords += (UInt16)(cardResponse.receivedData[14]);

                    cardRec.NoOfGNSSADRecords = (UInt16)(cardResponse.receivedData[15] << 8);
                    cardRec.NoOfGNSSADRecords += (UInt16)(cardResponse.receivedData[16]);

                    cardRec.NoOfSpecificConditionRecords = (UInt16)(cardResponse.receivedData[17] << 8);
                    cardRec.NoOfSpecificConditionRecords += (UInt16)(cardResponse.receivedData[18]);

                    cardRec.NoOfCardVehicleUnitRecords = (UInt16)(cardResponse.receivedData[19] << 8);
                    cardRec.NoOfCardVehicleUnitRecords += (UInt16)(cardResponse.receivedData[20]);
                }
                else
                {
                    cardVer = (byte)(cardResponse.receivedData[4] + 1);

                    cardRec.NoOfEventsPerType = cardResponse.receivedData[5];

                    cardRec.NoOfFaultsPerType = cardResponse.receivedData[6];

                    cardRec.ActivityStructureLength = (UInt16)(cardResponse.receivedData[7] << 8);
                    cardRec.ActivityStructureLength += (UInt16)(cardResponse.receivedData[8]);

                    cardRec.NoOfCardVehicleRecords = (UInt16)(cardResponse.receivedData[9] << 8);
                    cardRec.NoOfCardVehicleRecords += (UInt16)(cardResponse.receivedData[10]);

                    cardRec.NoOfCardPlaceRecords = (UInt16)cardResponse.receivedData[11];

                    cardRec.NoOfCalibrationRecords = (UInt16)cardResponse.receivedData[12];
                }
                UInt16 dataLength = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                listDownloadData.AddRange(CreateDownloadTag(EF_APPLICATION_IDENT, false, dataLength));

                byte[] responseData = new byte[dataLength];
                Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, responseData, 0, dataLength);
                listDownloadData.AddRange(responseData);
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Company layout: reads 5 bytes and takes the company activity record count as a 16-bit
        /// value at receivedData[5] and [6]; GetEFCompanyActivityData multiplies this count by 46.
        /// </summary>
        private void GetCompanyCardAppId(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetWorkshopCardAppId");
            status.CurrentDownloadType = DownloadType.EF_APPLICATION_IDENT;

            UInt16 length = CO_EF_APPL_ID_FILE_LEN;

            cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_APPLICATION_IDENT, length, 0);
            if (cardResponse.status && !token.IsCancellationRequested)
            {

                cardVer = (byte)(cardResponse.receivedData[4] + 1);

                cardRec.NoOfCompanyActivityRecords = (UInt16)(cardResponse.receivedData[5] << 8);
                cardRec.NoOfCompanyActivityRecords += (UInt16)(cardResponse.receivedData[6]);

                UInt16 dataLength = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                listDownloadData.AddRange(CreateDownloadTag(EF_APPLICATION_IDENT, false, dataLength));

                byte[] responseData = new byte[dataLength];
                Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, responseData, 0, dataLength);
                listDownloadData.AddRange(responseData);
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Reads the 143-byte identification file in one request. The holder names are copied out
        /// before the status is checked, then the received content is tagged and appended. The
        /// response stays in cardResponse, so GetEFIdentification can read the member state and
        /// card number from it.
        /// </summary>
        private void GetDriverCardId(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetDriverCardId");
            status.CurrentDownloadType = DownloadType.EF_IDENTIFICATION;
            cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_IDENTIFICATION, DRIVER_EF_ID_FILE_LEN, 0);
            byte[] holderName = new byte[35];
            // The driver layout puts the surname at offset 68 (35 bytes) and the first names at
            // offset 104 (35 bytes), with the offsets including the two protocol bytes.
            Array.Copy(cardResponse.receivedData, 104, holderName, 0, 35);
            downloadMetadata.HolderName = System.Text.Encoding.Default.GetString(holderName);
            holderName = new byte[35];
            Array.Copy(cardResponse.receivedData, 68, holderName, 0, 35);
            downloadMetadata.HolderSurname = System.Text.Encoding.Default.GetString(holderName);

            if (cardResponse.status && !token.IsCancellationRequested)
            {
                UInt16 length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                listDownloadData.AddRange(CreateDownloadTag(EF_IDENTIFICATION, false, length));

                holderName = new byte[length];
                Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, holderName, 0, length);
                listDownloadData.AddRange(holderName);
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Workshop identification is 211 bytes; the surname sits at receivedData[140] and the
        /// first names at [176], 35 bytes each, with offsets that include the two protocol bytes.
        /// </summary>
        private void GetWorkshopCardId(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetWorkshopCardId");
            status.CurrentDownloadType = DownloadType.EF_IDENTIFICATION;
            cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_IDENTIFICATION, WORKSHOP_EF_ID_FILE_LEN, 0);
            byte[] holderName = new byte[35];
            Array.Copy(cardResponse.receivedData, 176, holderName, 0, 35);
            downloadMetadata.HolderName = System.Text.Encoding.Default.GetString(holderName);
            holderName = new byte[35];
            Array.Copy(cardResponse.receivedData, 140, holderName, 0, 35);
            downloadMetadata.HolderSurname = System.Text.Encoding.Default.GetString(holderName);

            if (cardResponse.status && !token.IsCancellationRequested)
            {
                UInt16 length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                listDownloadData.AddRange(CreateDownloadTag(EF_IDENTIFICATION, false, length));

                holderName = new byte[length];
                Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, holderName, 0, length);
                listDownloadData.AddRange(holderName);
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Company identification is 139 bytes; only one 35-byte name is taken, from
        /// receivedData[68], and the surname is set to an empty string.
        /// </summary>
        private void GetCompanyCardId(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetWorkshopCardId");
            status.CurrentDownloadType = DownloadType.EF_IDENTIFICATION;
            cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_IDENTIFICATION, COMPANY_EF_ID_FILE_LEN, 0);
            byte[] holderName = new byte[35];
            Array.Copy(cardResponse.receivedData, 68, holderName, 0, 35);
            downloadMetadata.HolderName = System.Text.Encoding.Default.GetString(holderName);
            downloadMetadata.HolderSurname = "";

            if (cardResponse.status && !token.IsCancellationRequested)
            {
                UInt16 length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                listDownloadData.AddRange(CreateDownloadTag(EF_IDENTIFICATION, false, length));

                holderName = new byte[length];
                Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, holderName, 0, length);
                listDownloadData.AddRange(holderName);
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Reads 280 bytes in the first generation or 562 in the second. 280 gives one 240-byte
        /// read and a 40-byte read; 562 gives two 240-byte reads and an 82-byte read. The first
        /// block's tag declares the whole length, and GetEFSpecificConditionsData reads the
        /// signature afterwards.
        /// </summary>
        private void GetDriverCardSpecificCondtions(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetDriverCardSpecificCondtions");

            status.CurrentDownloadType = DownloadType.EF_SPECIFIC_CONDITIONS;
            byte NoOfBlocks, lastBlockBytes;
            byte protocolType = 0x0;

            UInt16 cardLength = gen2 ? DRIVER_EF_G2_SPECIFIC_CONDITIONS_FILE_LEN : DRIVER_EF_SPECIFIC_CONDITIONS_FILE_LEN;
            NoOfBlocks = (byte)(cardLength / CARD_BLOCK_LENGTH);
            lastBlockBytes = (byte)(cardLength % CARD_BLOCK_LENGTH);

            // The do-while always sends at least one full block; both lengths here span more than
            // one block.
            do
            {
                cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_SPECIFIC_CONDITIONS, CARD_BLOCK_LENGTH, protocolType);

                if (cardResponse.status && !token.IsCancellationRequested)
                {
                    UInt16 length = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                    if (protocolType == 0)
                    {
                        listDownloadData.AddRange(CreateDownloadTag(EF_SPECIFIC_CONDITIONS, false, cardLength));
                    }

                    byte[] fileData = new byte[length];
                    Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, length);
                    listDownloadData.AddRange(fileData);
                    protocolType++;
                }
                else
                {
                    DetermineExceptionType(cardResponse, token);
                }
            }
            while (protocolType < NoOfBlocks);

            // The remainder read always runs, continuing the counter from the full blocks;
            // cardLength is reused to hold the remainder's received size.
            cardResponse = cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_SPECIFIC_CONDITIONS, lastBlockBytes, protocolType);
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                cardLength = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);

                byte[] fileData = new byte[cardLength];
                Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, cardLength);
                listDownloadData.AddRange(fileData);
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// The first pass reads two 5-byte records (10 bytes); the second reads records x 5 + 2,
        /// for example 40 records give 202 bytes. Each is one request, tagged with the received
        /// size.
        /// </summary>
        private void GetWorkshopCardSpecificCondtions(ref CardMessage.responseMessage cardResponse, CancellationToken token)
        {
            Trace.WriteLine("GetWorkshopCardSpecificCondtions");
            status.CurrentDownloadType = DownloadType.EF_SPECIFIC_CONDITIONS;
            int length = gen2 ? ((cardRec.NoOfSpecificConditionRecords * WORKSHOP_EF_SPECIFIC_CONDITIONS_LEN) + EF_NEWEST_RECORD_POINTER_LEN) : WORKSHOP_EF_SPECIFIC_CONDITIONS_LEN * 2;
            cardResponse = iCardMsg.SendReadCardFileMessage(iComms, EF_SPECIFIC_CONDITIONS, (UInt16)length, 0);
            if (cardResponse.status && !token.IsCancellationRequested)
            {
                UInt16 noOfBytesOfData = (UInt16)(cardResponse.receivedData.Length - PROTOCOL_OFFSET);
                listDownloadData.AddRange(CreateDownloadTag(EF_SPECIFIC_CONDITIONS, false, noOfBytesOfData));
                byte[] fileData = new byte[noOfBytesOfData];
                Array.Copy(cardResponse.receivedData, PROTOCOL_OFFSET, fileData, 0, noOfBytesOfData);
                listDownloadData.AddRange(fileData);
            }
            else
            {
                DetermineExceptionType(cardResponse, token);
            }
        }

        /// <summary>
        /// Builds the five-byte tag placed before each output piece: file id high and low byte,
        /// then a type byte, then length high and low byte. The type byte is 0 for data or 1 for a
        /// signature, plus 2 in a second-generation pass. For example the second-pass signature of
        /// EF_IDENTIFICATION (0x0520) with 64 bytes gives 05 20 03 00 40.
        /// </summary>
        private List<byte> CreateDownloadTag(UInt16 fileId, bool digSig, UInt16 length)
        {
            List<byte> downloadTag = new List<byte>();
            downloadTag.Add((byte)((fileId & 0xFF00) >> 8));
            downloadTag.Add((byte)((fileId & 0x00FF)));
            downloadTag.Add((byte)(Convert.ToByte(digSig) + (gen2 ? 2 : 0)));
            downloadTag.Add((byte)((length & 0xFF00) >> 8));
            downloadTag.Add((byte)((length & 0x00FF)));

            return downloadTag;
        }

        /// <summary>
        /// Each failed status or cancellation ends here. The raw response bytes are traced as hex
        /// and a CardDownloadException is thrown with no detail, so the trace lines and
        /// status.CurrentDownloadType show which step stopped.
        /// </summary>
        private void DetermineExceptionType(CardMessage.responseMessage response, CancellationToken token)
        {
            Trace.WriteLine("DetermineExceptionType");
            Trace.WriteLine(BitConverter.ToString(response.receivedData));
            throw new CardDownloadException();
        }

        #endregion

        #region IDisposableObject Members

        #region IDisposable Members

        /// <summary>
        /// dispose current mehod
        /// </summary>
        public virtual void Dispose()
        {
            // Runs the clean-up once and suppresses the finalizer; the com port is not touched
            // here, because DoCardDownload releases it itself.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        private void DisposeOfManagedObjects()
        {
        }

        private void DisposeOfUnmanagedObjects()
        {

        }

        /// <summary>
        /// Set on the first Dispose call, so repeated calls, or the finalizer after an explicit
        /// Dispose, do nothing more.
        /// </summary>
        private bool _disposing = false;
        protected virtual void Dispose(bool disposeManagedObjects)
        {
            if (!_disposing)
            {
                _disposing = true;

                // Managed clean-up runs only on an explicit Dispose; the finalizer path passes
                // false.
                if (disposeManagedObjects) DisposeOfManagedObjects();
                DisposeOfUnmanagedObjects();
            }
        }
        #endregion
    }
}
