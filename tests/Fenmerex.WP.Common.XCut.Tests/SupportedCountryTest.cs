/*
 * Checks that EnumSupportedCountry stays in step with EnumCountry, and that
 * SupportedCountry.GetAnnex1BTag gives the expected tag for each supported country. One test pairs
 * each supported member with the EnumCountry member of the same name and compares their integer
 * values. The other pairs each supported member with its expected tag. Both tests check the size
 * of EnumSupportedCountry on every run, so a change to that enum fails every row.
 */
using System;
using NUnit.Framework;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.Test
{
	[TestFixture()]
	public class SupportedCountryTest
	{
		[SetUp()]
		public void ClassSetUp()
		{
		}
		
		[TestFixtureSetUp()]
		public void TestSetUp()
		{
		}
		
		[TestFixtureTearDown()]
		public void TestTearDown()
		{
		}
		
		[TearDown()]
		public void ClassTearDown()
		{
		}
		
		
		/// <summary>
		/// Each row names the same country in both enums, and the pair must share an underlying
		/// integer so that a cast from one enum to the other lands on the same country.
		/// </summary>
		[TestCase(EnumCountry.Russian_Federation, EnumSupportedCountry.Russian_Federation)]
		[TestCase(EnumCountry.Spain, EnumSupportedCountry.Spain)]
		[TestCase(EnumCountry.Sweden, EnumSupportedCountry.Sweden)]
		[TestCase(EnumCountry.Switzerland, EnumSupportedCountry.Switzerland)]
		[TestCase(EnumCountry.Turkey, EnumSupportedCountry.Turkey)]
		[TestCase(EnumCountry.United_Kingdom, EnumSupportedCountry.United_Kingdom)]
		[TestCase(EnumCountry.Austria, EnumSupportedCountry.Austria)]
		[TestCase(EnumCountry.Belguim, EnumSupportedCountry.Belguim)]
		[TestCase(EnumCountry.Bulgaria, EnumSupportedCountry.Bulgaria)]
		[TestCase(EnumCountry.Croatia, EnumSupportedCountry.Croatia)]
		[TestCase(EnumCountry.Czech_Republic, EnumSupportedCountry.Czech_Republic)]
		[TestCase(EnumCountry.Denmark, EnumSupportedCountry.Denmark)]
		[TestCase(EnumCountry.Estonia, EnumSupportedCountry.Estonia)]
		[TestCase(EnumCountry.Finland, EnumSupportedCountry.Finland)]
		[TestCase(EnumCountry.France, EnumSupportedCountry.France)]
		[TestCase(EnumCountry.Germany, EnumSupportedCountry.Germany)]
		[TestCase(EnumCountry.Greece, EnumSupportedCountry.Greece)]
		[TestCase(EnumCountry.Hungary, EnumSupportedCountry.Hungary)]
		[TestCase(EnumCountry.Ireland, EnumSupportedCountry.Ireland)]
		[TestCase(EnumCountry.Italy, EnumSupportedCountry.Italy)]
		[TestCase(EnumCountry.Latvia, EnumSupportedCountry.Latvia)]
		[TestCase(EnumCountry.Lithuania, EnumSupportedCountry.Lithuania)]
		[TestCase(EnumCountry.The_Netherlands, EnumSupportedCountry.The_Netherlands)]
		[TestCase(EnumCountry.Norway, EnumSupportedCountry.Norway)]
		[TestCase(EnumCountry.Poland, EnumSupportedCountry.Poland)]
		[TestCase(EnumCountry.Portugal, EnumSupportedCountry.Portugal)]
		[TestCase(EnumCountry.Romania, EnumSupportedCountry.Romania)]
		[Test()]
		[TestCase(EnumCountry.Slovenia, EnumSupportedCountry.Slovenia)]
		public void EnumSupportedCountryIndexTest(EnumCountry country, EnumSupportedCountry supportedCountry)
		{
			// Expects EnumSupportedCountry to report 85 values; any other count fails each row
			// with this message before the values are compared.
			Assert.AreEqual(85, System.Enum.GetValues(typeof(EnumSupportedCountry)).Length, "A supported country has been added to EnumSupportedCountry, but a corresponding TestCase has not been added to EnumSupportedCountryIndexTest.");

			// Compares underlying integers, not names: if EnumCountry.Germany were 7, then
			// EnumSupportedCountry.Germany must also be 7, or a value cast across the enums would
			// name a different country.
			Assert.AreEqual((int)country, (int)supportedCountry);
		}

		/// <summary>
		/// These expected tags are the same ones CountryTest asserts for the same countries, for
		/// example "D" for Germany and "SLO" for Slovenia, so the supported table has to agree with
		/// the full one.
		/// </summary>
		[TestCase("D", EnumSupportedCountry.Germany)]
		[TestCase("E", EnumSupportedCountry.Spain)]
		[TestCase("S", EnumSupportedCountry.Sweden)]
		[TestCase("CH", EnumSupportedCountry.Switzerland)]
		[TestCase("TR", EnumSupportedCountry.Turkey)]
		[TestCase("UK", EnumSupportedCountry.United_Kingdom)]
		[TestCase("A", EnumSupportedCountry.Austria)]
		[Test()]
		[TestCase("GR", EnumSupportedCountry.Greece)]
		[TestCase("SLO", EnumSupportedCountry.Slovenia)]
		[TestCase("B", EnumSupportedCountry.Belguim)]
		[TestCase("BG", EnumSupportedCountry.Bulgaria)]
		[TestCase("HR", EnumSupportedCountry.Croatia)]
		[TestCase("CZ", EnumSupportedCountry.Czech_Republic)]
		[TestCase("DK", EnumSupportedCountry.Denmark)]
		[TestCase("EST", EnumSupportedCountry.Estonia)]
		[TestCase("FIN", EnumSupportedCountry.Finland)]
		[TestCase("F", EnumSupportedCountry.France)]
		[TestCase("LT", EnumSupportedCountry.Lithuania)]
		[TestCase("H", EnumSupportedCountry.Hungary)]
		[TestCase("IRL", EnumSupportedCountry.Ireland)]
		[TestCase("I", EnumSupportedCountry.Italy)]
		[TestCase("LV", EnumSupportedCountry.Latvia)]
		[TestCase("PL", EnumSupportedCountry.Poland)]
		[TestCase("RUS", EnumSupportedCountry.Russian_Federation)]
		[TestCase("N", EnumSupportedCountry.Norway)]
		[TestCase("NL", EnumSupportedCountry.The_Netherlands)]
		[TestCase("P", EnumSupportedCountry.Portugal)]
		[TestCase("RO", EnumSupportedCountry.Romania)]
		public void GetAnnex1BTagTest(String expectedResult, EnumSupportedCountry supportedCountry)
		{
			// This repeats the size guard from EnumSupportedCountryIndexTest, so this test also
			// fails on its own when the enum changes.
			Assert.AreEqual(85, System.Enum.GetValues(typeof(EnumSupportedCountry)).Length, "A supported country has been added to EnumSupportedCountry, but a corresponding TestCase has not been added to GetAnnex1BTagTest.");
			
			// Comparison is exact, so Russian_Federation must come back as "RUS", three letters
			// with no padding.
			Assert.AreEqual(expectedResult, SupportedCountry.GetAnnex1BTag(supportedCountry));
		}
	}
}
