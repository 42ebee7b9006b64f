using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces;
using System.Runtime.CompilerServices;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using System.Data.SqlClient;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs
{
    public class StubConfig
    {
        public StubConfig()
            : base()
        {
            
        }
    }

    public class TachoParamDataStub
    {
        public TachoParamDataStub()
            : base()
        {
            
        }
        
        /// <summary>
        /// Fixed Annex 1B settings returned by the stubs, so tests read predictable values.
        /// </summary>
        public struct Annex1b
        {
            public static string TimeDateOffset = "00:00 12:35 03.12.2015";
            public static uint Odometer = 2468;
            public static ushort KFactor = 11000;
            public static ushort LFactor = 11600;
            public static ushort WFactor = 11000;
            public static string TyreSize = "big";

            /// <summary>
            /// Stored as three raw bytes rather than as a date string.
            /// </summary>
            public static byte[] NextCalDate = { 0xAA, 0x32, 0xE4 };
            public static ushort SpeedAuthorised = 80;
            public static string VehRegNation = "VRNTEST1";
            public static string Vrn = "VRNTEST1";
            public static string Vin = "FGKRK67DKFGgGH786";
        }

        public struct CAN
        {
            public static byte CanEnable = 0x1;
            public static byte CanTermination = 0x0;
            public static byte CanTripReset = 0x1;
            /// <summary>
            /// The comment lists types 0 and 1, while the stored value is 0x32.
            /// </summary>
            public static byte CANbusType = 0x32; // Type:	0: Standard J1939 CAN v2.0B / 1: MCAN, CAN2.0A and EDC-DFIG CAN V2.0B
            public static byte ResetHeartbeat = 0x0;
            public static ushort PulsesPerRevolutionOfOutputShaft = 212; // Type:	Range 0 to 59999

        }

        public struct Illumination
        {
            public static byte BackLightSelect = 0x1; // Type:	0: foil/bulb / 1: LED
            public static byte IlluminationLevel = 0x55; //// Type: Default = 0Range 1 to 100
            /// <summary>
            /// With the stated offset of 128, the stored value 0x0C is 12, which stands for -116%.
            /// </summary>
            public static byte IlluminationOffset = 0xC; // Type:	A value between -127% to +127% Values are sent with offset of 128 (e.g. 0 = -128%, 128 = 0%, 255= +127%)
            public static byte IlluminationInput = 0x0; // Type: 0: Use Onboard Sensor,1: Use external illumination signal
        }

        public struct Output
        {
            public static byte C1PinFunction = 0x0; // Type:	0: none 1: Over-speed, 2: Event/Fault output, 3: Vibrator
            public static byte D4PinFunction = 0x0; // Speed Threshold  Type:	0: None, 1: Over-speed, 2: Speed threshold
            public static byte D5PinFunction = 0x0; //RPM threshold Type:	 0: None, 1: RPM Over-speed, 2: RPM threshold
            public static byte D6PinFunction = 0x0; // Type: 0: None  1: Driver Time Remaining  2: Activities Left  3: V-Frequency
            public static byte PinD6 = 0x0;
            public static byte D7PinFunction = 0x0; // Type:	0: None, 1: Low speed [<5 kph]
            public static byte FilterPinB3 = 0x0; // Type: Range: 0 to 255ms
            /// <summary>
            /// The comment lists codes 0 to 2, while the stored value is 5.
            /// </summary>
            public static byte LowSpeedLimit = 0x5; // Type: 0:1 Limit  1:2.5 Limit  2:5 Kph Limit
            public static byte RevsInput = 0x1; // Type: 0: Speed Signal,  1: Revs Signal
            public static ushort RPMFactor = 16000; // Type: Rev/min at 1V at RPM Frequency 1KHz
            public static byte SerialDataOutput = 0x1; // Type: 	0: none 1: Echo serial data output
            public static ushort D6Factor = 0x08; // v-Freqneracy Type: Range: 1/30 to 8

        }

        public struct SettingsService
        {
            public static string InstallationDate = "08.08.2012"; // DateTime
            public static byte ActivityChangeAtKeyOnOff = 0x0; // Type: 0: Only with Kard In/Out 1: also with ignition On/Off
            public static Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.IgnitionActivityParameters
                ActivityAtIgnitionOnOffParameters = new Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.IgnitionActivityParameters
                {
                    S1On = 0x0,  // Type:  Range: 1 to 4 or empty
                    S1Off = 0x0, // Type: Range: 1 to 4 or empty
                    S2On = 0x0, // Type: Range: 1 to 4 or empty
                    S2Off = 0x0, // Type: Range: 1 to 4 or empty
                    TimeOfChange = "05.09.2012", // DateTime
                };
            public static string DefaultLanguage = "e"; // Type: ASCII One Character Range:  A to Z
            public static byte PreNextCalibDateWarning = 0x1e; //  Type: 1 to 255 (1-255 days) Range:  0- 255
            public static byte PreOverspeedWarning = 0x1e; //Type: 0 to 255 (0-255 km/h) Range:  0- 255
            public static byte ServiceDelay = 0; // Type: Range: 0 to 31 (int)  (km or mile)
        }

        public struct RemoteDownload
        {
            public static byte RemoteDownloadActivationStatus = 01; // Type:0: Disabled   1: Enabled
            public static byte RemoteDownloadCANConfig =  0x00; // Type: 0: Origin  CAN   1: Dedicated  CAN
            public static byte RemoteDownloadCardWriting = 0x00; // Type:	0: Read-Only  1: Update allowed
            public static byte ShowRemoteDownload = 0x01; // Type:	0: Do Not Display   1: Display
            public static byte RemoteDownloadCANWakeup = 0x01; // Type:	0: Do Not Apply   1: Apply
        }

        public struct AdditionalRecordParams
        {
            /// <summary>
            /// Engine speed thresholds in RPM; the stored values do not rise steadily from one
            /// range to the next.
            /// </summary>
            public static Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.VURangesEngineSpeedData
                VURangesEngineSpeedDataParams = new Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.VURangesEngineSpeedData
                {
                    Range1 = 0xff, // Type: RPM  Range:0 to 65535
                    Range2 = 0xfe, // Type: RPM  Range:0 to 65535
                    Range3 = 0xfd, // Type: RPM  Range:0 to 65535
                    Range4 = 0xfc, // Type: RPM  Range:0 to 65535
                    Range5 = 0xfb,  // Type: RPM  Range:0 to 65535
                    Range6 = 0xfa, // Type: RPM  Range:0 to 65535
                    Range7 = 0xf9, // Type: RPM  Range:0 to 65535
                    Range8 = 0xf8, // Type: RPM  Range:0 to 65535
                    Range9 = 0xf9, // Type: RPM  Range:0 to 65535
                    Range10 = 0xf8, // Type: RPM  Range:0 to 65535
                    Range11 = 0xf7, // Type: RPM  Range:0 to 65535
                    Range12 = 0xf6, // Type: RPM  Range:0 to 65535
                    Range13 = 0xf5, // Type: RPM  Range:0 to 65535
                    Range14 = 0xf4, // Type: RPM  Range:0 to 65535
                    Range15 = 0xf3 // Type: RPM  Range:0 to 65535
                };

            /// <summary>
            /// Vehicle speed thresholds in km/h, rising from 10 to 150 across the fifteen ranges.
            /// </summary>
            public static Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.VURangesVehicleSpeedData
                VURangesVehicleSpeedDataParams = new Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.VURangesVehicleSpeedData
                {
                    Range1 = 0x0a, // Type: km/h Range:  0 to 255
                    Range2 = 0x14, // Type: km/h Range:  0 to 255
                    Range3 = 0x1e, // Type: km/h Range:  0 to 255
                    Range4 = 0x28, // Type: km/h Range:  0 to 255
                    Range5 = 0x32, // Type: km/h Range:  0 to 255
                    Range6 = 0x3c, // Type: km/h Range:  0 to 255
                    Range7 = 0x46, // Type: km/h Range:  0 to 255
                    Range8 = 0x4b, // Type: km/h Range:  0 to 255
                    Range9 = 0x50, // Type: km/h Range:  0 to 255
                    Range10 = 0x55, // Type: km/h Range:  0 to 255
                    Range11 = 0x5a, // Type: km/h Range:  0 to 255
                    Range12 = 0x64, // Type: km/h Range:  0 to 255
                    Range13 = 0x6e, // km/h  Range:  0 to 255
                    Range14 = 0x78, // Type: km/h Range:  0 to 255
                    Range15 = 0x96 // Type: km/h Range:  0 to 255
                };

            public static byte D1D2Registration = 0x1; // Type: 0: not Used 1: Used
            public static byte EngineSpeedRegistration = 0x1; // Type: 0: not Used 1: Used
            public static byte VehicleSpeedRegistration = 0x0; // Type: 0: not Used 1: Used
        }

        public struct Warranty
        {
            /// <summary>
            /// 0x24 is 36 and 0x18 is 24 in decimal.
            /// </summary>
            public static byte MaxWarrantyTime = 0x24;// Type: Hex number Range:  1 to 24(hex)
            public static byte NumberWritingsToWarrantyTime = 0x0; // Type: Hex number Range:  0 to 18(Hex)
            public static string TimeOfActivation = "16.04.2009"; // Type: dd.mm.yyyy Max 10 Characters  Range:  DateTime
            public static byte WarrantyTime = 0x18; // Type: Hex number Range:  1 to 24 (Hex)
            public static string WarrantyValidityTime = "30.04.2011"; // Type: dd.mm.yyyy Max 10 Characters  Range:  DateTime
        }

        public struct SE5000Config
        {
            public static byte ACanType = 0x01; // Type: *	0: No CAN  1: SAE   J1939
            public static byte ACanDiagVariant = 0x01; // Type:	0: No Diagnostic  1: CPC7/MCC9
            public static byte CCanType = 0x00; // Type:	0: No CAN  1: SAE J1939
            public static byte RdiCCanDiagVariant = 0x01; // Type:	0: No Diagnostic   1: CPC7/MCC9
        }

        
    }

    /// <summary>
    /// Fixed identification data returned by the stub tachograph information provider.
    /// </summary>
    public struct TachoInformationDataStub
    {
        public static string SystemSupplierIdentifier = "Continental Automotive GmbH   H.-Herts-Str.45 78052 VS-Villingen Germany";
        public static string EcuManufacturingDate = "12.04.2010";
        public static string EcuSerialNumber = "00000000001756976";
        public static string SystemSupplierEcuHardwareNumber = "1381.1052300013";
        public static string SystemSupplierEcuHardwareVersionNumber = "00138280000174618/A2C53358470";
        public static string SystemSupplierEcuSoftwareNumber = "013";
        public static string SystemSupplierEcuSoftwareVersionNumber = "043";
        public static string SystemName = "DTCO 1381";

        /// <summary>
        /// Left false so the stub answers without an error.
        /// </summary>
        public static bool Error = false;
    }
}
