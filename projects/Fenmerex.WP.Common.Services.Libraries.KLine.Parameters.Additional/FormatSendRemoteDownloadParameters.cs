namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{    
    using System;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    /// <summary>
    /// Class to format parameters to 
    /// his class will implemented the test script command 64131 TACHO_SetAdditionalRecordConfigurationCommand 
    /// 
    /// </summary>
    public class FormatSendRemoteDownloadParameters
    {
        // ReSharper disable once InconsistentNaming
        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;

        // ReSharper disable once InconsistentNaming
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;

        // ReSharper disable once InconsistentNaming
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;

        // ReSharper disable once InconsistentNaming
        private const byte SHORT_RESPONSE_SID_POSITION = 3;

        // ReSharper disable once InconsistentNaming
        private const byte LONG_RESPONSE_SID_POSITION = 4;

        // PRQA S 3460 6 // Allow SRE classes to have default constructors - used in SreTestScriptParser calls
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines(); // written weirdly because containing class cannot be enumerable if it hows some kind of constructor.
        
        /// <summary>
        /// Shared by every method of this instance and overwritten on each write.
        /// </summary>
        private KlineHeader.responseMesssage theResponse; // PRQA S 3459,1051 2 // assumption is that default type is status == false and thus theResponse handling is appropriate

        /// <summary>
        /// Method to format Remote download card writing command
        ///      Test rig Command - 64867 (02 21 FE 23)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatRemoteDownloadCardWriting(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            byte[] byValue = new byte[] { value };

            // SE5000 and SE5000_Connekt only; the driver-card methods further down accept
            // SE5000_Connekt alone.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_RemoteDownloadWhileCardWritingCmd, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                // Long-response SID position, index 4.
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format Remote download CAN config command
        ///      Test rig Command - 64897 (02 21 FE 41)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatRemoteDownloadCANConfig(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            byte[] byValue = new byte[] { value };
            // Same SE5000 family gate as the other remote download writes.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_RemoteDownloadOverCANCmd, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format Remote download A-CAN config command
        ///      Test rig Command - 64896 (02 21 FE 40)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatRemoteDownloadACANConfig(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            byte[] byValue = new byte[] { value };
            // Same SE5000 family gate as the other remote download writes.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_RemoteDownloadACANConfigCmd, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format Show Remote download
        ///      Test rig Command - 64869 (02 21 FE 25)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatShowRemoteDownload(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            byte[] byValue = new byte[] { value };
            // Same SE5000 family gate as the other remote download writes.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_ShowWhileDownloadingCmd, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format CAN2 On/Off
        ///      Test rig Command - 64818 (row number 418)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatCAN2OnOff(IInterfaceComms boardComms, string tacho, bool value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            // Two-byte payload: byte 0 stays 0 and only byte 1 carries the flag.
            byte[] byValue = new byte[2];
            // Convert.ToByte(bool) gives 1 for true and 0 for false.
            byValue[1] = Convert.ToByte(value);
            // The CAN2 writes accept only "1381" and "1381_1C", not the SE5000 family.
            if (tacho == "1381" || tacho == "1381_1C")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.E3AlternativeSIDDigital, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format CAN2 Remote Download
        ///      Test rig Command - 64897 (row number 444)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatCAN2RemoteDownload(IInterfaceComms boardComms, string tacho, bool value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            // Here the flag is the only byte, unlike the two-byte CAN2 On/Off payload.
            byte[] byValue = new byte[1];
            byValue[0] = Convert.ToByte(value);
            // Only "1381" and "1381_1C" are accepted.
            if (tacho == "1381" || tacho == "1381_1C")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.E3RemoteDownloadConfig, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format QUARIREX Remote Download CAN2 Parameters
        ///      Test rig Command - 64826 (row number 658)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatQUARIREXRemoteDownloadCAN2Parameters(
            IInterfaceComms boardComms, 
            string tacho, 
            QUARIREXRemoteDownloadCAN2Parameters value, 
            byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            // The 16-bit value is sent high byte first, for example 0x01F4 (500) gives 0x01, 0xF4.
            byte[] byValue = new byte[2]; // 2-bytes
            byValue[0] = Convert.ToByte(((value.QUARIREXRemoteDownloadCAN2 & 0xFF00) >> 8));
            byValue[1] = Convert.ToByte(value.QUARIREXRemoteDownloadCAN2 & 0xFF);
            // Only "1381" and "1381_1C" are accepted.
            if (tacho == "1381" || tacho == "1381_1C")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.E3RemoteDownloadOverCAN2, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format CAN Wake up
        ///      Test rig Command - 64870 (02 21 01 3B)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatCANWakeUp(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };
            // Same SE5000 family gate as the other remote download writes.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_ForceNodeToWriteActivationBitsCmd, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format Show Driver Card Download
        ///      Test rig Command - 65126 (02 21 02 FE)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatShowDriverCardDownload(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };
            // Only SE5000_Connekt is accepted; plain SE5000 throws.
            if (tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_ShowDriverCardDownloadQuestion, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format Request Driver Card Download
        ///      Test rig Command - 65098 (02 21 04 7A)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatRequestCardDownload(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };
            // Only SE5000_Connekt is accepted.
            if (tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_SetActivityDataDownloadStarted, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format Confirm Driver Activity
        ///      Test rig Command - 65122 (02 21 02 F2)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatConfirmedDriverActivity(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };
            // Only SE5000_Connekt is accepted.
            if (tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_SetVerificationIsDone, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format Enable Driver Card Download Question
        ///      Test rig Command - 65124 (02 21 02 F4)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatEnableDriverCardDlQuestion(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };
            // Only SE5000_Connekt is accepted.
            if (tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_AllowDriverCardDownloadQuestion, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format Enable Driver Card Download Menu
        ///      Test rig Command - 65125 (02 21 02 F5)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatEnableDriverCardDlMenu(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };
            // Only SE5000_Connekt is accepted.
            if (tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_AllowDriverCardDownload, byValue);
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format min time between CF's transmission on A-CAN command
        ///      Test rig Command - 64898 (02 21 FE 42)
        ///      Digital
        ///      TACHO RDI - 65280 64896 64897 64898 64899 64900 64901 64902 64903 64904 64905 64906
        ///                  64916 64917 64918 64919 64920 64921 64922 64923 64924 64925 64933 64810
        ///                  64864 64865 65121 65122
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatMinTimeBetweenCFsTransmissionOnACAN(IInterfaceComms boardComms, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            // This method takes no tacho type and does no type check, so the write is sent
            // whatever is connected.
            byte[] byValue = new byte[] { value };
            // Always sent; the reply status alone decides the result.
            this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_MinTimeBetweenCFsTransmissionOnACAN, byValue);
            // checks response
            if (this.theResponse.status)
            {
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }
            else
            {
                // this RDI is not used in all boards, so ignore if it doesn't get response
                noFault = false; // just mark as wrong response
            }

            // Runs even when there was no reply, so whether this call throws depends on
            // CheckForException, even though the else branch only marks the result false.
            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }
    }
} // PRQA S 5801 // Ignore File rule of only one type (namespace)
