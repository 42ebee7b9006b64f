/*
 * Chooses which fixed-distance method applies, based on the supported country and, for Germany,
 * the tachograph style. The country is read from the settings provider once in the constructor.
 * The radio-style flag is read from the provider again on every call.
 */
#region

using System.Diagnostics.CodeAnalysis;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.XCut.Enum;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// This shouldn't really live in the model layer....
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FixedDistanceControllerModel : IFixedDistanceControllerModel
    {
        #region Private Variables

        private readonly ISettingsDataProvider myDataProvider;
        private readonly EnumSupportedCountry myCurrentCountryId;

        #endregion Private Variables

        #region Constructors

        public FixedDistanceControllerModel(ISettingsDataProvider provider)
        {
            myDataProvider = provider;
            // The country is copied once, so a later change to the provider's current country is
            // not seen by this instance.
            myCurrentCountryId = myDataProvider.CurrentCountryId;
        }

        #endregion Constructors

        public EnumFixedDistanceMethodType GetFixedDistanceMethodType()
        {
            switch(myCurrentCountryId)
            {
                case EnumSupportedCountry.DE_GERMANY:

                    // Only Germany consults the tachograph style, and it is read live from the
                    // provider on each call.
                    if(myDataProvider.CurrentTachographIsRadioStyle)
                    {
                        return EnumFixedDistanceMethodType.Intellitachs;
                    }
                    else
                    {
                        return EnumFixedDistanceMethodType.FixedDistance;
                    }

                case EnumSupportedCountry.NA_NORTH_AMERICA:

                    return EnumFixedDistanceMethodType.MobileDevice;

                case EnumSupportedCountry.AU_AUSTRALIA:

                    return EnumFixedDistanceMethodType.China;
            }

            // Any country not matched above, including every other supported value, falls through
            // to HandHeld.
            return EnumFixedDistanceMethodType.HandHeld;
        }
    }
}
