using System;
using System.Data;
using System.Globalization;
using System.Linq;
#if NET
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataModels;
#else
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataModels;
#endif

#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataModels
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataModels
#endif
{
    /// <summary>
    /// The current country (a row of usp_CurrentCountry_Select) with the current language: the
    /// codes the help document's file name is made of.
    /// </summary>
    public sealed class NationInfoExt : INationInfoExt
    {
        public NationInfoExt(DataRow countryRow, ILanguageInfo currentLanguage)
        {
            if (countryRow == null)
            {
                throw new ArgumentNullException("countryRow");
            }

            if (currentLanguage == null)
            {
                throw new ArgumentNullException("currentLanguage");
            }

            AlphaValue = countryRow["AlphaRefTag"].ToString().Trim().ToUpperInvariant();
            LanguageCode = TwoLetterLanguage(currentLanguage.CultureCode);
            FallbackLanguage = CountryLanguage(AlphaValue) ?? LanguageCode;
        }

        public string AlphaValue { get; private set; }

        public string LanguageCode { get; private set; }

        public string FallbackLanguage { get; private set; }

        private static string TwoLetterLanguage(string cultureCode)
        {
            try
            {
                return new CultureInfo(cultureCode).TwoLetterISOLanguageName.ToUpperInvariant();
            }
            catch (ArgumentException)
            {
                // An unknown culture name: its leading language part is used as it is.
                return (cultureCode ?? string.Empty).Split('-')[0].ToUpperInvariant();
            }
        }

        /// <summary>
        /// The language of the first specific culture of the country, e.g. "SV" for "SE".
        /// </summary>
        private static string CountryLanguage(string alphaValue)
        {
            var culture = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .FirstOrDefault(c => c.Name.EndsWith("-" + alphaValue, StringComparison.OrdinalIgnoreCase));

            return culture == null ? null : culture.TwoLetterISOLanguageName.ToUpperInvariant();
        }
    }
}
