/*
 * Runs diagnostic trouble code sessions with a tachograph over the port that the constructor
 * requests from the comms allocation manager. OpenDTCMode starts K-line comms, and optionally a
 * programming session. It also creates the message routines that every later call uses, so it must
 * run before GetDTCSummary, GetDTCDetail, ClearAllDTCs or CloseDTCMode. Each request goes through
 * DtcControl with a tacho name that picks both the message type and the reply byte layout: "2400",
 * "2200" and "1324" take one path, and every other name takes the other. GetDTCSummary rebuilds
 * the shared summary object, which GetDTCDetail then fills with one code's status, count and time
 * fields.
 */
using System;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class DTCDataProvider : CommsDisposableObject, IDTCDataProvider
    {
        /// <summary>
        /// The port handle is obtained once in the constructor and passed to every K-line routine
        /// call.
        /// </summary>
        private IInterfaceComms _boardComms;
        /// <summary>
        /// OpenDTCMode creates this, and it is null until then, so every other DTC method relies on
        /// OpenDTCMode having run first.
        /// </summary>
        private IKLineMessageRoutines _klineRoutine;

        /// <summary>
        /// GetDTCSummary builds this and GetDTCDetail then changes it in place, so StatusList
        /// returns the same object that the detail calls keep overwriting.
        /// </summary>
        private DTCSummaryInfo _statusList;
        /// <summary>
        /// On the 2400/2200/1324 path this counts only the entries whose status passed the mask; on
        /// other tachos it is the count the tacho reports.
        /// </summary>
        public int NoOfActiveDTCs { get; private set; }

        public DTCSummaryInfo StatusList
        {
            get
            {
                return _statusList;
            }
        }
        
        /// <summary>
        /// Holds the reply of the most recent K-line call; each method overwrites it and then reads
        /// status and receivedData from it.
        /// </summary>
        private responseMesssage _responseMessage = new responseMesssage();
        //Constructor
        public DTCDataProvider()
        {
            _boardComms = this.CommsAllocationManager.RequestComPort(this);
        }

        //Open DTC Mode Session on the tacho
        public bool OpenDTCMode()
        {
            // A new routines object is created for each session, so state from an earlier session
            // is dropped.
            _klineRoutine = new KLineMessageRoutines();
            // If the start fails, status is false and that is what the method returns; the 20 wait
            // runs either way.
            _responseMessage = _klineRoutine.StartKlineComms(_boardComms, 6000);
            _boardComms.Wait(20);
            return _responseMessage.status;
        }

        /// <summary>
        /// A call written as OpenDTCMode() binds to the parameterless overload, because C# prefers
        /// a candidate that needs no omitted optional argument; this overload is reached only when
        /// a bool is passed explicitly.
        /// </summary>
        public bool OpenDTCMode(bool programmingSessionRequired = false)
        {
            _klineRoutine = new KLineMessageRoutines();
            _responseMessage = _klineRoutine.StartKlineComms(_boardComms, 6000);
            _boardComms.Wait(20);

            if (programmingSessionRequired)
            {
                if(_responseMessage.status)
                {
                    // The programming session (0x02) is tried only after comms started. Its reply
                    // replaces the start reply, so the result reflects the session request.
                    _responseMessage = _klineRoutine.StartKlineSession(_boardComms, 0x02, true);
                    _boardComms.Wait(20);
                }
            }

            return _responseMessage.status;
        }

        //Close DTC Mode session on the tacho
        public bool CloseDTCMode(string tacho)
        {
            // Uses the routines created by OpenDTCMode.
            _responseMessage = _klineRoutine.StopKlineComms(_boardComms);
            return _responseMessage.status;
        }

        public void CancelComms()
        {
            Dispose();
        }
        
        //Read DTC summery, all of the stored DTC with their status
        public int GetDTCSummary(string tacho)
        {
            byte[] parameterRecord = new byte[1];
            parameterRecord[0] = 0x00;
            byte totalReceivedBytes;
            byte availableListSize = 0;
            byte startByte = 0;

            // Reset first so that a failed request on the 2400/2200/1324 path returns 0.
            NoOfActiveDTCs = 0;

            if (tacho == "2400" || tacho == "2200" || tacho == "1324")
            {
                // One request by severity with parameter 0x00; the reply carries the list size
                // followed by three-byte entries.
                _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho, KlineMessage.KlineMessageTypes.READ_OIL_NO_MEMORY_ERRORS_BY_SEVERITY, parameterRecord);
                if (_responseMessage.status)
                {
                    // 2400 and 2200 replies hold the list size at byte 5 and the first status at
                    // byte 8; 1324 replies sit one byte earlier.
                    if (tacho == "2400" || tacho == "2200")
                    {
                        availableListSize = _responseMessage.receivedData[5];
                        startByte = 8;
                    }
                    else
                    {
                        availableListSize = _responseMessage.receivedData[4];
                        startByte = 7;
                    }

                    _statusList = new DTCSummaryInfo(availableListSize);

                    for (totalReceivedBytes = 0; totalReceivedBytes < (availableListSize); totalReceivedBytes++)
                    {
                        //Check DTC status Bit6(Current or Inactive Failure) and bit7(Active Failure)
                        if ((_responseMessage.receivedData[(totalReceivedBytes * 3) + startByte] & (3 << 5)) != 0)
                        {
                            // Each entry is code high byte, code low byte, then status. The mask 3
                            // << 5 (0x60) keeps entries with either of those two status bits set,
                            // and they are packed from index 0. With startByte 8, entry 1 has its
                            // status at 11 and its code at 9 and 10.
                            _statusList.ListOfDTCAndStatus[NoOfActiveDTCs].groupOfDTC = (_responseMessage.receivedData[(totalReceivedBytes * 3) + (startByte - 2)]) << 8;
                            _statusList.ListOfDTCAndStatus[NoOfActiveDTCs].groupOfDTC += (_responseMessage.receivedData[(totalReceivedBytes * 3) + startByte - 1]);
                            _statusList.ListOfDTCAndStatus[NoOfActiveDTCs].statusOfDTC = _responseMessage.receivedData[(totalReceivedBytes * 3) + (startByte)];
                            NoOfActiveDTCs++;
                        }
                    }
                }
            }
            else
            {
                // The same status-mask parameter goes into both requests below: 0x09 for Smartach
                // and 0x08 for any other tacho outside the first group.
                if (tacho == "Smartach")
                    parameterRecord[0] = 0x09; // Read all DTC's
                else
                    parameterRecord[0] = 0x08;

                // This first request returns only how many codes match, as a big-endian 16-bit
                // count.
                _responseMessage = _klineRoutine.DtcControl(
                    _boardComms, tacho,
                    KlineMessage.KlineMessageTypes.READ_OIL_NO_MEMORY_ERRORS_BY_STATUS, parameterRecord);

                if (_responseMessage.status)
                {
                    if (_responseMessage.receivedData[3] == 0x06) // 0x06: response
                    {
                        // When byte 3 is 0x06 the count is at bytes 8 and 9, otherwise at 7 and 8;
                        // for example, bytes 0x01 0x02 give 258.
                        NoOfActiveDTCs = _responseMessage.receivedData[8];
                        NoOfActiveDTCs <<= 8;
                        NoOfActiveDTCs += _responseMessage.receivedData[9];
                    }
                    else
                    {
                        NoOfActiveDTCs = _responseMessage.receivedData[7];
                        NoOfActiveDTCs <<= 8;
                        NoOfActiveDTCs += _responseMessage.receivedData[8];
                    }
                    // The second request returns the matching codes. If it fails, the count from
                    // the first reply is still returned and StatusList keeps its earlier contents.
                    _responseMessage = _klineRoutine.DtcControl(
                        _boardComms, tacho,
                        KlineMessage.KlineMessageTypes.REPORT_NO_MEMORY_DTC_BY_STATUS, parameterRecord);

                    if (_responseMessage.status)
                    {
                        // Every reported entry is stored in reply order, with no status filter.
                        _statusList = new DTCSummaryInfo(NoOfActiveDTCs);
                        for (totalReceivedBytes = 0; totalReceivedBytes < (NoOfActiveDTCs); totalReceivedBytes++)
                        {
                            // Entries are four bytes each, starting at byte 7: a three-byte
                            // big-endian code, then the status. Entry 1 reads its code from bytes
                            // 11 to 13 and its status from byte 14.
                            _statusList.ListOfDTCAndStatus[totalReceivedBytes].groupOfDTC = (_responseMessage.receivedData[(totalReceivedBytes * 4) + 7]) << 16;
                            _statusList.ListOfDTCAndStatus[totalReceivedBytes].groupOfDTC += (_responseMessage.receivedData[(totalReceivedBytes * 4) + 8]) << 8;
                            _statusList.ListOfDTCAndStatus[totalReceivedBytes].groupOfDTC += (_responseMessage.receivedData[(totalReceivedBytes * 4) + 9]);
                            _statusList.ListOfDTCAndStatus[totalReceivedBytes].statusOfDTC = _responseMessage.receivedData[(totalReceivedBytes * 4) + 10];
                        }
                    }
                }
            }
            return NoOfActiveDTCs;
        }

        //Get DTC details for each of the DTC
        public DTCSummaryInfo GetDTCDetail(string tacho, int DTCnumber)
        {
            // Four bytes are allocated, but the older tachos set only the first two and leave the
            // rest zero.
            byte[] parameterRecord = new byte[4];
            byte startAddr = 0;

            if (tacho == "2400" || tacho == "2200" || tacho == "1324")
            {
                // The DTC number is split big-endian into two bytes, and the masks drop any bits
                // above 16.
                parameterRecord[0] = Convert.ToByte((DTCnumber & 0xFF00) >> 8);
                parameterRecord[1] = Convert.ToByte((DTCnumber & 0xFF));
                _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho,
                    KlineMessage.KlineMessageTypes.READ_DATA_BOOK, parameterRecord);

                if (_responseMessage.status)
                {
                    if (tacho == "1324")
                        startAddr = 1;

                    // Writes into the object GetDTCSummary created, so a successful summary must
                    // come first. With startAddr 1, every 1324 field is read one byte earlier.
                    _statusList.DTCstatus = _responseMessage.receivedData[8 - (startAddr)];//DTC Status
                    _statusList.count = _responseMessage.receivedData[9 - (startAddr)];//count
                    _statusList.seconds = _responseMessage.receivedData[10 - (startAddr)];
                    // Seconds and days come shifted left by two in the reply; a raw 0x3C gives 15
                    // seconds.
                    _statusList.seconds = (byte)(_statusList.seconds >> 2);
                    _statusList.minutes = _responseMessage.receivedData[11 - (startAddr)];
                    _statusList.hours = _responseMessage.receivedData[12 - (startAddr)];
                    _statusList.months = _responseMessage.receivedData[13 - (startAddr)];
                    _statusList.days = _responseMessage.receivedData[14 - (startAddr)];
                    _statusList.days = (byte)(_statusList.days >> 2);

                    if (tacho == "1324")
                    {
                        // On 1324, days are one lower than on the other two models, so one is
                        // added after the shift.
                        _statusList.days = (byte)(_statusList.days + 1);
                    }

                    _statusList.years = _responseMessage.receivedData[15 - (startAddr)];
                    // Years are stored as an offset from 1985.
                    _statusList.years = _statusList.years + 1985;
                }
            }
            else
            {
                // Other tachos take a three-byte big-endian DTC number, the same width as the
                // codes from the summary.
                parameterRecord[0] = Convert.ToByte((DTCnumber & 0xFF0000) >> 16);
                parameterRecord[1] = Convert.ToByte((DTCnumber & 0xFF00) >> 8);
                parameterRecord[2] = Convert.ToByte((DTCnumber & 0xFF));
                //Report DTC reason for all most recently manifested DTC
                if (tacho == "SE5000" || tacho == "SE5000_Connekt")
                    parameterRecord[3] = 0x01;
                else
                    parameterRecord[3] = 0xFF;

                _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho,
                    KlineMessage.KlineMessageTypes.REPORT_DTC_SNAPSHOT_BY_DTC_NUMBER, parameterRecord);
                if (_responseMessage.status)
                {
                    // Smartach shares the SE5000 reply layout even though its request sent 0xFF.
                    bool se5000Layout = tacho == "SE5000" || tacho == "SE5000_Connekt" || tacho == "Smartach";
                    // Replies too short to hold the snapshot fields carry no snapshot. The time fields are zeroed,
                    // while DTCstatus keeps its earlier value.
                    if (_responseMessage.receivedData.Length < (se5000Layout ? 18 : 19))
                    {
                        _statusList.count = 0;
                        _statusList.seconds = 0;
                        _statusList.minutes = 0;
                        _statusList.hours = 0;
                        _statusList.months = 0;
                        _statusList.days = 0;
                        _statusList.years = 0;
                    }
                    else
                    {
                        // SE5000 layout: status at 9, count at 11, then packed time bytes 12 to
                        // 17, decoded as on the older path.
                        if (se5000Layout)
                        {
                            _statusList.DTCstatus = _responseMessage.receivedData[9];//DTC Status
                            _statusList.count = _responseMessage.receivedData[11];//count
                            _statusList.seconds = _responseMessage.receivedData[12];
                            _statusList.seconds = (byte)(_statusList.seconds >> 2);
                            _statusList.minutes = _responseMessage.receivedData[13];
                            _statusList.hours = _responseMessage.receivedData[14];
                            _statusList.months = _responseMessage.receivedData[15];
                            _statusList.days = _responseMessage.receivedData[16];
                            _statusList.days = (byte)(_statusList.days >> 2);
                            _statusList.years = _responseMessage.receivedData[17];
                            _statusList.years = _statusList.years + 1985;
                        }
                        else
                        {
                            // Other tachos put the count at 14 and the time as big-endian 32-bit
                            // seconds in bytes 15 to 18, which DateFromSeconds converts; bytes 00
                            // 00 01 00 give 256 seconds.
                            _statusList.DTCstatus = _responseMessage.receivedData[9];
                            _statusList.count = _responseMessage.receivedData[14];

                            DateTimeConversion unixTime = new DateTimeConversion();
                            var timeIncident = new Fenmerex.WP.Common.Services.Libraries.DateTimeConversion.DateTimeConversion.TimeStruct();
                            // The top byte is cast to uint before the 24-bit shift, so values of
                            // 0x80 and above stay positive rather than becoming a negative int.
                            timeIncident = unixTime.DateFromSeconds((ulong)(_responseMessage.receivedData[18] + (_responseMessage.receivedData[17] << 8) + (_responseMessage.receivedData[16] << 16) + ((uint)_responseMessage.receivedData[15] << 24)));
                            _statusList.seconds = timeIncident.seconds;
                            _statusList.minutes = timeIncident.minutes;
                            _statusList.hours = timeIncident.hours;
                            _statusList.days = timeIncident.days;
                            _statusList.months = timeIncident.months;
                            _statusList.years = timeIncident.years;
                        }
                    }

                }
            }
            // Returned whether or not the request succeeded; a failed request leaves the previous
            // values in place.
            return _statusList;
        }

        //Clear all stored DTC
        public bool ClearAllDTCs(string tacho)
        {
            byte[] parameterRecord;

            if (tacho == "2400" || tacho == "2200" || tacho == "1324")
            {
                // The older tachos clear with a two-byte all-0xFF group and the others with a
                // three-byte one, matching their DTC number widths.
                parameterRecord = new byte[2];
                parameterRecord[0] = 0xFF;
                parameterRecord[1] = 0xFF;
                _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho,
                    KlineMessage.KlineMessageTypes.CLEAR_OIL_NO_MEMORY_ERRORS, parameterRecord);
            }
            else
            {
                parameterRecord = new byte[3];
                parameterRecord[0] = 0xFF;
                parameterRecord[1] = 0xFF;
                parameterRecord[2] = 0xFF;

                _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho,
                    KlineMessage.KlineMessageTypes.CLEAR_NO_MEMORY_DTC, parameterRecord);
            }
            // Reports only the status of the clear request.
            return _responseMessage.status;

        }

        //Read VIN number from the tacho.
        /// <summary>
        /// Get the vehicle identification number from the Tacho (0x09, 0x02)
        /// </summary>
        /// <returns>VIN as a string</returns>
        public string GetVinFromTacho(string tacho)
        {
            string vin;

            try
            {
                var formatDisplayAnnex1BParameters = new FormatDisplayAnnex1bParameters();
                // The VIN is read through the board port directly, not through the K-line
                // routines.
                vin = formatDisplayAnnex1BParameters.FormatVin(_boardComms,  tacho);
            }
            catch (Exception)
            {
                // Any failure ends the DTC session before rethrowing, and the bare throw keeps the
                // original stack trace.
                CloseDTCMode(tacho);
                throw;
            }

            return vin;
        }

        /// <summary>
        /// Dispose of managed resources
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Dispose of unmanaged resources
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

    }
}
