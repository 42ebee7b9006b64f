/*
 * Builds NationInfoExt from single-column DataRows and checks the country code, language code and
 * fallback language it derives.
 */
using System.Data;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataModels;
using NUnit.Framework;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.Tests
{
    [TestFixture]
    public class NationInfoExtTests
    {
        // Rows shaped as usp_CurrentLangage_Select / usp_CurrentCountry_Select return them.
        private static DataRow Row(string column, string value)
        {
            // Each row keeps its own table, which gives it the one named column the constructor
            // reads.
            var table = new DataTable();
            table.Columns.Add(column);
            table.Rows.Add(value);
            return table.Rows[0];
        }

        [Test]
        public void HelpCodesComeFromCurrentCountryAndLanguage()
        {
            var language = new LanguageInfo(Row("CultureCode", "en-GB"));
            var nation = new NationInfoExt(Row("AlphaRefTag", "se"), language);

            // For country se and culture en-GB the codes come out in upper case: SE, EN, and SV as
            // the fallback.
            Assert.AreEqual("SE", nation.AlphaValue);
            Assert.AreEqual("EN", nation.LanguageCode);
            Assert.AreEqual("SV", nation.FallbackLanguage);
        }
    }
}
