/*
 * Builds K-Line diagnostic request frames as byte arrays, and holds the service bytes,
 * sub-functions, rejection codes and identifier enums those frames use. A caller passes a
 * preallocated array and a KlineMessageTypes value to CreateKlineMessage for fixed frames, or to
 * CreateKlineWriteMessage for frames that carry caller data. Each dispatcher hands off to a
 * private builder. The builder has a new KlineHeader format the header, writes the service,
 * sub-function and payload at fixed positions, and finishes with CalculateKlineChecksum. That
 * checksum sum always lands in the array's last element, so the array length decides where the
 * frame ends. The class keeps no fields between calls, and a type no case matches comes back
 * unchanged with no checksum.
 */
using System;

namespace Fenmerex.WP.Common.Services.Libraries.KLine
{
    /// <summary>
    /// Most builders put a length in byte 3 that counts the bytes from byte 4 up to the checksum,
    /// with the service byte in byte 4 and its parameters from byte 5. An ECU reset frame with
    /// length 2 therefore fills bytes 4 and 5 and needs a 7-byte array. The exceptions are start
    /// comms, the alternative write layout, and the session, seed-request and tester-present
    /// frames, which leave byte 3 to the header.
    /// </summary>
    public class KlineMessage
    {
        //
        // KLine Message Id's
        //
        public const byte kline_DCS_SS = 0x81;    // Start Session - Start Comms
        public const byte kline_DCS_PS = 0x85; // Programming Session
        public const byte kline_DCS_AS = 0x87; // Adjustment Session
        /// <summary>
        /// 0x10 is also the session-control service byte that KlineDiagnosticSessionMessage writes
        /// as a literal, and the same number as the rejection code kline_GR, so a bare 0x10 means
        /// different things depending on where it sits in a frame.
        /// </summary>
        public const byte kline_STDS = 0x10; // Standard Diag Session
        public const byte kline_SPDS = 0x20;    // Special Diag Session
        /// <summary>
        /// KlineRoutineECUResetMessage writes this service ahead of its reset sub-function. Among
        /// the rejection codes, the same 0x11 is kline_SNS.
        /// </summary>
        public const byte kline_ER = 0x11;    // ECU Reset
        /// <summary>
        /// The analogue DTC builder writes kline_RSODTC and kline_RDTCBS as its service byte.
        /// analogue_RSODTC and analogue_RDTCBS further down hold the same two values.
        /// </summary>
        public const byte kline_RSODTC = 0x17;    // Read Status Of Diagnostic Trouble Code
        public const byte kline_RDTCBS = 0x18;    // Read DTC By Status
        public const byte kline_REI = 0x1A;    // Read ECU Identification
        /// <summary>
        /// The pre-revision-21 sender status read sends this service on set point 0xE4, while its
        /// write and stop frames send kline_WDBLI instead. 0x21 is also the rejection code
        /// kline_B_RR.
        /// </summary>
        public const byte kline_RDBLI = 0x21;    // Read High Resolution Analogue DID
        public const byte kline_RDBCI = 0x22;    // Read Digital DID
        public const byte kline_RSDBI = 0x24;    // Read Scaling Data By Local Identifier
        public const byte kline_WDBLI = 0x3B;    // Write High Resolution Analogue DID
        public const byte kline_WDBCI = 0x2E;    // Write Digital DID
        /// <summary>
        /// 0x14 appears again as analogue_CDI and digital_CDI, so both DTC builders write this same
        /// service byte for a clear.
        /// </summary>
        public const byte kline_CDI = 0x14;    // Clear Diagnostic Information
        /// <summary>
        /// The analogue and MTCO input/output builders write 0x30 as a literal rather than through
        /// this constant, so changing the constant does not change their frames.
        /// </summary>
        public const byte kline_IOCBLI = 0x30;    // Input Output control by localisation Identifier
        /// <summary>
        /// The revision-21-and-later sender routines start with kline_STRBLI, read results with
        /// kline_RRRBLI and stop with kline_SPRBLI. 0x31 is also digital_RC and the rejection code
        /// kline_ROOR, and 0x33 is also kline_SAD_SAR.
        /// </summary>
        public const byte kline_STRBLI = 0x31;    // Start Routine by Local Identifier
        public const byte kline_SPRBLI = 0x32;    // Stop routine by localisation identifier
        public const byte kline_RRRBLI = 0x33;    // Request routine results by localisation identifier
        /// <summary>
        /// This has the same value as kline_DCS_SS. The byte alone cannot tell them apart, only
        /// where it sits in the frame.
        /// </summary>
        public const byte kline_SCR = 0x81;    // Start communication request
        /// <summary>
        /// KlineStopCommsMessage writes 0x82 as a literal in its service position instead of
        /// reading this constant.
        /// </summary>
        public const byte kline_SPR = 0x82;    // Stop communication request
        /// <summary>
        /// KlineRoutineDigitalDTC sends this service byte for QUARIREX_READ_DTC_MEMORY, followed by
        /// one identifier byte taken from txData.
        /// </summary>
        public const byte syssup_DTCMEMREQ = 0xBA;    // Syssup-MemoryDtcSupportRequest
        /// <summary>
        /// Each positive-response code in this block is its request service plus 0x40: 0x10 + 0x40
        /// = 0x50 for a session, 0x11 + 0x40 = 0x51 for a reset, 0x27 + 0x40 = 0x67 for security
        /// access and 0x3E + 0x40 = 0x7E for tester present. syssup_DTCMEMRES (0xBA + 0x40 = 0xFA)
        /// and digital_RCPR (0x31 + 0x40 = 0x71) follow the same rule.
        /// </summary>
        public const byte kline_STDSPR = 0x50;    // Start diagnostic session positive response
        public const byte kline_SAPR = 0x67;    // Security Access Positive Response
        public const byte kline_SACCSTAT = 0x34;    // Security Access Status
        /// <summary>
        /// kline_AT_RSD and kline_SRE_RSD are the sub-function bytes that
        /// SECURITY_ACCESS_REQUEST_SEED and SECURITY_ACCESS_REQUEST_SEED_SRE send after 0x27. Their
        /// send-key partners digital_AT_SK and digital_SRE_SK are one higher, 0x7E and 0x62.
        /// </summary>
        public const byte kline_AT_RSD = 0x7D;    // Security Access Request Seed - AT
        public const byte kline_SRE_RSD = 0x61;    // Security Access Request Seed - SRE
        /// <summary>
        /// 0x7E also equals digital_AT_SK, the send-key sub-function, so this value alone does not
        /// show whether a byte is a response service or a sub-function.
        /// </summary>
        public const byte kline_TPPR = 0x7E;    // Tester Present Positive Response
        public const byte kline_ERPR = 0x51;    // ECU Reset Positive Response
        public const byte kline_KB1 = 0xEA;   // Standard keybyte 1
        public const byte kline_KB2 = 0x8F;   // Standard keybyte 2
        /// <summary>
        /// kline_NEWRA has the same value as kline_SRE_RSD and digital_SRE_RSD (0x61).
        /// </summary>
        public const byte kline_NEWRA = 0x61;    // New ends "and" with original. = 01100001
        public const byte kline_NEWORA = 0x62;    // New ends "or"  or with original. = 01100010
        public const byte kline_AEWRA = 0x63;     // All End With "and" = 01100011
        public const byte kline_AEWORA = 0x64;  // All End With "or" = 01100100

        public const byte syssup_DTCMEMRES = 0xFA;    // Syssup-MemoryDtcSupportResponse
        public const byte kline_NACK = 0x7F;    // Generic Negative Response
        public const byte kline_TIMEOUT = 0x01;    // Timeout on message

        /// <summary>
        /// Several rejection codes share numbers with service bytes: 0x10 with kline_STDS, 0x11
        /// with kline_ER, 0x21 with kline_RDBLI, 0x22 with kline_RDBCI, 0x31 with kline_STRBLI and
        /// 0x33 with kline_RRRBLI. A byte can therefore be matched against this group only once it
        /// is known to be a rejection code.
        /// </summary>
        public const byte kline_GR = 0x10;   // General Reject
        public const byte kline_SNS = 0x11;   // service Not supported
        public const byte kline_SFNS_IF = 0x12;   // SF not supported in IF
        public const byte kline_IML = 0x13;    // incorrect message lenght
        public const byte kline_B_RR = 0x21;   // Busy Repet Request
        public const byte kline_CNCORSE = 0x22;   // Conditions not correct or Request sequence Error
        public const byte kline_RNC = 0x23;   // Request Not Complete
        public const byte kline_ROOR = 0x31;   // Request Out of range
        public const byte kline_SAD_SAR = 0x33;   // security Access Denied / Security Access Request
        public const byte kline_IK = 0x35;   // Invalid Keys
        public const byte kline_ENOA = 0x36;  // Exceded number og attempts
        public const byte kline_RTDNE = 0x37;   // Require time delay not expired
        public const byte kline_TDS = 0x71;    // Tacho dedicated session
        public const byte kline_TA = 0x72;    // tacho is in adjustment
        public const byte kline_RCR_RP = 0x78;   // Response Correct - Routine Control(ResponsePending)
        public const byte kline_SNSIADS = 0x80;   // Service not supported in active diag session
        // Messages of the inner exception a failed read/write carries (the rejection code in decimal, as
        // TachoParametersKLineProvider raises it): 0x12 sub-function not supported / invalid format, 0x31 out of range.
        public const string RdiRead_InvalidFormat = "18";
        public const string RdiRead_RequestOutOfRange = "49";
        public const string RdiWrite_InvalidFormat = "18";
        public const string RdiWrite_RequestOutOfRange = "49";

        //
        // Analogue Message Records
        //

        // Read Parameter Scaling Data By Local Id (0x24)
        public const byte analogue_RSD_STANDARD = 0x01;
        public const byte analogue_RSD_ADVANCED = 0x03;
        public const byte analogue_RSD_TVI = 0xFD;
        // Security Access Keybyte Response (0x67)
        public const byte analogue_SK_STANDARD = 0x02;
        public const byte analogue_SK_ADVANCED = 0x04;
        public const byte analogue_SK_TVI = 0xFE;

        // Analogue Input Output Control by Local Identifier (0x30)
        public const byte analogue_QUARIREX_IOI_CIO = 0x41;
        public const byte analogue_IO_TRISTATE = 0x00;
        public const byte analogue_IO_SPEED_INPUT = 0x01;
        public const byte analogue_IO_SPEED_OUTPUT = 0x02;
        public const byte analogue_IO_CLOCK_OUTPUT = 0x03;
        public const byte analogue_IO_REVS_OUTPUT = 0x04;
        public const byte analogue_IO_EXECUTE_CONTROL = 0x06;

        // Digital Input Output Control by Local Identifier (0x30)
        public const byte analogue_IOI_CIO = 0x59;
        public const byte analogue_IOCP_STA = 0x07;
        public const byte analogue_INP_STA = 0x00;
        public const byte analogue_IOCP_RTC = 0x01;
        public const byte analogue_IOCP_RCTECU = 0x00;

        // Sensor Bus Set Points
        public const byte analogue_SS_SP = 0xE4;
        public const byte analogue_23SS_SP = 0xA4;

        // Interface Sensor Setup
        public const byte analogue_ISS = 0xFB;
        public const byte analogue_ISS_UNPAIR = 0x01;
        public const byte analogue_ISS_GET_STATUS = 0x00;
        /// <summary>
        /// The revision-21-and-later analogue sender write routines also send this 0x10 as their
        /// trailing byte to start the routine.
        /// </summary>
        public const byte analogue_ISS_START_INIT = 0x10;
        public const byte analogue_ISS_NO_INIT = 0x00;
        public const byte analogue_ISS_INIT_STARTED = 0x10;
        public const byte analogue_ISS_INIT_DONE = 0x20;
        public const byte analogue_ISS_SERIAL_NO_CLR = 0x30;

        // Routine Control - Analogue
        public const byte analogue_RDTCBS = 0x18;
        public const byte analogue_RSODTC = 0x17;
        public const byte analogue_CDI = 0x14;
        public const byte analogue_RADTCAS = 0x03;

        //
        // Digital Message Records
        //

        // Input Output Control by Id
        public const byte digital_IOCBI = 0x2F;
        /// <summary>
        /// This is an int because the identifier takes two bytes. The builders split it into high
        /// and low bytes.
        /// </summary>
        public const int digital_IOI_CIO = 0xF960;
        /// <summary>
        /// The digital I/O builder tests its control type against the literal 0x03, the value of
        /// digital_IOCP_STA, to decide whether a control-state byte follows. SIGNAL_OUTPUT_DISABLE
        /// passes digital_IOCP_RCTECU with digital_CS_DEFAULT, and that state byte is then dropped.
        /// </summary>
        public const byte digital_IOCP_STA = 0x03;
        public const byte digital_IOCP_RTD = 0x01;
        public const byte digital_IOCP_RCTECU = 0x00;
        /// <summary>
        /// The three real-time speed-signal message types send digital_CS_OUTPUT, digital_CS_INPUT
        /// or digital_CS_RTC as the control-state byte after parameter 0x03.
        /// </summary>
        public const byte digital_CS_OUTPUT = 0x02;
        public const byte digital_CS_INPUT = 0x01;
        public const byte digital_CS_RTC = 0x03;
        public const byte digital_CS_DEFAULT = 0x00;

        // Routine Control
        public const byte digital_RC = 0x31;
        public const byte digital_RC_STR = 0x01;
        public const byte digital_RC_SPR_R = 0x02;
        public const byte digital_RC_RRR = 0x03;
        public const byte digital_RCPR = 0x71;
        /// <summary>
        /// KlineRoutineTesterMessage writes this service byte, followed by digital_RESPREQ_NO.
        /// </summary>
        public const byte digital_TP = 0x3E;

        // Tester Present
        public const byte digital_RESPREQ_NO = 0x02;

        // Security Access
        public const byte digital_SA = 0x27;
        public const byte digital_SRE_RSD = 0x61;
        public const byte digital_SRE_SK = 0x62;
        public const byte digital_AT_RSD = 0x7D;
        public const byte digital_AT_SK = 0x7E;

        // Read DTC By Status
        public const byte digital_RDI = 0x19;
        public const byte digital_RNODTCBSM = 0x01;
        public const byte digital_RDTCBSM = 0x02;
        public const byte digital_RDTCEDRBDN = 0x06;

        // Clear Diagnostic Information
        public const byte digital_CDI = 0x14;

        public enum KLineDigitalActiaRDITypes
        {
            /// <summary>
            /// digital_actia_mess2 and digital_actia_mess3 share the value 64816, so converting
            /// that value back to a name can return either one.
            /// </summary>
            digital_actia_mess1 = 63792,
            /// <summary>
            /// In hexadecimal the members are 0xF930, 0xF931, 0xFD30 and 0xFD31. 0xF930, 0xFD30 and
            /// 0xFD31 are also the values of digital_RDI_TachoCardSlot1, digital_RDI_D1D2 and
            /// digital_RDI_ESR in KlineDigitalRDITypes.
            /// </summary>
            digital_actia_smc = 63793,
            digital_actia_mess2 = 64816,
            digital_actia_mess3 = 64816,
            digital_actia_mess4 = 64817,
        }

        // Routine Controls
        public const ushort digital_RC_EFAS_ENABLE_PARAMS = 0xF006;
        public const ushort digital_RC_MSVUP = 0x0000014F;
        public const ushort digital_RC_DT = 0x00000150;
        public const ushort digital_RC_LNMT = 0x00000151;
        public const ushort digital_RC_PT = 0x00000152;
        public const ushort digital_RC_HT = 0x00000153;
        public const ushort digital_RC_CRT = 0x00000154;
        public const ushort digital_RC_BTL = 0x00000156;

        //
        // DID's
        //

        //
        // Analogue DIDs
        //
        public enum KlineRDITypes
        {
            // System Designators
            analogue_SSID = 0x8A, // EU2400SSID 
            /// <summary>
            /// The system designators run from 0x8A to 0x9C. Each one equals the low byte of a
            /// digital identifier that starts with 0xF1, for example analogue_SSID 0x8A against
            /// digital_SSID 0xF18A and analogue_SNOET 0x97 against digital_SNOET 0xF197.
            /// </summary>
            analogue_ECUMD = 0x8B, // ModelDesignation 
            analogue_ECUSN = 0x8C, // EcuSerialNumber
            analogue_SSECUHWN = 0x92, // Ecu Hardware Number
            analogue_SSECUHWVN = 0x93, // Ecu Hardware Version Number
            analogue_SSECUSWN = 0x94, // Ecu Software Number
            analogue_SSECUSWVN = 0x95, // Ecu Software Version Number
            analogue_SNOET                      = 0x97, // SystemNameOrEngineType  
            analogue_RSCOTSN                    = 0x98, // Recording System Calibration Organisation Test Card Serial Number  
            analogue_PD                         = 0x99, // Proximity Details  
            analogue_CRSCOTSN                   = 0x9A, // Controlled Recording System Calibration Organisation Test Card Serial Number  
            analogue_CD                         = 0x9B, // Calibration Date  
            analogue_CDESN                      = 0x9C, // Controlled Device Serial Number 
			
            // Read Register by Id
            analogue_ER             = 0x11, // Extended Registration

            // CIS
            analogue_RDI_TD = 0x0B, // Tachograph Description
            /// <summary>
            /// Most of these CIS identifiers are the low byte of a digital 0xF9xx or 0xF1xx
            /// identifier: 0x0B against 0xF90B, 0x18 against 0xF918, 0x1C against 0xF91C and 0x90
            /// against 0xF190. The security access timeout is an exception, 0xA6 here against
            /// 0xF92C.
            /// </summary>
            analogue_RDI_HRTVD = 0x12, // Heart Rate Timeout Value Default
            analogue_RDI_KF = 0x18, // Keyfactor
            analogue_RDI_LF = 0x1C, // Linefactor
            analogue_RDI_WVCF = 0x1D, // WheelValueCorrectionFactor
            analogue_RDI_SA = 0xA6, // Security Access timeout
            analogue_RDI_VIN = 0x90, // VIN
            analogue_RDI_ID = 0x9D, // Identification Data
            analogue_RDI_SDTCB = 0x15, // Sensor DTC Block
            analogue_RDI_PROS = 0x1E, // Pair Result Output Select
            analogue_RDI_CANCON                 = 0xAE, // CAN Configuration
            analogue_RDI_TD_OFF                 = 0xFC, // Time Date Offset
            /// <summary>
            /// analogue_RDI_QUARIREX_CANCON shares 0x92 with analogue_SSECUHWN, so converting 0x92
            /// back to a name can return either.
            /// </summary>
            analogue_RDI_QUARIREX_CANCON = 0x92, // QUARIREX CAN Configuration
            analogue_RDI_TCO1RATE = 0x20, // TCO1RATE
            analogue_RDI_CANDIAGNOSTIC = 0xBF, // CAN Diagnostic
            analogue_RDI_SPF = 0xAA, // Security Password File
            analogue_RDI_PCO = 0xE8, // Parameter Control Options
            analogue_RDI_KLINE_PCO_D4 = 0xDB, // Parameter Control Options
            analogue_RDI_OPT_RS = 0xEC, // Odometer Parameter Tachograph - Read Status - 236

            // Sensor
            analogue_RDI_23SS_PPR = 0xA7, // Sensor Bus Present Paired Rev23 and Less - 167
            /// <summary>
            /// Each revision-23-and-earlier sensor identifier is the later one minus 0x40: 0xA7
            /// against 0xE7 here, 0xA5 against 0xE5 for bus load and 0xA1 against 0xE1 for pairing.
            /// This is the same step as between set points 0xA4 and 0xE4.
            /// </summary>
            analogue_RDI_SS_PPR = 0xE7, // Sensor Bus Present Paired 
            analogue_RDI_OPT_SS = 0xEF, // Odometer Parameter Tachograph - Sensor Status - 239	            

