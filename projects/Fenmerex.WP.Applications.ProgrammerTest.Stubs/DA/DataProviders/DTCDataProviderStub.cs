namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    using System.Collections.Generic;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Libraries.KLine;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.Utils;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
    using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
    using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;

    /// <summary>
    /// DTCDataProvider class
    /// </summary>
    public class DTCDataProviderStub : CommsDisposableObject, IDTCDataProvider
    {
        #region private Members

        /// <summary>
        /// communication object
        /// </summary>
        private IInterfaceComms _boardComms;

        /// <summary>
        /// Kline messge object
        /// </summary>
        private IKLineMessageRoutines _klineRoutine;

        /// <summary>
        /// Status of dtc data code Instance
        /// </summary>
        private DTCSummaryInfo _statusList;

        #endregion
        #region Public Properties

        /// <summary>
        /// NoOfActiveDTCs
        /// </summary>
        public int NoOfActiveDTCs { get; private set; }

        /// <summary>
        /// List of DTC codes
        /// </summary>
        public DTCSummaryInfo StatusList
        {
            get
            {
                return _statusList;
            }
        }

        /// <summary>
        /// Reponse message info
        /// </summary>
        private KlineHeader.responseMesssage _responseMessage = new KlineHeader.responseMesssage();

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public DTCDataProviderStub()
            : base()
        {
            // Open the serial port communications ready for future use
             _boardComms = CommsAllocationManager.RequestComPort(this);
            
        }

        /// <summary>
        ///  Checks if the programming session required and then prepares the 
        ///  tacho to go into DTC mode by calling corresponding Kline messages.
        ///  Returns false if dtc mode is unable to open
        /// </summary>
        /// <param name="programmingSessionRequired"></param>
        public bool OpenDTCMode( bool programmingSessionRequired = false)
        {
            // A new routine object is created on each open, so CloseDTCMode and the read methods
            // fail with a null reference unless an OpenDTCMode overload has run first.
            _klineRoutine = new KLineMessageRoutines();
            // Start Kline Communication 
            _responseMessage = _klineRoutine.StartKlineComms(_boardComms, 6000);
            
                // Wait for response
                _boardComms.Wait(20);

                // if above request is successful then request for session level.
                if (programmingSessionRequired)
                {
                    // The session request is sent only when the comms start succeeded; otherwise
                    // the failed start status is returned unchanged.
                    if (_responseMessage.status)
                    {
                        // The returned status is the session result, so a successful start
                        // followed by a refused session still reports false.
                        _responseMessage = _klineRoutine.StartKlineSession(_boardComms, 0x02, true);

                        // Wait for response
                        _boardComms.Wait(20);
                    }
                }
            return _responseMessage.status;
        }

        /// <summary>
        /// Prepares the tacho to go into DTC mode by starting the Kline communication
        /// </summary>
        /// <returns></returns>
        public bool OpenDTCMode()
        {
            _klineRoutine = new KLineMessageRoutines();
            // Start Kline Communication 
            _responseMessage = _klineRoutine.StartKlineComms(_boardComms, 6000);

            // Wait for response
            _boardComms.Wait(20);
            return _responseMessage.status;
        }

        /// <summary>
        /// closes the dtc mode by sending kline messages
        /// </summary>
        public bool CloseDTCMode(string tacho)
        {
            // Stop the Kline comms
            _responseMessage = _klineRoutine.StopKlineComms(_boardComms);
            return _responseMessage.status;
        }

        /// <summary>
        /// CancelComms CommsDisposableObject interface method to support force
        /// comms cancel/disconnect requests.
        /// </summary>
        public void CancelComms()
        {
            // Disposing releases the comm port, so this object cannot be used after cancelling.
            this.Dispose();
        }

        /// <summary>
        /// Get details and status of the DTC codes
        /// </summary>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public int GetDTCSummary(string tacho)
        {
            // The 2400 and 1324 status read sends a single zero byte; the other tachos overwrite
            // it below with their own option byte.
            int length_input = 1;
            byte[] send_ReadDTCstatus = new byte[length_input];
            byte loopId;
            byte number;

            send_ReadDTCstatus[0] = 0x00;
            byte start_location = 0;

            number = 0;
            // The count is reset before any read, so a failed response returns 0 and leaves
            // _statusList as built by the previous call.
            NoOfActiveDTCs = number;

            if ((tacho == "2400") || (tacho == "1324"))
            {
                _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho, KlineMessage.KlineMessageTypes.DTCReadStatus, send_ReadDTCstatus);
                if (_responseMessage.status)
                {
                    // Should be noOFDTC positive response codes 
                    if (tacho == "2400")
                    {
                        // NumberOfDTC start 0x05.
                        number = _responseMessage.receivedData[5];
                        // Each record is three bytes: two code bytes, then a status byte.
                        // start_location points at the first status byte, so the code bytes sit at
                        // start_location - 2 and - 1. Example for 2400, record 1: code at 9 and
                        // 10, status at 11.
                        start_location = 0x08;
                    }
                    else if (tacho == "1324")
                    {
                        // NumberOfDTC start 0x04.
                        number = _responseMessage.receivedData[4];
                        start_location = 0x07;
                    }

                    // Build the list of DTC codes
                    _statusList = new DTCSummaryInfo(number);
                    // loopId is a byte and number came from one byte, so the loop runs at most 255
                    // times and cannot overflow.
                    for (loopId = 0; loopId < number; loopId++)
                    {
                        // Only store real DTCs not reviewed ones
                        if ((_responseMessage.receivedData[(loopId * 3) + start_location] & 0x60) != 0)
                        {
                            // Just put NoOfActiveDTCs object on the list.. we'll Read the status later
                            _statusList.ListOfDTCAndStatus[NoOfActiveDTCs].groupOfDTC = (_responseMessage.receivedData[(loopId * 3) + (start_location - 2)] << 8);
                            _statusList.ListOfDTCAndStatus[NoOfActiveDTCs].groupOfDTC += _responseMessage.receivedData[(loopId * 3) + (start_location - 1)];
                            _statusList.ListOfDTCAndStatus[NoOfActiveDTCs].statusOfDTC = _responseMessage.receivedData[(loopId * 3) + start_location];
                            NoOfActiveDTCs++;
                        }
                    }
                }
            }
            else
            {
                if (tacho == "Smartach")
                {
                    // The option byte changes the response layout, which the check on
                    // receivedData[3] below relies on.
                    send_ReadDTCstatus[0] = 0x09;
                }
                else
                {
                    send_ReadDTCstatus[0] = 0x08;
                }
                _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho, KlineMessage.KlineMessageTypes.DTCReadNBStatus, send_ReadDTCstatus);
                if (_responseMessage.status)
                {
                    // Determine whether is is a Tx8 or a Tx6, the value returned depends upon the
                    // Dtc status option requested (0x09 or 0x08 - see above)
                    if (_responseMessage.receivedData[3] == (byte)0x06)
                    {
                        // The count is a 16-bit big-endian value. Example: bytes 0x01, 0x02 give
                        // 258.
                        NoOfActiveDTCs = _responseMessage.receivedData[8];
                        NoOfActiveDTCs = NoOfActiveDTCs << 8;
                        NoOfActiveDTCs += _responseMessage.receivedData[9];
                    }
                    else
                    {
                        NoOfActiveDTCs = _responseMessage.receivedData[7];
                        NoOfActiveDTCs = NoOfActiveDTCs << 8;
                        NoOfActiveDTCs += _responseMessage.receivedData[8];
                    }

                    _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho, KlineMessage.KlineMessageTypes.DTCReadNB, send_ReadDTCstatus);
                    if (_responseMessage.status)
                    {
                        // Build the list of DTC codes
                        _statusList = new DTCSummaryInfo(NoOfActiveDTCs);
                        // loopId is a byte, so with more than 255 active codes it wraps to 0 and
                        // the loop never ends.
                        for (loopId = 0; loopId < NoOfActiveDTCs; loopId++)
                        {

                            // Each record is four bytes: a 24-bit big-endian code starting at
                            // offset 7, then a status byte. Example: record 2 uses bytes 15 to 18.
                            _statusList.ListOfDTCAndStatus[loopId].groupOfDTC = (_responseMessage.receivedData[(loopId * 4) + 7] << 16);
                            _statusList.ListOfDTCAndStatus[loopId].groupOfDTC += _responseMessage.receivedData[(loopId * 4) + 8] << 8;
                            _statusList.ListOfDTCAndStatus[loopId].groupOfDTC += _responseMessage.receivedData[(loopId * 4) + 9];
                            _statusList.ListOfDTCAndStatus[loopId].statusOfDTC = _responseMessage.receivedData[(loopId * 4) + 10];
                        }
                    }// responseMessage.status - read codes
                
                }// responseMessage.status - read NoOfActiveDTCs
            }
            // return the number of active DTCs
            return NoOfActiveDTCs;
        }// GetDTCSummary

        /// <summary>
        /// Gets the dtc details like Mm HH DD MM YY
        /// </summary>
        /// <param name="tacho"></param>
        /// <param name="DTCnumber"></param>
        public DTCSummaryInfo GetDTCDetail(string tacho, int DTCnumber)
        {
            // Four bytes are always allocated; the 2400 and 1324 request fills only the first two,
            // leaving the rest zero.
            int length_input = 4;
            byte[] send_ReadDTCstatus = new byte[length_input];
            byte offsetShift;
            offsetShift = 0;

            if ((tacho == "2400") || (tacho == "1324"))
            {
                send_ReadDTCstatus[0] = (byte)(DTCnumber >> 8);
                send_ReadDTCstatus[1] = (byte)(DTCnumber);

                _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho, KlineMessage.KlineMessageTypes.DTCReadStatusCodeNumber, send_ReadDTCstatus);
                if (_responseMessage.status)
                {
                    // The 1324 response is one byte shorter in front, so every offset below moves
                    // back by one.
                    if (tacho == "1324")
                        offsetShift = 1;

                    // The fields are written into the shared _statusList, so GetDTCSummary must
                    // have run before this to create it.
                    _statusList.DTCstatus = _responseMessage.receivedData[8 - offsetShift];
                    _statusList.count = _responseMessage.receivedData[9 - offsetShift];
                    // The seconds byte is shifted right by two before use, for example 0xF0
                    // becomes 60.
                    _statusList.seconds = _responseMessage.receivedData[10 -offsetShift];
                    _statusList.seconds >>= 2;
                    _statusList.minutes = _responseMessage.receivedData[11 - offsetShift];
                    _statusList.hours = _responseMessage.receivedData[12 - offsetShift];
                    _statusList.months = _responseMessage.receivedData[13 - offsetShift];
                    _statusList.days = _responseMessage.receivedData[14 - offsetShift];
                    _statusList.days >>= 2;

                    // The 1324 day value is shifted and then increased by one, unlike the 2400.
                    if (tacho == "1324")
                        _statusList.days+= 1;

                    _statusList.years = _responseMessage.receivedData[15 - offsetShift];
                    // The year is stored as an offset from 1985, for example 38 becomes 2023.
                    _statusList.years += (ushort)1985;
                }

            }
            else
            {
                // The 24-bit code number is sent big-endian, matching how GetDTCSummary assembled
                // it.
                send_ReadDTCstatus[0] = (byte)(DTCnumber >> 16);
                send_ReadDTCstatus[1] = (byte)(DTCnumber >> 8);
                send_ReadDTCstatus[2] = (byte)(DTCnumber);
                if (tacho == "SE5000")
                    send_ReadDTCstatus[3] = 0x01;
                else 
                    send_ReadDTCstatus[3] = 0xff;
                _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho, KlineMessage.KlineMessageTypes.DTCReadCodeNumber, send_ReadDTCstatus);
                if (_responseMessage.status)
                {
                    // A response shorter than 18 bytes cannot hold the time record, so the fields
                    // are zeroed; DTCstatus is left as it was.
                    if (_responseMessage.receivedData.Length < 18)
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
                        if ((tacho == "SE5000") || (tacho == "Smartach"))
                        {
                            // Get status record of specific DTC
                            _statusList.DTCstatus = _responseMessage.receivedData[9];
                            _statusList.count = _responseMessage.receivedData[11];
                            _statusList.seconds = _responseMessage.receivedData[12];
                            _statusList.seconds >>= 2;
                            _statusList.minutes = _responseMessage.receivedData[13];
                            _statusList.hours = _responseMessage.receivedData[14];
                            _statusList.months = _responseMessage.receivedData[15];
                            _statusList.days = _responseMessage.receivedData[16];
                            _statusList.days >>= 2;
                            _statusList.years = _responseMessage.receivedData[17];
                            _statusList.years += (ushort)1985;
                        }
                        else
                        {
                            // Get status record of specific DTC
                            _statusList.DTCstatus = _responseMessage.receivedData[9];
                            _statusList.count = _responseMessage.receivedData[14];
                            //This sentence is to get the rest of the data available on the dtc.
                            DateTimeConversion.TimeStruct timeStruct = new DateTimeConversion.TimeStruct();

                            DateTimeConversion conversion = new DateTimeConversion();
                            // The four bytes 15 to 18 form a big-endian seconds count. Byte 15 is
                            // widened to ulong before its shift by 24, so a top byte of 0x80 or
                            // more does not sign-extend.
                            timeStruct = conversion.DateFromSeconds((ulong)(_responseMessage.receivedData[18]) + (ulong)(_responseMessage.receivedData[17] << 8) + (ulong)(_responseMessage.receivedData[16] << 16) + ((ulong)_responseMessage.receivedData[15] << 24));

                            _statusList.seconds = (byte)timeStruct.seconds;
                            _statusList.minutes = timeStruct.minutes;
                            _statusList.hours = timeStruct.hours;
                            _statusList.days = timeStruct.days;
                            _statusList.months = timeStruct.months;
                            _statusList.years = timeStruct.years;
                        }
                    }// Enough data to build a message
                }// responseMessage.status
            }//RTx8?
            // The same _statusList instance is returned and reused on each call, so callers share
            // and overwrite it.
            return _statusList;
        }// GetDTCDetail

        /// <summary>
        /// clears all the details and status
        /// </summary>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public bool ClearAllDTCs(string tacho)
        {
            // Clear DTC command
            byte[] send_ReadDTCstatus;
            if ((tacho == "2400") || (tacho == "1324"))
            {
                send_ReadDTCstatus = new byte[2];
                // All 0xFF bytes in the code field request that every stored code be cleared: two
                // bytes for the 2400 and 1324, and three for the other types.
                send_ReadDTCstatus[0] = 0xff;
                send_ReadDTCstatus[1] = 0xff;
                _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho, KlineMessage.KlineMessageTypes.DTCClear, send_ReadDTCstatus);
            }
            else
            {
                send_ReadDTCstatus = new byte[3];
                send_ReadDTCstatus[0] = 0xff;
                send_ReadDTCstatus[1] = 0xff;
                send_ReadDTCstatus[2] = 0xff;
                _responseMessage = _klineRoutine.DtcControl(_boardComms, tacho, KlineMessage.KlineMessageTypes.DTCClearNB, send_ReadDTCstatus);
            }

            // Return status of DtcControl
            return _responseMessage.status;
        }// ClearAllDTCs

        /// <summary>
        /// Get VIN from Tacho Memory
        /// </summary>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public string GetVinFromTacho(string tacho)
        {
            string vin;
            try
            {
                // VIN
                FormatDisplayAnnex1bParameters VINparam = new FormatDisplayAnnex1bParameters();
                //Get VIN
                vin = VINparam.FormatVin(_boardComms, tacho);
            }
            catch (System.Exception)
            {
                // The line is closed before rethrowing so a failed read does not leave the tacho
                // in DTC mode; a failure in the close itself replaces the original exception.
                CloseDTCMode(tacho);
                throw;
            }
            return vin;
        }// GetVinFromTacho

        /// <summary>
        /// Disposes of the managed objects
        /// </summary>

        protected override void DisposeOfManagedObjects()
        {
            // CommsDisposableObject tidyup
            base.DisposeOfManagedObjects();
        } // DisposeOfManagedObjects 


        protected override void DisposeOfUnmanagedObjects()
        {
            // CommsDisposableObject tidyup
            base.DisposeOfUnmanagedObjects();

        } // DisposeOfUnmanagedObjects
    }
}
