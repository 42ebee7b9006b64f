/*
 * Drives a save of legal and CAN tachograph parameters over a K-line connection, using the two
 * parameter lists that callers set through LegalParams and CANParams. SaveAllActiaParams opens the
 * line and a session when needed, sends the legal values and then the CAN values, runs the pairing
 * routine only if both succeed, and always closes the session and the line afterwards. The open
 * and closed state lives in the shared IReadModifyComms object, which InitComms and StopComms both
 * read and update. WriteLegalParams and WriteCANParams are also public and can be called on a line
 * that is already open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class ReadModifyActiaParametersStub
    {
        #region Constants

        private const byte Analogue_RDI_Response = 123;
        /// <summary>
        /// Passed as the last argument of every legal and CAN write. The value does not change with
        /// the tacho type.
        /// </summary>
        private const byte Digital_RDI_Response = 110;

        #endregion

        #region Member Variables
        private readonly ITachoType _tachoType;

        private IInterfaceComms _interfaceComms;

        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// This object comes from the caller. InitComms and StopComms set its CommsOpen and
        /// SaveInitialised flags, so the caller can see the line state after a save.
        /// </summary>
        private IReadModifyComms _commsState;

        /// <summary>
        /// Read from the current thread's culture each time it is used. The odometer string is
        /// therefore cleaned with whichever decimal separator is active at the moment of the write.
        /// </summary>
        private string DecimalDelimiter
        {
            get { return Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }

        private IKLineMessageRoutines _kLine = new KLineMessageRoutines();
        private FormatSendAnnex1bParameters _legalParams = new FormatSendAnnex1bParameters();
        private FormatSendCANParameters _canParams = new FormatSendCANParameters();
        /// <summary>
        /// Both lists start empty and can be replaced through LegalParams and CANParams. A save
        /// uses whichever lists are set when it is called.
        /// </summary>
        private List<ReadModify> _LegalParamValues = new List<ReadModify>();
        private List<ReadModify> _CANParamValues = new List<ReadModify>();

        #endregion
        #region Constructor

        public ReadModifyActiaParametersStub(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
        {
            _tachoType = tachoType;
            _fingerprint = fingerprint;
            _interfaceComms = interfaceComms;
            _commsState = commsState;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Writes only when at least one legal or CAN entry is dirty. StopComms always runs in
        /// finally, so a save closes the session and the line even when nothing is written.
        /// SyleliaException reaches the caller; other exceptions are logged and return false.
        /// </summary>
        public bool SaveAllActiaParams()
        {
            bool retVal = true;
            bool IsDirty = false;

            try
            {
                // InitComms opens the line only if it is closed, and it always starts session 2.
                // It never sets SaveInitialised, and StopComms clears it at the end of every save.
                if(!_commsState.SaveInitialised)
                {
                    InitComms();
                }
                // These loops only set the flag. When any entry is dirty, the writes below send
                // every value in both lists, including the unchanged ones.
                for(int i=0; i<_LegalParamValues.Count; i++)
                {
                    if(_LegalParamValues[i].IsDirty)
                    {
                        IsDirty = true;
                    }
                }
                for(int i=0; i<_CANParamValues.Count; i++)
                {
                    if(_CANParamValues[i].IsDirty)
                    {
                        IsDirty = true;
                    }
                }
                
                if(IsDirty)
                {
                    // A failed legal write makes the result false but does not stop the CAN write;
                    // pairing runs only when both writes succeeded.
                    if(!WriteLegalParams(_LegalParamValues))
                    {
                        Debug.WriteLine("SAVE ALL ACTIA METHOD ERROR:: Error saving legal params");
                        retVal = false;
                    }
                    if (!WriteCANParams(_CANParamValues))
                    {
                        Debug.WriteLine("SAVE ALL ACTIA METHOD ERROR:: Error saving CAN params");
                        retVal = false;
                    }

                    // Pairing runs after both write groups, and its SyleliaCommunicationException goes
                    // to the caller.
                    if (retVal)
                    {
                        SmartachPairSender();
                    }
                }
            }
            catch(SyleliaException)
            {
                throw;
            }
            catch(Exception ex)
            {
                Debug.WriteLine("SAVE ALL ACTIA METHOD ERROR:: " + ex.Message);
                retVal = false;
            }
            finally
            {
                // StopComms checks each K-line reply. If one fails, the exception is thrown from
                // finally and replaces both the return value and any exception already being
                // handled.
                StopComms();
            }
            return retVal;
        }

        /// <summary>
        /// Writes each legal value in a fixed order and returns false at the first step the unit
        /// rejects, so later values are not sent. Conversions throw FormatException or
        /// OverflowException for values that are not numbers or do not fit; only SyleliaException is
        /// caught here, and it is rethrown with the same error code.
        /// </summary>
        public bool WriteLegalParams(List<ReadModify> ParamValues)
        {
            bool retVal = true;
            try
            {
                #region KFactor
                // Each Format call takes the line, the tacho name id, the value and the expected
                // response byte. A false return ends the sequence at that step.
                retVal = _legalParams.FormatKfactor(_interfaceComms, Convert.ToUInt16(ReadModify.Utility.ExtractParameterValueAsString(ParamValues, ReadModifyParameterType.KFactor)), _tachoType.TachoNameId, Digital_RDI_Response);
                if (!retVal)
                    return false;
                #endregion

                #region Time and Date

                // The day, month and year strings are joined in that order with single spaces, and
                // FormatTimeDate receives the joined string.
                string dateandtime = ExtractVal(ParamValues, ReadModifyParameterType.Date) + ' ' + ExtractVal(ParamValues, ReadModifyParameterType.Month) + ' ' + ExtractVal(ParamValues, ReadModifyParameterType.Year);
                retVal = _legalParams.FormatTimeDate(_interfaceComms, dateandtime, _tachoType.TachoNameId, Digital_RDI_Response);
                if (!retVal)
                    return false;

                #endregion

                #region Odometer

                // Both the culture's decimal separator and commas are removed, and the digits
                // after the separator are kept. Under a "." culture, "12,345.6" becomes "123456"
                // and is sent as 123456.
                string ODO = ExtractVal(ParamValues, ReadModifyParameterType.Odometer).Replace(DecimalDelimiter, "");
                ODO = ODO.Replace(",", "");
                retVal = _legalParams.FormatOdometer(_interfaceComms, Convert.ToUInt32(ODO), _tachoType.TachoNameId, Digital_RDI_Response);
                if (!retVal)
                    return false;

                #endregion

                #region LFactor
                retVal = _legalParams.FormatLFactor(_interfaceComms, Convert.ToUInt16(ExtractVal(ParamValues, ReadModifyParameterType.LFactor)), _tachoType.TachoNameId, Digital_RDI_Response);
                if (!retVal)
                    return false;
                #endregion

                #region WFactor

                retVal = _legalParams.FormatWfactor(_interfaceComms, Convert.ToUInt16(ExtractVal(ParamValues, ReadModifyParameterType.WFactor)), _tachoType.TachoNameId, Digital_RDI_Response);
                if (!retVal)
                    return false;

                #endregion

                #region TyreSize
                // Tyre size, the next calibration date, registration nation, registration number
                // and VIN are passed on as strings and are not converted here.
                retVal = _legalParams.FormatTyreSize(_interfaceComms, ReadModify.Utility.ExtractParameterValueAsString(ParamValues, ReadModifyParameterType.TyreSize), _tachoType.TachoNameId, Digital_RDI_Response);
                if (!retVal)
                    return false;
                #endregion

                #region Next Calibration Date

                retVal = _legalParams.FormatNextCalDate(_interfaceComms, ExtractVal(ParamValues, ReadModifyParameterType.NextCalibrationDate), _tachoType.TachoNameId, Digital_RDI_Response);
                if (!retVal)
                    return false;

                #endregion

                #region Speed Authorised

                retVal = _legalParams.FormatSpeedAuthorised(_interfaceComms, Convert.ToUInt16(ExtractVal(ParamValues, ReadModifyParameterType.SpeedAuthorised)), _tachoType.TachoNameId, Digital_RDI_Response);
                if (!retVal)
                    return false;

                #endregion

                #region Vehicle Registration Nation

                retVal = _legalParams.FormatVehRegNation(_interfaceComms, ExtractVal(ParamValues, ReadModifyParameterType.VRN), _tachoType.TachoNameId, Digital_RDI_Response);
                if (!retVal)
                    return false;

                #endregion

                #region Vehicle Registration Number

                retVal = _legalParams.FormatVrn(_interfaceComms, ExtractVal(ParamValues, ReadModifyParameterType.VehicleRegNumber), _tachoType.TachoNameId, Digital_RDI_Response);
                if (!retVal)
                    return false;

                #endregion

                #region Vehicle Identification No

                // The VIN write is the final step, so its result becomes the method's result.
                retVal = _legalParams.FormatVin(_interfaceComms, ExtractVal(ParamValues, ReadModifyParameterType.VIN), _tachoType.TachoNameId, Digital_RDI_Response);

                #endregion

                return retVal;
            }
            catch (SyleliaException sre)
            {
                Debug.WriteLine("WRITE LEGAL PARAMS ERROR:: " + sre.ErrorCode);
                throw new SyleliaException(sre.ErrorCode);
            }
        }

        private static ushort ValueToDoubleToUShort(string value)
        {
            double d = Convert.ToDouble(value);
            d = Math.Round(d * 1000);
            return (ushort)d;
        }

        /// <summary>
        /// Sends pulses-per-revolution and then the speed input type. An SyleliaException is
        /// logged and gives false, as does a step the unit rejects.
        /// </summary>
        public bool WriteCANParams(List<ReadModify> ParamValues)
        {
            bool dataExchangeSuccessful = true;
            // Only SyleliaException is caught here. Conversion errors from ValueToDoubleToUShort
            // or ValueToByte leave the method, and SaveAllActiaParams logs them and returns false.
            try
            {
                #region Pulses Per Revolution
                dataExchangeSuccessful = _canParams.FormatPulsesPerRevOutputShaft(_interfaceComms, _tachoType.TachoNameId, ValueToDoubleToUShort(ExtractVal(ParamValues, ReadModifyParameterType.PulsesPerRevolution)), Digital_RDI_Response);
                if (!dataExchangeSuccessful)
                    return false;
                #endregion
                #region Speed In
                // The speed input is looked up as a whole entry, and ReadModifyValueListHelperStub
                // turns it into a value string. That string must parse as a byte from 0 to 255, or
                // Convert.ToByte throws.
                ReadModify changedRMParam = ReadModify.Utility.ExtractParameter(ParamValues, ReadModifyParameterType.SpeedInputSCL);
                string SpeedIn = ReadModifyValueListHelperStub.ValueFromValueList(changedRMParam);

                dataExchangeSuccessful = _canParams.FormatCANType(_interfaceComms, _tachoType.TachoNameId, ValueToByte(SpeedIn), Digital_RDI_Response);
                #endregion
            }
            catch (SyleliaException sre)
            {
                Debug.WriteLine("WRITE CAN PARAMS ERROR:: " + sre.Message);
                dataExchangeSuccessful = false;
            }
            return dataExchangeSuccessful;
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Pairing runs as two routine-control steps, then restarts Digital tester present.
        /// ASOStart polls with 300 ms between tries and Value_03 with 3000 ms. If either step
        /// throws, the steps after it do not run.
        /// </summary>
        private void SmartachPairSender()
        {
            ResponseMesssage(KlineRoutineControlTypes.ASOStart, 300);
            ResponseMesssage(KlineRoutineControlTypes.Value_03, 3000);
            _interfaceComms.Wait(300);
            _kLine.StartTesterPresent(_interfaceComms, KLineMessageRoutines.Test.Digital);
            _interfaceComms.Wait(100);
        }

        /// <summary>
        /// Waits waitPeriod ms before each try and sends the request again for as long as reply
        /// byte 4 is 127 and byte 6 is 33. Any other reply ends the loop. The reply must hold at
        /// least seven bytes, or the indexing throws.
        /// </summary>
        private void ResponseMesssage(KlineRoutineControlTypes controlType, int waitPeriod)
        {
            byte controlStatus, nackResponse;

            KlineHeader.responseMesssage pairSensorResponse;
            do
            {
                _interfaceComms.Wait(waitPeriod);
                pairSensorResponse = _kLine.PairSensorDigital(_interfaceComms, controlType, new CancellationTokenSource().Token);
                controlStatus = pairSensorResponse.receivedData[4];
                nackResponse = pairSensorResponse.receivedData[6];
                if (controlStatus == 127 && nackResponse == 33)
                {
                }
                else
                {
                    break;
                }
            } while (true);

            // Any final status other than 113 is turned into an SyleliaCommunicationException, so the
            // pairing steps after this one do not run.
            if (controlStatus != 113)
                throw new SyleliaCommunicationException(_kLine.DetermineKlineResponseError(pairSensorResponse, true));
        }

        /// <summary>
        /// When CommsOpen is already set, this goes straight to starting session 2. Otherwise
        /// CheckForException throws on a failed start before CommsOpen is set, so the flag stays
        /// false.
        /// </summary>
        private void InitComms()
        {
            KlineHeader.responseMesssage result;
            if (!_commsState.CommsOpen)
            {
                result = _kLine.FastStartKlineComms(_interfaceComms, 6000);
                _kLine.CheckForException(result);
                _commsState.CommsOpen = true;
            }

            KlineHeader.responseMesssage sessionResult = _kLine.StartKlineSession(_interfaceComms, 2, true);
            _kLine.CheckForException(sessionResult);
        }

        /// <summary>
        /// Undoes InitComms in reverse order: session 4, clear SaveInitialised, stop tester
        /// present, stop the line, clear CommsOpen. It does not check the flags first. If a check
        /// throws part way through, the flags not yet reached keep their old values.
        /// </summary>
        private void StopComms()
        {
            KlineHeader.responseMesssage result;
            KlineHeader.responseMesssage sessionResult = _kLine.StartKlineSession(_interfaceComms, 4, true);
            _kLine.CheckForException(sessionResult);
            _interfaceComms.Wait(20);
            _commsState.SaveInitialised = false;

            _kLine.StopTesterPresent();
            _interfaceComms.Wait(20);
            result = _kLine.StopKlineComms(_interfaceComms);
            _kLine.CheckForException(result);
            _interfaceComms.Wait(20);
            _commsState.CommsOpen = false;
        }

        #region Extract Helpers
        private string ExtractVal(List<ReadModify> readModifyParams, ReadModifyParameterType paramType)
        {
            return ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, paramType);
        }

        #endregion

        #region Conversions
        private static ushort ValueToUShort(string value)
        {
            return Convert.ToUInt16(value);
        }

        private static byte ValueToByte(string value)
        {
            return Convert.ToByte(value);
        }
        #endregion
        #endregion

        public enum ParamTypes
        {
            LegalParams,
            CANParams
        }

        /// <summary>
        /// The setter stores the caller's list object itself. Changes the caller later makes to
        /// that list are seen by the next save.
        /// </summary>
        public List<ReadModify> LegalParams
        {
            get
            {
                return _LegalParamValues;
            }
            set
            {
                _LegalParamValues = value;
            }
        }

        public List<ReadModify> CANParams
        {
            get
            {
                return _CANParamValues;
            }
            set
            {
                _CANParamValues = value;
            }
        }
    }
}
