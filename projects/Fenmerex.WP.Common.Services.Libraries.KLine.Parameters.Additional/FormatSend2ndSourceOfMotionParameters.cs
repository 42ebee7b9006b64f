namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    /// <summary>
    /// Class to format parameters to 
    /// his class will implemented the test script command 64131 TACHO_SetAdditionalRecordConfigurationCommand 
    /// 
    /// </summary>
    public class FormatSend2ndSourceOfMotionParameters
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
        /// Shared by all methods of this instance and overwritten on each write.
        /// </summary>
        private KlineHeader.responseMesssage theResponse; // PRQA S 3459,1051 2 // assumption is that default type is status == false and thus theResponse handling is appropriate

        /// <summary>
        /// Method to format 2nd source allowed offset command
        ///      Test rig Command - 64929  (02 21 FE D1)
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
        public bool FormatSecondSourceAllowedOffset(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };
            // Only SE5000 and SE5000_Connekt are accepted, with an exact-case match.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_SetAllowedSecondSourceOffsetCmd, byValue);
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
                // Long-response SID position, index 4; a shorter reply would throw here.
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    noFault = true;
                }
            }

            // Called after the SID check so a failed reply still raises its exception.
            this._klineRoutine.CheckForException(this.theResponse);

            return noFault;
        }

        /// <summary>
        /// Method to format 2nd source speed difference command
        ///      Test rig Command - 64930 (02 21 FE D2)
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
        public bool FormatSecondSourceSpeedDiff(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };
            // Same SE5000 family gate as the other second-source writes.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_SetSecondSourceSpeedDifferenceCmd, byValue);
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
        /// Method to Send CAN message command
        ///      Test rig Command - 64931 (02 21 FE D3)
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
        public bool FormatSecondSourceCANMessage(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };

            // Same SE5000 family gate as the other second-source writes.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                // A single byte is sent to the C3 CAN message RDI.
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_SetC3CANMessagesTxCmd, byValue);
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
        /// Method to format C3 speed factor command
        ///      Test rig Command - 64932 (02 21 FE D4)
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
        public bool FormatC3SpeedFactor(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            // PRQA S 4044 L1 // Allow non-literal constants
            bool noFault = false;
            byte[] byValue = new byte[] { value };
            // Same SE5000 family gate as the other second-source writes.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                this.theResponse = this._klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SE5000_SetC3SpeedFactorCmd, byValue);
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
    }
} // PRQA S 5801 // Ignore File rule of only one type (namespace)
