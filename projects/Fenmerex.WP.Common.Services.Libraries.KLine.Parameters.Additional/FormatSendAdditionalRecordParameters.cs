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
    public class FormatSendAdditionalRecordParameters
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
        /// Shared by every method of this instance and overwritten by each write, so one instance
        /// is not fit for concurrent calls. It holds the last reply even after a later call throws
        /// on the tacho type.
        /// </summary>
        private KlineHeader.responseMesssage theResponse; // PRQA S 3459,1051 2 // assumption is that default type is status == false and thus theResponse handling is appropriate

        /// <summary>
        /// Method to format D1/D2 registration command
        ///      Test rig Command - 64816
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
        public bool FormatD1D2Registration(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };

            // Only the SE5000 family takes these digital RDI writes, and the string compare is
            // exact and case-sensitive, so any other spelling throws before anything is sent on
            // the link.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_SetD1_D2_RegistrationCardInsertedCmd, byValue);
            }
            else
            {
                // The rejected tacho name goes into SupportingData so the raised error shows which
                // type was passed in.
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tacho;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                // The reply is read at the long-response SID position, index 4, not the short one
                // at 3; a reply shorter than five bytes would throw IndexOutOfRangeException here.
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            // Runs after the SID check so a failed or negative reply can still raise its own
            // exception; a reply that reports success but carries a different SID returns false
            // without throwing.
            this._klineRoutine.CheckForException(this.theResponse);

            // True only when the write reported success and the reply carries the expected
            // positive-response SID.
            return noFault;
        }

        /// <summary>
        /// Method to format Engine speed registration command
        ///      Test rig Command - 64817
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
        public bool FormatEngineSpeedRegistration(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };

            // Same SE5000 and SE5000_Connekt gate as the other digital writes; any other type
            // throws.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_SetEngineSpeedRegistrationCmd, byValue);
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
                // Long-response SID position, index 4, as in every method of this class.
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format Send VU ranges Engine speed data command
        ///      Test rig Command - 64818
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
        public bool FormatVURangesEngineSpeedData(
            IInterfaceComms boardComms, 
            string tacho, 
            VURangesEngineSpeedData value, 
            byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            // Fifteen 16-bit words give a 30-byte payload; value.VRESD must hold at least 15
            // entries or the loop throws.
            byte[] byValue = new byte[2 * 15]; // 2-bytes, 15 values
            int byteCounter = 0;

            for (byte valueCounter = 0; valueCounter < 15; valueCounter++)
            {
                // Each word goes out high byte first. For example 0x1234 gives 0x12 then 0x34, and
                // 3000 (0x0BB8) gives 0x0B, 0xB8.
                byValue[byteCounter] = Convert.ToByte(((value.VRESD[valueCounter] & 0xFF00) >> 8));
                byteCounter++;
                // Masking keeps the value within 0 to 255, so Convert.ToByte cannot overflow here.
                byValue[byteCounter] = Convert.ToByte(value.VRESD[valueCounter] & 0xFF);
                byteCounter++;
            }

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                // The 30-byte buffer is sent as one write, so the word order above is the order
                // the tacho receives.
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_SetEngineSpeedSelectedWordsCmd, byValue);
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
        /// Method to format Send Vehicle speed registration command
        ///      Test rig Command - 64820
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
        public bool FormatVehicleSpeedRegistration(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            byte[] byValue = new byte[] { value };

            // Only the SE5000 family is accepted for this write.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_SetVehicleSpeedRegistrationCmd, byValue);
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
        /// Method to format Send VU ranges Vehicle speed data command
        ///      Test rig Command - 64822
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
        public bool FormatVURangesVehicleSpeedData(
            IInterfaceComms boardComms, 
            string tacho, 
            VURangesVehicleSpeedData value, 
            byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            // value.VRVSD must hold at least 15 bytes, or Array.Copy throws; any bytes past 15 are
            // not sent.
            byte[] byValue = new byte[15]; // 15 bytes only need thanks

            Array.Copy(value.VRVSD, byValue, 15);

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                // The 15 bytes go out unchanged, in their order in VRVSD.
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_SetVehicleSpeedSelectedWordsCmd, byValue);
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
        /// Method to format Ignition on recording command
        ///      Test rig Command - 65043
        ///      Digital
        ///      TACHO RDI - 237
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatIgnitionOnRecording(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            byte[] byValue = new byte[] { value };

            // These older-model writes accept only "2400" and "2200" and use the overload that
            // takes the tacho name and a trailing true flag, unlike the SE5000 writes.
            if (tacho == "2400" || tacho == "2200")
            {
                // Passes the tacho name so WriteData gets the model along with the RDI.
                this.theResponse = this._klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.SetIgnitionOnRecordingCmd, byValue, true);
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
                // The SID is checked at the long-response position, the same as for the SE5000
                // writes.
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format DTC's on/off command
        ///      Test rig Command - 65044
        ///      Digital
        ///      TACHO RDI - 223
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatDTCsEnabled(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            byte[] byValue = new byte[] { value };

            // Same "2400" and "2200" gate as the other older-model options.
            if (tacho == "2400" || tacho == "2200")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.SetDTCsEnabledCmd, byValue, true);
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
        /// Method to format 4th chart trace command
        ///      Test rig Command - 65045
        ///      Digital
        ///      TACHO RDI - 238
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatFourthChartTrace(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            byte[] byValue = new byte[] { value };

            // Same "2400" and "2200" gate; any other name throws before any write is sent.
            if (tacho == "2400" || tacho == "2200")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.SetFourthChartTraceCmd, byValue, true);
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
        /// Method to Analogue Revs per minute command
        ///      Test rig Command - 65046
        ///      Digital
        ///      TACHO RDI - 187
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tacho">tacho type</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatAnalogueRevs(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;

            byte[] byValue = new byte[] { value };

            // Same "2400" and "2200" gate as the other older-model writes.
            if (tacho == "2400" || tacho == "2200")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.SetAnalogueRevsCmd, byValue, true);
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
        /// Method to format Rev Band limit parameters command
        ///      Test rig Command - 65047
        ///      Digital
        ///         TACHO RDI - 165 tacho version compares greater than "23"
        ///         TACHO RDI - 229 otherwise
        /// </summary>
        /// <param name="boardComms"> Board handler</param>
        /// <param name="tachoNameId">tacho name identifier</param>
        /// <param name="tachoVersion">tacho version</param>
        /// <param name="value">value to write</param>
        /// <param name="serviceIdentifier">postive response SID</param>
        /// <returns>Response from the tacho</returns>
        public bool FormatRevBandLimits(IInterfaceComms boardComms, string tachoNameId, string tachoVersion, RevBandLimitParameters value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            // value.RevBandLimits must hold at least 3 bytes, or Array.Copy throws.
            byte[] byValue = new byte[3]; // 3-bytes, 1 values
            Array.Copy(value.RevBandLimits, byValue, 3);
            if (tachoNameId == "2400" || tachoNameId == "2200")
            {
                // An ordinal string compare, not a numeric one: "3" and "230" both sort after "23"
                // and take the first RDI, while "100" and "23" take the second. A null version
                // throws NullReferenceException.
                if (tachoVersion.CompareTo("23") == 1)
                {
                    this.theResponse = this._klineRoutine.WriteData(boardComms, tachoNameId, KlineMessage.KlineRDITypes.SetDigiRevBandLimitsCmd, byValue, true);
                }
                else
                {
                    // Versions that compare equal to or below "23" use the second RDI, with the
                    // same payload.
                    this.theResponse = this._klineRoutine.WriteData(boardComms, tachoNameId, KlineMessage.KlineRDITypes.SetDigiRevBandLimitsCmd2, byValue, true);
                }
            }
            else
            {
                SyleliaAppExtendedExceptionInfo info = new SyleliaAppExtendedExceptionInfo();
                info.SupportingData = "TachoType = " + tachoNameId;
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.GenericWrongTachoTypeError, info);
            }

            // checks response
            if (this.theResponse.status)
            {
                // The choice of RDI does not change the reply check.
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }
    }
} // PRQA S 5801 // Ignore File rule of only one type (namespace)