            // Tachograph: Instrumentation
            analogue_RDI_TVS = 0x02,
            analogue_RDI_D1WS = 0x03,
            analogue_RDI_D2WS = 0x04,

            // Tachograph: Main
            analogue_RDI_LL = 0xDA, // Lamp Life
            analogue_RDI_RHM = 0x0C, // Real Hour Metering              
            analogue_RDI_OPT_IOJ = 0xED, // Odometer Parameter Tachograph - IgnitionOnInitial  - 237	
            analogue_RDI_OPT_DR = 0xDD, // Odometer Parameter Tachograph - Data Requirements - 221
            analogue_RDI_OLZ = 0xAD, // Odometer Lead Zeros - 173
            analogue_RDI_ODF = 0xAB, // Odometer - 171 
            analogue_RDI_DE = 0xDF, // Distance Error - 223
            analogue_RDI_OPT_FT = 0xEE, // Odometer Parameter Tachograph - Fixed Text - 238
            analogue_RDI_OPT_CBT = 0xEA, // Odometer Parameter Tachograph - Cumulative Block Text - 234
            analogue_RDI_OPT_DA = 0xEB, // Odometer Parameter Tachograph - Data Accessibility - 235  
            analogue_RDI_DAR = 0xDE, // Data Array - 222
            analogue_RDI_ACD = 0xDC, // Additional Char Data - 220
            analogue_RDI_23EPC = 0xA1, // Execute Pairing Coordinator Instruction - 161
            analogue_RDI_EPC = 0xE1, // Execute Pairing Coordinator Instruction
            analogue_RDI_ART = 0xBB, // Additional Recording Text - 187
            analogue_RDI_KS = 0xD9, // Keystep
            analogue_RDI_23SS_RBL = 0xA5, // Sensor Bus Read Bus Load - Less than Rev23 and Less - 165
            analogue_RDI_SS_RBL = 0xE5, // Sensor Bus Read Bus Load
            analogue_RDI_OPT_SST = 0xC6, // Odometer Parameter Tachograph - Sensor Start Up Time - 198  
            analogue_RDI_OPT_DN = 0xC4, // Odometer Parameter Tachograph - Duty Number - 196
            analogue_RDI_OPT_CT = 0xC3, // Odometer Parameter Tachograph - Calibration Time
            ANALOGUE_AUTO_DTC_ENABLE = 253,
            /// <summary>
            /// An alias member takes the value of the identifier it names, so
            /// ANALOGUE_PIN_4_FUNCTION is 0xDB and ANALOGUE_PIN_6_FUNCTION is 0xE8. Converting
            /// either value back to a name can return any member sharing it.
            /// </summary>
            ANALOGUE_PIN_4_FUNCTION = analogue_RDI_KLINE_PCO_D4,
            ANALOGUE_PIN_6_FUNCTION = analogue_RDI_PCO,
            /// <summary>
            /// 253 still fits in a byte, but the plain numbers from 256 to 471 in this enum do not.
            /// A (byte) cast keeps only the low eight bits, so 256 becomes 0x00 and 257 becomes
            /// 0x01, the same byte as other identifiers.
            /// </summary>
            ANALOGUE_PIN_7_FUNCTION = 256,
            ANALOGUE_RPM_FACTOR_C2 = 257,
            ANALOGUE_RPM_INPUT_SELECT = 258,
            ANALOGUE_SOFT_CAL_CUSTOMER_TYPE = 259,
            ANALOGUE_SOFT_CAL_LOW_SPEED = 260,
            ANALOGUE_SOFT_CAL_ODO_LEADING_ZEROS = 261,
            ANALOGUE_SOFT_CAL_SPARE_2 = 262,
            ANALOGUE_SOFT_CAL_SPARE_3 = 263,
            ANALOGUE_SPEED_INPUT_FACTOR = 264,
            AnalogueRevs = analogue_RDI_ART,
            CANEnable = 266,
            CANType = 267,
            CN_CAN_TYP = 268,
            CN_OUT_SHAFT_FAC = 269,
            CalibrationDate = analogue_CD,
            CanAcan = analogue_RDI_CANCON,
            CanCanTyp = 272,
            CanDiagnostic = analogue_RDI_CANDIAGNOSTIC,
            CanResetHeartbeat = analogue_RDI_RHM,
            CompanyCodes = 275,
            CrewAutoDuty = analogue_RDI_ACD,
            CustomerType = analogue_RDI_OPT_CBT,
            D4PinFunction = analogue_RDI_KLINE_PCO_D4,
            D6Factor = 279,
            D6FactoryLen = 280,
            D6PinFunction = analogue_RDI_PCO,
            DTCsEnabled = analogue_RDI_DE,
            DateTime = 283,
            Date_and_Time = 284,
            DtcsEnabled = analogue_RDI_DE,
            DualAxle = analogue_RDI_OPT_DA,
            DualAxleRatio = 287,
            ECUDate = 288,
            ECUManufacturingDate = analogue_ECUMD,
            ECUSerialNumber = analogue_ECUSN,
            EcuInstallationDate = 291,
            Event4ChartTrace = analogue_RDI_OPT_FT,
            FourthChartTrace = analogue_RDI_OPT_FT,
            IgnitionOnRecording = analogue_RDI_OPT_IOJ,
            KFactor = analogue_RDI_KF,
            KlinePulsePeriodMultiplier = 296,
            KlineRdmtCrewAutoduty = analogue_RDI_ACD,
            KlineRdmtCustomerType = analogue_RDI_OPT_CBT,
            KlineRdmtDualAxle = analogue_RDI_OPT_DA,
            KlineRdmtDualAxleRatio = 300,
            KlineRdmtExpiryDate = 301,
            KlineRdmtLicense = 302,
            KlineRdmtOdoLeadingZroes = analogue_RDI_OLZ,
            KlineRdmtOverspeedFlash = analogue_RDI_ODF,
            KlineRdmtRpm = 305,
            KlineRdmtServiceDelay = 306,
            KlineRdmtSevDayEjctPin = 307,
            KlineSpeedo = analogue_RDI_KS,
            LFactor = analogue_RDI_LF,
            L_Factor = analogue_RDI_LF,
            LastCalibrationDate = 311,
            LastPowerSupplyDate = 312,
            LastTimeAdjustmentDate = 313,
            LowSpeedLimit = 314,
            ManufactureCommonUnit = 315,
            OdoLeadingZeros = analogue_RDI_OLZ,
            Odometer = 317,
            Odometer_Kline_Screen = 318,
            OutputShaftFactor = 319,
            OverspeedFlash = analogue_RDI_ODF,
            PIN6_ANALOGUE_RPM_INPUT_FACTOR = 321,
            PulsesPerRevOutputShaft = 322,
            RPMDisplay = analogue_RDI_OPT_DR,
            RPMFactor = 324,
            RPMFactorC3 = 325,
            ResetHeartbeatMessage = analogue_RDI_RHM,
            RevBandLimits = analogue_RDI_23SS_RBL,
            RevBandLimits2 = analogue_RDI_SS_RBL,
            RevBandLimitsParams = 329,
            RevBandLimitsParams2 = 330,
            RevsInput = analogue_RDI_OPT_RS,
            SerialDataOut = analogue_RDI_OPT_SS,
            SerialDataOutput = analogue_RDI_OPT_SS,
            ServiceDelay = analogue_RDI_SDTCB,
            SevenDayEjectPIN = 335,
            SpeedAuth = 336,
            SpeedAuthorised = 337,
            Speed_Authorisation_Kline_Screen = 338,
            Str4ThChartTrace = analogue_RDI_OPT_FT,
            Str7DayEjectPIN = analogue_RDI_23EPC,
            SystemNameOrEngineType = analogue_SNOET,
            SystemSupplierECUHardwareNumber = analogue_SSECUHWN,
            SystemSupplierECUHardwareVersionNumber = analogue_SSECUHWVN,
            SystemSupplierECUSoftwareNumber = analogue_SSECUSWN,
            SystemSupplierECUSoftwareVersionNumber = analogue_SSECUSWVN,
            SystemSupplierIdentifier = analogue_SSID,
            TimeDate = 347,
            TimeOffset = 348,
            Time_Adjust_Factor = 349,
            VIN = analogue_RDI_VIN,
            VehicleIDNumber = analogue_RDI_VIN,
            Vin = analogue_RDI_VIN,
            WFactor = analogue_RDI_WVCF,
            W_Factor = analogue_RDI_WVCF,
            kFactor = analogue_RDI_KF,
            kFactor_cal_Constant_0b_Kline_Screen = 356,
            AspOemStatus = analogue_RDI_TVS,
            CANDiagnostic = analogue_RDI_CANDIAGNOSTIC,
            CLOCK = 359,
            CLOCKVAL = 360,
            CLOCK_OFFSET = 361,
            CREW_AUTO_DUTY_EXIT = analogue_RDI_ACD,
            CUSTOMER_TYPE = analogue_RDI_OPT_CBT,
            DISPLAY_SERVICE_DELAY = analogue_RDI_SDTCB,
            DUAL_AXLE = analogue_RDI_OPT_DA,
            DUAL_AXLE_RATIO = 366,
            Driver1Duty = analogue_RDI_D1WS,
            Driver2Duty = analogue_RDI_D2WS,
            DriverSpeedControl = 369,
            Duty1 = analogue_RDI_D1WS,
            Duty2 = analogue_RDI_D2WS,
            ECU_INSTALLATION_DATE = 372,
            ENGINE_RPM_DISPLAY = analogue_RDI_OPT_DR,
            E_I_D = 374,
            EquipmentDate = 375,
            FactoryEcuSerialNum = 376,
            GetDutyDriver1_RDI = 377,
            GetDutyDriver2_RDI = 378,
            GetSpeedScale_RDI = 379,
            GetSpeed_RDI = 380,
            INSTALLATION_DATE = 381,
            KFACTOR_EEPROM = analogue_RDI_KF,
            KLINE_RDI_7_DAY_EJECT_PIN = 383,
            KLINE_RDI_RPM_LIMITS = 384,
            KLINE_RDI_RPM_LIMITS_LONG = 385,
            KLINE_RDI_SERVICE_DELAY = 386,
            // FormatSendAnnex1bParameters' writes of the records its display twin reads and names in its error data.
            KWP_CPS_DistanceUnit = analogue_RDI_LF,
            /// <summary>
            /// Each write alias in this group has a read alias of the same value among the rdi_
            /// members below: KWP_CPS_Odometer and rdi_Odometer are both 0x12, and
            /// KWP_CPS_SpeedAuthorized and rdi_SpeedLimit are both 0xA6.
            /// </summary>
            KWP_CPS_Odometer = analogue_RDI_HRTVD,
            /// <summary>
            /// KWP_CPS_SensorPulseFactor is the only member of this group holding a plain number
            /// instead of an identifier. 389 is above 0xFF, and no rdi_ member has its value.
            /// </summary>
            KWP_CPS_SensorPulseFactor = 389,
            KWP_CPS_SpeedAuthorized = analogue_RDI_SA,
            KWP_CPS_TimeDate = analogue_RDI_TD,
            KWP_CPS_TimeOffset = analogue_RDI_TD_OFF,
            KWP_CPS_Vin = analogue_RDI_VIN,
            KWP_CPS_k = analogue_RDI_KF,
            KWP_CPS_w = analogue_RDI_WVCF,
            K_FACTOR = analogue_RDI_KF,
            LFACTOR_EEPROM = analogue_RDI_LF,
            L_FACTOR = analogue_RDI_LF,
            ODOMETER = 399,
            ODOMETER_LEADING_ZEROS_DISPLAY = analogue_RDI_OLZ,
            OVERSPEED_WARNING_VISUAL_DISPLAY = analogue_RDI_ODF,
            PULSES_PER_REV = 402,
            PULSES_PER_REV_OUTPUTSHAFT = 403,
            PULS_PER_REV = 404,
            PulsesPerRevolutionOutputShaft = 405,
            RDI_CUSTOMER_IDENT = 406,
            RDI_ECU_MANUFACTURING_DATE = analogue_ECUMD,
            RDI_ECU_SERIAL_NUMBER = analogue_ECUSN,
            RDI_SYSTEM_NAME = analogue_SNOET,
            RDI_SYSTEM_SUPPLIER_ECU_H_NUMBER = analogue_SSECUHWN,
            RDI_SYSTEM_SUPPLIER_ECU_H_VERSION_NUMBER = analogue_SSECUHWVN,
            RDI_SYSTEM_SUPPLIER_ECU_S_NUMBER = analogue_SSECUSWN,
            RDI_SYSTEM_SUPPLIER_ECU_S_VERSION_NUMBER = analogue_SSECUSWVN,
            RPMFactor2_3 = 414,
            RPMFactorPre2_3 = 415,
            RdiCANDiagnostics = analogue_RDI_CANDIAGNOSTIC,
            RdiCANEnable = 417,
            RdiCANType = 418,
            RdiPulsesPerRev2 = 419,
            RdiResetHeartbeat = analogue_RDI_RHM,
            RemoteDataIdentifierByIdentifierSeed = 421,
            ResetHeartbeatTimeout = analogue_RDI_RHM,
            SE5000_4TH_CHART_TRACE = analogue_RDI_OPT_FT,
            SE5000_ANALOGUE_REVS = analogue_RDI_ART,
            SE5000_DTC_ENABLED = analogue_RDI_DE,
            SE5000_IG_ON_RRECORDING = analogue_RDI_OPT_IOJ,
            SE5000_REV_BAND_LIMITS = 427,
            SE5000_REV_BAND_LIMITS_23 = 428,
            SEVEN_DAYS_EJECT_KEY = 429,
            SEVEN_DAYS_PIN_V1 = 430,
            SPECIFIC_TACHO = analogue_ECUSN,
            SPEED_AUTHORISED = analogue_RDI_SA,
            S_A = analogue_RDI_SA,
            SceCurrent = 434,
            SensorSettings = 435,
            SetAnalogueRevsCmd = analogue_RDI_ART,
            SetDTCsEnabledCmd = analogue_RDI_DE,
            SetDigiRevBandLimitsCmd = 438,
            SetDigiRevBandLimitsCmd2 = 439,
            SetFourthChartTraceCmd = analogue_RDI_OPT_FT,
            SetIgnitionOnRecordingCmd = analogue_RDI_OPT_IOJ,
            SetLeadingZeros = analogue_RDI_OLZ,
            SetRpmDisplay = analogue_RDI_OPT_DR,
            SevenDayEjectPin = 444,
            TIME_OFFSET = 445,
            Tac5000ReadPinCode = 446,
            Tac5000WritePinCode = 447,
            TachoBattery_1324 = 448,
            TachoClock = 449,
            TachoKFactor = analogue_RDI_KF,
            TachoLFactor = analogue_RDI_LF,
            TachoOdometer = 452,
            TachoOdometer_1324 = 453,
            TachoSpeedAuthorised = 454,
            TachoVin = analogue_RDI_VIN,
            TachoWFactor = analogue_RDI_WVCF,
            VehicleIdentificationNumber = analogue_RDI_VIN,
            WFACTOR_EEPROM = analogue_RDI_WVCF,
            W_FACTOR = analogue_RDI_WVCF,
            carMode = 460,
            driver1Inserted = 461,
            driver2Inserted = 462,
            // FormatDisplayAnnex1bParameters' reads, of the records it names in its error data.
            rdi_Characteristic_Coefficient = analogue_RDI_WVCF,
            rdi_Current_Date_Time = analogue_RDI_TD,
            rdi_Current_Offset = analogue_RDI_TD_OFF,
            rdi_Odometer = analogue_RDI_HRTVD,
            rdi_SpeedLimit = analogue_RDI_SA,
            rdi_Tyre_Circumference = analogue_RDI_LF,
            rdi_Vehicle_Characteristic = analogue_RDI_KF,
            rdi_Vehicle_Identification_Number = analogue_RDI_VIN,
            readManfSpecDataRevLvl = 471,
        }

        //
        // Digital DID's
        //

