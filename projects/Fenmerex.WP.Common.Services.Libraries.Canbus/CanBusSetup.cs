using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using System;

namespace Fenmerex.WP.Common.Services.Libraries.Canbus
{
    /// <summary>
    /// Builds and sends the power and settings commands that prepare the board's CAN channel.
    /// </summary>
    public class CANBusSetup
    {
        #region properties

        /// <summary>
        /// Zero enables power; termination follows the same pattern.
        /// </summary>
        public enum CanbusPowerTypes : byte
        {
            EnablePower = 0x00,
            DisablePower = 0x01,
            eCANPowerOn = EnablePower,
            eCANPowerOff = DisablePower
        }

        public enum CanbusTerminationTypes : byte
        {
            EnableTermination = 0x00,
            DisableTermination = 0x01
        }

        public enum CanbusModeTypes : byte
        {
            stop = 0x00, //Channels in C0 unused
            listen = 0x01, //channel 0 not used
            normal = 0x02 //channel 0 used
        }

        public enum BaudRateTypes : byte
        {
            baud250000 = 0x00,
            baud500000 = 0x01,
            EXTENDED = 2,
            eBaudRate250 = baud250000,
            eBaudRate500 = baud500000,
        }

        public enum CanbusMessageTypes : byte
        {
            standard = 0x00,
            extended = 0x01,
            eCanMessageIdMask_StandardMsg_0 = standard,
            eCanMessageIdMask_ExtendedMsg_1 = extended
        }

        public struct CanbusMaskSetting
        {
            public byte rxmnsidh;        // MSB of mask for standard ID
            public byte rxmnsidl;        // LSB of mask for standard ID
            public byte rxmneid8;        // UNUSED for standard ID, MSB of mask for extended ID
            public byte rxmneid0;        // UNUSED for standard ID, LSB of mask for extended ID
        }

        public struct CanbusFilterSetting
        {
            public byte rxfnsidh;        // MSB of filter for standard ID
            public byte rxfnsidl;        // LSB of filter for standard ID
            public byte rxfneid8;        // UNUSED for standard ID, MSB of filter for extended ID
            public byte rxfneid0;        // UNUSED for standard ID, LSB of filter for extended ID
        }

        //Settings for the CAN message
        //Mode: Stop, Listen, or Normal (2 if normal)
        //Message ID Length: Standard or extended
        //Baud rate: 250kbaud or 500kbaud
        //
        //Filters specify specific message IDs to accept (if there is any filtering, 
        //all other messages are dropped by hardware. A Filter bit set to 1 for a message bit means that that bit must match
        //the filter.
        public struct CanbusSettingsMessage
        {
            public byte mode;         // byte 1 specifing mode: stop (0), listen (1), normal(2)
            public byte messageIdLength; // byte 2 specifying standard (0) or extended (1) frame
            public byte baudRate;         // byte 3 specifing baud rate 250000 (0), 500000 (1)
            public CanbusFilterSetting filter0;  // 4 bytes for RXF0SID/EID
            public CanbusFilterSetting filter1;  // 4 bytes for RXF1SID/EID
            public CanbusFilterSetting filter2;  // 4 bytes for RXF2SID/EID
            public CanbusFilterSetting filter3;  // 4 bytes for RXF3SID/EID
            public CanbusFilterSetting filter4;  // 4 bytes for RXF4SID/EID
            public CanbusFilterSetting filter5;  // 4 bytes for RXF5SID/EID
        }
        #endregion

        #region public methods

        /// <summary>
        /// Convert byte array to CanbusSettingsMessage.
        /// </summary>
        /// <param name="txData"></param>
        /// <returns></returns>
        public CanbusSettingsMessage ConvertToCanData(byte[] txData)
        {
            CanbusSettingsMessage setupData = new CanbusSettingsMessage();
            setupData.mode = txData[0];
            setupData.messageIdLength = txData[1];
            setupData.baudRate = txData[2];
            setupData.filter0.rxfnsidh = txData[3];
            setupData.filter0.rxfnsidl = txData[4];
            setupData.filter0.rxfneid8 = txData[5];
            setupData.filter0.rxfneid0 = txData[6];
            setupData.filter1.rxfnsidh = txData[7];
            setupData.filter1.rxfnsidl = txData[8];
            setupData.filter1.rxfneid8 = txData[9];
            setupData.filter1.rxfneid0 = txData[10];
            setupData.filter2.rxfnsidh = txData[11];
            setupData.filter2.rxfnsidl = txData[12];
            setupData.filter2.rxfneid8 = txData[13];
            setupData.filter2.rxfneid0 = txData[14];
            setupData.filter3.rxfnsidh = txData[15];
            setupData.filter3.rxfnsidl = txData[16];
            setupData.filter3.rxfneid8 = txData[17];
            setupData.filter3.rxfneid0 = txData[18];
            setupData.filter4.rxfnsidh = txData[19];
            setupData.filter4.rxfnsidl = txData[20];
            setupData.filter4.rxfneid8 = txData[21];
            setupData.filter4.rxfneid0 = txData[22];
            setupData.filter5.rxfnsidh = txData[23];
            setupData.filter5.rxfnsidl = txData[24];
            setupData.filter5.rxfneid8 = txData[25];
            setupData.filter5.rxfneid0 = txData[26];

            return setupData;
        }

