using System.Globalization;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// AppEnvironmentDataProvider.GetCurrentCodePage, which the registration-number read and write of part 134
    /// call and no part declares: the Annex 1B code page (the ISO/IEC 8859 part number) and the matching text
    /// encoding for the workshop's current language, from that language's Windows code page.
    /// </summary>
    internal static class CodePageExtensions
    {
        internal sealed class CodePageInfo
        {
            public byte CodePageNr { get; set; }
            public string Encoding { get; set; }
        }

        public static CodePageInfo GetCurrentCodePage(this AppEnvironmentDataProvider appEnvironment)
        {
            byte part;
            switch (new CultureInfo(appEnvironment.GetCurrentLanguage().CultureCode).TextInfo.ANSICodePage)
            {
                case 1250: part = 2; break;
                case 1251: part = 5; break;
                case 1253: part = 7; break;
                case 1254: part = 9; break;
                case 1257: part = 13; break;
                default: part = 1; break;
            }
            return new CodePageInfo { CodePageNr = part, Encoding = "iso-8859-" + part };
        }
    }
}