        public enum KlineDigitalRDITypes
        {
            /// <summary>
            /// Several members of this enum share a value, for example digital_ECUSN and
            /// digital_RDI_VUSNSN (0xF18C), or digital_RDI_ACS area 0xFE72 with digital_RDI_BCTO.
            /// Parsing by name is safe, but converting a value back to a name can return any of the
            /// members that share it.
            /// </summary>
            digital_SSID                                = 0xF18A, // System Supplier Identifier 
            digital_ECUMD                               = 0xF18B, // ECU Model Designation 
            digital_ECUSN                               = 0xF18C, // ECU Serial Number 
            digital_SSECUHWN                            = 0xF192, // System Supplier ECU Hardware Number 
            digital_SSECUHWVN                           = 0xF193, // System Supplier ECU Hardware Version Number 
            digital_SSECUSWN                            = 0xF194, // System Supplier ECU Software Number 
            digital_SSECUSWVN                           = 0xF195, // System Supplier ECU Software Version Number 
            digital_SNOET                               = 0xF197, // System Name or Engine Type 
            digital_RDI_ASID                            = 0xF181, // ApplicationSoftId 
            /// <summary>
            /// Unlike most identifiers in this enum, which begin with 0xF1, 0xF9, 0xFD or 0xFE,
            /// digital_RDI_CHASSISID and digital_RDI_MBM begin with 0x01. Split high byte first,
            /// they give 0x01 0x00 and 0x01 0x10.
            /// </summary>
            digital_RDI_CHASSISID                       = 0x0100, // ChassisIdentificationNumber 
            digital_RDI_ADID                            = 0xF182, // ApplicationDataId 
            digital_RDI_ADS                             = 0xF186, // ApplicationDataStart 
            digital_RDI_TD                              = 0xF90B, // Time Date 
            digital_RDI_HRTVD                           = 0xF912, // Heart Rate Timeout Value Default 
            digital_RDI_KF                              = 0xF918, // Key factor 
            digital_RDI_LF                              = 0xF91C, // Line factor 
            digital_RDI_WVCF                            = 0xF91D, // WheelValueCorrectionFactor 
            digital_RDI_TS                              = 0xF921, // TDS Safe State 
            digital_RDI_NCD                             = 0xF922, // Number Calibration DTCs 
            digital_RDI_SA                              = 0xF92C, // Security Access timeout 
            digital_RDI_RMS                             = 0xF97D, // Real Hour Metering Serial Number 
            digital_RDI_VRN                             = 0xF97E, // Vehicle Registration Number 
            digital_RDI_VIN                             = 0xF190, // ECU Vehicle Indentification Number 
            digital_RDI_ID                              = 0xF19D, // Identification Data 
            digital_RDI_SDTCB                           = 0xF915, // SensorDTCBlock 
            digital_RDI_PROS                            = 0xF91E, // PairResultOutputSelect 
            digital_RDI_CANCON                          = 0xF920, // CAN Configuration 
            digital_RDI_TVS                             = 0xF902,
            digital_RDI_DTCO_PPR                        = 0xFD0D,
            digital_RDI_OPT_CE                          = 0xFD1E,
            digital_RDI_CANTERM                         = 0xFD5B,
            digital_RDI_CANTRSC                         = 0xFD43,
            digital_RDI_SPF                             = 0xFD05,
            digital_RDI_PCO                             = 0xFD06, // Parameter Control Options 
            digital_RDI_D6_ISO                          = 0xFD6C,
            digital_RDI_B3_EN                           = 0xFD6A,
            digital_RDI_D5_EN                           = 0xFD37,
            digital_RDI_PCO_D4                          = 0xFD08,
            digital_RDI_D7_EN                           = 0xFD11,
            digital_RDI_C1_OUT                          = 0xFD77,
            digital_RDI_OPT_RIC                         = 0xFD10,
            digital_RDI_RPMF                            = 0xFD1D,
            digital_RDI_SDO                             = 0xFD12,
            digital_RDI_OPT_II                          = 0xFD15,
            digital_RDI_LL                              = 0xFD07,
            digital_RDI_ACTIVITY_CHANGE                 = 0xFD67,
            digital_RDI_DEF_KEY_ON_OFF                  = 0xFE17,
            digital_RDI_RHM                             = 0xF90C,
            digital_RDI_OPT_PL                          = 0xFD44,
            digital_RDI_DBS                             = 0xFD1A,
            digital_RDI_ILLLEVEL                        = 0xFD53,
            digital_RDI_ILLOFF                          = 0xFD46,
            digital_RDI_D1D2                            = 0xFD30,
            digital_RDI_ESR                             = 0xFD31,
            digital_RDI_VRESD                           = 0xFD32,
            digital_RDI_VSR                             = 0xFD34,
            digital_RDI_VRVSD                           = 0xFD36,
            digital_RDI_PRE_OSW                         = 0xFD49,
            digital_RDI_PRE_NCD                         = 0xFD4A,
            digital_RDI_MWT                             = 0xFD56,
            digital_RDI_WVT                             = 0xFD57, 
            digital_RDI_WT                              = 0xFD58,
            digital_RDI_NOWTWT                          = 0xFD59, 
            digital_RDI_ACTTIME                         = 0xFD5A,
            digital_RDI_RD_ACTIVATION_STATUS            = 0xFD62,
            digital_RDI_RD_CARD_WR                      = 0xFD63,
            digital_RDI_RD_ACAN_CFG                     = 0xFD80,
            digital_RDI_RD_CAN_CFG                      = 0xFD81,
            digital_RDI_RD_SHOW                         = 0xFD65,
            digital_RDI_2ND                             = 0xFDA0,
            digital_RDI_2NDOFF                          = 0xFDA1,
            digital_RDI_2NDSD                           = 0xFDA2,
            digital_RDI_2NDCAN                          = 0xFDA3,
            digital_RDI_2NDC3                           = 0xFDA4, 
            digital_RDI_D1WS                            = 0xF903, 
            digital_RDI_D2WS                            = 0xF904, 
            digital_RDI_DDSF                            = 0xFE34,
            digital_RDI_NDCDWTD                         = 0xF994,
            digital_RDI_NTDWTD                          = 0xF995,
            digital_RDI_MSESN                           = 0xF9D0, 
            digital_RDI_C2_CAN_TYPE                     = 0xFD5E, 
            digital_RDI_GNSSSETUP                       = 0xFDB0, 
            digital_RDI_GNSSINFO                        = 0xFDB1, 
            digital_RDI_CARDSUP                         = 0xFDB2, 
            digital_RDI_GNSSDOP                         = 0xFDB3, 
            digital_RDI_GNSSSAT                         = 0xFDB4, 
            digital_RDI_GNSSCLOCK                       = 0xFDB5, 
            digital_RDI_GNSSPVT                         = 0xFDB6, 
            digital_RDI_DRCONSENT                       = 0xFDBA, 
            digital_RDI_DISPCOF                         = 0xFE42, 
            digital_RDI_MSPOW                           = 0xFE43,
            digital_RDI_NOIGNWARNDELAY                  = 0xFE44, 
            digital_RDI_DSRCCOM                         = 0xFE46, 
            digital_RDI_DSRCSN                          = 0xFE47, 
            digital_RDI_SEALS                           = 0xFE9F, 
            digital_RDI_KL15LEVELS                      = 0xFE45, 
            digital_RDI_REQDL                           = 0xFE4A, 
            digital_RDI_ENTCOSTATES                     = 0xFE60, 
            digital_RDI_ENTCOEVENTS                     = 0xFE61, 
            digital_RDI_ENDRACT                         = 0xFE62, 
            digital_RDI_ENDRDLQ                         = 0xFE64, 
            digital_RDI_ENDRDLM                         = 0xFE65, 
            digital_RDI_SHOWDRDL                        = 0xFE66, 
            digital_RDI_CENTRLANG                       = 0xFE67, 
            digital_RDI_HWTYPE                          = 0xFD4B, 
            digital_RDI_ACT                             = 0xFD14, 
            digital_RDI_IDENT_VERS                      = 0xFD51, 
            digital_RDI_MBM                             = 0x0110, 
            digital_RDI_SPN                             = 0xF187, // System Part Number 
            digital_RDI_ECUSWN                          = 0xF188, // ECU Software Number 
            digital_RDI_ECUSWVN                         = 0xF189, // ECU Software Version Number 
            digital_RDI_ECUHWN                          = 0xF191, // ECU Hardware Number 
            digital_RDI_ALMO                            = 0xF90D, // Almo 
            digital_RDI_ALHO                            = 0xF90E, // Alho 
            digital_RDI_PLOTM                           = 0xF90F, // Plot Mode 
            digital_RDI_NOTOPW                          = 0xF91A, // Number of Times OP Weight Written 
            digital_RDI_VRD                             = 0xF97F, // Vehicle Registration Date 
            digital_RDI_BILLMIN                         = 0xFD16, 
            digital_RDI_BILLMAX                         = 0xFD17, 
            digital_RDI_DILLMIN                         = 0xFD18, 
            digital_RDI_DILLMAX                         = 0xFD19, 
            digital_RDI_A2_MAX_PWM                      = 0xFD29, 
            digital_RDI_A2_MIN_PWM                      = 0xFD2A, 
            digital_RDI_A2_REO_VDROP                    = 0xFD2B, 
            digital_RDI_USDT_PRIO                       = 0xFD2C, 
            digital_RDI_OPT_CAN_MSG1                    = 0xFD38, 
            digital_RDI_OPT_CAN_MSG2                    = 0xFD39, 
            digital_RDI_OPT_CAN_MSG3                    = 0xFD40, 
            digital_RDI_OPT_CAN_MSG4                    = 0xFD41, 
            digital_RDI_OPT_CAN_MSG5                    = 0xFD42, 
            digital_RDI_A_CAN_DIAG_VARIANT              = 0xFD45, 
            digital_RDI_QRC                             = 0xFD47, 
            digital_RDI_A_CAN_TYPE                      = 0xFD4F,
            digital_RDI_ROELIGHT                        = 0xFD50, 
            digital_RDI_EEC1_SA                         = 0xFD52, 
            digital_RDI_DILLDUTYMAX                     = 0xFD54, 
            digital_RDI_BILLDUTYMAX                     = 0xFD55, 
            digital_RDI_NVCARD_HANDLING                 = 0xFD5D, 
            digital_RDI_C_CAN_TYPE                      = 0xFD5F, 
            digital_RDI_C_CAN_DIAG_VARIANT              = 0xFD60, 
            digital_RDI_RD_ACTIVATION_CODE              = 0xFD61, 
            digital_RDI_CAN_WAKE_UP                     = 0xFD66, 
            digital_RDI_AUTO_DAYLIGHT                   = 0xFD6F, 
            digital_RDI_REST_TIME_VAR                   = 0xFD78, 
            digital_RDI_DM1_EN                          = 0xFD86, 
            digital_RDI_PSW_LEVEL                       = 0xFD87, 
            digital_RDI_USDT_PRIO_CCAN                  = 0xFD88, 
            digital_RDI_SLEEPACT                        = 0xFD89, 
            digital_RDI_SMFE                            = 0xFD8F, 
            digital_RDI_SMFP                            = 0xFD90, 
            digital_RDI_DHRPWTD                         = 0xF992, 
            digital_RDI_ACS                             = 0xFE71, 
            digital_RDI_BCDA                            = 0xFE72, 
            digital_RDI_SESS                            = 0xFE73, 
            //
            smart_RDI_RCFSN 				            = 0xF9D1,
            smart_RDI_SEALS 				            = 0xF9D3,
            smart_RDI_VSN 					            = 0xF9D4,
            smart_RDI_BDLT 					            = 0xF9D5,
            smart_RDI_TCG1S 				            = 0xF9D6,
            smart_RDI_CC 					            = 0xF9D8,

            //
            smart2_RDI_SMAPID                           =               0xFE7D,
            smart2_RDI_TAREV                            =               0xFE85,
            smart2_RDI_CP                               =               0xFE7C,
            smart2_RDI_DDSTWD				   	        =				0xFE80,
            smart2_RDI_BTE								=				0xFE83,
            smart2_RDI_D1TLLUO                          =               0xF9D9,
            smart2_RDI_D2TLLUO                          =               0xF9DA,
            smart2_RDI_MMB							    =				0xFE7B,
            smart2_RDI_LLUP							    =				0xFE7E,
            smart2_RDI_LBCP							    =				0xFE7F,

            smart2_RDI_DCHK                             =               0xFE75,
            smart2_RDI_ISPD                             =               0xFE81,
            smart2_RDI_IRPM                             =               0xFE82,
            smart2_RDI_MSG                              =               0xFE84,
            
            smart2_RDI_HWID                             =               0xFE86,

            smart2_RDI_GSPEED                           =               0xFE74,
            smart2_RDI_D3T                              =               0xFE76,
            smart2_RDI_SPD3L                            =               0xFE77,
            smart2_RDI_GAEV                             =               0xFE78,
            smart2_RDI_GAFEV                            =               0xFE79,

