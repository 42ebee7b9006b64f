/*
 * Reads a connected tachograph's configuration parameters over K-Line into name and hex-value
 * records, and writes edited records back. Reading sends one read per KlineDigitalRDITypes value,
 * except an exclusion list, on a session opened once. Writing reopens the session through the
 * security process and checks the unit against the detected ECU serial and hardware version. It
 * then raises system-level security, writes each record, restores standard security and closes.
 * CommsState, shared by the open and close helpers, stops a session being started twice or stopped
 * when not open.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Convert = System.Convert;
using EnumErrorCode = Fenmerex.WP.Common.XCut.Enum.EnumErrorCode;
using IKLineMessageRoutines = Fenmerex.WP.Common.Services.Libraries.KLine.Messaging.IKLineMessageRoutines;
using KLineMessageRoutines = Fenmerex.WP.Common.Services.Libraries.KLine.Messaging.KLineMessageRoutines;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders
{
    public class SE5000CreateNewConfigurationDataProvider : ISE5000CreateNewConfigurationDataProvider
    {
        /// <summary>
        /// Byte offsets into a K-Line reply: data starts at index 7 and the service echo sits at
        /// index 4. A positive reply carries the request service plus 0x40, so 0x62 for a read and
        /// 0x6E for a write.
        /// </summary>
        private const byte DIGI_DATA_POS = 7;
        private const byte SID_POS = 4;
        private const byte SID_RESP_ADDON = 0x40;
        private const byte RDI_SID = 0x22;
        private const byte WDI_SID = 0x2E;
        /// <summary>
        /// Becomes true only after a successful session start; OpenComms returns early while it is
        /// set, and CloseComms does nothing while it is clear.
        /// </summary>
        private bool CommsState { get; set; }

        /// <summary>
        /// Identifiers checked by both the read loop and the write loop, so they are never listed
        /// for the user and never written back, even if a saved record carries one.
        /// </summary>
        private readonly List<KlineDigitalRDITypes> parametersToExcludeFromUserConfiguration = new List<KlineDigitalRDITypes>()
        {
            (KlineDigitalRDITypes)0xF90B,
            (KlineDigitalRDITypes)0xF912,
            (KlineDigitalRDITypes)0xF922,
            (KlineDigitalRDITypes)0xF97E,
            (KlineDigitalRDITypes)0xFE4C,
            (KlineDigitalRDITypes)0xFE47,
            (KlineDigitalRDITypes)0xF9D0,
            (KlineDigitalRDITypes)0xF19D,
            (KlineDigitalRDITypes)0xFDB2,
            (KlineDigitalRDITypes)0xF198,
            (KlineDigitalRDITypes)0xF199,
            (KlineDigitalRDITypes)0xF19B,
            (KlineDigitalRDITypes)0xF19C,
            (KlineDigitalRDITypes)0xFE9F,
            (KlineDigitalRDITypes)0xF9D7,
            (KlineDigitalRDITypes)0xFDB3,
            (KlineDigitalRDITypes)0xFDB4,
            (KlineDigitalRDITypes)0xFDB5,
            (KlineDigitalRDITypes)0xFDB6,
            (KlineDigitalRDITypes)0xFDB7,
            (KlineDigitalRDITypes)0xFE47,
            (KlineDigitalRDITypes)0xFE4C,
            (KlineDigitalRDITypes)0xF9D9,
            (KlineDigitalRDITypes)0xF9DA,
            (KlineDigitalRDITypes)0xFE75,
            (KlineDigitalRDITypes)0xFE78,
            (KlineDigitalRDITypes)0xFE79,
            (KlineDigitalRDITypes)0xFE86,
            (KlineDigitalRDITypes)0xFE7E,
            (KlineDigitalRDITypes)0xFE7D,
            (KlineDigitalRDITypes)0xFE85,
            (KlineDigitalRDITypes)0xFE7F,
            (KlineDigitalRDITypes)0xF9D1,
            (KlineDigitalRDITypes)0xF9D6,
            (KlineDigitalRDITypes)0xF9D4,
            (KlineDigitalRDITypes)0xF9D8};
        protected readonly IKLineMessageRoutines KLine;
        /// <summary>
        /// Supplies the expected ECU serial and hardware version for the unit check, and the name
        /// used by the security process.
        /// </summary>
        private readonly ITachographInformation tacho;

        public SE5000CreateNewConfigurationDataProvider(ITachographInformation tachoType)
        {
            KLine = new KLineMessageRoutines();
            tacho = tachoType;
        }

        public List<ISE5000ConfigurationParameter> GetAllConfigurationParameters(IInterfaceComms interfaceComms)
        {
            OpenComms(interfaceComms);
            var parList = new List<ISE5000ConfigurationParameter>();

            // A failed read is traced and skipped, so the returned list holds only parameters the
            // unit answered.
            foreach (KlineDigitalRDITypes value in Enum.GetValues(typeof(KlineDigitalRDITypes)))
            {
                Trace.WriteLine($"CURRENT VALUE: {value}");
                if (parametersToExcludeFromUserConfiguration.Contains(value))
                {
                    Trace.WriteLine("Calibration parameter skip");
                    continue;
                }

                var response = KLine.ReadData(interfaceComms, value);
                if (response.status)
                {
                    // The data starts at index 7 and the final byte is left out: a 12-byte reply
                    // gives 12 - 8 = 4 bytes, copied from indices 7 to 10. A reply under 8 bytes
                    // makes the length negative, and the allocation throws.
                    int resultLength = response.receivedData.Length - (DIGI_DATA_POS + 1);
                    byte[] result = new byte[resultLength];
                    Array.Copy(response.receivedData, DIGI_DATA_POS, result, 0, resultLength);
                    Trace.WriteLine("PARAM READ VALUE: " + ByteArrayToString(result));
                    // Enum members sharing one number would add the same RDI twice; only the first
                    // name is kept.
                    if (!parList.Exists(x => x.RDI == (ushort)value))
                    {
                        parList.Add(new SE5000ConfigurationParameter()
                        {
                            Name = value.ToString(),
                            Value = ByteArrayToString(result),
                            RDI = (ushort)value
                        });
                    }
                }
                else
                {
                    Trace.WriteLine(this.KLine.DetermineKlineResponseError(response, true));
                    continue;
                }
            }

            return parList;
        }

        /// <summary>
        /// Returns how many records were given and how many counted as written; excluded records
        /// count toward the total but never toward success. Throws before any write if security
        /// access fails or the connected unit does not match.
        /// </summary>
        public (int total, int success) SaveAllConfigurationParameters(IInterfaceComms interfaceComms,
            List<ISE5000ConfigurationParameter> parameters)
        {
            OpenCommsForWriting(interfaceComms);

            if (!CheckConnectedTacho(interfaceComms))
            {
                throw new SyleliaException("Connected VU different from detection result",
                    EnumErrorCode.SE5000CS_EnumErrorCode_Connected_VU_Not_Valid, new SyleliaAppExtendedExceptionInfo());
            }

            // This raise pairs with the reset after the loop, so every write runs at system level.
            var securityLevel = new SecurityLevelDataProvider(interfaceComms);
            securityLevel.SetToSystemLevelSecurity();

            int total =  parameters.Count();
            int successful = 0;

            foreach (var parameter in parameters)
            {
                //change parameter to klinedigitalrditypes
                KlineDigitalRDITypes param = (KlineDigitalRDITypes)((int)parameter.RDI);
                if (parametersToExcludeFromUserConfiguration.Contains(param))
                {
                    Trace.WriteLine("Calibration parameter skip");
                    continue;
                }
                
                // Parses the stored lowercase hex string back into the bytes that
                // ByteArrayToString produced.
                var bl = HexStringToByteArray(parameter.Value);
                // For this parameter, an all-zero first pair has its second byte set to 1, so
                // "0000" is sent as 00 01. The value needs at least two bytes.
                if (param == KlineDigitalRDITypes.driver_1_01_voice_warnings && bl[0] == 0 && bl[1] == 0) bl[1] = 1;

                var response = KLine.WriteData(interfaceComms, param, bl);
                // A write counts only if the reply is positive and its service byte at index 4
                // equals 0x6E.
                if (response.status && response.receivedData[SID_POS] == (WDI_SID + SID_RESP_ADDON))
                {
                    successful++;
                }
                else if (KLine.DetermineKlineResponseError(response, true) ==
                         EnumErrorCode.SE5000CS_EnumErrorCode_VU_Comms_Handler_Security_Access_Denied_Error)
                {
                    // A reply that maps to security access denied is also counted as successful.
                    successful++;
                }
            }

            securityLevel.ResetToStandardLevelSecurity(tacho.TachoNameId);

            CloseComms(interfaceComms);
            return (total, successful);
        }

        /// <summary>
        /// Returns false at the first failed or non-positive read, or at the first mismatch. The
        /// part number reply, read as ASCII from index 7, must equal the detected ECU serial. The
        /// hardware version reply must then equal the detected hardware version.
        /// </summary>
        private bool CheckConnectedTacho(IInterfaceComms interfaceComms)
        {
            var response = KLine.ReadData(interfaceComms, KlineDigitalRDITypes.VU_ECU_PART_NUMBER);
            if (!response.status || response.receivedData[SID_POS] != (RDI_SID + SID_RESP_ADDON))
            {
                return false;
            }

            if (KLine.ConvertToAscii(response.receivedData, DIGI_DATA_POS) != tacho.EcuSerialNumber)
            {
                return false;

            }

            response = KLine.ReadData(interfaceComms,
                KlineDigitalRDITypes.vu_ecu_system_supplier_ecu_hardware_version_number);
            if (!response.status || response.receivedData[SID_POS] != (RDI_SID + SID_RESP_ADDON))
            {
                return false;
            }

            if (KLine.ConvertToAscii(response.receivedData, DIGI_DATA_POS) !=
                tacho.SystemSupplierEcuHardwareVersionNumber)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens a read session once. The start reply goes to CheckForException, and tester present
        /// starts only after a successful start. CommsState records the outcome, so a failed start
        /// is tried again on the next call.
        /// </summary>
        private void OpenComms(IInterfaceComms interfaceComms)
        {
            if (CommsState) return;
            var reply = KLine.FastStartKlineComms(interfaceComms, 6000);
            KLine.CheckForException(reply);

            if (reply.status)
            {
                KLine.StartTesterPresent(interfaceComms, KLineMessageRoutines.Test.TestStart);
            }
            CommsState = reply.status;
        }

        /// <summary>
        /// Always starts from a fresh session: an open one is closed first. The security process
        /// then runs under the tacho's name, and a failed reply throws before tester present
        /// starts.
        /// </summary>
        private void OpenCommsForWriting(IInterfaceComms interfaceComms)
        {
            CloseComms(interfaceComms);

            var response = KLine.FastStartKlineComms(interfaceComms, 6000);
            KLine.CheckForException(response);

            response = KLine.SecurityProcess(interfaceComms, tacho.TachoNameId, string.Empty);
            if (!response.status)
            {
                throw new SyleliaException($"Security access denied! KLine error code: {response.errorCode}",
                    EnumErrorCode.SE5000CS_EnumErrorCode_VU_Comms_Handler_Security_Access_Denied_Error,
                    new SyleliaAppExtendedExceptionInfo());
            }
            KLine.StartTesterPresent(interfaceComms, KLineMessageRoutines.Test.TestStart);

            CommsState = response.status;
        }

        /// <summary>
        /// Stops tester present before the session itself and clears CommsState, so a later open
        /// starts again.
        /// </summary>
        private void CloseComms(IInterfaceComms interfaceComms)
        {
            if (!CommsState) return;

            KLine.StopTesterPresent();
            KLine.StopKlineComms(interfaceComms);

            CommsState = false;
        }

        /// <summary>
        /// Writes two lowercase hex digits per byte, so {0x0A, 0xFF} gives "0aff", and an empty
        /// array gives an empty string.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
            }

            return hex.ToString();
        }

        /// <summary>
        /// Reads pairs of hex digits in either case, so "0aFF" gives {0x0A, 0xFF}. An odd-length
        /// string throws on its last single digit.
        /// </summary>
        private static byte[] HexStringToByteArray(string hex)
        {
            int numberChars = hex.Length;
            byte[] bytes = new byte[numberChars / 2];
            for (int i = 0; i < numberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }

    }
}
