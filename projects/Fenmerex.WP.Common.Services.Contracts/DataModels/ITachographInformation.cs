using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels
{
    /// <summary>
    /// A spy of sorts - interface exposes all internal public members
    /// of the object that implements it. This is a compound object with
    /// members sourced from one or more datasources on the system. To 
    /// be truly valid all members should be populated.
    /// </summary>
    public interface ITachographInformation : ITachoType, ITachoTypeExt
    {
        /// <summary>
        /// String flag; its allowed values are not fixed by this interface.
        /// </summary>
        string TestFlag { get; set; }

        #region Methods

        /// <summary>
        /// Initialize methods to be called to move from base population to subsequent population
        /// </summary>
        /// <param name="tachoType">Object type that implements ITachoType interface to use for initialization</param>
        void Init(ITachoType tachoType);

        /// <summary>
        /// Counterpart to Init for refreshing an already initialised object from another tacho
        /// type.
        /// </summary>
        void ReInit(ITachoType tachoType);
        #endregion

        #region Properties

        // Correlates with database TachoName e.g. Efficient1, Efficient2 etc
        string TachoName { get; set; }

        // Correlates directly with the connected tacho model and as retrieved from the tacho database
        EnumSupportedTachographModel TachoId { get; set; }

        // Correlates with database TachoVersionId e.g. Efficient2 = 1
        ushort TachoVersionId { get; set; }

        //TachoClaSX - 50 + 37,SomethingQuarirex55 start byte datalength5, QuarirexEfficient2 /ClaSX = 60 + 37 - WP IB Issues Log(20)
        ushort ParamDataStartByte { get; set; }

        // System Supplier Identifier (RDI 0xD200)
        string SystemSupplierIdentifier { get; set; }

        // ECU Manufacturing Date (RDI 0xD102)
        string EcuManufacturingDate { get; set; }

        // ECU Serial Number (RDI 0xD107)
        string EcuSerialNumber { get; set; }

        // System Supplier ECU Hardware Number (RDI 0xD203)
        string SystemSupplierEcuHardwareNumber { get; set; }

        // System Supplier ECU Hardware Version Number (RDI 0xD204)
        string SystemSupplierEcuHardwareVersionNumber { get; set; }

        // ECU Software Number (RDI 0xD205)
        string SystemSupplierEcuSoftwareNumber { get; set; }

        // ECU Software Version Number (RDI 0xD206)
        string SystemSupplierEcuSoftwareVersionNumber { get; set; }
        
        // System Name (RDI 0xD209)
        string SystemName { get; set; }

        // Error flag is TRUE if current tachograph information is considered invalid.
        // This flag will be used by child controls as part of knowing whether they should
        // display the information from the class (e.g. text properties) or simply show blank.
        bool Error { get; set; }

        /// <summary>
        /// IsOem and IsAdr use EnumTachoParameterValue rather than bool, so they can hold states
        /// beyond true and false.
        /// </summary>
        EnumTachoParameterValue IsOem { get; set; }
        
        EnumTachoParameterValue IsAdr { get; set; }

        /// <summary>
        /// Numeric revision, as opposed to the string Version and NormalisedSwVersion.
        /// </summary>
        double RevVersion { get; set; }

        bool IsActivated { get; set; }

        /// <summary>
        /// Normalised form of the software version, so versions from different sources compare
        /// equal.
        /// </summary>
        string NormalisedSwVersion { get; set; }

        /// <summary>
        /// Duplicates the role of ITachoTypeExt.IsRtcFitted, but implementations must keep the two
        /// in step.
        /// </summary>
        bool HasRtc { get; set; }
        
        byte CustomerType { get; set; }

        bool IsDcCustomerType { get; set; }
        #endregion
    }
}