            //
            digital_RDI_SDTCSUPTHR                      = 0xFE4B, // Read By ID - direct read of the Sensor DTC support Thermometer channel.
            // Diagnostic Response 0x81
            digital_RDI_NOANS                           = 0x1D00, 
            // NTC Vehicle Speed Sensor Diag Response 0x84
            digital_RDI_NODS                            = 0x1E00, 
            // System Identification Message 0x02
            digital_RDI_SI                              = 0x2A30, 
            /// <summary>
            /// Several identifiers from here on are repeated by aliases named after their value,
            /// such as ASAMODXDataValue_F18A for 0xF18A, DataValueF116 for 0xF116, Type_FD32 for
            /// 0xFD32 and OEMSpecificDataValue1D00 for 0x1D00. Unknown63770 and Unknown64849 give
            /// the value in decimal, 0xF91A and 0xFD51.
            /// </summary>
            digital_RDI_DIAGVER							= 0xF100,
            digital_RDI_MCGHHWPARTNO					= 0xF111,
            digital_RDI_MTHWPARTNO						= 0xF116,
            digital_RDI_MTSWPARTNO						= 0xF126,
            digital_RDI_HWVERS							= 0xF150,
            digital_RDI_SWVERS							= 0xF151,
            digital_RDI_HWSUPP							= 0xF154,
            digital_RDI_SWSUPP							= 0xF155,
            digital_RDI_ESN								= 0xF179,
            digital_RDI_FIS								= 0xF17C,
            digital_RDI_EPTSN							= 0xF17D,
            digital_RDI_SN								= 0xF17F,
            digital_RDI_OFID							= 0xF19E,
            digital_RDI_OFV								= 0xF1A2,
            digital_RDI_EHVN							= 0xF1A3,
            digital_RDI_WSN								= 0xF1AA,
            digital_RDI_VUSNSN							= 0xF18C,
            digital_RDI_DISPVAR							= 0xFE40,
            digital_RDI_RD_STMINA						= 0xFD82,
            digital_RDI_BCTO							= 0xFE72,// Backlight Color Temperature Off
            digital_RDI_DIMM_MODE						= 0xFE15,// Dimming Mode
            digital_RDI_DIMM_MODEPRESET					= 0xFE16,// Dimming Mode Preset
            /// <summary>
            /// digital_RDI_VIMPULSE repeats 0xFD17 from digital_RDI_BILLMAX. In this block,
            /// digital_RDI_DCDL_REMINDER_7 also repeats 0xFD36 (digital_RDI_VRVSD),
            /// digital_RDI_CAN2_ENABLE repeats 0xFD32 (digital_RDI_VRESD) and
            /// digital_RDI_CAN2_RD_SHOW repeats 0xFD81 (digital_RDI_RD_CAN_CFG).
            /// </summary>
            digital_RDI_VIMPULSE						= 0xFD17,// Variance of Sensor Distance Measurement Tachograph
            digital_RDI_C_CAN_ENABLE					= 0xFE23,// C-CAN B Enable
            digital_RDI_CAN1_BAUDRATE					= 0xFE1E,// CAN1 Baudrate
            digital_RDI_CAN2_BAUDRATE					= 0xFE1F,// CAN2 Baudrate
            digital_RDI_GEOLOC_CAN_TYPE					= 0xFD8A,
            digital_RDI_GEOLOC_CAN_MODE					= 0xFD8B,
            digital_RDI_DCDL_REMINDER					= 0xFD3C,
            digital_RDI_DCDL_REMINDER_7					= 0xFD36,
            digital_RDI_CHANO_NUMBER			    	= 0xFD20,// CHANO configuration 						
            digital_RDI_QUARIREX_CONF						= 0xFEFF,
            digital_RDI_QUARIREX_ENPARAM			    		= 0xFD23,// Enabling Parameter for Extended Monitoring
            digital_RDI_CAN_DIMM_MODE					= 0xFE09,// CAN DIMM Mode
            digital_RDI_DIM_PARAMETERS					= 0xFD0E,
            digital_RDI_CAN2_ENABLE						= 0xFD32,
            digital_RDI_CAN2_RD_SHOW					= 0xFD81,
            digital_RDI_CAN2_CONFIG						= 0xFD3A,
            digital_RDI_CD								= 0xF19B,
            digital_RDI_RSCOTSN							= 0xF198,
            digital_RDI_PD								= 0xF199,
            digital_RDI_CRSCOCESN						= 0xF19A,// ControlledRecordingSystemCalibrationOrganisationTestCardSerialNumber
            digital_RDI_CESW							= 0xF19C,// Controlled Equipment Serial Number EFAS
            digital_RDI_TachoCardSlot1                  = 0xF930, 
            digital_RDI_TachoCardSlot2                  = 0xF933, 
            digital_RDI_CAR_EN                          = 0xFD91,
            digital_RDI_CART							= 0xFD92,
            digital_RDI_CARM							= 0xFD93,          
            digital_RDI_D1PL                            = 0xF981,//Driver 1 driving licence
            digital_RDI_D1PL2                           = 0xFD1F,// Driver 1 driving licence 2
            digital_RDI_POA								= 0xFE2B,
            digital_RDI_COMPLOCK						= 0xFE49,// Compatibility Lock
            digital_RDI_WT1STMINBT						= 0xFE25,
            digital_RDI_WTPOA							= 0xFE24,
            digital_RDI_DDSWARNINGS						= 0xFE21,
            digital_RDI_LEGISLATION						= 0xFE20,
            digital_RDI_PDS								= 0xFE00,
            //
            digital_RDI_AWAKEWTO                        =  0xFD8A,
            digital_RDI_AWAKEWSTO                       =  0xFD8B,
            digital_RDI_OOS								= 0xFE22,
            digital_RDI_DCDTP							= 0xF990,
            digital_RDI_TDTP							= 0xF991,
            digital_RDI_NCWDT							= 0xF996,
            digital_RDI_HRTD							= 0xF913,
            //
            digital_RDI_DSRCCID                         = 0xFE4C,
            digital_RDI_DR                              = 0xF905,
            digital_RDI_DSNOEDCN                        = 0xF1A0,
            digital_RDI_DSVN                            = 0xF1A1,
            digital_RDI_VP                              = 0xF9D7,
            //
            digital_RDI_GNSSCTRL						= 0xFDB7,
            //
            digital_RDI_QUARIREX_OOS_WRN                     = 0xFD19,
            digital_RDI_QUARIREX_SPD_WRN                     = 0xFE03,
            digital_RDI_QUARIREX_WRN_EXPD                    = 0xFD31,
            digital_RDI_QUARIREX_IMS_ENABLE                  = 0xFD99,
            digital_RDI_QUARIREX_IMS_SOURCE                  = 0xFD96,
            digital_RDI_QUARIREX_IMS_ADPF                    = 0xFD95,
            digital_RDI_QUARIREX_DSRCSETUP                   = 0xFDBC,
            digital_RDI_QUARIREX_DSRCSN                      = 0xFDBD,
            digital_RDI_QUARIREX_SEALS                       = 0xFDB4,
            digital_RDI_QUARIREX_GNSSINFO                    = 0xFD0A,
            digital_RDI_QUARIREX_GNSSSETUP                   = 0xFE26,
            digital_RDI_QUARIREX_WTD                         = 0xFDCF,
            //
            digital_RDI_EFAS_DSRC_STATE                 = 0xFD5E,
            digital_RDI_EFAS_DSRC_SN                    = 0xFDBD,
            digital_RDI_EFAS_DSRC_CONFIG                = 0xFDC6,
            digital_RDI_EFAS_GNSS_STATE                 = 0xFDC7,
            digital_RDI_EFAS_SEALS                      = 0xFD0C,
            digital_RDI_EFAS_IMS_STATE                  = 0xFD5D,
            digital_RDI_EFAS_IMS_CONFIG                 = 0xFDA5,
            digital_RDI_EFAS_AUTO_DAYLIGHT_SAVING       = 0xFD23,
            /// <summary>
            /// From ABS_ECU_COUNTER on, the list mixes aliases of the identifiers above with plain
            /// decimal numbers. These start at 65280 (0xFF00) and rise as the list goes on, while
            /// each alias keeps the value of the identifier it names.
            /// </summary>
            ABS_ECU_COUNTER = 65280,
            ABS_ECU_ID = 65281,
            ACANDiag = 0xFD45,
            ACANType = 0xFD4F,
            ACanDiagnostics = 0xFD45,
            ACanEnabled = 0xFD1E,
            ACanType = 0xFD4F,
            ASAMODXDataValue_F18A = 0xF18A,
            ASAMODXDataValue_F193 = 0xF193,
            ASAMODXDataValue_F19E = 0xF19E,
            ASAMODXDataValue_F1A2 = 0xF1A2,
            ASAMODXFileIdentifier = 0xF19E,
            ASAMODXFileVersion = 0xF1A2,
            ASAM_ODX_FILE_IDENTIFIER = 0xF19E,
            ASAM_ODX_FILE_VERSION = 0xF1A2,
            ActiveDiagnosticSession = 65295,
            ActivityAtIgnitionOnAndOff = 0xFE17,
            ActivityChangeAtKeyOnOff = 0xFD67,
            AdditionalDataRecordsAdder1and2 = 65298,
            ApplicationDataIdentifier = 0xF182,
            ApplicationSoftwareId = 0xF181,
            ApplicationSoftwareVersion = 0xFD45,
            AuthenticationStatusSE5000 = 65302,
            AwakeWaitTimePostKLine = 65303,
            AwakeWaitTimePreKLine = 65304,
            BacklightSelect = 0xFD1A,
            BorderEntryOrExitDriverAssistanceSE5000 = 0xFE72,
            BradetoCarGroupHWPartNumber = 0xF111,
            BradetoTruckHWPartNumber = 0xF116,
            BradetoTruckSWPartNumber = 0xF126,
            C0 = 65310,
            C1 = 65311,
            C1PinFunction = 0xFD77,
            C1PinFunctionLen = C1PinFunction,
            C2 = 65314,
            C2CANType = 0xFD5E,
            C2CANTypeSE5000 = 0xFD5E,
            C3 = 65317,
            CAN1BaudRate = 0xFE1E,
            CAN2BaudRate = 0xFE1F,
            CAN2BootloaderOrRemoteDownload = 65320,
            CAN2OnOff = 0xFD32,
            CANDimMode = 65322,
            CANEnable = 0xFD1E,
            CANTermination = 0xFD5B,
            CANTripReset = 0xFD43,
            CANType = 65326,
            CCAN = 0xFE23,
            CCANDiag = 0xFD60,
            CCANType = 0xFD5F,
            CCanDiagnostics = 0xFD60,
            CCanEnabled = 0xFE23,
            CCanType = 0xFD5F,
            CHASSIS_ID_EDIT = 65333,
            COMTEST_RCV_BYTES = 65334,
            COMTEST_XMT_BYTES = 65335,
            CONFIRMED_DRIVER_ACTIVITY = 65336,
            CanDimDetectPar = 65337,
            CanDimMode = 65338,
            CanTermination = 0xFD5B,
            CanTripResetServiceComponent = 0xFD43,
            CanbusType = 65341,
            /// <summary>
            /// CardSupportLen refers to CardSupport, which is declared further down. C# lets an
            /// enum member refer to a later one as long as no member depends on itself.
            /// KlineRdmtMultipleValue, PinD6Len, RDI1381Level1Security, RDIC1DiagnosticMode and
            /// RDIResetBufferOnHeartBeat rely on the same rule.
            /// </summary>
            CardSupportLen = CardSupport,
            Card_1 = 65343,
            Card_2_disconnect = 65344,
            CentralizedLanguageEnableSE5000 = 65345,
            ChassisIdentification = 0x0100,
            ClockCalibrationLastComparedDateTime = 65347,
            ClockCalibrationLastSuccessfulDateTime = 65348,
            CommonUnit = 65349,
            CommsParameterFd45 = 0xFD45,
            CommsParameterFd51 = 0xFD51,
            CommunicationType = 65352,
            CompanyAddress = 65353,
            CompanyCountryCode = 65354,
            CompanyName = 65355,
            ConfirmedDriverActivitySE5000 = 65356,
            ControlCardCommunicationLastDateTimeWhileInserted = 65357,
            ControlCardInsertionLastDateTime = 65358,
            CountryCodeLocationLastCalibrationAscii = 65359,
            CriticalCANTCOEventsSE5000 = 0xFE61,
            CriticalCANTCOStatesSE5000 = 0xFE60,
            D1D2Registration = 0xFD30,
            D4PinFunction = 0xFD08,
            D4PinFunctionLen = D4PinFunction,
            D5PinFunction = 0xFD37,
            D5PinFunctionLen = D5PinFunction,
            D6Factor = 65367,
            D6FactoryLen = 65368,
            D6PinFunction = 0xFD06,
            D6PinFunctionLen = D6PinFunction,
            D6VImpulseLen = 65371,
            D7PinFunction = 0xFD11,
            D7PinFunctionLen = D7PinFunction,
            DDS12Days = smart2_RDI_DDSTWD,
            DDSFormat = 0xFE34,
            DIAGNOSTIC_STANDARD = 65376,
            DIAGNOSTIC_STD_SELECT = 65377,
            DM1Monitoring = 0xFD86,
            DTC200_ENTRY = 65379,
            DataValueF116 = 0xF116,
            DataValueF126 = 0xF126,
            Date = 65382,
            Date_and_Time = 0xF90B,
            DdsWarningInterval = 65384,
            DefaultLanguage = 65385,
            DiagnosticStandard = 65386,
            DiagnosticVariant = 0xFD45,
            DimModeParameters = 65388,
            DimModePreset = 0xFE16,
            DimParameters = 65390,
            DisplayVariant = 0xFE40,
            Driver1Separate = 65392,
            Driver2Separate = 65393,
            DsrcSerialNumber = 0xFE47,
            ECUDate = 65395,
            ECUManufacturingDate = 0xF18B,
            ECUOutPutShaftFactor = 65397,
            ECUProductionTestSystemNumber = 0xF17D,
            ECUSerialNumber = 0xF18C,
            ECUSupplierNumber = 65400,
            ECU_APPDATA_ID = 0xF182,
            ECU_APPSW_ID = 0xF181,
            ECU_PRODUCTION_TEST_SYSTEM_NUMBER = 0xF17D,
            ECU_SUPPLIER_NUMBER = 65404,
            ECU_SW_ID = 65405,
            ECU_SW_NUMBER = 65406,
            EEC1SourceAddress = 0xFD52,
            ENABLE_DRIVER_CARD_DL_DISPLAY = 65408,
            ENABLE_DRIVER_CARD_DL_MENU = 0xFE65,
            EOL_PULSE_CONSTANT = 65410,
            EcuApplicationDataIdFirstbyteF002 = 0xF002,
            EcuInstallationDate = 65412,
            EnableDigitalSensorChallenge = 65413,
            EnablingDriverCardDownloadSE5000 = 65414,
            EngineSpeedReg = 0xFD31,
            EngineSpeedRegistration = 0xFD31,
            EngineType = 65417,
            EnhancedTimeDateOffset = 65418,
            Expiry_Date = 65419,
            ExtVersion = 65420,
            ExtVersionVariant1 = 65421,
            F192 = 0xF192,
            FDDiagnosticVariantOnACAN = 0xFD45,
            FORMAT_GNSS_SETUP = digital_RDI_GNSSSETUP,
            FilterPinB3 = 0xFD6A,
            FilterPinB3Len = FilterPinB3,
            GMLANDataValueF150 = 0xF150,
            GMLANDataValueF151 = 0xF151,
            GMLANDataValueF154 = 0xF154,
            GMLANDataValueF155 = 0xF155,
            GNSS_CLOCK_DRIFT = digital_RDI_GNSSCLOCK,
            GNSS_CURRENT_STATE = digital_RDI_EFAS_GNSS_STATE,
            GNSS_DOP_RDI = digital_RDI_GNSSDOP,
            GNSS_FIX_RDI = digital_RDI_GNSSPVT,
            GNSS_LOCATION_RDI = digital_RDI_GNSSINFO,
            GNSS_LOCATION_RDI_QUARIREX = digital_RDI_QUARIREX_GNSSINFO,
            GNSS_QUARIREX_FORMAT = digital_RDI_QUARIREX_GNSSSETUP,
            GPSPositioningPeriodPinsUnlocked = 65438,
            GeolocationCanMode = 0xFD8B,
            GetDigitalDID_0xFD4B = 0xFD4B,
            HWSupplierInformation = 0xF154,
            HWVersionInformation = 0xF150,
            HW_SUPPLIER_INFORMATION = 0xF154,
            HW_VERSION_INFORMATION = 0xF150,
            HardwareSerialNumber = 65445,
            IGNITION_VOLTAGE = 65446,
            IMS_Enable = digital_RDI_QUARIREX_IMS_ENABLE,
            IdentifierVersion = 65448,
            IlluminationInput = 0xFD15,
            IlluminationLevel = 65450,
            IlluminationOffset = 65451,
            IncomingFirmware = 65452,
            IncomingVehicleCode = 65453,
            IncomingVehicleRegistrationCountry = 65454,
            IncomingVehicleRegistrationNumber = 65455,
            InitiateCardDownloadSE5000 = 65456,
            KFactor = 0xF918,
            KLINE_PC_CAN_ANSWER_REQ_ENABLE = 65458,
            KLINE_PC_CAN_ANSWER_REQ_MAX = 65459,
            KLINE_PC_ILLUM_A2_REOSTAT_MAX_PWM_DC = 65460,
            KLINE_PC_ILLUM_A2_REOSTAT_MIN_PWM_DC = 65461,
            KLINE_PC_ILLUM_MAX_BTN_DUTY_CYCLE_PERCENT = 65462,
            KLINE_PC_ILLUM_MAX_DISP_DUTY_CYCLE_PERCENT = 65463,
            KLINE_PC_ILLUM_MAX_DISP_PERCENT = 65464,
            KLINE_PC_REMOTE_DOWNLOAD_ACTIVATION_CODE = 0xFD61,
            KLINE_PC_REMOTE_DOWNLOAD_ENABLE_REQUIRED_FLAG = 65466,
            KLINE_PC_REMOTE_DOWNLOAD_PERIOD = 65467,
            KLINE_PC_REMOTE_DOWNLOAD_TACH_CAN_WAKEUP_F = 65468,
            KLINE_PC_REMOTE_DOWNLOAD_TACH_CONFIG_ACAN_SETTINGS_SEL = 65469,
            KLINE_PC_REMOTE_DOWNLOAD_TACH_CONFIG_CCAN_SETTINGS_SEL = 65470,
            KLINE_PC_REMOTE_DOWNLOAD_TACH_INITIATE_CARD_EXTRA_FILES_W = 65471,
            KLINE_PC_REMOTE_DOWNLOAD_TACH_MENU_SHOW_CITY_REQD_LIMITED_F = 65472,
            KLINE_PC_REMOTE_DOWNLOAD_TACH_PERIOD = 65473,
            KLINE_PC_REMOTE_DOWNLOAD_WARNING_PERIOD = 65474,
            KLINE_PC_REMOTE_DOWNLOAD_WARNING_PERIOD_2 = 65475,
            KLINE_PC_TACH_ENABLE_SERIAL_DATA_OUT_F = 0xFD12,
            KLineSerialDataOutput = 0xFD12,
            K_Factor_PRTC_MEM_Addr_1 = 65478,
            KlineDigNonLegalButtonMaximumIlluminationLevel = 65479,
            KlineDigNonLegalButtonMinimumIlluminationLevel = 65480,
            KlineDigNonLegalDisplayMinimumIlluminationLevel = 65481,
            KlineDigSE5000_BacklightControlSelect = 0xFD1A,
            KlineDigSE5000_BacklightLevelRange = 65483,
            KlineDigSE5000_IlluminationOffsetRange = 65484,
            KlineDigSE5000_LightSensorInput = 65485,
            KlineDigSE5000_MilitaryBlackoutnCaseLongOrShortLightning = 65486,
            KlineRdmtActivityValues = 0xFE17,
            KlineRdmtCentralisedLanguage = 0xFE67,
            KlineRdmtChanoNumber = 0xFD20,
            KlineRdmtDcdlReminder = 0xFD3C,
            KlineRdmtDdsFormat = 0xFE34,
            KlineRdmtDefLanguage = 65492,
            KlineRdmtExpiryDate = 65493,
            KlineRdmtIgnitionThresholds = 65494,
            KlineRdmtMultipleValue = SleepActivation,
            KlineRdmtPreRtcWarning = 65496,
            KlineRdmtPrenextCalibWarning = 65497,
            KlineRdmtPreoverspeedWarning = 65498,
            KlineRdmtSpeedMeanFilterParameters = 0xFD90,
            KlineRdmtSpeedwarning = 65500,
            KlineRdmtWarningExpDate = 65501,
            LFactor = 0xF91C,
            LOGGING_INTERVAL = 65503,
            L_Factor = 0xF91C,
            LoadVehicleTrailerCombinationByte = 65505,
            LowSpeedLimit = 65506,
            LowSpeedLimitLen = 65507,
            LowSpeedLimitValue = 65508,
            MERCEDES_CAR_GROUP_HW_PART_NUMBER = 0xF111,
            MERCEDES_TRUCK_HW_PART_NUMBER = 0xF116,
            MERCEDES_TRUCK_SW_PART_NUMBER = 0xF126,
            MINIMUM_TIME_BETWEEN_CFS_TRANSMISSION_IN_ACAN = 65512,
            MOBILE_REMOTE_DOWNLOAD_ACTIVATION_STATUS = 0xFD62,
            MSGround = 65514,
            MSPower = 65515,
            MechanicalgPresenceCounter = 65516,
            MenuEnablingDriverCardDownloadSE5000 = 0xFE65,
            MercedesDataValueFE4B = 0xFE4B,
            MercedesDataValue_F100 = 0xF100,
            MercedesDataValue_F111 = 0xF111,
            MinTimeBetweenCFsTXOnACAN = 65521,
            ModifyCAN2WakeUp = 0xFD66,
            ModifyCardWritingEnable = 0xFD63,
            ModifyConfirmedDriverActivity = 65524,
            ModifyEnableDriverCardDlMenu = 0xFE65,
            ModifyEnableDriverCardDlQuestion = 0xFE64,
            ModifyGenericByte = 65527,
            ModifyRemoteDownloadActivationStatus = 0xFD62,
            ModifyRequestCardDownload = 0xFE4A,
            ModifyShowRemoteDownload = 0xFD65,
            NUMBER_OF_ANALOG_SIGNALS = 65531,
            NUMBER_OF_DISCRETE_SIGNALS = 65532,
            NextCalDate = 65533,
            NoIgnitionWarning = 0xFE44,
            NoOfCardCasettesSupportedSE5000 = 65535,
            NonValidCardCardHandling = digital_RDI_NVCARD_HANDLING,
            NumberOfAnalogSignals = digital_RDI_NOANS,
            NumberOfDiscreteSignals = digital_RDI_NODS,
            OEMSpecificDataValue1D00 = 0x1D00,
            OEMSpecificDataValue1E00 = 0x1E00,
            OEMSpecificDataValue2A30 = 0x2A30,
            /// <summary>
            /// From 65536 the decimal members no longer fit in two bytes, which the int-based enum
            /// allows. Splitting one into high and low bytes, as the builders do with
            /// digital_IOI_CIO, drops the top bits: 65542 is 0x10006 and gives 0x00 0x06.
            /// </summary>
            OP_CHASSIS_ID = 65542,
            OP_CHASSIS_ID_VM_INTERFACE = 65543,
            Odometer = 65544,
            Odometer_rtcm_memory_Addr_0 = 65545,
            OptionalCANMessage2 = 0xFD39,
            OptionalCANMessage3 = 0xFD40,
            OptionalCanMessage1 = 0xFD38,
            OutOfScopeWarning = 65549,
            OutgoingVehicleIdentificationNumber = 65550,
            OutgoingVehicleRegistrationNation = 65551,
            OutgoingVehicleRegistrationNumber = 65552,
            OverspeedParameterReadWriteFlag = 65553,
            PinD6 = 0xFD6C,
            PinD6Len = D6Input,
            PinD6andTimeSynchronizationConnector = 65556,
            PreNextCalibDateWarning = 65557,
            PreOverspeedWarning = 65558,
            PriorityLevelOfTCO1Message = 65559,
            PriorityLevelOfTXUSDTFramesCCAN = 0xFD88,
            PulsesPerRevOutputShaft = 65561,
            QUARIREXRemoteDownloadCAN2Parameters = 65562,
            QUARIREX_CONF_TOTAL = digital_RDI_QUARIREX_CONF,
            QuarirexChanoName = 65564,
            QuarirexChanoNumber = 0xFD20,
            QuarirexChanoReadWriteFlag = 65566,
            QuestionEnablingDriverCardDownloadSE5000 = 0xFE64,
            RDI1381Level1Security = RdiACanType,
            RDI1381Level3Security = 65569,
            RDIC1DiagnosticMode = RdiACanDiagnostics,
            RDIC1TcoStateInformation = RdiCanTCOStates,
            RDIC2BusType = RdiCCanType,
            RDIC2ChannelParameterType = RdiC2CanType,
            RDIC2DiagnosticMode = RdiCCanDiagnostics,
            RDIC2Enable = RdiCCAN,
            RDIC2TCOEvents = RdiCanTCOEvents,
            RDICAN2Enable = 0xFD32,
            RDICAN2RemoteDownload = 65578,
            RDICan1Rate = 65579,
            RDICan2Rate = 65580,
            RDICanEnable = 0xFD1E,
            RDICanTermination = 0xFD5B,
            RDICanTripReset = 0xFD43,
            RDICanType = 65584,
            RDIDSRCCanSelection = 65585,
            RDIDSRCCanSelectionSingleCan = 65586,
            RDIOptionalCANMessage3 = 0xFD40,
            RDIOptionalCANMessage4 = 0xFD41,
            RDIOutOfScopeWarning = 65589,
            RDIResetBufferOnHeartBeat = RdiResetHeartbeat,
            RDIS5000PulsesPerShaft = 65591,
            RDI_CardSupport = 0xFDB2,
            REMOTE_DOWNLOAD_CARD_WRITING = 0xFD63,
            REQUEST_CARD_DOWNLOAD = 0xFE4A,
            ROERECFromTachoMaster = digital_RDI_ROELIGHT,
            RPMFactor = 65596,
            RPMFactor1381Len = 65597,
            RPMFactorC3Len = 65598,
            RPMFactorCAN = 65599,
            ResetHeartbeat = 0xF90C,
            ResetHeartbeatMessage = 0xF90C,
            RevsInputC3PerCAN = 0xFD10,
            RevsInputLen = digital_RDI_OPT_RIC,
            SE5000OptionalCanMessage4 = 0xFD41,
            SE5000OptionalCanMessage5 = 0xFD42,
            SE5000_TACHO_SEALS_PORT_RDI = 65606,
            SECONDARY_DTC_SUPPLY_THRESHOLD = 65607,
            SECOND_CAN_BUS_ON_OFF = 0xFD32,
            SHOW_DRIVER_CARD_DOWNLOAD = 0xFE66,
            SHOW_REMOTE_DOWNLOAD = 0xFD65,
            SMFPParameters = 0xFD90,
            SOFT_CAL_CLOCK_INPUT_EXT_FACTOR = 65612,
            SOFT_CAL_LOW_SPEED_LIMIT = 65613,
            SOFT_CAL_OP_FACTOR = 65614,
            SOFT_CAL_OVERSPEED_OP = 65615,
            SOFT_CAL_OVERSPEED_RELAY_OP = 65616,
            SOFT_CAL_OVERSPEED_SETTING = 65617,
            SOFT_CAL_RPM_INPUT_FACTOR = 65618,
            SOFT_CAL_RPM_INPUT_IMP1_IMP2 = 65619,
            SOFT_CAL_SELECT_INPUT_EXT = 65620,
            SOFT_CAL_SELECT_INPUT_STATUS = 65621,
            SOFT_CAL_SMART_OP = 65622,
            SOFT_CAL_SPEED_INPUT_IMP1_IMP2 = 65623,
            SOFT_CAL_SPEED_UNITS_OP = 65624,
            SUBSYSTEM_IDENTIFICATION = 65625,
            SWSupplierInformation = 0xF155,
            SWVersionInformation = 0xF151,
            SW_SUPPLIER_INFORMATION = 0xF155,
            SW_VERSION_INFORMATION = 0xF151,
            SYSTEM_NAME_OR_ENGINE_TYPE = 0xF197,
            SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER = 0xF193,
            SYSTEM_SUPPLIER_IDENTIFIER = 0xF18A,
            SealControlTypes = digital_RDI_SEALS,
            SealSerialNumber = 65634,
            SealedPartLastDateTime = 65635,
            SecondSourceOfMotionSupported = 65636,
            Second_Source_Correction = digital_RDI_QUARIREX_IMS_ADPF,
            Second_Source_back_up = digital_RDI_QUARIREX_IMS_SOURCE,
            SecondaryDTCSupplyThreshold = 65639,
            SecondaryDTCSupplyThresholdA = 65640,
            SerialDataOutputLen = digital_RDI_SDO,
            SerialNumber1 = ECUSerialNumber,
            ShowDriverCardDownload = 0xFE66,
            SleepModeByte = 0xFD89,
            SpeedAuth = 65645,
            SpeedAuthorised = 65646,
            SpeedWarning = 65647,
            Speed_Authorisation = 65648,
            SubsystemIdentification = 65649,
            SuggestDailyDrivingStartEndAccurateSE5000 = 0xFE73,
            SystemName = digital_SNOET,
            SystemNameOrEngineType = 0xF197,
            SystemSupplierECUHardwareNumber = 0xF192,
            SystemSupplierECUHardwareVersionNumber = 0xF193,
            SystemSupplierECUSoftwareNumber = 0xF194,
            SystemSupplierECUSoftwareVersionNumber = 0xF195,
            SystemSupplierEcuHardwareVersionNumber = 0xF193,
            SystemSupplierHardwareVersionNumber = 0xF193,
            SystemSupplierIdentifier = 0xF18A,
            TACHO_SEALS_QUARIREX_RDI = 0xFDB4,
            TACHO_SEALS_RDI = 0xFE9F,
            TCKPin = 65662,
            TICS_OP_ENABLE = 65663,
            TICS_SPEED_WARN_LEVEL = 65664,
            TRANSMIT_ID_FOR_CAN_WAKEUP = 65665,
            TRANSMIT_ID_FOR_REMOTE_DOWNLOAD_ACTUAL_CAN = 65666,
            TRANSMIT_ID_FOR_REMOTE_DOWNLOAD_CAN_CMD = 65667,
            TachoPartNumber = 65668,
            TachoSealsNumbersSE5000 = 65669,
            TimeAdjustmentBackwardsLastDateTime = 65670,
            TimeMachineCodesetNumber = 65671,
            TimePreWarningSE5000 = 65672,
            Type_FD32 = 0xFD32,
            Type_FD3A = 0xFD3A,
            Type_FD62 = 0xFD62,
            Type_FD63 = 0xFD63,
            Type_FD64 = 0xFD64,
            Type_FD65 = 0xFD65,
            Type_FD66 = 0xFD66,
            Type_FD81 = 0xFD81,
            TyreSize = 65681,
            Tyre_Size = 65682,
            UlpLimitGeneralSet = 65683,
            UlpLimitSetOtherVehicle = 65684,
            Unknown63770 = 0xF91A,
            Unknown64849 = 0xFD51,
            VDOCAN2Configuration = 65687,
            VIN = 0xF190,
            VIRGSerialNumber = 65689,
            VISpareSourceSelect = 65690,
            VImpulse = 0xFD17,
            VM_SPARE_PART_NO = 65692,
            VUEngSpeedRangesParams = 65693,
            VURangesEngineSpeedData = 65694,
            VURangesVehicleSpeedData = 65695,
            VUVehSpeedRangesParams = 65696,
            VU_ECU_PART_NUMBER = ECUSerialNumber,
            VU_REMOTE_DOWNLOAD_CAN = 65698,
            VWDataValue_F179 = 0xF179,
            VWDataValue_F17C = 0xF17C,
            VWDataValue_F17D = 0xF17D,
            VWDataValue_F17F = 0xF17F,
            VWDataValue_F1A3 = 0xF1A3,
            VWDataValue_F1AA = 0xF1AA,
            VWECUHardwareVersionNumber = 0xF1A3,
            VWFAZITIdentificationString = 0xF17C,
            VWSupplierNumber = digital_RDI_SN,
            VWWorkshopSystemName = 0xF1AA,
            VW_ECU_HARDWARE_VERSION_NUMBER = 0xF1A3,
            VW_FAZIT_IDENTIFICATION_STRING = 0xF17C,
            VW_SUPPLIER_NUMBER = 65711,
            VW_WORKSHOP_SYSTEM_NAME = 0xF1AA,
            VeDSRSourceSelect = 65713,
            VehRegNation = 65714,
            VehRegNum = 0xF97E,
            VehicleIDNumber = 0xF190,
            VehicleManufacturerECUHardwareNumber = digital_RDI_ECUHWN,
            VehicleManufacturerECUHardwareVersionNumber = 65718,
            VehicleRegNation = 65719,
            VehicleSpeedActivationLastDateTime = 65720,
            VehicleSpeedLostPeriod = 65721,
            VehicleSpeedReg = 0xFD34,
            VehicleSpeedRegistration = 0xFD34,
            Vehicle_Registration_Nation = 65724,
            VerWheelPalsePtrDevisionFtrD6 = 65725,
            VeriFilterOnSpeedSensorSignalPinB3 = 0xFD6A,
            VeriRevsInput = 0xFD10,
            VeriSpeedPulseOutputSelect = 65728,
            Vin = 0xF190,
            VmEcuHardwareNumber = digital_RDI_ECUHWN,
            VmEcuSoftwareNumb = digital_RDI_ECUSWN,
            VmEcuSwVersionNumber = digital_RDI_ECUSWVN,
            VmSparePartNumberFd21 = 0xFD21,
            Vrn = 0xF97E,
            VrnDate = 0xF97F,
            VuEsvActivated = digital_RDI_ACT,
            VuPowerSupplyLastDateTime = 65737,
            WFactor = 0xF91D,
            W_Factor_PRTC_MEM_Addr_2 = 65739,
            WarningExpiryDateCalibration = 65740,
            WarningExpiryDateWrite = 65741,
            WorkshopAddress = 65742,
            WorkshopCountryCode = 65743,
            WorkshopID = 65744,
            WorkshopName = 65745,
            btEnable = smart2_RDI_BTE,
            common_quarirex_duty = digital_RDI_QUARIREX_WTD,
            ddd5000cardprotocol = smart2_RDI_CP,
            digitalMapIdentifier = 0xFE7D,
            driver_1_01_voice_warnings = 65750,
            gnssFixType = 65751,
            gnssauthDataFrameStatus = 65752,
            implausibleEngineSpeed = smart2_RDI_IRPM,
            implausibleSpeed = smart2_RDI_ISPD,
            intellic_auto_ds_enable = 65755,
            kFactor = 0xF918,
            latestOperation = 65757,
            localCommonParameters = 65758,
            localCounters = 65759,
            localDaylightSavingsTime = 65760,
            localDisplaySettings = 65761,
            localDriverPreferences = 65762,
            localpar_ASSIST_PRE_WARNING_MIN = 65763,
            localpar_DAYLIGHT_CHANGE = 65764,
            localpar_DCDL_REMINDER = digital_RDI_DCDL_REMINDER,
            localpar_DCIN = 65766,
            localpar_DC_INSERTION_NOTIFY_DELAY = 65767,
            localpar_DRIVER_CARD_LANGUAGE = 65768,
            localpar_IC_MODE = 65769,
            localpar_IGNITIONACT = digital_RDI_DEF_KEY_ON_OFF,
            localpar_MODE_CHANGE = 65771,
            localpar_PREWARNING_TIME = 65772,
            localpar_SINK_DISPLAY_DRIVER = 65773,
            localpar_SINK_REMINDER = 65774,
            localpar_TFin1_DC_DISPLAY = 65775,
            missionModeBehaviour = smart2_RDI_MMB,
            printHeaderFormat = 65777,
            printTimeFormat = 65778,
            typeApprovalRevision = 0xFE85,
            vu_ecu_system_supplier_ecu_hardware_version_number = 0xF193,
            wiWTADisplayedWithPIN = 65781,
            AutoDaylight = 0xFD6F,
            AutoDaylightSaving = 0xFD6F,
            AutomaticCountrySelection = 0xFE71,
            BorderCrossingDriverAssistance = 0xFE72,
            CLOCKVAL_NEW = 65786,
            CardSupport = 0xFDB2,
            CentralizedLanguage = 0xFE67,
            CurrentSpeed = digital_RDI_TVS,
            D6Input = digital_RDI_D6_ISO,
            DSRCCERTID = 0xFE4C,
            DSRCSERIALNO_INTELLIC = digital_RDI_DSRCSN,
            DSRCSERIALNO_SE = 0xFE47,
            DSRC_SERIAL_NUM = 0xFE47,
            DSRC_Serial_Number = 0xFE47,
            DSRC_Serial_Number_OLD_MSG = 65796,
            DdsSettings = 65797,
            DiagCtrl_ECUSerialNumberFingerprint = 0xF9D4,
            DiagCtrl_HardwareId = 0xFE86,
            DiagCtrl_HardwareNumber = 0xF192,
            DiagCtrl_HardwareVersion = 0xF193,
            DiagCtrl_MapVersion = 0xFE7D,
            DriverCardDLRemDIS = 65803,
            DriverCardDlRem = 65804,
            DsrcCanSelection = 65805,
            DsrcCanSelectionCan2 = 65806,
            Duty1 = digital_RDI_D1WS,
            Duty2 = digital_RDI_D2WS,
            E3AlternativeSIDDigital = digital_RDI_CAN2_ENABLE,
            E3RemoteDownloadConfig = 65810,
            E3RemoteDownloadOverCAN2 = 65811,
            ECU_INSTALLATION_DATE = 65812,
            ENGINE_SPEED_RATIO = 65813,
            EXTENDED_SERNO = 0xF18C,
            E_I_D_DIGITAL = 65815,
            EcuIdentification = 65816,
            EquipmentDate = 65817,
            GNSSRequestInformation = 65818,
            GNSSSetUp = digital_RDI_GNSSSETUP,
            GNSSSetup = digital_RDI_GNSSSETUP,
            GetDutyDriver1 = 65821,
            GetDutyDriver2 = 65822,
            GetSpeedGPS = 65823,
            HANDLETOGGLECOUNTER = 65824,
            HardwareVersionInformation = 0xF150,
            IMSAdaptionFactor = 65826,
            IMSEnable = 65827,
            IMSSource = 65828,
            INSTALLATION_DATE_EEP = 65829,
            Ign_Up_Down_Log = 65830,
            InitialRegulLanguage = 65831,
            KConstant = 65832,
            KFACT = 0xF918,
            KFACTOR = 0xF918,
            KLINE_RDI_ACTIVE_DIAGNOSTIC = 65835,
            KLINE_RDI_ACTIVITY_AT_IGNITION_ON_OFF = 0xFE17,
            KLINE_RDI_ADID = 0xF182,
            KLINE_RDI_CHANO_NO = 0xFD20,
            KLINE_RDI_ECU_IDENTIFICATION = 65839,
            KLINE_RDI_ENABLE_CHANGE_CHASSIS_ID = 65840,
            KLINE_RDI_ENG_SPEED_IN_VV_RANGES = 65841,
            KLINE_RDI_KL15_LEVELS = 0xFE45,
            KLINE_RDI_SECONDARY_DTC_SUPPLY_TH = 65843,
            KLINE_RDI_SOMETHING_HIGH = 65844,
            KLINE_RDI_SPEED_MEAN_FILTER = 0xFD90,
            KLINE_RDI_SUBSYS_IDS = 65846,
            KLINE_RDI_SW_ID = digital_RDI_ASID,
            KLINE_RDI_THRESHOLD_GROUND_CONTROL = 65848,
            KLINE_RDI_TRHESHOLD_MONITORED_SUPPLY_CONTROL = 65849,
            KLINE_RDI_VEH_SPEED_IN_VV_RANGES = 65850,
            KLINE_RDI_VM_MANUFACTURERS_ECU_HARDWARE_NUMBER = digital_RDI_ECUHWN,
            KLINE_RDI_VM_MANUFACTURERS_SPARE_PART_NUMBER = digital_RDI_SPN,
            KLINE_RDI_WARNING_EXPIRY_DATE = 65853,
            KWP_BootSoftwareIdentificationData = 0xF194,
            // FormatSendAnnex1bParameters' writes of the records its display twin reads (EnumKLineDigital).
            KWP_DTCO_DistanceUnit = digital_RDI_LF,
            KWP_DTCO_NextCalibrationDate = digital_RDI_NCD,
            KWP_DTCO_Odometer = digital_RDI_HRTVD,
            KWP_DTCO_SpeedAuthorized = digital_RDI_SA,
            KWP_DTCO_TimeDate = 0xF90B,
            KWP_DTCO_TyreSize = digital_RDI_TS,
            KWP_DTCO_VRN = 0xF97E,
            KWP_DTCO_VehicleRegNation = digital_RDI_RMS,
            KWP_DTCO_Vin = 0xF190,
            KWP_DTCO_k = 0xF918,
            KWP_DTCO_w = 0xF91D,
            /// <summary>
            /// The SE1381 pulse factor and serial number and the SE5000 pulse factor carry plain
            /// numbers above 0xFFFF. The entries around them are aliases of real identifiers, for
            /// example KWP_DTCO_TyreSize resolving to 0xF921 and KWP_DTCO_VehicleRegNation to
            /// 0xF97D.
            /// </summary>
            KWP_SE1381_PulseFactor = 65866,
            KWP_SE1381_SerialNumber = 65867,
            KWP_SE5000_PulseFactor = 65868,
            KWP_SE5000_SerialConnekt = digital_RDI_DSRCSN,
            KWP_TypeApprovalRevisionFingerprint = 0xFE85,
            LFACT = 0xF91C,
            LFACTOR = 0xF91C,
            Legislation = 0xFE20,
            MANUFACTURING_VRN = 65874,
            MSESERIALNO_SE = 0xF9D0,
            MercedesTruckHWPartnumber = 0xF116,
            MercedesTruckSWPartnumber = 0xF126,
            Motion_Sensor_Serial_Number = 0xF9D0,
            NEXT_CALIBRATION = 65879,
            NEXT_CALIBRATION_WARNING_ON_OFF_EEP = 65880,
            NEXT_CAL_DATE = 65881,
            NextCalibrationDate = 65882,
            NoIgnWarning = 0xFE44,
            ODOMETER_NEW = 65884,
            OVERSPEED_WARNING_PRE_NOTICE_EEP = 65885,
            OutputC1PinFunction = 0xFD77,
            OutputD4PinFunction = 0xFD08,
            OutputD5PinFunction = 0xFD37,
            OutputD6 = 65889,
            OutputD6PinFunction = 0xFD06,
            OutputD7Factor = 65891,
            OutputD7PinFunction = 0xFD11,
            OutputRPMFactor = 65893,
            OutputVImpulse = 0xFD17,
            PART_NUMBER = 65895,
            PREV_OUTPUT = 65896,
            PROG_DATE = digital_RDI_PD,
            PULSES_P_REV = 65898,
            PartNumber = 65899,
            PreNextCalWarning = 65900,
            QUARIREX_TRIP_AUTO_DAYLIGHT_SAVING_EEP = digital_RDI_AUTO_DAYLIGHT,
            QUARIREX_TRIP_DOWNLOAD_ALERT_REMINDER_EEP = 65902,
            QUARIREX_TRIP_SPEED_WARNING_EEP = 65903,
            QUARIREX_TRIP_WHEEL_CIRCUMFERANCE_EEPROM_DATA = digital_RDI_CHANO_NUMBER,
            RDICh1CardInserted = 0xF930,
            RDICh2CardInserted = 0xF933,
            RDI_READ_CAL_HISTORY_VAL_FROM_SESSION_AND_SEALS = 65907,
            RDI_READ_MODE_SEAL_AND_TYPEDATA = 65908,
            RDI_READ_SEAL_DATA = 65909,
            RDI_SET_APPLICATION_DATA_ID = digital_RDI_ADID,
            RDI_SET_APPLICATION_SW_ID = digital_RDI_ASID,
            RDI_SET_CHASSIS_IDENTIFICATION_OBJECT = digital_RDI_CHASSISID,
            RDI_SET_ECU_ID = 65913,
            RDI_SET_HARDWARE_VER_NUM = digital_RDI_HWVERS,
            RDI_SET_HW_PART_NUMBER = digital_RDI_MTHWPARTNO,
            RDI_SET_SOFTWARE_VER_NUM = digital_RDI_SWVERS,
            RDI_SET_SW_PART_NUMBER = digital_RDI_MTSWPARTNO,
            RDI_SET_SYSTEM_NAME = digital_SNOET,
            RDI_SET_VM_ECU_HARDWARE_NUMBER = digital_RDI_ECUHWN,
            RDI_SET_VM_ECU_SERIAL_NUMBER = digital_RDI_ECUSWN,
            RDI_SET_VM_ECU_SOFTWARE_VERSION_NUMBER = digital_RDI_ECUSWVN,
            RDI_SET_VM_SPARE_PART_NUMBER = digital_RDI_SPN,
            REPAIR_CODE_INFO = digital_RDI_RSCOTSN,
            RPMFactor1381 = 65924,
            RPMFactorSE5000 = 65925,
            RdiACanDiagnostics = 0xFD45,
            RdiACanType = 0xFD4F,
            RdiC2CanType = 0xFD5E,
            RdiCAN1Baudrate = 0xFE1E,
            RdiCAN2Baudrate = 0xFE1F,
            RdiCAN2OnOff = 0xFD32,
            RdiCAN2RemoteDownload = 65932,
            RdiCANEnable = 0xFD1E,
            RdiCANTermination = 0xFD5B,
            RdiCANTripReset = 0xFD43,
            RdiCANType = 65936,
            RdiCCAN = 0xFE23,
            RdiCCanDiagnostics = 0xFD60,
            RdiCCanType = 0xFD5F,
            RdiCanTCOEvents = 0xFE61,
            RdiCanTCOStates = 0xFE60,
            RdiDSRCCANPayload = 65942,
            RdiDsrcCanSelect = 65943,
            RdiOutOfScopeWarn = 65944,
            RdiP2090 = digital_RDI_OPT_CAN_MSG3,
            RdiP2091 = digital_RDI_OPT_CAN_MSG4,
            RdiPulsesPerRev2 = 65947,
            RdiResetHeartbeat = 0xF90C,
            Rdidsrcrunoutofservicefactor = 65949,
            ReadAppDataIdentification = 0xF182,
            ReadApplicationDataIdentification = 0xF182,
            ReadApplicationSWIdentification = 0xF181,
            ReadApplicationSoftwareIdentification = 0xF181,
            ReadChassisIdentification = 0x0100,
            ReadECUIdentification = 65955,
            ReadKL15Levels = 0xFE45,
            ReadQUARIREXConfigurationList = 65957,
            ReadQUARIREXFixedParams = 65958,
            ReadSystemNameOrEngineType = 0xF197,
            ReadVehicleManufacturerECUHardwareNumber = digital_RDI_ECUHWN,
            ReadVehicleManufacturerECUSerialNumber = digital_RDI_ECUSWN,
            ReadVehicleManufacturerSparePartNumber = digital_RDI_SPN,
            RecodeWarranty = 65963,
            RevsInput = 0xFD10,
            SE5000_2ND_SOURCE_ALLOWED_OFFSET = 65965,
            SE5000_2ND_SOURCE_CAN_MESSAGES = 65966,
            SE5000_2ND_SOURCE_OF_MOTION_ACTIVATION = 65967,
            SE5000_2ND_SOURCE_SPEED_DIFF = 65968,
            SE5000_AllowDriverCardDownload = digital_RDI_ENDRDLM,
            SE5000_AllowDriverCardDownloadQuestion = 0xFE64,
            SE5000_C3_SPEED_FACTOR = 65971,
            SE5000_DRIVER_CONSENT = 65972,
            SE5000_ForceNodeToWriteActivationBitsCmd = 65973,
            SE5000_MAX_WARR_TIME_RQD = 65974,
            SE5000_MinTimeBetweenCFsTransmissionOnACAN = 65975,
            SE5000_RemoteDownloadACANConfigCmd = 65976,
            SE5000_RemoteDownloadOverCANCmd = 65977,
            SE5000_RemoteDownloadWhileCardWritingCmd = digital_RDI_RD_CARD_WR,
            SE5000_SetActivityDataDownloadStarted = digital_RDI_REQDL,
            SE5000_SetAllowedSecondSourceOffsetCmd = 65980,
            SE5000_SetC3CANMessagesTxCmd = 65981,
            SE5000_SetC3SpeedFactorCmd = 65982,
            SE5000_SetD1_D2_RegistrationCardInsertedCmd = 65983,
            SE5000_SetEngineSpeedRegistrationCmd = 65984,
            SE5000_SetEngineSpeedSelectedWordsCmd = 65985,
            SE5000_SetSecondSourceSpeedDifferenceCmd = 65986,
            SE5000_SetVehicleSpeedRegistrationCmd = 65987,
            SE5000_SetVehicleSpeedSelectedWordsCmd = 65988,
            SE5000_SetVerificationIsDone = 65989,
            SE5000_ShowDriverCardDownloadQuestion = digital_RDI_SHOWDRDL,
            SE5000_ShowWhileDownloadingCmd = digital_RDI_RD_SHOW,
            SE5000_TIME_OF_ACTIVATION = 65992,
            SE5000_VU_ADD_RECORAD_D1D2_RQD = 65993,
            SE5000_VU_ADD_RECORAD_ES_DATA_RQD = 65994,
            SE5000_VU_ADD_RECORAD_ES_RQD = 65995,
            SE5000_VU_ADD_RECORAD_VS_DATA_RQD = 65996,
            SE5000_VU_ADD_RECORAD_VS_RQD = 65997,
            SE5000_WARR_RQD = 65998,
            SE5000_WARR_VAILD_TIME_RQD = 65999,
            SE5000_WARR_WRITE_NO_RQD = 66000,
            SERVICE_DELAY_EEP = 66001,
            SLEEP_ACTIVATION = 0xFD89,
            SMFP = 0xFD90,
            SPEED_AUTHORISED = digital_RDI_SA,
            SPEED_AUTHORIZED = digital_RDI_SA,
            SSOM_ALLOWED_OFFSET = digital_RDI_2NDOFF,
            SSOM_C3_SPEEDFACTOR = digital_RDI_2NDC3,
            SSOM_CANMESSAGE = digital_RDI_2NDCAN,
            SSOM_ENABLED = digital_RDI_2ND,
            SSOM_SPEEDDIFFERENCE = digital_RDI_2NDSD,
            SerialDataOutput = 0xFD12,
            SleepActivation = 0xFD89,
            SoftwareVersionInformation = 0xF151,
            SpeedFilter = digital_RDI_SMFP,
            SpeedLimitDate = 66015,
            SpeedLimitMode = 66016,
            SpeedLimitRange = 66017,
            StartEndShiftSuggest = 0xFE73,
            Stop_Delay = 66019,
            TEV_OUT_OF_SCOPE_WARNING_THRESHOLD_EEP = 66020,
            TEV_TRIP_AUTO_DAYLIGHT_SAVING_EEP = digital_RDI_AUTO_DAYLIGHT,
            TEV_TRIP_BORDER_CROSSING_DRIVER_ASSISTANCE_EEP = 0xFE72,
            TEV_TRIP_CONNEKT_IGNITION_LEVEL_EEP = 66023,
            TEV_TRIP_CONNEKT_IGNITION_OFF_WARNING_EEP = digital_RDI_NOIGNWARNDELAY,
            TEV_TRIP_CONNEKT_UI_ON_OFF_EEP = digital_RDI_CENTRLANG,
            TEV_TRIP_CONTROL_TIME_EEP = 66026,
            TEV_TRIP_DDS_FORMAT_EEP = 66027,
            TEV_TRIP_IGNITION_ON_CURRENT_ACTIVITY = 66028,
            TEV_TRIP_PRINT_ACH_DATA_ON_KEY_EEP = 66029,
            TEV_TRIP_PRINT_DEFAULT_LANGUAGE_EEP = 66030,
            TEV_TRIP_START_END_SHIFT_SUGGEST_EEP = 0xFE73,
            TEV_TRIP_WORLD_TIMEZONE_EEP = 66032,
            TIME_OFFSET = 66033,
            TYRE_SIZE = digital_RDI_TS,
            TYRE_SIZE_DATE = 66035,
            TimeDateTachoClock = 0xF90B,
            TimeStampManufacturer = digital_RDI_ECUHWN,
            TyreCircumference = 66038,
            VDOGNSSAntenna = 66039,
            VEHICLE_REGISTRATION_DATE = 0xF97F,
            VEHICLE_REGISTRATION_NATION = digital_RDI_RMS,
            VEHICLE_REG_NATION = digital_RDI_RMS,
            VIN_DIGITAL = 0xF190,
            VImpulses = 0xFD17,
            VU_DSRC_SERIAL_NUM = 0xFE47,
            VehicleIdentNumber = 0xF190,
            VmEcuSwVersion = digital_RDI_ECUSWVN,
            VmEcusn = digital_RDI_ECUSWN,
            VmSparePartNumber = digital_RDI_SPN,
            WFACT = 0xF91D,
            WFACTOR = 0xF91D,
            WHOLE_REGISTRATION_NUMBER = 66052,
            WORKSHOP_CAL_DATE = digital_RDI_CD,
            WTDCounters = 66054,
            W_CAL_DCM_SERIAL_NO = digital_RDI_CRSCOCESN,
            W_CAL_DCM_SW_NO = digital_RDI_CESW,
            WarrantyTime = 66057,
            eventDetectionWarningMatrix = 66058,
            kwp2000_ACANDiagnostics = 0xFD45,
            kwp2000_ACANType = 0xFD4F,
            kwp2000_C2CANType = 0xFD5E,
            kwp2000_CAN1BaudRate = 0xFE1E,
            kwp2000_CAN2BaudRate = 0xFE1F,
            kwp2000_CAN2OnOff = 0xFD32,
            kwp2000_CANEnable = 0xFD1E,
            kwp2000_CANTermination = 0xFD5B,
            kwp2000_CANTripReset = 0xFD43,
            kwp2000_CANType = 66068,
            kwp2000_CCAN = 0xFE23,
            kwp2000_CCANDiagnostics = 0xFD60,
            kwp2000_CCANType = 0xFD5F,
            kwp2000_OptionalCanMessages3 = 0xFD40,
            kwp2000_OptionalCanMessages4 = 0xFD41,
            kwp2000_PulsesPerRevolutionOutputShaft = 66074,
            kwp2000_QUARIREXRemoteDownloadCAN2 = 66075,
            kwp2000_ResetHeartbeatTimeout = 0xF90C,
            kwp2000_TCOEvents = 0xFE61,
            kwp2000_TCOStates = 0xFE60,
            kwp2000_outOfScopeWarning = 66079,
            parameterFD45 = 0xFD45,
            /// <summary>
            /// The last five members, 0xFE69 to 0xFE6D, are written in hexadecimal, and no other
            /// member of the enum shares these values.
            /// </summary>
            CanAnswerReqTimeouts = 0xFE69,
            DriverTimeLastLoadUnloadOperation = 0xFE6A,
            LastLoadUnloadPosition = 0xFE6B,
            LatestBorderCrossingPosition = 0xFE6C,
            GNSSDistanceCheck = 0xFE6D,
        }

