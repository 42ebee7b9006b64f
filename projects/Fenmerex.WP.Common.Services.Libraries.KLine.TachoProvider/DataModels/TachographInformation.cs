/*
 * Describes one tachograph unit. Its static capabilities (model id, name and image, digital,
 * analogue and radio flags, factor ranges, RTC) are copied from an ITachoType, and identification
 * strings such as the ECU hardware and software numbers are set separately by callers. Init copies
 * the capabilities, Reset clears them and the identification data, and ReInit runs both in that
 * order to switch the object to another tacho type. IsOem, IsAdr, RevVersion and KLine are not
 * stored; they are computed on each read from TachoId and the hardware strings, so they follow
 * those inputs as they change.
 */
using System;
using System.Text;
using Unity;
using Unity.Injection;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels
{
    public class TachographInformation : ITachographInformation
    {
        /// <summary>
        /// Backing field for Version; it starts as an empty string rather than null.
        /// </summary>
        string _sVersion = string.Empty;
     
        /// <summary>
        /// Backing field for IsRtcFitted, which is separate from HasRtc; Init only fills HasRtc.
        /// </summary>
        private bool _isRtcFitted;
        private byte _softwareBuildType;

        /// <summary>
        /// Unity uses this constructor when resolving the type. The object then has the TNull
        /// model, with every capability flag and factor at its default until Init is called.
        /// </summary>
        [InjectionConstructor]
        public TachographInformation()
        {
            TachoId = EnumSupportedTachographModel.TNull;
        }


        public TachographInformation(ITachoType innerTacho)
        {
            Init(innerTacho);
        }

        #region ITachographType method implementation

        /// <summary>
        /// Copies the capability fields from the given type and leaves the identification strings,
        /// TachoName and version fields as they are. The cast to ITachoTypeExt requires the
        /// argument to implement that interface too; otherwise InvalidCastException is thrown after
        /// the other fields have already been copied.
        /// </summary>
        public void Init(ITachoType tachoType)
        {
            TachoId = tachoType.TachoId;
            TachoNameId = tachoType.TachoNameId;
            TachoImageName = tachoType.TachoImageName;
            IsDigital = tachoType.IsDigital;
            IsAnalogue = tachoType.IsAnalogue;
            IsRadioStyle = tachoType.IsRadioStyle;
            HasDilSwitches = tachoType.HasDilSwitches;
            KFactorMin = tachoType.KFactorMin;
            KFactorMax = tachoType.KFactorMax;
            LFactorMin = tachoType.LFactorMin;
            LFactorMax = tachoType.LFactorMax;
            WFactorMin = tachoType.WFactorMin;
            WFactorMax = tachoType.WFactorMax;
            HasRtc = ((ITachoTypeExt)tachoType).IsRtcFitted;
        }

        /// <summary>
        /// Reset runs first so that values Init does not copy, such as the ECU strings and
        /// IsActivated, do not carry over from the previous tacho.
        /// </summary>
        public void ReInit(ITachoType tachoType)
        {
            Reset();

            Init(tachoType);
        }

        /// <summary>
        /// Returns the object to the TNull model with empty strings, false flags and zero factors.
        /// TestFlag, Error, NormalisedSwVersion, CustomerType, IsDcCustomerType, Version,
        /// SoftwareBuildType and IsRtcFitted are not touched here.
        /// </summary>
        private void Reset()
        {

            TachoNameId = string.Empty;

            TachoImageName = string.Empty;

            IsDigital = false;

            IsAnalogue = false;

            IsRadioStyle = false;

            HasDilSwitches = false;

            KFactorMin = 0;

            KFactorMax = 0;

            LFactorMin = 0;

            LFactorMax = 0;

            WFactorMin = 0;

            WFactorMax = 0;

            HasRtc = false;

            #region other
            TachoName = string.Empty;

            TachoId = EnumSupportedTachographModel.TNull;

            TachoVersionId = 0;

            ParamDataStartByte = 0;

            SystemSupplierIdentifier = string.Empty;

            EcuManufacturingDate = string.Empty;

            EcuSerialNumber = string.Empty;

            SystemSupplierEcuHardwareNumber = string.Empty;

            SystemSupplierEcuHardwareVersionNumber = string.Empty;

            SystemSupplierEcuSoftwareNumber = string.Empty;

            SystemSupplierEcuSoftwareVersionNumber = string.Empty;

            SystemName = string.Empty;

            // IsOem, IsAdr and RevVersion have empty setters, so these three assignments have no
            // effect. Their values follow from TachoId, which is set to TNull above, so they read
            // as Unknown, Unknown and -1.
            IsOem = EnumTachoParameterValue.Unknown;

            IsAdr = EnumTachoParameterValue.Unknown;
            
            RevVersion = -1;

            IsActivated = false;

            #endregion
        }

        #endregion

        #region ITacho members

        public string TestFlag { get; set; }
        public string TachoName { get; set; }
        public ushort TachoVersionId { get; set; }
        public ushort ParamDataStartByte { get; set; }
        public string SystemSupplierIdentifier { get; set; }
        public string EcuManufacturingDate { get; set; }
        public string EcuSerialNumber { get; set; }
        public string SystemSupplierEcuHardwareNumber { get; set; }
        public string SystemSupplierEcuHardwareVersionNumber { get; set; }
        public string SystemSupplierEcuSoftwareNumber { get; set; }
        public string SystemSupplierEcuSoftwareVersionNumber { get; set; }
        public string SystemName { get; set; }
        public bool Error { get; set; }

        /// <summary>
        /// Computed on each read, and assignments are discarded. For QUARIREX1381, a non-empty
        /// hardware version containing "24" or "26" (for example "R24") gives Yes, and any other
        /// non-empty version gives No. For Smart1, the hardware number must be non-empty, and the
        /// hardware version is then searched for "35" or "36". Any other model, or an empty checked
        /// string, gives Unknown.
        /// </summary>
        public EnumTachoParameterValue IsOem
        {
            get
            {
                if (TachoId == EnumSupportedTachographModel.QUARIREX1381)
                {
                    if (SystemSupplierEcuHardwareVersionNumber != string.Empty)
                    {
                        if (SystemSupplierEcuHardwareVersionNumber.Contains("24") ||
                            SystemSupplierEcuHardwareVersionNumber.Contains("26")) // *R24* or *R26* (R2)

                            return EnumTachoParameterValue.Yes;
                        return EnumTachoParameterValue.No;
                    }
                }
                else if (TachoId == EnumSupportedTachographModel.Smart1)
                {
                    if (SystemSupplierEcuHardwareNumber != string.Empty)
                    {
                        if (SystemSupplierEcuHardwareVersionNumber.Contains("35") ||
                            SystemSupplierEcuHardwareVersionNumber.Contains("36")) // *R35* or *R36* (R3)
                        {
                            return EnumTachoParameterValue.Yes;
                        } 
                        return EnumTachoParameterValue.No;
                    }
                }

                return EnumTachoParameterValue.Unknown;
            }
            set { }
        }

        /// <summary>
        /// For QUARIREX1381, "24" in the hardware version gives Yes and "26" gives No. Because "24"
        /// is tested first, a version containing both gives Yes, and one with neither gives
        /// Unknown. For Smart1, both the hardware number and the hardware version are searched,
        /// "35" before "36", so a number of "R35" gives Yes. Other models, or an empty string, give
        /// Unknown.
        /// </summary>
        public EnumTachoParameterValue IsAdr
        {
            get
            {
                if (TachoId == EnumSupportedTachographModel.QUARIREX1381)
                {
                    if (SystemSupplierEcuHardwareVersionNumber != string.Empty)
                    {
                        if (SystemSupplierEcuHardwareVersionNumber.Contains("24")) // *R24* or *R26*)
                            return EnumTachoParameterValue.Yes;
                        if (SystemSupplierEcuHardwareVersionNumber.Contains("26"))
                            return EnumTachoParameterValue.No;
                        return EnumTachoParameterValue.Unknown;
                    }
                }
                else if (TachoId == EnumSupportedTachographModel.Smart1)
                {
                    if (SystemSupplierEcuHardwareNumber != string.Empty)
                    {
                        if (SystemSupplierEcuHardwareNumber.Contains("35") || SystemSupplierEcuHardwareVersionNumber.Contains("35")) // *R35* or *R36*
                            return EnumTachoParameterValue.Yes;
                        if (SystemSupplierEcuHardwareNumber.Contains("36") || SystemSupplierEcuHardwareVersionNumber.Contains("36"))
                            return EnumTachoParameterValue.No;
                        return EnumTachoParameterValue.Unknown;
                    }
                }

                return EnumTachoParameterValue.Unknown;
            }
            set { }
        }

        public double RevVersion
        {
            get
            {
                if (TachoId == EnumSupportedTachographModel.QUARIREX1381 ||
                    TachoId == EnumSupportedTachographModel.Smart1)
                {
                    // The character after the 'R' is read; an 'R' at the end makes Substring throw
                    // ArgumentOutOfRangeException, and without an 'R' the first character is read.
                    if (SystemSupplierEcuHardwareNumber != string.Empty)
                    {
                        string revVersion = SystemSupplierEcuHardwareNumber.Substring(SystemSupplierEcuHardwareNumber.IndexOf('R') + 1, 1);
                        return Convert.ToDouble(revVersion);
                    }
                }
                // -1 means the model is not QUARIREX1381 or Smart1, or the hardware number is empty.
                return -1.0;
            }
            set { }
        }

        public bool IsActivated { get; set; }
        public string NormalisedSwVersion { get; set; }

        public bool HasRtc { get; set; }
        public byte CustomerType { get; set; }
        public bool IsDcCustomerType { get; set; }

        #endregion

        #region ITachoType implementation

        public EnumSupportedTachographModel TachoId { get; set; }
        public string TachoNameId { get; set; }
        public string TachoImageName { get; set; }
        public bool IsDigital { get; set; }
        public bool IsAnalogue { get; set; }
        public bool IsRadioStyle { get; set; }
        public bool HasDilSwitches { get; set; }
        public bool KLine
        { 
            // KLine is derived, not stored: it is true for radio-style units and for the QUARIREX1318
            // model.
            get { return IsRadioStyle || TachoId == EnumSupportedTachographModel.QUARIREX1318; }
        }
        
        /// <summary>
        /// The factor limits can only change inside this class, by Init copying them from the tacho
        /// type and by Reset setting them to zero.
        /// </summary>
        public int KFactorMin { get; private set; }
        public int KFactorMax { get; private set; }
        public int LFactorMin { get; private set; }
        public int LFactorMax { get; private set; }
        public int WFactorMin { get; private set; }
        public int WFactorMax { get; private set; }

        #endregion
        
        #region Member Variables

        /// <summary>
        /// IsRtcFitted, Version and SoftwareBuildType are plain stored values that neither Init nor
        /// Reset touches.
        /// </summary>
        public bool IsRtcFitted
        {
            get
            {

                return _isRtcFitted;
            }
            set
            {
                _isRtcFitted = value;
            }
        }

        public string Version
        {
            get
            {
                return _sVersion;
            }
            set
            {
                _sVersion = value;
            }
        }

        public byte SoftwareBuildType
        {
            get
            {
                return _softwareBuildType;
            }
            set
            {
                _softwareBuildType = value;
            }
        }

        #endregion

        /// <summary>
        /// Builds a short summary: the model only when it is not TNull, then a marker for each true
        /// flag. For example, Smart1 with only IsDigital set yields "{ TachoId(Smart1)  IsDigital
        /// }", and a default object yields "{}".
        /// </summary>
        public override string ToString()
        {
            var buf = new StringBuilder("{");

            if (TachoId!=EnumSupportedTachographModel.TNull)
                 buf.AppendFormat(" TachoId({0}) ",TachoId);

            buf.Append(IsAnalogue ? " IsAnalog " : string.Empty)
                .Append(IsDigital ? " IsDigital " : string.Empty)
                .Append(IsRadioStyle ? " IsRadioStyle " : string.Empty)
                .Append(HasDilSwitches ? " HasDilSwitches " : string.Empty);

            buf.Append("}");

            return buf.ToString();
        }
    }
}
