/*
 * Holds byte constants with no behaviour, on a class that extends Iso14229Definitions, so
 * Kwp2000Definitions.X also reaches the ISO and miscellaneous constants. Because these are const,
 * each value is copied into any assembly that compiles against it, so changing a value needs those
 * assemblies rebuilt. Many names share a value, so a byte read back cannot tell which name was
 * meant.
 */
namespace Fenmerex.WP.Common.XCut.Constants
{
    /// <summary>
    /// SID (s) Of Kwp2000
    /// </summary>
    public class Kwp2000Definitions : Iso14229Definitions
    {
        /// <summary>
        /// Pairs in this block share a value: B_RR and RDBLI are 0x21, CNCORSE and RDBCI 0x22, RMBA
        /// and RNC 0x23, STRBLI and ROOR 0x31, SAD_SAR and RRRBLI 0x33, IK and RU 0x35, ENOA and TD
        /// 0x36, RTDNE and RTE 0x37, GR and STDS 0x10, ER and SNS 0x11, RFFD and SFNS_IF 0x12, and
        /// EC and SNSIADM 0x80. Two names of one pair cannot both be case labels in the same
        /// switch, because the compiler rejects duplicate case values.
        /// </summary>
        public const byte B_RR = 0x21;
        public const byte ATP = 0x83;
        public const byte BTDCE = 0x77;
        public const byte CDI = 0x14;
        public const byte CNCORSE = 0x22;
        public const byte CNDNOBR = 0x43;
        public const byte CNDTSA = 0x42;
        public const byte CNUFSA = 0x52;
        public const byte CNUNOBR = 0x53;
        public const byte DDLI = 0x2C;
        public const byte DNA = 0x40;
        public const byte EC = 0x80;
        public const byte ENOA = 0x36;
        public const byte ER = 0x11;
        public const byte GR = 0x10;
        public const byte IAIBT = 0x74;
        public const byte IBCDBT = 0x79;
        public const byte IBCIBT = 0x75;
        public const byte IBTT = 0x76;
        public const byte IDT = 0x41;
        public const byte IK = 0x35;
        public const byte IOCBLI = 0x30;
        public const byte IUT = 0x51;
        public const byte RCR_RP = 0x78;
        public const byte RD = 0x34;
        public const byte RDBCI = 0x22;
        public const byte RDBLI = 0x21;
        public const byte RDTCBS = 0x18;
        public const byte REI = 0x1A;
        public const byte RFFD = 0x12;
        public const byte RMBA = 0x23;
        public const byte RNC = 0x23;
        public const byte ROOR = 0x31;
        public const byte RRRBA = 0x3A;
        public const byte RRRBLI = 0x33;
        public const byte RSODTC = 0x17;
        public const byte RTDNE = 0x37;
        public const byte RTE = 0x37;
        public const byte RU = 0x35;
        public const byte SA = 0x27;
        public const byte SAD_SAR = 0x33;
        public const byte SFNS_IF = 0x12;
        public const byte SNS = 0x11;
        public const byte SNSIADM = 0x80;
        public const byte SPC = 0x82;
        public const byte SPDS = 0x20;
        public const byte SPRBA = 0x39;
        public const byte SPRBLI = 0x32;
        public const byte STC = 0x81;
        public const byte STDS = 0x10;
        public const byte STRBA = 0x38;
        public const byte STRBLI = 0x31;
        public const byte TA = 0x72;
        public const byte TD = 0x36;
        public const byte TP = 0x3E;
        public const byte TS = 0x71;
        public const byte UNA = 0x50;
        public const byte WDBLI = 0x3B;
        public const byte WMBA = 0x3D;

        /// <summary>
        /// WriteDataByIdentifier / wDBI Parameter Record Values
        /// </summary>
        public const byte AEWORA = 0x64;
        /// <summary>
        /// Together with NEWRA 0x61 and NEWORA 0x62 further down, these two complete the run 0x61
        /// to 0x64.
        /// </summary>
        public const byte AEWRA = 0x63;

        /// <summary>
        /// ClearDiagnosticInformation Parameter Definition
        /// </summary>
        public const byte CDDDLI = 0x04;
        /// <summary>
        /// DBLI, DBCI and DBMA run from 0x01 to 0x03, with CDDDLI above at 0x04. RBLI and RBCI
        /// below repeat 0x01 and 0x02.
        /// </summary>
        public const byte DBLI = 0x01;
        public const byte DBCI = 0x02;
        public const byte DBMA = 0x03;

        /// <summary>
        /// ClearDiagnosticInformation Parameter Definition
        /// </summary>
        public const byte DTCTCFFS = 0x80;
        public const byte DTM_SDM = 0x81;
        public const byte ECO = 0x06;
        public const byte ECUAM = 0x87;
        public const byte ECUDM = 0x86;
        /// <summary>
        /// ECUIDT through ECUVCM fill every value from 0x80 to 0x88, and VIN through PD fill 0x90
        /// to 0x99. DTCTCFFS and RS also equal 0x80, DTM_SDM equals 0x81, and ECUAM equals the
        /// inherited LC at 0x87.
        /// </summary>
        public const byte ECUIDT = 0x80;
        public const byte ECUIST = 0x81;
        public const byte ECUPM = 0x85;
        public const byte ECUVCM = 0x88;
        public const byte EOLSSM = 0x84;
        public const byte EOLVMM = 0x83;
        public const byte EROTAN = 0x96;
        public const byte FCS = 0x05;
        public const byte LTA = 0x08;
        public const byte NEWORA = 0x62;
        public const byte NEWRA = 0x61;
        /// <summary>
        /// NODTCS, RAD and RCTECU are all zero.
        /// </summary>
        public const byte NODTCS = 0x0;
        public const byte PD = 0x99;
        public const byte PO = 0x01;
        public const byte POWMC = 0x02;
        public const byte PT = 0x82;
        public const byte RAD = 0x0;
        public const byte RBDTC = 0x04;
        public const byte RBLI = 0x01;
        public const byte RBCI = 0x02;
        public const byte RCS = 0x01;
        public const byte RCTECU = 0x00;
        public const byte RIOC = 0x02;
        public const byte RIOCP = 0x09;
        public const byte RIOS = 0x03;
        public const byte RSD = 0x01;
        public const byte RS = 0x80;
        public const byte RSCOTSN = 0x98;
        public const byte RTD = 0x04;
        public const byte SAA = 0x34;
        public const byte SK = 0x02;
        public const byte SNOET = 0x97;
        /// <summary>
        /// SODTC_RT repeats RDTCBS at 0x18, and SAA above repeats RD at 0x34.
        /// </summary>
        public const byte SODTC_RT = 0x18;
        public const byte SSECUHN = 0x92;
        public const byte SSECUHVN = 0x93;
        public const byte SSECUSN = 0x94;
        public const byte SSECUSVN = 0x95;
        public const byte STA = 0x07;
        public const byte VIN = 0x90;
        public const byte VMECUHN = 0x91;

        #region RDP Parameters
        /// <summary>
        /// PC9600 through PC115200 take the values 0x01 to 0x05 in the order listed, and SB follows
        /// at 0x06, so the six values are consecutive.
        /// </summary>
        public const byte PC9600 = 0x01;
        public const byte PC19200 = 0x02;
        public const byte PC38400 = 0x03;
        public const byte PC57600 = 0x04;
        public const byte PC115200 = 0x05;
        public const byte SB = 0x06;
        #endregion
    }
}