        // Routine Control DID Values
        public enum KlineRoutineControlTypes : byte
        {
            /// <summary>
            /// The four base values are the routine-control sub-function bytes, and START, STOP and
            /// REQUEST_RESULTS equal digital_RC_STR, digital_RC_SPR_R and digital_RC_RRR. Every
            /// alias below resolves to START, STOP or REQUEST_RESULTS, never NONE. PairSensor is
            /// 0x03 but PairSensors is 0x01, so the two names are not interchangeable.
            /// </summary>
            NONE = 0x00,
            START = 0x01,
            STOP = 0x02,
            REQUEST_RESULTS = 0x03,
            ASOStart = START,
            EnableDeclaration = START,
            GetPairingStatus = REQUEST_RESULTS,
            PairSensor = REQUEST_RESULTS,
            PairSensors = START,
            RequestRoutineResults = REQUEST_RESULTS,
            RoutineControlStop = STOP,
            StartRoutine = START,
            Value_03 = REQUEST_RESULTS,
            CheckIfInProgress = REQUEST_RESULTS,
            KlineRoutineControlTypeStart = START,
            RequestResults = REQUEST_RESULTS,
            Start = START,
            Stop = STOP,
            StopAndCompleteOnAllSensors = STOP,
            T1PairTheSender = START,
            T1RequestControlComplete = REQUEST_RESULTS,
            T1StopRoutine = STOP,
            Initialise = START,
        }

