using System;
using NUnit.Framework;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.Test
{
	[TestFixture()]
	public class SupportedLanguageTest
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
		/// Rus_RU and Rus_RO both expect ru-RU, so one tag can serve several members; the mapping
		/// need not be one-to-one.
		/// </summary>
		[TestCase("hu-HU", EnumSupportedLanguage.Hun_HU)]
		[TestCase("sv-SE", EnumSupportedLanguage.Sve_SE)]
		[TestCase("bg-BG", EnumSupportedLanguage.Bul_BG)]
		[TestCase("uk-UA", EnumSupportedLanguage.Ukr_UA)]
		[Test()]
		[TestCase("cs-CZ", EnumSupportedLanguage.Ces_CZ)]
		[TestCase("da-DK", EnumSupportedLanguage.Dan_DK)]
		[TestCase("nl-BE", EnumSupportedLanguage.Nld_BE)]
		[TestCase("nl-NL", EnumSupportedLanguage.Nld_NL)]
		[TestCase("en-GB", EnumSupportedLanguage.Eng_GB)]
		[TestCase("fi-FI", EnumSupportedLanguage.Fin_FI)]
		[TestCase("tr-TR", EnumSupportedLanguage.Tur_TR)]
		[TestCase("fr-BE", EnumSupportedLanguage.Fra_BE)]
		[TestCase("fr-FR", EnumSupportedLanguage.Fra_FR)]
		[TestCase("de-DE", EnumSupportedLanguage.Deu_DE)]
		[TestCase("de-LU", EnumSupportedLanguage.Deu_LU)]
		[TestCase("it-IT", EnumSupportedLanguage.Ita_IT)]
		[TestCase("pl-PL", EnumSupportedLanguage.Pol_PL)]
		[TestCase("pt-PT", EnumSupportedLanguage.Por_PT)]
		[TestCase("ru-RU", EnumSupportedLanguage.Rus_RU)]
		[TestCase("ru-RU", EnumSupportedLanguage.Rus_RO)]
		[TestCase("es-ES", EnumSupportedLanguage.Spa_ES)]
		public void GetIetfLanguageTagTest(String expectedResult, EnumSupportedLanguage language)
		{
			// Keep 14 equal to the number of EnumSupportedLanguage members, so adding a language
			// fails here until its TestCase and this count are updated. There are more cases than
			// members, so the count alone does not show full coverage.
			Assert.AreEqual(14, System.Enum.GetValues(typeof(EnumSupportedLanguage)).Length, "A language has been added to EnumSupportedLanguage, but a corresponding TestCase has not been added to GetIetfLanguageTagTest.");
			
			Assert.AreEqual(expectedResult, SupportedLanguage.GetIetfLanguageTag(language));
		}
	}
}
