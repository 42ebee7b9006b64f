/*
 * Holds ECU identification strings and an error flag alongside the same type, capability and K, L
 * and W factor properties as the table-mapped tacho type. Every property is settable, so the
 * object can be filled piece by piece. KLine is the one derived member, computed from the
 * radio-style flag and the model on each read.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    public partial class TachographInformation : ITachographInformation, ITachoType, ITachoTypeExt
    {
        #region Implementation of ITachographInformation
        /// <summary>
        /// Leaves every property at its default: strings null, flags false, and numbers and TachoId
        /// zero.
        /// </summary>
        public TachographInformation()
        {
            
        }
        /// <summary>
        /// Stores the nine strings exactly as given, with no null checks or parsing. The last one
        /// goes to TachoNameId, so TachoId, the flags and the factor ranges keep their defaults.
        /// </summary>
        public TachographInformation(string systemSupplierIdentifier, string ecuManufacturingDate, string ecuSerialNumber, string systemSupplierEcuHardwareNumber,
        string systemSupplierEcuHardwareVersionNumber, string systemSupplierEcuSoftwareNumber, string systemSupplierEcuSoftwareVersionNumber, string systemName,
            string tachoType)
        {
            SystemSupplierIdentifier = systemSupplierIdentifier;
            EcuManufacturingDate = ecuManufacturingDate;
            EcuSerialNumber = ecuSerialNumber;
            SystemSupplierEcuHardwareNumber = systemSupplierEcuHardwareNumber;
            SystemSupplierEcuHardwareVersionNumber = systemSupplierEcuHardwareVersionNumber;
            SystemSupplierEcuSoftwareNumber = systemSupplierEcuSoftwareNumber;
            SystemSupplierEcuSoftwareVersionNumber = systemSupplierEcuSoftwareVersionNumber;
            SystemName = systemName;
            TachoNameId = tachoType;
        }

        public string SystemSupplierIdentifier { get; set; }
        public string EcuManufacturingDate { get; set; }
        public string EcuSerialNumber { get; set; }
        public string SystemSupplierEcuHardwareNumber { get; set; }
        public string SystemSupplierEcuHardwareVersionNumber { get; set; }
        public string SystemSupplierEcuSoftwareNumber { get; set; }
        public string SystemSupplierEcuSoftwareVersionNumber { get; set; }
        public string SystemName { get; set; }
        public bool Error { get; set; }
        public EnumSupportedTachographModel TachoId { get; set; }
        public string TachoNameId { get; set; }
        public string TachoImageName { get; set; }
        public bool IsDigital { get; set; }
        public bool IsAnalogue { get; set; }
        public bool IsRadioStyle { get; set; }
        public bool HasDilSwitches { get; set; }
        /// <summary>
        /// Reads IsRadioStyle and TachoId each time, so setting either one later changes the result
        /// with no further step.
        /// </summary>
        public bool KLine { get { return IsRadioStyle || TachoId == EnumSupportedTachographModel.QuarirexK2164; } }
        public int KFactorMin { get; set; }
        public int KFactorMax { get; set; }
        public int LFactorMin { get; set; }
        public int LFactorMax { get; set; }
        public int WFactorMin { get; set; }
        public int WFactorMax { get; set; }
        public bool IsRtcFitted { get; set; }
        /// <summary>
        /// Null until set, whereas the table-mapped tacho type starts its version as an empty
        /// string.
        /// </summary>
        public string Version { get; set; }
        public byte CustomerType { get; set; }
        public byte SoftwareBuildType { get; set; }


        #endregion
    }
}