        // Input Output Control DID Values
        public enum KlineIoControlTypes : byte
        {
            /// <summary>
            /// The dispatcher passes only OUTPUT and NONE from this enum. Its numbering differs
            /// from the digital_CS_* control states: here OUTPUT is 0x01 and INPUT 0x02, while
            /// digital_CS_OUTPUT is 0x02 and digital_CS_INPUT is 0x01.
            /// </summary>
            NONE = 0x00,
            OUTPUT = 0x01,
            INPUT = 0x02,
            RTC = 0x03,
            DISABLE = 0x04,
            OpenPulseOutputModeRead = OUTPUT,
            PulseCaptureMode = OUTPUT,
            DefaultClock = RTC,
            HALF_DUPLEX = INPUT,
            IO_READ_NO_CLEAR = RTC,
            KlineIoControlLineBreakOn = RTC,
            KlineIoControlNormal = DISABLE,
            None = NONE,
            StartCommunication = RTC,
            StopCommunication = DISABLE,
            openComms = NONE,
            openPulseInput = INPUT,
        }

        /// <summary>
        /// NONE is 0x04, not 0x00, so a default or zero-initialised value of this type reads as
        /// WIRE3 rather than NONE.
        /// </summary>
        public enum Kline2400SensorTypes : byte
        {
            WIRE3 = 0x00,
            WIRE4 = 0x01,
            ENCRYPTED = 0x02,
            PROXIMITY = 0x03,
            NONE = 0x04,
        }

        // Message Types
        public enum KlineMessageTypes : byte
        {
            /// <summary>
            /// Members up to DIGITAL_ROUTINE_CONTROL take consecutive values from 0, so
            /// READ_DATA_PARAMETER is 17, ECU_RESET is 50 and DIGITAL_ROUTINE_CONTROL is 59. Both
            /// dispatchers switch on these numbers after a cast to byte, so inserting or reordering
            /// a member shifts every later value, and any stored byte that names one.
            /// </summary>
            KLINE_START_MESSAGE = 0,
            KLINE_STOP_MESSAGE,
            KLINE_PROG_MESSAGE,
            KLINE_ADJUST_MESSAGE,
            KLINE_STANDARD_MESSAGE,
            // Security Access
            SECURITY_ACCESS_STD_REQUEST_SEED,
            SECURITY_ACCESS_STD_SEND_KEY,
            SECURITY_ACCESS_ADV_REQUEST_SEED,
            SECURITY_ACCESS_ADV_SEND_KEY,
            SECURITY_ACCESS_TVI_REQUEST_SEED,
            SECURITY_ACCESS_TVI_SEND_KEY,
            SECURITY_ACCESS_REQUEST_SEED,
            SECURITY_ACCESS_SEND_KEY,
            // Real Time Speed Signal
            REAL_TIME_SPEED_SIGNAL_OUTPUT_SENSOR,
            REAL_TIME_SPEED_SIGNAL_INPUT_SENSOR,
            REAL_TIME_SIGNAL_OUTPUT_RTC,
            SIGNAL_OUTPUT_DISABLE,
            // Data reading
            READ_DATA_PARAMETER,
            READ_ECU_ID_PARAMETER,
            WRITE_DATA_PARAMETER,
            // Real Time Signal
            RT_SIGNAL_OUTPUT_SENSOR,
            RT_SIGNAL_INPUT_PULSE,
            RT_SIGNAL_OUTPUT_RTC,
            // Real Time Speed Signal
            MTCO_SIGNAL_OUTPUT_DISABLE,
            MTCO_RT_SIGNAL_OUTPUT_SENSOR,
            MTCO_RT_SIGNAL_OUTPUT_RTC,
            MTCO_RT_SIGNAL_INPUT_PULSE,
            MTCO_RT_SIGNAL_OUTPUT_RPM,
            // Pairing routines
            DIGITAL_PAIR_SENSOR_START,
            DIGITAL_PAIR_SENSOR_STOP,
            DIGITAL_PAIR_SENSOR_RESULTS,
            MTCO_UNPAIR_SENDER,
            MTCO_INIT_PAIR_SENDER,
            MTCO_READ_SENDER_STATUS,
            // 2400 Sender Set Up
            WRITE_SENDER_STATUS_2400_LESSREV21,
            READ_SENDER_STATUS_2400_LESSREV21,
            STOP_SENDER_STATUS_2400_LESSREV21,
            WRITE_SENDER_STATUS_2400_LESSREV23,
            READ_SENDER_STATUS_2400_LESSREV23,
            STOP_SENDER_STATUS_2400_LESSREV23,
            WRITE_SENDER_STATUS_2400_REV23,
            READ_SENDER_STATUS_2400_REV23,
            STOP_SENDER_STATUS_2400_REV23,
            // Analogue Message Set
            ANALOGUE_READ_DTC_BY_STATUS,
            ANALOGUE_READ_STATUS_OF_DTC,
            ANALOGUE_CLEAR_DTC,
            // Digital Message Set
            DIGITAL_READ_NO_CONFIRMED_DTCS,
            DIGITAL_READ_DTC_STATUS_MASK,
            DIGITAL_READ_STATUS_OF_DTC,
            DIGITAL_CLEAR_DTC,
            // Message for QUARIREX mains program
            ECU_RESET,
            TESTER_PRESENT,
            // Security Access
            SECURITY_ACCESS_REQUEST_SEED_SRE,
            SECURITY_ACCESS_SEND_KEY_SRE,
            QUARIREX_ROUTINE_LABELPRINT,
            ECU_SOFT_RESET,
            ECU_KEY_ONOFF_RESET,
            READ_PARAMETER_SCALING_DATA,
            QUARIREX_READ_DTC_MEMORY,
            DIGITAL_ROUTINE_CONTROL,
            // The clock test's read and write sessions (134 ClockTestDataProvider): opened with security access and the
            // fingerprint, the session the comms helpers read in and unlock (InitiateComms, SecurityProcess): adjustment.
            Kline_AdministrativeMessage_KWP8 = KLINE_ADJUST_MESSAGE,
            Kline_DiagnosticMessage_EXCEPTDIS = KLINE_ADJUST_MESSAGE,
            Kline_ProgrammingMessage_EXCEPTDIS_EXC8 = KLINE_PROG_MESSAGE,
            /// <summary>
            /// Each alias in this group resolves to one of the sequential members above; DTCClear
            /// is 45 and DTCClearNB is 49, for example. The dispatchers match on the value, so an
            /// alias routes exactly like the member it names.
            /// </summary>
            CLEAR_NO_MEMORY_DTC = DIGITAL_CLEAR_DTC,
            CLEAR_OIL_NO_MEMORY_ERRORS = ANALOGUE_CLEAR_DTC,
            Connection = Kline_DiagnosticMessage_EXCEPTDIS, // 161's copy of the clock test provider: its write session
            DTCClear = ANALOGUE_CLEAR_DTC,
            DTCClearNB = DIGITAL_CLEAR_DTC,
            DTCReadCodeNumber = DIGITAL_READ_STATUS_OF_DTC,
            DTCReadNB = DIGITAL_READ_DTC_STATUS_MASK,
            DTCReadNBStatus = DIGITAL_READ_NO_CONFIRMED_DTCS,
            DTCReadStatus = ANALOGUE_READ_DTC_BY_STATUS,
            DTCReadStatusCodeNumber = ANALOGUE_READ_STATUS_OF_DTC,
            Eol = KLINE_STANDARD_MESSAGE,
            IdentifySupplier = KLINE_STANDARD_MESSAGE, // session 051 opens to identify a unit and returns to when closing: the standard session (inferred)
            KLINE_ACT_RESETKEYREQUEST = ECU_KEY_ONOFF_RESET,
            KLINE_REST_COMMAND = ECU_KEY_ONOFF_RESET,
            Programming = KLINE_PROG_MESSAGE,
            READ_DATA_BOOK = ANALOGUE_READ_STATUS_OF_DTC,
            READ_OIL_NO_MEMORY_ERRORS_BY_SEVERITY = ANALOGUE_READ_DTC_BY_STATUS,
            READ_OIL_NO_MEMORY_ERRORS_BY_STATUS = DIGITAL_READ_NO_CONFIRMED_DTCS,
            REPORT_DTC_SNAPSHOT_BY_DTC_NUMBER = DIGITAL_READ_STATUS_OF_DTC,
            REPORT_NO_MEMORY_DTC_BY_STATUS = DIGITAL_READ_DTC_STATUS_MASK,
            Set32 = Kline_ProgrammingMessage_EXCEPTDIS_EXC8, // and the session its DetermineMessageType gives the other units
        }

