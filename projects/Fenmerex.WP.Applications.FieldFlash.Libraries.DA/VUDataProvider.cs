/*
 * Identifies the connected tachograph and reads its identity and version data, trying UDS over CAN
 * first and falling back to K-line when any CAN step throws. Each public method requests the com
 * port, builds a CAN link (a CAN library channel if one is found, otherwise CAN carried over the
 * interface comms), probes two baud settings in OpenUDS, reads data identifiers and disposes the
 * link. The finally block in each public method releases the port and clears the field, so each
 * call starts with a fresh allocation; the InterfaceComms property requests the port on first use
 * and reuses it until that field is cleared.
 */
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.DataTypes;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.UDSOnCAN;
using System.Diagnostics;
using System.Text;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.DA
{
    public class VUDataProvider : CommsDisposableObject, IVUDataProvider
    {
        readonly ITachoConnectKLineProvider kLineProvider;
        /// <summary>
        /// Holds the allocated com port only during a public call; null between calls.
        /// </summary>
        IInterfaceComms? interfaceComms = null;
        /// <summary>
        /// The CAN link for the current call; replaced on each call and disposed before the method
        /// leaves its CAN path.
        /// </summary>
        IUDSOnCAN? udsOnCAN = null;
        bool usedCAN = false;

        private IInterfaceComms InterfaceComms
        {
            get => interfaceComms ?? (interfaceComms = CommsAllocationManager.RequestComPort(this));
        }

        public VUDataProvider(ITachoConnectKLineProvider kLineProvider)
        {
            this.kLineProvider = kLineProvider;
        }

        /// <summary>
        /// A return of -1 from GetCANLibChannel means no library channel was found, so CAN traffic
        /// goes through the interface comms instead.
        /// </summary>
        private IUDSOnCAN GetUDSOnCAN()
        {
            int channel = UDSOnCANLib.GetCANLibChannel();
            if (channel != -1)

            {
                return new UDSOnCANLib(UDSOnCANLib.GetCANLibChannel());
            }
            else
            {

                return new UDSOnCAN(InterfaceComms, true);
            }
        }

        private void OpenUDS()
        {
            // It first tries the Quarirex baud setting and probes with a read of 0xF18C. Any failure
            // retries with the Eu setting. If that also fails, the exception reaches the caller,
            // which then falls back to K-line.
            try
            {
                // Ensure baudrate is set correctly - TachoCAN (250K polling), SmarTACh Can (125K polling) other DDW (250K responding)
                udsOnCAN!.BaudRateType = IUDSOnCAN.EnumBaudRate.Quarirex;
                udsOnCAN.ApplyCANSettings();
                udsOnCAN.ReadDataByIdentifier(0xF18C);
            }
            catch
            {
                udsOnCAN!.BaudRateType = IUDSOnCAN.EnumBaudRate.Eu;
                udsOnCAN.ApplyCANSettings();
                udsOnCAN.ReadDataByIdentifier(0xF18C);
            }
        }


        /// <summary>
        /// Returns the tacho type name from the CAN path, or whatever the K-line provider reports
        /// when the CAN path throws; an empty string means the CAN reply matched no known pattern.
        /// </summary>
        public string GetTachoName(CancellationTokenSource token)
        {
            string tachoType = string.Empty;
            try
            {
                if (interfaceComms == null)
                {
                    interfaceComms = CommsAllocationManager.RequestComPort(this);
                }

                try
                {
                    // Create CAN UDS instance and check
                    udsOnCAN = GetUDSOnCAN();

                    // Addresses 0xEE as destination and 0xF1 as source, the same pair
                    // GetUpdateInfo uses.
                    udsOnCAN!.DestinationAddress = 0xEE;
                    udsOnCAN.SourceAddress = 0xF1;

                    OpenUDS();
                    tachoType = DetermineTachoType();

                    udsOnCAN.Dispose();
                }
                catch
                {
                    // Disposes the partly opened link before K-line takes over the same port; the
                    // finally block below still runs after this return and releases the port.
                    udsOnCAN?.Dispose();

                    // Create k-line instance and attempt to connect
                    return kLineProvider.DetermineConnectedTachoType(InterfaceComms, token);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs on success, on the K-line return and on exceptions, so the port is always
                // handed back and the next call requests a new one.
                if (interfaceComms != null)
                {
                    CommsAllocationManager!.ReleaseComPort(this);
                    interfaceComms = null;
                }
            }

            return tachoType;
        }

        /// <summary>
        /// Reads identifier 0xF192 and picks a name by comparing bytes at fixed positions; indexing
        /// starts at 2 because the first two bytes of Data are skipped, as in GetUpdateInfo.
        /// Branches are tested in order, so the first match wins, and no match returns an empty
        /// string. A reply too short for an index throws IndexOutOfRangeException, which
        /// GetTachoName treats like any CAN failure and falls back to K-line.
        /// </summary>
        private string DetermineTachoType()
        {
            string tachoType = string.Empty;
            Trace.WriteLine("UDSOnCAN::DetermineTachoType");

            var DIDResponse = udsOnCAN!.ReadDataByIdentifier(0xF192);
            var result = DIDResponse.Data;
            if (result[2] == 0x20 && result[3] == 0x20 && result[10] == 0x32 && result[11] == 0x34)
            {
                tachoType = "2400";
            }
            else if (result[2] == 0x20 && result[3] == 0x20 && result[10] == 0x32 && result[11] == 0x32)
            {
                tachoType = "2200";
            }
            else if (result[2] == 0x31)
            {
                // Takes five payload bytes from offset 2 as the base name, then the whole payload
                // from offset 2 as a full hardware number compared against four specific values.
                byte[] HWRes = new byte[5];
                byte[] HWResNoLss = new byte[result.Length - 2];
                string HWNo = string.Empty;

                System.Array.Copy(result, 2, HWRes, 0, 5);
                tachoType = ConvertToAscii(HWRes, 0);

                // If the copy or conversion throws, HWNo stays empty, no value matches, and the
                // five-byte name is kept.
                try
                {
                    System.Array.Copy(result, 2, HWResNoLss, 0, result.Length - 2);
                    // Hyphens become dots so the comparison below uses the dotted form.
                    HWNo = ConvertToAscii(HWResNoLss, 0).Replace('-', '.');
                }
                catch
                {
                }

                if (HWNo == "1381.7550333013" || HWNo == "1381.7550333014" || HWNo == "1381.4550332018" || HWNo == "1381.4550332019")
                {
                    tachoType = "1381_1Cv2";
                }
            }
            else if (result[2] == 0x30)
            {
                // SE5000 is the default for this branch; bytes 11 to 13 can refine it to a Connekt
                // or Smart_2 name.
                tachoType = "SE5000";

                if (result[11] == 0x35 && result[12] == 0x38 && result[13] == 0x38)  //"A005  " INTEGRATOR 1 G2V2
                {
                    tachoType = "SE5000_Connekt";
                }
                else if (result[11] == 0x36 && result[12] == 0x35 && result[13] == 0x33)  //"A005-RB-653" INTEGRATOR 2
                {
                    tachoType = "SE5000_Connekt";
                }
                else if (result[11] == 0x37 && result[12] == 0x37 && result[13] == 0x33)  // A005-RB-773 SMART 2
                {
                    tachoType = "Smart_2";
                }
                else if (result[11] == 0x37 && result[12] == 0x38 && result[13] == 0x34)  //A005-RB-784 SMART 2 
                {
                    tachoType = "Smart_2";
                }
            }
            else if (result[2] == 0x39)
            {

                tachoType = "SE5000";
            }
            else if (result[2] == 0x41 && result[3] == 0x43)
            {
                tachoType = "Smartach";
            }
            else if (result[2] == 0x45 && result[3] == 0x46 && result[4] == 0x41 && result[5] == 0x53)
            {
                // Within this branch, bytes 7 and 9 decide between the two names.
                if (result[7] == 0x34 && result[9] == 0x31)
                {
                    tachoType = "Intellic_1C";
                }

                else
                {
                    tachoType = "Efkon";
                }
            }

            return tachoType;
        }


        /// <summary>
        /// Reads seven identity fields in one session, via UDS identifiers or, if any CAN step
        /// throws, via K-line reads; a failure on the K-line path reaches the caller after the port
        /// is released.
        /// </summary>
        public IUpdateInfo GetUpdateInfo()
        {
            IUpdateInfo result = new UpdateInfo();

            try
            {
                if (interfaceComms == null)
                {
                    interfaceComms = CommsAllocationManager.RequestComPort(this);
                }

                try
                {
                    // Create CAN UDS instance and check
                    udsOnCAN = GetUDSOnCAN();

                    udsOnCAN!.DestinationAddress = 0xEE;
                    udsOnCAN.SourceAddress = 0xF1;

                    OpenUDS();

                    // Each UDS reply drops its first two bytes; the serial takes the next four
                    // bytes as a UInt32 in host byte order and pads to ten digits, so 12345
                    // becomes 0000012345, and text fields are ASCII with surrounding whitespace
                    // trimmed.
                    result = new UpdateInfo
                    {
                        ECUSerialNumber = BitConverter.ToUInt32(udsOnCAN.ReadDataByIdentifier(0xF9D4).Data[2..]).ToString().PadLeft(10, '0'),
                        SoftwareId = Encoding.ASCII.GetString(udsOnCAN.ReadDataByIdentifier(0xF194).Data[2..]).Trim(),
                        MapId = Encoding.ASCII.GetString(udsOnCAN.ReadDataByIdentifier(0xFE7D).Data[2..]).Trim(),
                        TypeApprovalRevision = Encoding.ASCII.GetString(udsOnCAN.ReadDataByIdentifier(0xFE85).Data[2..]).Trim(),
                        HardwareNumber = Encoding.ASCII.GetString(udsOnCAN.ReadDataByIdentifier(0xF192).Data[2..]).Trim(),
                        HardwareVersion = Encoding.ASCII.GetString(udsOnCAN.ReadDataByIdentifier(0xF193).Data[2..]).Trim(),
                        HardwareId = Encoding.ASCII.GetString(udsOnCAN.ReadDataByIdentifier(0xFE86).Data[2..]).Trim()
                    };

                    // Embedded NUL characters become the digit '0', the same replacement the
                    // upgrade provider applies before sending.
                    result.HardwareId = result.HardwareId.Replace('\0', '0');
                    udsOnCAN.Dispose();
                }
                catch
                {
                    udsOnCAN?.Dispose();

                    // Create k-line instance and attempt to first start comms (required to read VIN smart2 and integrator encrypted WMI)
                    KLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();
                    kLineMessageRoutines.FastStartKlineComms(InterfaceComms, 6000);

                    // K-line replies are cut differently: the serial uses bytes 7 to 10, and text
                    // fields take everything from byte 7 up to but excluding the last byte.
                    result = new UpdateInfo
                    {
                        ECUSerialNumber = BitConverter.ToUInt32(kLineMessageRoutines.ReadData(InterfaceComms, Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.DiagCtrl_ECUSerialNumberFingerprint).receivedData.AsSpan().Slice(7, 4)).ToString().PadLeft(10, '0'),
                        SoftwareId = Encoding.ASCII.GetString(kLineMessageRoutines.ReadData(InterfaceComms, Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.KWP_BootSoftwareIdentificationData).receivedData[7..^1]).Trim(),
                        MapId = Encoding.ASCII.GetString(kLineMessageRoutines.ReadData(InterfaceComms, Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.DiagCtrl_MapVersion).receivedData[7..^1]).Trim(),
                        TypeApprovalRevision = Encoding.ASCII.GetString(kLineMessageRoutines.ReadData(InterfaceComms, Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.KWP_TypeApprovalRevisionFingerprint).receivedData[7..^1]).Trim(),
                        HardwareNumber = Encoding.ASCII.GetString(kLineMessageRoutines.ReadData(InterfaceComms, Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.DiagCtrl_HardwareNumber).receivedData[7..^1]).Trim(),
                        HardwareVersion = Encoding.ASCII.GetString(kLineMessageRoutines.ReadData(InterfaceComms, Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.DiagCtrl_HardwareVersion).receivedData[7..^1]).Trim(),
                        HardwareId = Encoding.ASCII.GetString(kLineMessageRoutines.ReadData(InterfaceComms, Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.DiagCtrl_HardwareId).receivedData[7..^1]).Trim()
                    };

                    result.HardwareId = result.HardwareId.Replace('\0', '0');
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (interfaceComms != null)
                {
                    CommsAllocationManager!.ReleaseComPort(this);
                    interfaceComms = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps each byte from startPosition to the char with the same code, then trims trailing
        /// spaces before trailing NULs; the order matters, so "AB" followed by a space and a NUL
        /// becomes "AB " with its space kept, while a NUL followed by spaces is fully removed.
        /// </summary>
        private static string ConvertToAscii(byte[] result, int startPosition)
        {
            var bytes = new Byte[result.Length - startPosition];
            var resultText = string.Empty;

            System.Array.Copy(result, startPosition, bytes, 0, result.Length - startPosition);

            foreach (var b in bytes)
            {
                resultText += Convert.ToChar(b).ToString();
            }

            return resultText.TrimEnd(' ').TrimEnd((char)0);
        }
    }
}
