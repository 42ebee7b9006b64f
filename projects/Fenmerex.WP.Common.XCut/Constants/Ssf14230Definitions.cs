/*
 * Adds byte constants at the bottom of the chain MiscellaneousDefinitions, Iso14229Definitions,
 * Kwp2000Definitions, so Ssf14230Definitions.X reaches the constants of all four classes. No name
 * here repeats a base-class name, so nothing is hidden.
 */
namespace Fenmerex.WP.Common.XCut.Constants
{
    /// <summary>
    /// SSF-14230-3
    /// </summary>
    public class Ssf14230Definitions : Kwp2000Definitions
    
    {
        #region Misc
        public const byte SS = 0x81;
        public const byte PS = 0x85;
        public const byte DS = 0x86;
        public const byte AS = 0x87;
        #endregion

        #region RE
        /// <summary>
        /// Written in decimal, unlike its neighbours; the value is 0x03.
        /// </summary>
        public const byte KO = 3;
        #endregion

        #region ReadECUIdentificaton : The SID parameter identificator
        /// <summary>
        /// VMSPN to ECUSN take 0x87 to 0x8C; 0x87 and 0x88 are also ECUAM and ECUVCM in
        /// Kwp2000Definitions.
        /// </summary>
        public const byte VMSPN = 0x87;
        public const byte VMECUSN = 0x88;
        public const byte VMECUSVN = 0x89;
        public const byte SSID = 0x8A;
        public const byte ECUMD = 0x8B;
        public const byte ECUSN = 0x8C;
        #endregion

        #region ReadStatusOfDiagnosticInformation
        /// <summary>
        /// LIST and CIST have the same value, 0x01.
        /// </summary>
        public const byte LIST = 0x01;
        public const byte CIST = 0x01;
        #endregion

        #region WriteDataByIdentifier
        /// <summary>
        /// DBIOLI and DBIOCI equal RBIOLI and RBIOCI below, 0x81 and 0x82.
        /// </summary>
        public const byte DBIOLI = 0x81;
        public const byte DBIOCI = 0x82;
        #endregion
        #region ReadDiagnosticInformation
        public const byte RSDTCAS = 0x02;
        public const byte RADTCAS = 0x03;
        public const byte RPDTCAS = 0x11;
        #endregion
        #region ReadECUIdentification
        public const byte RSBS = 0xFF;
        #endregion
        #region ReadMemoryByAddress
        public const byte RBRLI = 0x01;
        public const byte RBRCI = 0x02;
        #endregion
        #region ReadMemoryByIdentifier
        public const byte RBIOLI = 0x81;
        public const byte RBIOCI = 0x82;
        #endregion
        #region ReadFreezeFrameData
        public const byte RFFDS = 0x83;
        #endregion
    }
}