        /// <summary>
        /// Dispatches on a KlineMessageTypes value and returns the finished frame. Each case
        /// replaces result with the array returned by its builder. A type with no case here, such
        /// as the read, write or DTC types, returns result untouched and without a checksum; those
        /// types go through CreateKlineWriteMessage.
        /// </summary>
        public byte[] CreateKlineMessage(byte[] result, byte messageType)
        {
                // Only frames that need no caller data are built here: sessions, seed requests,
                // I/O control, pairing, sender setup, reset, tester present and label print. The
                // send-key, read/write, DTC, scaling and DIGITAL_ROUTINE_CONTROL types match no
                // case.
                switch (messageType)
                {
                    // The frame is whatever array the builder returns. Whether that is the
                    // caller's own array depends on KlineHeader.FormatHeader, so the return value
                    // is the one to use.
                    case (byte)KlineMessageTypes.KLINE_START_MESSAGE:
                        result = KlineStartCommsMessage(result);
                        break;

                    case (byte)KlineMessageTypes.KLINE_STOP_MESSAGE:
                        result = KlineStopCommsMessage(result);
                        break;

                    case (byte)KlineMessageTypes.KLINE_PROG_MESSAGE:
                        // The program, standard and adjustment sessions differ only in the session
                        // byte, 0x85, 0x81 or 0x87, written after the 0x10 service.
                        result = KlineDiagnosticSessionMessage(result, kline_DCS_PS);
                        break;

                    case (byte)KlineMessageTypes.KLINE_STANDARD_MESSAGE:
                        // The standard session uses kline_DCS_SS, which is 0x81, the same value as
                        // kline_SCR.
                        result = KlineDiagnosticSessionMessage(result, kline_DCS_SS);
                        break;

                    case (byte)KlineMessageTypes.KLINE_ADJUST_MESSAGE:
                        result = KlineDiagnosticSessionMessage(result, kline_DCS_AS);
                        break;

                    // QUARIREX Security Access
                    case (byte)KlineMessageTypes.SECURITY_ACCESS_REQUEST_SEED:
                        // The two seed requests in this block send 0x7D and 0x61. Their keys later
                        // go out with 0x7E and 0x62 through CreateKlineWriteMessage.
                        result = KlineSecurityAccessMessage(result, kline_AT_RSD);
                        break;

                    case (byte)KlineMessageTypes.SECURITY_ACCESS_REQUEST_SEED_SRE:
                        result = KlineSecurityAccessMessage(result, kline_SRE_RSD);
                        break;

                    case (byte)KlineMessageTypes.SECURITY_ACCESS_STD_REQUEST_SEED:
                        // The analogue seed levels send 0x01, 0x03 and 0xFD, each one below its
                        // matching send-key byte.
                        result = KlineSecurityAccessMessage(result, analogue_RSD_STANDARD);
                        break;

                    case (byte)KlineMessageTypes.SECURITY_ACCESS_ADV_REQUEST_SEED:
                        result = KlineSecurityAccessMessage(result, analogue_RSD_ADVANCED);
                        break;

                    case (byte)KlineMessageTypes.SECURITY_ACCESS_TVI_REQUEST_SEED:
                        result = KlineSecurityAccessMessage(result, analogue_RSD_TVI);
                        break;

                    case (byte)KlineMessageTypes.REAL_TIME_SPEED_SIGNAL_OUTPUT_SENSOR:
                        // The three speed-signal types send control parameter 0x03 with control
                        // state 0x02, 0x01 or 0x03. This gives the five-byte form 0x2F 0xF9 0x60
                        // 0x03 followed by the state.
                        result = KlineDigitalIoControlMessage(result, digital_IOCP_STA, digital_CS_OUTPUT);
                        break;

                    case (byte)KlineMessageTypes.REAL_TIME_SPEED_SIGNAL_INPUT_SENSOR:
                        result = KlineDigitalIoControlMessage(result, digital_IOCP_STA, digital_CS_INPUT);
                        break;

                    case (byte)KlineMessageTypes.REAL_TIME_SIGNAL_OUTPUT_RTC:
                        result = KlineDigitalIoControlMessage(result, digital_IOCP_STA, digital_CS_RTC);
                        break;

                    case (byte)KlineMessageTypes.SIGNAL_OUTPUT_DISABLE:
                        // Disable sends parameter 0x00. Because that is not 0x03, the builder uses
                        // the four-byte form and drops digital_CS_DEFAULT.
                        result = KlineDigitalIoControlMessage(result, digital_IOCP_RCTECU, digital_CS_DEFAULT);
                        break;

                    // RT disable, Set all to zero.
                    case (byte)KlineMessageTypes.RT_SIGNAL_OUTPUT_SENSOR:
                        // KlineOutControlMessage ignores the control type, so this case always
                        // yields length 3 with 0x30 0x59 0x00, one byte shorter than the
                        // RT_SIGNAL_INPUT_PULSE frame.
                        result = KlineOutControlMessage(result, (byte)KlineIoControlTypes.NONE);
                        break;

                    case (byte)KlineMessageTypes.RT_SIGNAL_OUTPUT_RTC:
                        // OUTPUT yields length 4 with 0x30 0x59 0x07 0x01, the frame that
                        // KlineIoControlMessage marks as speed output.
                        result = KlineIoControlMessage(result, (byte)KlineIoControlTypes.OUTPUT);
                        break;

                    case (byte)KlineMessageTypes.RT_SIGNAL_INPUT_PULSE:
                        // NONE yields length 4 with 0x30 0x59 0x07 0x00.
                        result = KlineIoControlMessage(result, (byte)KlineIoControlTypes.NONE);
                        break;

                    case (byte)KlineMessageTypes.MTCO_SIGNAL_OUTPUT_DISABLE:
                        // analogue_IO_TRISTATE (0x00) matches none of the named branches in
                        // KlineMTCOIoControlMessage and lands in its fallback, which sends 0x00 as
                        // the last byte.
                        result = KlineMTCOIoControlMessage(result, analogue_IO_TRISTATE);
                        break;

                    case (byte)KlineMessageTypes.MTCO_RT_SIGNAL_OUTPUT_SENSOR:
                        // Each remaining MTCO type passes the byte that becomes the frame's last
                        // data byte: 0x02 for speed output, 0x03 for clock, 0x01 for speed input
                        // and 0x04 for revs.
                        result = KlineMTCOIoControlMessage(result, analogue_IO_SPEED_OUTPUT);
                        break;

                    case (byte)KlineMessageTypes.MTCO_RT_SIGNAL_OUTPUT_RTC:
                        result = KlineMTCOIoControlMessage(result, analogue_IO_CLOCK_OUTPUT);
                        break;

                    case (byte)KlineMessageTypes.MTCO_RT_SIGNAL_INPUT_PULSE:
                        result = KlineMTCOIoControlMessage(result, analogue_IO_SPEED_INPUT);
                        break;

                    case (byte)KlineMessageTypes.MTCO_RT_SIGNAL_OUTPUT_RPM:
                        result = KlineMTCOIoControlMessage(result, analogue_IO_REVS_OUTPUT);
                        break;

                    case (byte)KlineMessageTypes.DIGITAL_PAIR_SENSOR_START:
                        // Start, stop and results send sub-function 0x01, 0x02 or 0x03 before the
                        // fixed routine identifier 0x01 0x4F.
                        result = KlineDigitalPairSensorMessage(result, digital_RC_STR);
                        break;

                    case (byte)KlineMessageTypes.DIGITAL_PAIR_SENSOR_STOP:
                        result = KlineDigitalPairSensorMessage(result, digital_RC_SPR_R);
                        break;

                    case (byte)KlineMessageTypes.DIGITAL_PAIR_SENSOR_RESULTS:
                        result = KlineDigitalPairSensorMessage(result, digital_RC_RRR);
                        break;

                    case (byte)KlineMessageTypes.MTCO_UNPAIR_SENDER:
                        // All three MTCO sender types go to the same builder, which selects its
                        // sub-function from messageType.
                        result = MTCOKlineRoutineMessage(result, messageType);
                        break;

                    case (byte)KlineMessageTypes.MTCO_INIT_PAIR_SENDER:
                        result = MTCOKlineRoutineMessage(result, messageType);
                        break;

                    case (byte)KlineMessageTypes.MTCO_READ_SENDER_STATUS:
                        result = MTCOKlineRoutineMessage(result, messageType);
                        break;

                    // 2400 Sender Set Up
                    case (byte)KlineMessageTypes.WRITE_SENDER_STATUS_2400_LESSREV21:
                        // Each of the nine sender setup types passes its own message type through,
                        // and KlineRoutineMessageAnalogue chooses the service, set point and any
                        // trailing byte from it.
                        result = KlineRoutineMessageAnalogue(result, messageType);
                        break;

                    case (byte)KlineMessageTypes.READ_SENDER_STATUS_2400_LESSREV21:
                        result = KlineRoutineMessageAnalogue(result, messageType);
                        break;

                    case (byte)KlineMessageTypes.STOP_SENDER_STATUS_2400_LESSREV21:
                        result = KlineRoutineMessageAnalogue(result, messageType);
                        break;

                    case (byte)KlineMessageTypes.WRITE_SENDER_STATUS_2400_LESSREV23:
                        result = KlineRoutineMessageAnalogue(result, messageType);
                        break;

                    case (byte)KlineMessageTypes.READ_SENDER_STATUS_2400_LESSREV23:
                        result = KlineRoutineMessageAnalogue(result, messageType);
                        break;

                    case (byte)KlineMessageTypes.STOP_SENDER_STATUS_2400_LESSREV23:
                        result = KlineRoutineMessageAnalogue(result, messageType);
                        break;

                    case (byte)KlineMessageTypes.WRITE_SENDER_STATUS_2400_REV23:
                        result = KlineRoutineMessageAnalogue(result, messageType);
                        break;

                    case (byte)KlineMessageTypes.READ_SENDER_STATUS_2400_REV23:
                        result = KlineRoutineMessageAnalogue(result, messageType);
                        break;

                    case (byte)KlineMessageTypes.STOP_SENDER_STATUS_2400_REV23:
                        result = KlineRoutineMessageAnalogue(result, messageType);
                        break;

                    // All three reset types go to one builder, which maps each type to its own
                    // reset sub-function byte.
                    case (byte)KlineMessageTypes.ECU_SOFT_RESET:
                    case (byte)KlineMessageTypes.ECU_RESET:
                    case (byte)KlineMessageTypes.ECU_KEY_ONOFF_RESET:
                        result = KlineRoutineECUResetMessage(result, messageType);
                        break;

                    case (byte)KlineMessageTypes.TESTER_PRESENT:
                        result = KlineRoutineTesterMessage(result, digital_RESPREQ_NO);
                        break;

                    case (byte)KlineMessageTypes.QUARIREX_ROUTINE_LABELPRINT:
                        // The label print frame is fixed and takes nothing from the caller beyond
                        // the array.
                        result = KlineRoutineQUARIREXLabelPrint(result);
                        break;

                    // An unhandled type leaves result exactly as passed, so the caller gets back
                    // its own array with no header and no checksum.
                    default:
                        break;
                }

                return result;
        }

        /// <summary>
        /// Builds the frames that carry caller data in txData. Each case requires txData to be long
        /// enough for the bytes that case reads: 2 bytes for analogue DTC status or clear, 1 for
        /// the digital DTC count, mask or syssup reads, 4 for the digital DTC status read, and at
        /// least 2 for routine control. A null txData throws in every case except
        /// DIGITAL_ROUTINE_CONTROL.
        /// </summary>
        public byte[] CreateKlineWriteMessage(byte[] result, byte messageType, byte[] txData, bool messageFormat)
        {
            // For the read and write types, the service byte comes from txData itself. For
            // example, READ_DATA_PARAMETER with txData { 0x21, 0x18 } gives, in the default
            // layout, byte 3 = 0x02, bytes 4 and 5 = 0x21 0x18, and the checksum in byte 6 of a
            // 7-byte array.
            switch (messageType)
            {
                // DID Read / Write
                case (byte)KlineMessageTypes.READ_DATA_PARAMETER:
                case (byte)KlineMessageTypes.READ_ECU_ID_PARAMETER:
                case (byte)KlineMessageTypes.WRITE_DATA_PARAMETER:
                case (byte)KlineMessageTypes.READ_PARAMETER_SCALING_DATA:
                    {
                        // A new KlineHeader is made for each frame, and this class carries nothing
                        // over from one call to the next.
                        var HeaderObj = new KlineHeader();

                        // When true, the data length is ORed into the low bits of byte 0 and the
                        // data starts at byte 3, with no separate length byte. When false, byte 3
                        // holds the length and the data starts at byte 4. The array must hold the
                        // header, the data and one checksum byte in either layout.
                        if (messageFormat)
                        {
                            // The data length is ORed, not added, into byte 0, so it must fit in
                            // bits the header left at zero; a header byte of 0x80 with three data
                            // bytes becomes 0x83. The data then starts at byte 3, so three data
                            // bytes need a 7-byte array.
                            result = HeaderObj.AltFormatHeader(result);

                            // Insert Data Length
                            result[0] |= (byte)txData.Length;

                            // Copy over the supplied data.
                            for (byte i = 0; i < txData.Length; i++)
                            {
                                // txData must stay under 256 bytes, because both the byte loop
                                // index and the (byte) length cast stop at 255.
                                result[3 + i] = txData[i];
                            }
                        }
                        else
                        {
                            // With messageFormat false, this path builds exactly what the
                            // three-argument overload builds for the same read or write type.
                            result = HeaderObj.FormatHeader(result);

                            // No count is added for a service byte, because here the service is
                            // already the first byte of txData.
                            result[3] = (byte)txData.Length;

                            for (byte i = 0; i < txData.Length; i++)
                            {
                                result[4 + i] = txData[i];
                            }
                        }
                        // This checksum covers both layouts because it is computed once, after the
                        // data has been copied.
                        result = CalculateKlineChecksum(result);
                    }
                    break;

                // A send-key frame follows a seed request sent earlier through CreateKlineMessage,
                // and its sub-function is the seed byte plus one: 0x7E after 0x7D, 0x62 after
                // 0x61. A null txData throws inside the builder once it reads txData.Length.
                case (byte)KlineMessageTypes.SECURITY_ACCESS_SEND_KEY:
                    {
                        // Each send-key case passes txData as the key bytes that follow the
                        // sub-function.
                        result = KlineSecurityAccessMessage(result, digital_AT_SK, txData);
                        break;
                    }

                case (byte)KlineMessageTypes.SECURITY_ACCESS_SEND_KEY_SRE:
                    {
                        result = KlineSecurityAccessMessage(result, digital_SRE_SK, txData);
                        break;
                    }

                case (byte)KlineMessageTypes.SECURITY_ACCESS_ADV_SEND_KEY:
                    {
                        result = KlineSecurityAccessMessage(result, analogue_SK_ADVANCED, txData);
                        break;
                    }

                case (byte)KlineMessageTypes.SECURITY_ACCESS_STD_SEND_KEY:
                    {
                        result = KlineSecurityAccessMessage(result, analogue_SK_STANDARD, txData);
                        break;
                    }

                case (byte)KlineMessageTypes.SECURITY_ACCESS_TVI_SEND_KEY:
                    {
                        result = KlineSecurityAccessMessage(result, analogue_SK_TVI, txData);
                        break;
                    }

                // Analogue DTCs
                case (byte)KlineMessageTypes.ANALOGUE_READ_DTC_BY_STATUS:
                // ANALOGUE_READ_DTC_BY_STATUS reads nothing from txData, so it accepts null. The
                // status read and clear need at least two bytes, low byte first.
                case (byte)KlineMessageTypes.ANALOGUE_READ_STATUS_OF_DTC:
                case (byte)KlineMessageTypes.ANALOGUE_CLEAR_DTC:
                    {
                        result = KlineRoutineAnalogueDTC(result, messageType, txData);
                        break;
                    }

                // Digital DTC's
                case (byte)KlineMessageTypes.DIGITAL_READ_NO_CONFIRMED_DTCS:
                // DIGITAL_CLEAR_DTC reads nothing from txData and accepts null. The count and mask
                // reads need one byte, DIGITAL_READ_STATUS_OF_DTC needs four and
                // QUARIREX_READ_DTC_MEMORY needs one.
                case (byte)KlineMessageTypes.DIGITAL_READ_DTC_STATUS_MASK:
                case (byte)KlineMessageTypes.DIGITAL_READ_STATUS_OF_DTC:
                case (byte)KlineMessageTypes.DIGITAL_CLEAR_DTC:

                // Syssup
                case (byte)KlineMessageTypes.QUARIREX_READ_DTC_MEMORY:
                    {
                        // All five types share KlineRoutineDigitalDTC, which picks the layout from
                        // messageType and always applies the checksum.
                        result = KlineRoutineDigitalDTC(result, messageType, txData);
                        break;
                    }

                // Routine Control
                case (byte)KlineMessageTypes.DIGITAL_ROUTINE_CONTROL:
                    {
                        // This overload adds the 0x31 service itself, so txData starts with the
                        // sub-function. A null or one-byte txData comes back unchanged, with no
                        // header and no checksum.
                        result = KlineRoutineControlMessage(result, txData);
                        break;
                    }

                // Unhandled types return the caller's array unchanged.
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// This overload has no alternative layout. It copies txData straight after the length byte
        /// with no service byte added, so for DIGITAL_ROUTINE_CONTROL the caller must put 0x31 in
        /// txData itself. That differs from the other overload, which adds the 0x31 service byte.
        /// Any message type not listed returns the result unchanged and without a checksum.
        /// </summary>
        public byte[] CreateKlineWriteMessage(byte[] result, byte messageType, byte[] txData)
        {
            // Only the four read/write types and DIGITAL_ROUTINE_CONTROL are handled. They share
            // one body that copies txData verbatim after the length byte, and any other type falls
            // out of the switch unchanged.
            switch (messageType)
            {
                    // DID Read / Write
                    case (byte)KlineMessageTypes.READ_DATA_PARAMETER:
                    case (byte)KlineMessageTypes.READ_ECU_ID_PARAMETER:
                    case (byte)KlineMessageTypes.WRITE_DATA_PARAMETER:
                    case (byte)KlineMessageTypes.READ_PARAMETER_SCALING_DATA:

                    // Routine Controls
                    case (byte)KlineMessageTypes.DIGITAL_ROUTINE_CONTROL:
                    {
                        var HeaderObj = new KlineHeader();

                        // There is no alternative layout here, so byte 0 is never ORed with the
                        // length. Because the length is read from txData before the copy, a null
                        // txData throws for every handled type, DIGITAL_ROUTINE_CONTROL included.
                        result = HeaderObj.FormatHeader(result);

                        // The length here counts only the bytes of txData. For example, 3 data
                        // bytes give 0x03 in byte 3, the data in bytes 4 to 6, and the checksum in
                        // byte 7.
                        result[3] = (byte)txData.Length;

                            // For routine control, txData { 0x31, 0x01, 0xF0, 0x06 } gives length
                            // 4 and the same bytes 4 to 7 that the four-argument overload produces
                            // from { 0x01, 0xF0, 0x06 }.
                            for (byte i = 0; i < txData.Length; i++)
                            {
                                result[4 + i] = txData[i];
                            }
                            // The checksum goes in the array's last element, so for a 4-byte
                            // txData a 9-byte array leaves byte 8 for it.
                            result = CalculateKlineChecksum(result);
                            break;
                    }
            }

            return result;
        }

        // Kline Checksum.  Equate to sum of all bytes in frame.
        // Last byte in frame is checksum byte so exclude this byte from calculation.
        private byte[] CalculateKlineChecksum(byte[] result)
        {
            // The bound stops one short of the end so that the checksum byte never adds itself. A
            // zero-length array skips the loop and comes back unchanged; a null array throws.
            for (ushort i = 0; i < result.Length - 1; i++)
            {
                // The sum is added onto whatever the last element already holds, so it equals the
                // plain sum of the other bytes only when that element starts at 0, as in a newly
                // allocated array. In the default unchecked context additions wrap modulo 256:
                // other bytes 0x81, 0x10, 0xF1 and 0x81 sum to 0x203, leaving 0x03.
                result[result.Length - 1] += result[i];
            }
            // The same array that came in is returned, so a caller that still holds the argument
            // sees the checksum as well.
            return result;
        }

        // Kline Start Comms.  
        private byte[] KlineStartCommsMessage(byte[] result)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // This overwrites the first byte that FormatHeader wrote. The start-comms frame uses
            // its own first byte, with 0x81 in both the first byte and the service byte.
            result[0] = 0x81;
            result[3] = 0x81;
            // With a 5-byte array, the checksum goes in byte 4, directly after the 0x81 in byte 3.
            // This is the only builder here that writes nothing past byte 3.
            result = CalculateKlineChecksum(result);

            // The checksum must be the last step in every builder. Any byte written after it
            // leaves a frame whose checksum no longer matches.
            return result;
        }

        // Kline Stop Comms.
        private byte[] KlineStopCommsMessage(byte[] result)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // Length 1 covers just the 0x82 service in byte 4, so a 6-byte array puts the checksum
            // in byte 5.
            result[3] = 0x01;
            result[4] = 0x82;
            result = CalculateKlineChecksum(result);

            return result;
        }

        // Kline Diagnostic Session Control
        private byte[] KlineDiagnosticSessionMessage(byte[] result, byte SessionType)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // Byte 3 is not set here either. Session frames rely on the header's own length, with
            // byte 4 holding the service and byte 5 the session type.
            result[4] = 0x10;
            // A 7-byte array places the checksum right after the session byte. For
            // KLINE_ADJUST_MESSAGE the two data bytes are 0x10 0x87.
            result[5] = SessionType;
            result = CalculateKlineChecksum(result);

            return result;
        }

        // Kline Security Access
        private byte[] KlineSecurityAccessMessage(byte[] result, byte AccessType)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // The length byte is not written here, so this frame relies on the length that
            // FormatHeader puts in byte 3.
            result[4] = 0x27;
            // With a 7-byte array the checksum follows the sub-function. For
            // SECURITY_ACCESS_STD_REQUEST_SEED the data bytes are 0x27 0x01.
            result[5] = AccessType;
            result = CalculateKlineChecksum(result);

