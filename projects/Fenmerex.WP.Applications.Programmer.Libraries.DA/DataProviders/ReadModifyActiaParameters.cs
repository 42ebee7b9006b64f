/*
 * Writes edited tachograph parameters back over a K-line link and then runs a sensor pairing
 * sequence. SaveAllActiaParams is the entry point. It opens comms through InitComms when the
 * shared IReadModifyComms state says a save is not yet initialised, then checks the legal and CAN
 * lists for any dirty entry. If one exists, it writes the whole legal list, then the whole CAN
 * list, and pairs only when both succeed. Each writer pulls values from its list by parameter type
 * and hands them one at a time to a formatter, stopping at the first one that fails. StopComms
 * runs at the end in every case and clears the shared open and initialised flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class ReadModifyActiaParameters
    {
        private const byte Analogue_RDI_Response = 0x7B;      // "{" for analogue rdi's
        private const byte Digital_RDI_Response = 0x6E;       // "n" for digital rdi's

        /// <summary>
        /// Read from the current thread's culture on each access, so the separator stripped from
        /// the odometer follows whatever culture the writing thread has at that moment.
        /// </summary>
        private string DecimalDelimiter
        {
            get { return Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }

        /// <summary>
        /// The list SaveAllActiaParams scans for dirty entries and passes to WriteLegalParams;
        /// assigning a new list replaces what the next save writes.
        /// </summary>
        public List<ReadModify> LegalParams
        {
            get { return _LegalParamValues; }
            set { _LegalParamValues = value; }
        }

        /// <summary>
        /// Same role as LegalParams, for the values written by WriteCANParams.
        /// </summary>
        public List<ReadModify> CANParams
        {
            get { return _CANParamValues; }
            set { _CANParamValues = value; }
        }

        public enum ParamTypes
        {
            LegalParams,
            CANParams
        }

        #region Data Members

        private readonly ITachoType _tachoType;

        // ReSharper disable InconsistentNaming
        private IInterfaceComms _interfaceComms;

        private readonly IKLineFingerprint _fingerprint;
        // ReSharper restore InconsistentNaming

        private IReadModifyComms _commsState;

        /// <summary>
        /// Each instance builds its own K-line routines; the tester-present started during pairing
        /// is stopped through this same object in StopComms.
        /// </summary>
        private IKLineMessageRoutines _kLine = new KLineMessageRoutines();
        private FormatSendAnnex1bParameters _legalParams = new FormatSendAnnex1bParameters();
        private FormatSendCANParameters _canParams = new FormatSendCANParameters();

        private List<ReadModify> _LegalParamValues = new List<ReadModify>();
        private List<ReadModify> _CANParamValues = new List<ReadModify>();

        #endregion

        #region Constructor

        public ReadModifyActiaParameters(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
        {
            _tachoType = tachoType;
            _fingerprint = fingerprint;
            _interfaceComms = interfaceComms;
            _commsState = commsState;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false if the legal or CAN writes fail. Failures are traced, and pairing is
        /// skipped after them.
        /// </summary>
        public bool SaveAllActiaParams()
        {
            var result = true;

            // Set if any entry in either list is dirty; when none is, nothing is written or
            // paired, but the finally block still stops comms.
            var hasDirtyParams = false;

            try
            {
                if (!_commsState.SaveInitialised)
                {
                    InitComms();
                }

                for (var i = 0; i < _LegalParamValues.Count; i++)
                {
                    if (_LegalParamValues[i].IsDirty)
                    {
                        hasDirtyParams = true;
                    }
                }

                for (var i = 0; i < _CANParamValues.Count; i++)
                {
                    if (_CANParamValues[i].IsDirty)
                    {
                        hasDirtyParams = true;
                    }
                }

                // Once any entry is dirty, the writers send every parameter in both lists, clean
                // ones included.
                if (hasDirtyParams)
                {
                    if (!WriteLegalParams(_LegalParamValues))
                    {
                        Debug.WriteLine("SAVE ALL ACTIA METHOD ERROR:: Error saving legal params");
                        result = false;
                    }

                    // The CAN write is still attempted after a failed legal write, so both
                    // failures are traced in one save.
                    if (!WriteCANParams(_CANParamValues))
                    {
                        Debug.WriteLine("SAVE ALL ACTIA METHOD ERROR:: Error saving CAN params");
                        result = false;
                    }
                    
                    if (result)
                    {
                        SmartachPairSender();
                    }
                }
            }
            finally
            {
                // Runs after a normal finish, after false results and after exceptions from
                // InitComms, the writers or pairing, so the stop sequence is attempted in each of
                // these cases.
                StopComms();
            }

            return result;
        }

        #endregion

        #region Legal Number Writers

        public bool WriteLegalParams(List<ReadModify> ParamValues)
        {
            var result = true;

            #region Odometer

            // The method returns false at the first formatter that fails, leaving later parameters
            // unsent; every call passes the digital response byte. Convert.ToUInt16 throws on a
            // non-numeric or out-of-range value rather than returning false.
            result = _legalParams.FormatKfactor(_interfaceComms, Convert.ToUInt16(ReadModify.Utility.ExtractParameterValueAsString(ParamValues, ReadModifyParameterType.K_Factor)), _tachoType.TachoNameId, Digital_RDI_Response);
            if (!result)
            {
                return false;
            }
            
            // The three values are joined with single spaces into one string for FormatTimeDate.
            var odometerDateString = ExtractVal( ParamValues, ReadModifyParameterType.Date) + " " + ExtractVal( ParamValues, ReadModifyParameterType.Month) + " " + ExtractVal(ParamValues, ReadModifyParameterType.Year);

            result = _legalParams.FormatTimeDate(_interfaceComms, odometerDateString, _tachoType.TachoNameId, Digital_RDI_Response);
            if (!result)
            {
                return false;
            }

            // Strips the culture's decimal separator and then commas before parsing. For example,
            // "123,456" becomes "123456" and is sent as 123456; a value with other non-digit
            // characters makes Convert.ToUInt32 throw.
            var odometerOldValue = ExtractVal( ParamValues, ReadModifyParameterType.OdometerNew).Replace(DecimalDelimiter, "");
            odometerOldValue = odometerOldValue.Replace(",", "");
            result = _legalParams.FormatOdometer(_interfaceComms, Convert.ToUInt32(odometerOldValue), _tachoType.TachoNameId, Digital_RDI_Response);
            if (!result)
            {
                return false;
            }
            #endregion

            #region LFactor / Wfactor

            result = _legalParams.FormatLFactor(_interfaceComms, Convert.ToUInt16(ExtractVal( ParamValues, ReadModifyParameterType.LFactor)), _tachoType.TachoNameId, Digital_RDI_Response);
            if (!result)
            {
                return false;
            }

            result = _legalParams.FormatWfactor(_interfaceComms, Convert.ToUInt16(ExtractVal( ParamValues, ReadModifyParameterType.WFactor)), _tachoType.TachoNameId, Digital_RDI_Response);
            if (!result)
            {
                return false;
            }

            #endregion

            #region Tyre Size

            // Tyre size goes to its formatter as the raw string, unlike the numeric factors above.
            result = _legalParams.FormatTyreSize(_interfaceComms, ReadModify.Utility.ExtractParameterValueAsString(ParamValues, ReadModifyParameterType.TyreSize), _tachoType.TachoNameId, Digital_RDI_Response);
            if (!result)
            {
                return false;
            }

            result = _legalParams.FormatNextCalDate(_interfaceComms, ExtractVal( ParamValues, ReadModifyParameterType.NextCalDate), _tachoType.TachoNameId, Digital_RDI_Response);
            if (!result)
            {
                return false;
            }

            #endregion

            #region SpeedAuthorised

            result = _legalParams.FormatSpeedAuthorised(_interfaceComms, Convert.ToUInt16(ExtractVal( ParamValues, ReadModifyParameterType.SpeedAuthorised)), _tachoType.TachoNameId, Digital_RDI_Response);
            if (!result)
            {
                return false;
            }

            result = _legalParams.FormatVehRegNation(_interfaceComms, ExtractVal( ParamValues, ReadModifyParameterType.VehRegNation), _tachoType.TachoNameId, Digital_RDI_Response);
            if (!result)
            {
                return false;
            }

            result = _legalParams.FormatVrn(_interfaceComms, ExtractVal( ParamValues, ReadModifyParameterType.Vrn), _tachoType.TachoNameId, Digital_RDI_Response);
            if (!result)
            {
                return false;
            }

            #endregion

            // The VIN result becomes the method's result.
            result = _legalParams.FormatVin(_interfaceComms, ExtractVal( ParamValues, ReadModifyParameterType.VIN), _tachoType.TachoNameId, Digital_RDI_Response);

            return result;
        }

        private static ushort ValueToDoubleToUShort(string value)
        {
            var output = Convert.ToDouble(value);
            output = Math.Round(output*1000);

            return (ushort)output;
        }

        #endregion

        #region CAN Number Writers


        /// <summary>
        /// Sends pulses per revolution and then the CAN type, returning false without the second
        /// write if the first fails.
        /// </summary>
        public bool WriteCANParams(List<ReadModify> ParamValues)
        {
            var result = true;
            #region Pulses Per Rev
            result = _canParams.FormatPulsesPerRevOutputShaft(_interfaceComms, _tachoType.TachoNameId, ValueToDoubleToUShort(ExtractVal(ParamValues, ReadModifyParameterType.PulsesPerRevOutputShaft)), Digital_RDI_Response);
            if (!result)
            {
                return false;
            }
            #endregion

            #region Can Type

            var readModifyParam = ReadModify.Utility.ExtractParameter(ParamValues, ReadModifyParameterType.CAN_Type);

            // The CAN type is sent as the byte parsed from the string ValueFromValueList returns
            // for the parameter, so that string must be a whole number from 0 to 255.
            var s = ReadModifyValueListHelper.ValueFromValueList(readModifyParam);

            result = _canParams.FormatCANType(_interfaceComms, _tachoType.TachoNameId, ValueToByte(s), Digital_RDI_Response);

            #endregion

            return result;
        }

        #endregion

        #region Private Methods

        private static ushort ValueToUShort(string value)
        {
            return Convert.ToUInt16(value);
        }

        private static byte ValueToByte(string value)
        {
            return Convert.ToByte(value);
        }

        /// <summary>
        /// Enables declaration, then pairs the sensor, each step repeated until its reply passes
        /// ResponseMesssage, then waits 300, starts tester present and waits 100.
        /// </summary>
        private void SmartachPairSender()
        {
            ResponseMesssage(KlineRoutineControlTypes.EnableDeclaration, 300);

            ResponseMesssage(KlineRoutineControlTypes.PairSensor, 3000);

            _interfaceComms.Wait(300);

            _kLine.StartTesterPresent(_interfaceComms, KLineMessageRoutines.Test.First);

            _interfaceComms.Wait(100);
        }

        /// <summary>
        /// Waits before every attempt, including the first. It repeats the request for as long as
        /// reply byte 4 is 0x7F and byte 6 is 0x21, with no retry limit. After the loop, any byte 4
        /// other than 0x71 throws, carrying the error the K-line routines derive from the reply.
        /// The reply must hold at least seven bytes for these reads.
        /// </summary>
        private void ResponseMesssage(KlineRoutineControlTypes controlType, int waitPeriod)
        {
            byte received_4;
            byte received_6;
            responseMesssage response;

            do
            {
                _interfaceComms.Wait(waitPeriod);

                // The token comes from a new source that nothing cancels, so the request cannot be
                // cancelled from here.
                response = _kLine.PairSensorDigital(_interfaceComms, controlType, new CancellationTokenSource().Token);

                received_4 = response.receivedData[4];
                received_6 = response.receivedData[6];
            } while ((received_4 == 0x7F) && (received_6 == 0x21));

            if (received_4 != 0x71)
            {
                throw new SyleliaCommunicationException("response message signals an error", _kLine.DetermineKlineResponseError(response, true), new SyleliaAppExtendedExceptionInfo());
            }
        }

        /// <summary>
        /// Opens the link only when the shared state says it is closed, marking it open for later
        /// calls, but requests the initSession2 diagnostic session on every call.
        /// </summary>
        private void InitComms()
        {
            responseMesssage response;
            if (!_commsState.CommsOpen)
            {
                response = _kLine.FastStartKlineComms(_interfaceComms, 6000);
                _kLine.CheckForException(response);
                _commsState.CommsOpen = true;
            }

            var session = _kLine.StartKlineSession(_interfaceComms, KlineDiagnosticSessionTypes.initSession2, true);
            _kLine.CheckForException(session);
        }

        /// <summary>
        /// Reverses InitComms with short waits between steps: it ends the session, stops tester
        /// present and closes the link. It also clears SaveInitialised and CommsOpen, so the next
        /// save opens everything again.
        /// </summary>
        private void StopComms()
        {
            var session = _kLine.StartKlineSession(_interfaceComms, KlineDiagnosticSessionTypes.StopSession, true);

            _kLine.CheckForException(session);

            _interfaceComms.Wait(20);

            _commsState.SaveInitialised = false;

            _kLine.StopTesterPresent();

            _interfaceComms.Wait(20);

            var response = _kLine.StopKlineComms(_interfaceComms);

            _kLine.CheckForException(response);

            _interfaceComms.Wait(20);

            _commsState.CommsOpen = false;
        }

        private string ExtractVal(List<ReadModify> readModifyParams, ReadModifyParameterType paramType)
        {
            return ReadModify.Utility.ExtractParameterValueAsString(readModifyParams, paramType);
        }

        #endregion
    }
}