        /// <summary>
        /// Convert CanbusSettingsMessage to a byte array.
        /// </summary>
        /// <param name="setupData"></param>
        /// <returns></returns>
        public byte[] ConvertFromCanData(CanbusSettingsMessage setupData)
        {
            byte[] result = new byte[27];
            result[0] = setupData.mode;
            result[1] = setupData.messageIdLength;
            result[2] = setupData.baudRate;
            result[3] = setupData.filter0.rxfnsidh;
            result[4] = setupData.filter0.rxfnsidl;
            result[5] = setupData.filter0.rxfneid8;
            result[6] = setupData.filter0.rxfneid0;
            result[7] = setupData.filter1.rxfnsidh;
            result[8] = setupData.filter1.rxfnsidl;
            result[9] = setupData.filter1.rxfneid8;
            result[10] = setupData.filter1.rxfneid0;
            result[11] = setupData.filter2.rxfnsidh;
            result[12] = setupData.filter2.rxfnsidl;
            result[13] = setupData.filter2.rxfneid8;
            result[14] = setupData.filter2.rxfneid0;
            result[15] = setupData.filter3.rxfnsidh;
            result[16] = setupData.filter3.rxfnsidl;
            result[17] = setupData.filter3.rxfneid8;
            result[18] = setupData.filter3.rxfneid0;
            result[19] = setupData.filter4.rxfnsidh;
            result[20] = setupData.filter4.rxfnsidl;
            result[21] = setupData.filter4.rxfneid8;
            result[22] = setupData.filter4.rxfneid0;
            result[23] = setupData.filter5.rxfnsidh;
            result[24] = setupData.filter5.rxfnsidl;
            result[25] = setupData.filter5.rxfneid8;
            result[26] = setupData.filter5.rxfneid0;
            return result;
        }

        /// <summary>
        /// Copy a CanbusSettingsMessage into the given byte array
        /// </summary>
        /// <param name="result"></param>
        /// <param name="setupData"></param>
        public void SendData(byte[] result, CanbusSettingsMessage setupData)
        {
            result[0] = setupData.mode;
            result[1] = setupData.messageIdLength;
            result[2] = setupData.baudRate;
            result[3] = setupData.filter0.rxfnsidh;
            result[4] = setupData.filter0.rxfnsidl;
            result[5] = setupData.filter0.rxfneid8;
            result[6] = setupData.filter0.rxfneid0;
            result[7] = setupData.filter1.rxfnsidh;
            result[8] = setupData.filter1.rxfnsidl;
            result[9] = setupData.filter1.rxfneid8;
            result[10] = setupData.filter1.rxfneid0;
            result[11] = setupData.filter2.rxfnsidh;
            result[12] = setupData.filter2.rxfnsidl;
            result[13] = setupData.filter2.rxfneid8;
            result[14] = setupData.filter2.rxfneid0;
            result[15] = setupData.filter3.rxfnsidh;
            result[16] = setupData.filter3.rxfnsidl;
            result[17] = setupData.filter3.rxfneid8;
            result[18] = setupData.filter3.rxfneid0;
            result[19] = setupData.filter4.rxfnsidh;
            result[20] = setupData.filter4.rxfnsidl;
            result[21] = setupData.filter4.rxfneid8;
            result[22] = setupData.filter4.rxfneid0;
            result[23] = setupData.filter5.rxfnsidh;
            result[24] = setupData.filter5.rxfnsidl;
            result[25] = setupData.filter5.rxfneid8;
            result[26] = setupData.filter5.rxfneid0;

        }

