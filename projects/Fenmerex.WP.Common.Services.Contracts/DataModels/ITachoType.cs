using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels
{
    /// <summary>
    /// Provides access to the ITachoType object - used at initialisation to initialise the KLine interface and 
    /// for populating any ITachoParameter objects that are used for reading or writing values from/to the tacho
    /// over the K-Line interface.
    /// </summary>
    public interface ITachoType : ITachoTypeExt
    {
        #region PROPERTIES

        /// <summary>
        /// Name id passed to ITachoKLineProvider.GetConnectedTachoInformation and
        /// ITachoInformationKLineProvider.ReturnTachographInformation.
        /// </summary>
        string TachoNameId { get; }
        
        //Maps directly to TachoModel ID table directly maps to /docs/Database/GetTachoTypeFromDB SQL Stored Procedure
        EnumSupportedTachographModel TachoId { get; }
        
        //Name of image representing this tacho model e.g. Efficient2Image.png used to populate the UI ComboBox control
        string TachoImageName { get; }

        /// <summary>
        /// IsDigital and IsAnalogue are separate settable flags, so nothing here keeps them
        /// mutually exclusive.
        /// </summary>
        bool IsDigital { get; set; }
        
        bool IsAnalogue { get; set; }
        
        bool IsRadioStyle { get; set; }
        
        bool HasDilSwitches { get; set; }
        
        /// <summary>
        /// Whether this model is reached over K-Line.
        /// </summary>
        bool KLine { get; }
        
        /// <summary>
        /// Min/max pairs bound the K, L and W factor values accepted for this model; each Min is
        /// expected to be no greater than its Max.
        /// </summary>
        int KFactorMin { get; }
        
        int KFactorMax { get; }
        
        int LFactorMin { get; }
        
        int LFactorMax { get; }
        
        int WFactorMin { get; }
        
        int WFactorMax { get; }
        #endregion
    }
}