            return result;
        }

        // Kline Security Access 2
        private byte[] KlineSecurityAccessMessage(byte[] result, byte AccessType, byte[] txData)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // A null txData gets through these two writes and then throws when its length is read,
            // leaving bytes 4 and 5 already changed in the array.
            result[4] = 0x27;
            result[5] = AccessType;
            // This adds to the length byte that FormatHeader left, instead of setting it outright.
            // The header's value must therefore already count the service and sub-function bytes.
            // For example, a header length of 2 with a 4-byte key gives 6.
            result[3] += (byte)txData.Length;

            for (byte i = 0; i < txData.Length; i++)
            {
                // The key starts at byte 6, after the 0x27 service byte and the sub-function. The
                // array must have room for 6 + key length + 1 bytes.
                result[6 + i] = txData[i];
            }
            // With a 4-byte key the array needs 11 bytes, and the checksum sits in byte 10 after
            // the key it covers.
            result = CalculateKlineChecksum(result);
            return result;
        }

        // Kline Digital Input Output Control
        private byte[] KlineDigitalIoControlMessage(byte[] result, byte ControlType, byte ControlState)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // 0x2F here is the service, the same value as digital_IOCBI.
            result[4] = 0x2F;
            // 0xF960 splits high byte first into 0xF9 then 0x60, the same order used for every
            // two-byte identifier in these frames.
            result[5] = (byte)(digital_IOI_CIO >> 8);              // Hardcoded as 0xF960
            result[6] = (byte)(digital_IOI_CIO & 0xFF);

            // ControlType is the control parameter. CreateKlineMessage passes 0x03 for the three
            // speed-signal types and 0x00 for disable.
            result[7] = ControlType;
            // Only the short-term-adjustment parameter (0x03) carries a control-state byte, so its
            // length becomes 5: service, two identifier bytes, parameter and state. Any other
            // parameter sends 4 bytes and ignores ControlState.
            if (ControlType == 0x03)
            {
                result[3] = 0x05;
                // Speed output, for example, gives length 0x05 and then 0x2F 0xF9 0x60 0x03 0x02,
                // which needs a 10-byte array with the checksum in byte 9.
                result[8] = ControlState;
            }
            else
            {
                // The disable form, length 0x04 then 0x2F 0xF9 0x60 0x00, needs a 9-byte array.
                // Byte 8 is not written in this branch, so in a larger array it keeps its old
                // value and is still summed.
                result[3] = 0x04;
            }
            result = CalculateKlineChecksum(result);

            return result;
        }

        // Kline Analogue Input Output Control
        private byte[] KlineIoControlMessage(byte[] result, byte ControlType)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // 0x30 and 0x59 are the service and identifier, the values of kline_IOCBLI and
            // analogue_IOI_CIO.
            result[4] = 0x30;
            result[5] = 0x59;

            // Only OUTPUT and NONE set the length and parameter bytes. Any other value leaves
            // bytes 3, 6 and 7 as the header left them.
            if (ControlType == (byte)KlineIoControlTypes.OUTPUT)
            {
                result[3] = 0x04;
                // 0x07 matches analogue_IOCP_STA and 0x59 matches analogue_IOI_CIO. The last byte,
                // 0x01 or 0x00, selects output or input.
                result[6] = 0x07; // Speed Output
                result[7] = 0x01;
            }

            if (ControlType == (byte)KlineIoControlTypes.NONE)
            {
                // Both handled branches give the same length and parameter, so their frames differ
                // only in the final direction byte, and a 9-byte array holds either one with its
                // checksum.
                result[3] = 0x04;
                result[6] = 0x07; // Speed Input
                result[7] = 0x00;
            }
            // The checksum is written even when ControlType matched neither branch.
            result = CalculateKlineChecksum(result);

            return result;
        }

        // MTCO Kline Analogue Input Output Out
        private byte[] KlineMTCOIoControlMessage(byte[] result, byte ControlType)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // 0x30 is again the service, and 0x41, matching analogue_QUARIREX_IOI_CIO, is the
            // identifier that sets these frames apart from the 0x59 ones.
            result[4] = 0x30;
            result[5] = 0x41;

            // Every branch sends the same layout with 0x06, which matches
            // analogue_IO_EXECUTE_CONTROL. Only the final byte changes, and it equals ControlType
            // for the four named signals. Any other value falls through to tristate (0x00), so an
            // unknown value turns the output off.
            if (ControlType == analogue_IO_SPEED_INPUT)
            {
                result[3] = 0x04;
                result[6] = 0x06; // Speed Input
                result[7] = 0x01;
            }
            else if (ControlType == analogue_IO_SPEED_OUTPUT)
            {
                result[3] = 0x04;
                result[6] = 0x06; // Speed Output
                result[7] = 0x02;
            }
            else if (ControlType == analogue_IO_CLOCK_OUTPUT)
            {
                result[3] = 0x04;
                result[6] = 0x06; // Clock Output
                result[7] = 0x03;
            }
            else if (ControlType == analogue_IO_REVS_OUTPUT)
            {
                result[3] = 0x04;
                result[6] = 0x06; // Revs Output
                result[7] = 0x04;
            }
            else
            {
                // The fallback is reached both by analogue_IO_TRISTATE and by any unlisted byte,
                // such as 0x05.
                result[3] = 0x04;
                result[6] = 0x06; // Tristate
                result[7] = 0x00;
            }

            // Every branch writes up to byte 7, so one 9-byte array size fits all five outcomes.
            result = CalculateKlineChecksum(result);

            return result;
        }

        // Kline Analogue Test only - Set all values to Zero
        private byte[] KlineOutControlMessage(byte[] result, byte ControlType)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // This frame has a length of 3 and a zero third byte, whatever ControlType is passed.
            result[3] = 0x03;
            // Compared with the NONE form of KlineIoControlMessage (0x04, then 0x30 0x59 0x07
            // 0x00), this frame drops the 0x07 parameter and sends a single 0x00. It needs an
            // 8-byte array.
            result[4] = 0x30;
            result[5] = 0x59;
            result[6] = 0x00;

            result = CalculateKlineChecksum(result);

            return result;
        }

        // Kline Digital Routine Control
        private byte[] KlineDigitalPairSensorMessage(byte[] result, byte ControlType)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // Length 4 covers 0x31, the sub-function and the two identifier bytes, so a 9-byte
            // array places the checksum in byte 8.
            result[3] = 0x04;
            result[4] = 0x31;
            result[5] = ControlType;
            // Bytes 6 and 7 form the routine identifier 0x014F, the same value as
            // digital_RC_MSVUP. ControlType selects start (0x01), stop (0x02) or results (0x03).
            result[6] = 0x01;
            result[7] = 0x4F;

            result = CalculateKlineChecksum(result);

            return result;
        }

        /* Digital DIDs */
        private byte[] KlineRoutineControlMessage(byte[] result, byte[] txData)
        {
            // A null txData, or one shorter than 2 bytes, returns result untouched and without a
            // checksum. The two bytes are the minimum needed for a sub-function plus at least part
            // of an identifier.
            if (txData != null)
            {
                if (txData.Length >= 2)
                {
                    var HeaderObj = new KlineHeader();

                    result = HeaderObj.FormatHeader(result);

                    // The extra one counts the 0x31 service byte. For example, txData { 0x01,
                    // 0xF0, 0x06 } gives length 4, then 0x31 0x01 0xF0 0x06.
                    result[3] = (byte)(txData.Length + 1);  // msg length
                    // digital_RC is written here, so txData starts at the sub-function. A txData
                    // that also began with 0x31 would send that byte twice.
                    result[4] = digital_RC;

                    byte idx = 0;
                    // The index is a byte, so txData must stay under 256 bytes and must fit in the
                    // array after byte 5 with one byte left for the checksum.
                    foreach (var data in txData)
                    {
                        // The copy starts at byte 5, right after the service, so 3 data bytes need
                        // an array of 5 + 3 + 1 = 9 bytes.
                        result[idx + 5] = txData[idx];
                        idx++;
                    }

                    result = CalculateKlineChecksum(result);
                }
            }
            // When txData was null or too short, this returns the caller's array untouched.
            return result;
        }

        // Analogue sender set up routines
        private byte[] KlineRoutineMessageAnalogue(byte[] result, byte MessageType)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // An unlisted MessageType leaves only the header, but the checksum is still applied.
            switch (MessageType)
            {
                // FSG Commands
                case (byte)KlineMessageTypes.WRITE_SENDER_STATUS_2400_LESSREV21:
                    // Before revision 21 there is no routine: write and stop both send the same
                    // two-byte write-by-local-identifier to set point 0xE4. The frames differ only
                    // by their message type.
                    result[3] = 0x02;       // msg length
                    result[4] = kline_WDBLI; // Command
                    result[5] = analogue_SS_SP;
                    break;

                case (byte)KlineMessageTypes.READ_SENDER_STATUS_2400_LESSREV21:
                    result[3] = 0x02;       // msg length
                    // The read uses kline_RDBLI (0x21) on the same set point, giving 0x21 0xE4.
                    result[4] = kline_RDBLI;   // Command
                    result[5] = analogue_SS_SP;
                    break;

                case (byte)KlineMessageTypes.STOP_SENDER_STATUS_2400_LESSREV21:
                    result[3] = 0x02;       // msg length
                    result[4] = kline_WDBLI;   // Command
                    result[5] = analogue_SS_SP;
                    break;

                // From revision 21 onward, pairing runs as a routine: start with 0x10, read its
                // results, and stop with a trailing 0x62. Revision 23 and later use set point 0xA4
                // in place of 0xE4.
                case (byte)KlineMessageTypes.WRITE_SENDER_STATUS_2400_LESSREV23:
                    result[3] = 0x03;       // msg length
                    result[4] = kline_STRBLI; // Command
                    result[5] = analogue_SS_SP;
                    // With 0x10 as its trailing byte, the write frame is 0x31 0xE4 0x10 and needs
                    // an 8-byte array.
                    result[6] = analogue_ISS_START_INIT;
                    break;

                case (byte)KlineMessageTypes.READ_SENDER_STATUS_2400_LESSREV23:
                    result[3] = 0x02;       // msg length
                    // Reading results sends no trailing byte, so its length is 2 and a 7-byte
                    // array is enough.
                    result[4] = kline_RRRBLI;   // Command
                    result[5] = analogue_SS_SP;
                    break;

                case (byte)KlineMessageTypes.STOP_SENDER_STATUS_2400_LESSREV23:
                    result[3] = 0x03;       // msg length
                    result[4] = kline_SPRBLI;   // Command
                    result[5] = analogue_SS_SP;
                    // 0x62 is written as a literal rather than through a constant.
                    result[6] = 0x62;
                    break;

                case (byte)KlineMessageTypes.WRITE_SENDER_STATUS_2400_REV23:
                    result[3] = 0x03;          // msg length
                    result[4] = kline_STRBLI;  // Command
                    // Revision 23 frames match the earlier ones byte for byte, except that 0xA4
                    // replaces 0xE4.
                    result[5] = analogue_23SS_SP;
                    result[6] = analogue_ISS_START_INIT;
                    break;

                case (byte)KlineMessageTypes.READ_SENDER_STATUS_2400_REV23:
                    result[3] = 0x02;          // msg length
                    result[4] = kline_RRRBLI;   // Command
                    result[5] = analogue_23SS_SP;
                    break;

                case (byte)KlineMessageTypes.STOP_SENDER_STATUS_2400_REV23:
                    result[3] = 0x03;          // msg length
                    result[4] = kline_SPRBLI;  // Command
                    result[5] = analogue_23SS_SP;
                    result[6] = 0x62;
                    break;
            }
            // Every case, and the no-match path, goes through the checksum, so this builder always
            // returns a summed frame.
            result = CalculateKlineChecksum(result);

            return result;
        }

        // Analogue DTCs
        private byte[] KlineRoutineAnalogueDTC(byte[] result, byte MessageType, byte[] txData)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // An unlisted MessageType sends the header alone, still with a checksum.
            switch (MessageType)
            {
                case (byte)KlineMessageTypes.ANALOGUE_READ_DTC_BY_STATUS:
                    // Reading by status sends four bytes, 0x18 0x03 0xFF 0xFF, and needs a 9-byte
                    // array.
                    result[3] = 0x04;       // msg length
                    result[4] = kline_RDTCBS; // Command
                    // 0x03 followed by the group 0xFFFF asks for every active DTC, so this case
                    // reads no txData.
                    result[5] = analogue_RADTCAS; // Read all Active DTCs
                    result[6] = 0xFF;
                    result[7] = 0xFF;

                    break;

                case (byte)KlineMessageTypes.ANALOGUE_READ_STATUS_OF_DTC:
                    // The status read and the clear use the same three-byte layout of service plus
                    // two DTC bytes and need an 8-byte array; only the service byte, 0x17 or 0x14,
                    // differs.
                    result[3] = 0x03;       // msg length
                    result[4] = kline_RSODTC; // Command
                    // txData[0] goes first, as the low byte, and txData[1] second, as the high
                    // byte. The caller must pass them in that order.
                    result[5] = txData[0];  // DTC Low Byte
                    result[6] = txData[1];  // DTC High Byte

                    break;

                case (byte)KlineMessageTypes.ANALOGUE_CLEAR_DTC:
                    result[3] = 0x03;       // msg length
                    result[4] = kline_CDI; // Command
                    result[5] = txData[0];  // DTC Low Byte
                    result[6] = txData[1];  // DTC High Byte

                    break;
            }

            result = CalculateKlineChecksum(result);
            return result;
        }

        // Digital DTCs
        private byte[] KlineRoutineDigitalDTC(byte[] result, byte MessageType, byte[] txData)
        {
            var HeaderObj = new KlineHeader();

            // An unlisted MessageType here also leaves just the header, and the result is still
            // summed.
            result = HeaderObj.FormatHeader(result);
            switch (MessageType)
            {
                case (byte)KlineMessageTypes.DIGITAL_READ_NO_CONFIRMED_DTCS:
                    result[3] = 0x03;       // msg length
                    result[4] = digital_RDI; // Command
                    result[5] = digital_RNODTCBSM;
                    // The count and mask reads share this three-byte layout and an 8-byte array,
                    // differing only in sub-function 0x01 against 0x02.
                    result[6] = txData[0];

                    break;

                case (byte)KlineMessageTypes.DIGITAL_READ_DTC_STATUS_MASK:
                    result[3] = 0x03;       // msg length
                    result[4] = digital_RDI; // Command
                    result[5] = digital_RDTCBSM;
                    result[6] = txData[0];

                    break;

                case (byte)KlineMessageTypes.DIGITAL_READ_STATUS_OF_DTC:
                    // The length 6 is the service, the sub-function, a three-byte DTC number and
                    // one record byte, all four taken in order from txData.
                    result[3] = 0x06;       // msg length
                    result[4] = digital_RDI; // Command
                    result[5] = digital_RDTCEDRBDN;
                    // For example, txData { 0x12, 0x34, 0x56, 0x01 } sends 0x19 0x06 0x12 0x34
                    // 0x56 0x01. With the checksum in byte 10, the array needs 11 bytes.
                    result[6] = txData[0];
                    result[7] = txData[1];
                    result[8] = txData[2];
                    result[9] = txData[3];


                    break;

                case (byte)KlineMessageTypes.DIGITAL_CLEAR_DTC:
                    // The clear sends 0x14 and three 0xFF bytes with length 4, which needs a
                    // 9-byte array.
                    result[3] = 0x04;       // msg length
                    result[4] = digital_CDI; // Command
                    // The group 0xFFFFFF clears all DTC groups, so txData is not read for this
                    // case.
                    result[5] = 0xFF;
                    result[6] = 0xFF;
                    result[7] = 0xFF;

                    break;

                // Syssup DTC Check
                case (byte)KlineMessageTypes.QUARIREX_READ_DTC_MEMORY:
                    // The syssup request has length 2, the 0xBA service and one identifier byte
                    // from txData[0].
                    result[3] = 0x02;
                    result[4] = syssup_DTCMEMREQ;
                    // The syssup frame is 0xBA plus the identifier, so it fits a 7-byte array.
                    result[5] = txData[0]; // Identifier.
                    break;
            }
            result = CalculateKlineChecksum(result);

            return result;
        }

        // MTCO sender pairing routines
        private byte[] MTCOKlineRoutineMessage(byte[] result, byte MessageType)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // An unlisted MessageType leaves only the header, but the result is still summed.
            switch (MessageType)
            {
                case (byte)KlineMessageTypes.MTCO_UNPAIR_SENDER:
                    // These use the routine service 0x31 with the analogue sensor setup identifier
                    // 0xFB. The third byte selects unpair (0x01), start init (0x10) or read status
                    // (0x00).
                    result[3] = 0x03;       // msg length
                    // All three MTCO frames are 0x31 0xFB plus one byte, with length 3, fitting an
                    // 8-byte array.
                    result[4] = digital_RC; // Command
                    result[5] = analogue_ISS;
                    result[6] = analogue_ISS_UNPAIR;

                    break;

                case (byte)KlineMessageTypes.MTCO_INIT_PAIR_SENDER:
                    result[3] = 0x03;       // msg length
                    result[4] = digital_RC; // Command
                    result[5] = analogue_ISS;
                    result[6] = analogue_ISS_START_INIT;

                    break;

                case (byte)KlineMessageTypes.MTCO_READ_SENDER_STATUS:
                    result[3] = 0x03;       // msg length
                    result[4] = digital_RC; // Command
                    result[5] = analogue_ISS;
                    result[6] = analogue_ISS_GET_STATUS;

                    break;
            }

            result = CalculateKlineChecksum(result);

            return result;
        }

        // Kline Tester Present
        private byte[] KlineRoutineTesterMessage(byte[] result, byte ControlType)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // The length byte is not set, so it comes from the header. digital_RESPREQ_NO (0x02)
            // is the only sub-function the dispatcher passes.
            result[4] = digital_TP;
            result[5] = ControlType;
            // With a 7-byte array the data bytes are 0x3E 0x02, and the checksum follows in byte
            // 6.
            result = CalculateKlineChecksum(result);

            return result;
        }

        // Kline ECU Reset, can be software, key ON/OFF or Hard Reset.
        private byte[] KlineRoutineECUResetMessage(byte[] result, byte resetType)
        {
            var HeaderObj = new KlineHeader();

            result = HeaderObj.FormatHeader(result);

            // The length and service are written before the reset type is checked. If the method
            // throws, the array already holds the header, 0x02 and 0x11, but no sub-function and
            // no checksum.
            result[3] = 0x02;       // msg length
            result[4] = kline_ER; // Command

            // Hard reset is 0x01, key off/on is 0x02 and soft reset is 0x03. The dispatcher only
            // routes these three types, and any other value throws before the checksum is written.
            if (resetType == (byte)KlineMessageTypes.ECU_RESET)
            {
                // ECU_RESET (value 50), for example, gives 0x11 0x01 in bytes 4 and 5 and the
                // checksum in byte 6 of a 7-byte array.
                result[5] = 0x01;
            }
            else if (resetType == (byte)KlineMessageTypes.ECU_KEY_ONOFF_RESET)
            {
                result[5] = 0x02;
            }
            else if (resetType == (byte)KlineMessageTypes.ECU_SOFT_RESET)
            {
                result[5] = 0x03;
            }
            else
            {
                throw new NotSupportedException("KlineRoutineECUResetMessage called with unsupported message type");
            }

            result = CalculateKlineChecksum(result);

            return result;
        }

        private byte[] KlineRoutineQUARIREXLabelPrint(byte[] result)
        {
            // The payload is fixed and the same on every call; the caller supplies only the array.
            var HeaderObj = new KlineHeader();
            // These 11 bytes follow the 0x31 service byte, which is why the length is 0x0C: 1 + 11
            // = 12.
            byte[] data = { 1, 1, 82, 0, 10, 0, 0, 0, 0, 0, 0 };

            result = HeaderObj.FormatHeader(result);

            // 0x0C is written directly rather than computed from data.Length, so a change to the
            // size of the data array needs a matching change here.
            result[3] = 0x0C;
            result[4] = digital_RC; // Command

            // The array must hold at least 5 + 11 + 1 = 17 bytes, or Array.Copy throws.
            Array.Copy(data, 0, result, 5, data.Length);
            // Array.Copy fills bytes 5 to 15, so with a 17-byte array the checksum lands in byte
            // 16.
            result = CalculateKlineChecksum(result);

            return result;
        }
    }
}
