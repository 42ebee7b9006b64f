/*
 * Holds the country, the tachograph model and free-text supporting data. A caller builds it, sets
 * these properties and passes it to a SyleliaException constructor, which exposes it as
 * ExtendedExceptionInfo.
 */
using Fenmerex.WP.Common.XCut.Enum;
namespace Fenmerex.WP.Common.XCut.SyleliaExceptions
{
    /// <summary>
    /// Vehicle context attached to a SyleliaException; the constructor fills neutral defaults so
    /// no property starts out null.
    /// </summary>
    public class SyleliaAppExtendedExceptionInfo
    {
        #region Fields (3) 

        private EnumSupportedCountry _country;
        private EnumSupportedTachographModel _tachoType;
        private string _supportingData;

        #endregion Fields 

        #region Properties (3) 

        public EnumSupportedCountry Country
        {
            get { return _country; }
            set { _country = value; }
        }

        public EnumSupportedTachographModel TachoType
        {
            get { return _tachoType; }
            set { _tachoType = value; }
        }

        public string SupportingData
        {
            get { return _supportingData; }
            set { _supportingData = value; }
        }

        #endregion Properties 

        /// <summary>
        /// Setters are public and accept any value, so after construction SupportingData can still
        /// be set to null, and Country or TachoType to any numeric value.
        /// </summary>
        public SyleliaAppExtendedExceptionInfo()
        {
            Country = EnumSupportedCountry.No_Information_Available;
            TachoType = EnumSupportedTachographModel.Empty;
            SupportingData = string.Empty;
        }
    }
}
