using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Sends backlight, illumination and dimming settings. It follows the same encode, send, check
    /// and raise sequence as the output parameter writer. The reply is always checked at byte 4.
    /// </summary>
    public class FormatSendIlluminationParameters
    {
        private const byte LONG_RESPONSE_SID_POSITION = 0x04;

        /// <summary>
        /// This field stays unset until a write succeeds in sending. A throw for a wrong model
        /// leaves the previous call's response in place.
        /// </summary>
        private KlineHeader.responseMesssage _theResponse;

        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        /// <summary>
        /// This function carries out the sending of the BacklightSelect to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatBacklightSelect(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                _theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.BacklightSelect, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                            {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (_theResponse.status)
            {
                if (_theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(_theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Illumination Level to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatIlluminationLevel(IInterfaceComms boardComms, string tacho, byte value,
            byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                _theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.IlluminationLevel,
                        dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (_theResponse.status)
            {
                if (_theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(_theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the ILLumination Offset to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatIlluminationOffset(
            IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                _theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.IlluminationOffset,
                        dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (_theResponse.status)
            {
                if (_theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(_theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Illumination Input to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatIlluminationInput(IInterfaceComms boardComms, string tacho, byte value,
            byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                _theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.IlluminationInput, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (_theResponse.status)
            {
                if (_theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(_theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the DIM Mode Parameters to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatDimModeParameters(
            IInterfaceComms boardComms, string tacho, CompoundParameters.DimModeParameters value,
            byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[2];

            // Array.Copy throws if DimParameters is null or holds fewer than 2 bytes. This happens
            // before the model is checked, so a short array fails even for a model that would
            // otherwise be rejected.
            System.Array.Copy(value.DimParameters, dataBytes, 2);

            if (tacho == Tachos.T1381 || tacho == Tachos.T1381_1C)
            {
                _theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.DimModeParameters, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (_theResponse.status)
            {
                if (_theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(_theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Can Dim Mode to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatCanDimMode(IInterfaceComms boardComms, string tacho, byte value,
            byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.T1381 || tacho == Tachos.T1381_1C)
            {
                _theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.CanDimMode, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (_theResponse.status)
            {
                if (_theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(_theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Dim Parameters to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatDimParameters(IInterfaceComms boardComms, string tacho, byte[] value,
            byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[10];

            // This throws before anything is sent if value is null or shorter than 10 bytes.
            System.Array.Copy(value, dataBytes, 10);

            if (tacho == Tachos.T1381 || tacho == Tachos.T1381_1C)
            {
                _theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.DimParameters, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (_theResponse.status)
            {
                if (_theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(_theResponse);

            return retstatus;
        }
    }
}