        /// <summary>
        /// Apply CAN power to the CAN bus
        /// </summary>
        /// <param name="interfaceComms"></param>
        /// <param name="enable"></param>
        public void SendCanPowerMessage(IInterfaceComms interfaceComms, CanbusPowerTypes enable)
        {
            // Waits up to 1500 ms for the confirmation; the result is not checked.
            interfaceComms.SendMessage(MessageTypes.CanPowerMessage, 0x1, new byte[] { (byte)enable });
            interfaceComms.WaitForResponse(MessageTypes.ParametersConfirmation, 1500);
        }

        /// <summary>
        /// Apply CAN settings to the CAN bus
        /// Identifier0 is required, other identifiers are optional (passing in null value)
        /// </summary>
        /// <param name="interfaceComms"></param>
        /// <param name="settings"></param>
        /// <param name="identifier0"></param>
        /// <param name="identifier1"></param>
        /// <param name="identifier2"></param>
        /// <param name="identifier3"></param>
        /// <param name="identifier4"></param>
        /// <param name="identifier5"></param>
        public void ApplySettings(IInterfaceComms interfaceComms, CanbusSettingsMessage settings, uint identifier0, uint? identifier1 = null,
                                  uint? identifier2 = null, uint? identifier3 = null, uint? identifier4 = null, uint? identifier5 = null)
        {
            //Construct Identifiers for filter, for hardware to give back.
            CANBusMessage.CanbusRxIdentifierSetting identifier = CANBusMessage.GetResponseIdentifier(identifier0);
            settings.filter0.rxfnsidh = identifier.rxbnsidh;
            settings.filter0.rxfnsidl = identifier.rxbnsidl;
            // The byte order here is the filter's own order, not the order the assignments appear
            // in.
            settings.filter0.rxfneid0 = identifier.rxbneid0;
            settings.filter0.rxfneid8 = identifier.rxbneid8;
            if (identifier1.HasValue)
            {
                identifier = CANBusMessage.GetResponseIdentifier(identifier1.Value);
                settings.filter1.rxfnsidh = identifier.rxbnsidh;
                settings.filter1.rxfnsidl = identifier.rxbnsidl;
                settings.filter1.rxfneid0 = identifier.rxbneid0;
                settings.filter1.rxfneid8 = identifier.rxbneid8;
            }
            if (identifier2.HasValue)
            {
                identifier = CANBusMessage.GetResponseIdentifier(identifier2.Value);
                settings.filter2.rxfnsidh = identifier.rxbnsidh;
                settings.filter2.rxfnsidl = identifier.rxbnsidl;
                settings.filter2.rxfneid0 = identifier.rxbneid0;
                settings.filter2.rxfneid8 = identifier.rxbneid8;
            }
            if (identifier3.HasValue)
            {
                identifier = CANBusMessage.GetResponseIdentifier(identifier3.Value);
                settings.filter3.rxfnsidh = identifier.rxbnsidh;
                settings.filter3.rxfnsidl = identifier.rxbnsidl;
                settings.filter3.rxfneid0 = identifier.rxbneid0;
                settings.filter3.rxfneid8 = identifier.rxbneid8;
            }
            if (identifier4.HasValue)
            {
                identifier = CANBusMessage.GetResponseIdentifier(identifier4.Value);
                settings.filter4.rxfnsidh = identifier.rxbnsidh;
                settings.filter4.rxfnsidl = identifier.rxbnsidl;
                settings.filter4.rxfneid0 = identifier.rxbneid0;
                settings.filter4.rxfneid8 = identifier.rxbneid8;
            }
            if (identifier5.HasValue)
            {
                identifier = CANBusMessage.GetResponseIdentifier(identifier5.Value);
                settings.filter5.rxfnsidh = identifier.rxbnsidh;
                settings.filter5.rxfnsidl = identifier.rxbnsidl;
                settings.filter5.rxfneid0 = identifier.rxbneid0;
                settings.filter5.rxfneid8 = identifier.rxbneid8;
            }
            // Uses the same 27-byte layout as ConvertToCanData, so identifiers above 0x8FFF
            // produce extended filter bytes.
            byte[] txData = ConvertFromCanData(settings);
            interfaceComms.SendMessage(MessageTypes.CanCmdMessage, txData.Length, txData);
            interfaceComms.WaitForResponse(MessageTypes.ParametersConfirmation, 1000);
        }
        #endregion

    }
}
