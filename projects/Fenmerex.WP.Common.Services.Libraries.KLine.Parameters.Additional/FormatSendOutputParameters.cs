using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Builds and sends one tachograph parameter write per method. Each method keeps the same
    /// order: encode the value, choose the command by tacho model, check the reply, then let the
    /// routine raise any communication fault. A model outside a method's list throws before
    /// anything is sent.
    /// </summary>
    public class FormatSendOutputParameters
    {
        /// <summary>
        /// The constants below other than LONG_RESPONSE_SID_POSITION are not read by any method in
        /// this class. Every reply check uses the long position.
        /// </summary>
        private const byte ANALOGUE_FIRST_DATA_BYTE = 0x06;
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 0x07;
        private const byte DIGITAL_FIRST_DATA_BYTE = 0x07;
        private const byte SHORT_RESPONSE_SID_POSITION = 0x03;
        private const byte LONG_RESPONSE_SID_POSITION = 0x04;

        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// This response is shared across calls on the same instance. Using one instance from two
        /// threads at once could let one call check another call's reply.
        /// </summary>
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();

        /// <summary>
        /// This function carries out the sending of the Output D6 Factor to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatD6Factor(IInterfaceComms boardComms, string tacho, ushort value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[2];

            // Big-endian split. For example, 0x1234 becomes 0x12 followed by 0x34, and 500
            // (0x01F4) becomes 0x01 followed by 0xF4.
            dataBytes[0] = (byte)((value & 0xFF00) >> 8);
            dataBytes[1] = (byte)(value & 0x00FF);

            // The T2400 and T2200 take a raw identifier cast into KlineRDITypes together with the
            // tacho name. The TSE5000 models use the named digital identifier instead.
            if (tacho == Tachos.T2400 || tacho == Tachos.T2200)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms,tacho, (KlineMessage.KlineRDITypes)0xAA, dataBytes, true);
            }
            else if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.OutputD6, dataBytes);
            }
            else
            {
                // A model this method does not handle is a caller error. It throws instead of
                // returning false, so false only ever means the device did not confirm the write.
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        SupportingData = "TachoType = " + tacho
                    });
            }

            // Success requires both a good transfer status and the expected service identifier at
            // byte 4 of the reply. Byte 4 is only read when the status is true.
            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            // This runs after the result is decided, whichever branch was taken. It can turn a
            // failed exchange into an exception, so a false return is not the only failure a
            // caller may see.
            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Output D6 Pin Function to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatD6PinFunction(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.T2400 || tacho == Tachos.T2200)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, tacho, (KlineMessage.KlineRDITypes)0xE8, dataBytes, true);
            }
            else if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.OutputD6PinFunction, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Pin D6 to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatPinD6(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.PinD6, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Filter Pin B3 to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatFilterPinB3(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.FilterPinB3, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Output D5 Pin Function to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatD5PinFunction(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.OutputD5PinFunction, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Output D4 to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatD4PinFunction(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.T2400 || tacho == Tachos.T2200)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, tacho, (KlineMessage.KlineRDITypes)0xDB, dataBytes, true);
            }
            else if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.OutputD4PinFunction, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Output D7 Pin Function to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatD7PinFunction(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.TSE5000)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.OutputD7PinFunction, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Output C1 Pin Function to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatC1PinFunction(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.TSE5000)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.OutputC1PinFunction, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Revs Input to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatRevsInput(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.T2400 || tacho == Tachos.T2200)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, tacho, (KlineMessage.KlineRDITypes)0xEC, dataBytes, true);
            }
            else if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RevsInput, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Output V Impulse to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatVImpulse(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.T1381 || tacho == Tachos.T1381_1C)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.OutputVImpulse, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the RPM Factor to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatRPMFactor(IInterfaceComms boardComms, string tacho, ushort value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[2];

            dataBytes[0] = (byte)((value & 0xFF00) >> 8);
            dataBytes[1] = (byte)(value & 0x00FF);

            if (tacho == Tachos.T2400 || tacho == Tachos.T2200)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, tacho, (KlineMessage.KlineRDITypes)0xA7, dataBytes, true);
            }
            else if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.OutputD7Factor, dataBytes);
            }
            else if (tacho == Tachos.T1381 || tacho == Tachos.T1381_1C)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.OutputRPMFactor, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Serial Data Output to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatSerialDataOutput(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.T2400 || tacho == Tachos.T2200)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, tacho, (KlineMessage.KlineRDITypes)0xEF, dataBytes, true);
            }
            else if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SerialDataOutput, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Low Speed Limit to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatLowSpeedLimit(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.T2400 || tacho == Tachos.T2200)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, tacho, (KlineMessage.KlineRDITypes)0xDA, dataBytes, true);
            }
            else if (tacho == Tachos.TSE5000 || tacho == Tachos.TSE5000Connekt)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.LowSpeedLimit, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }
        /// <summary>
        /// This function carries out the sending of the Kline Speedo to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatKlineSpeedo(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.T2400 || tacho == Tachos.T2200)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, tacho, (KlineMessage.KlineRDITypes)0xD9, dataBytes, true);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }

        /// <summary>
        /// This function carries out the sending of the Card Support to the tacho
        /// </summary>
        /// <param name="boardComms">Interface to the ifboard</param>
        /// <param name="tacho">Type of Tacho</param>
        /// <param name="value">Value to be sent</param>
        /// <param name="serviceIdentifier">Response service identifier, to be used for comparison</param>
        /// <returns>true if successful false if not</returns>
        public bool FormatCardSupport(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            bool retstatus = false;
            var dataBytes = new byte[1];

            dataBytes[0] = value;

            if (tacho == Tachos.TSE5000Connekt)
            {
                theResponse =
                    _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.CardSupport, dataBytes);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.SREC_INTERNAL_ERROR,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "TachoType = " + tacho
                        });
            }

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    retstatus = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);

            return retstatus;
        }
    }
}
