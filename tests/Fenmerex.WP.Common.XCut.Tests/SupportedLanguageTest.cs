/*
 * Checks that SupportedLanguage.GetIetfLanguageTag maps each EnumSupportedLanguage member to its
 * language-region tag, such as "de-DE" for German_Germany. Every case first checks the size of the
 * enum, then compares the returned tag with the expected one.
 */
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
		/// Each tag is a lower-case language code, a hyphen and an upper-case region code. The same
		/// language can appear with different regions, as "nl-BE" and "nl-NL" do for Dutch.
		/// </summary>
		[TestCase("hu-HU", EnumSupportedLanguage.Hungarian_Hungary)]
		[TestCase("sv-SE", EnumSupportedLanguage.Swedish_Sweden)]
		[TestCase("bg-BG", EnumSupportedLanguage.Bulgarian_Bulgaria)]
		[TestCase("uk-UA", EnumSupportedLanguage.Ukrainian_Ukraine)]
		[Test()]
		[TestCase("cs-CZ", EnumSupportedLanguage.Czech_CzechRepublic)]
		[TestCase("da-DK", EnumSupportedLanguage.Danish_Denmark)]
		[TestCase("nl-BE", EnumSupportedLanguage.Dutch_Belgium)]
		[TestCase("nl-NL", EnumSupportedLanguage.Dutch_TheNetherlands)]
		[TestCase("en-GB", EnumSupportedLanguage.English_UK)]
		[TestCase("fi-FI", EnumSupportedLanguage.Finnish_Finland)]
		[TestCase("tr-TR", EnumSupportedLanguage.Turkish_Turkey)]
		[TestCase("fr-BE", EnumSupportedLanguage.French_Belgium)]
		[TestCase("fr-FR", EnumSupportedLanguage.French_France)]
		[TestCase("de-DE", EnumSupportedLanguage.German_Germany)]
		[TestCase("de-LU", EnumSupportedLanguage.German_Luxembourg)]
		[TestCase("it-IT", EnumSupportedLanguage.Italian_Italy)]
		[TestCase("pl-PL", EnumSupportedLanguage.Polish_Poland)]
		[TestCase("pt-PT", EnumSupportedLanguage.Portuguese_Portugal)]
		[TestCase("ru-RU", EnumSupportedLanguage.Russian_Russia)]
		[TestCase("ru-RU", EnumSupportedLanguage.Russian_Russia)]
		[TestCase("es-ES", EnumSupportedLanguage.Spanish_Spain)]
		public void GetIetfLanguageTagTest(String expectedResult, EnumSupportedLanguage language)
		{
			// Expects EnumSupportedLanguage to report 48 values; any other count fails each row
			// with this message before the tag is checked.
			Assert.AreEqual(48, System.Enum.GetValues(typeof(EnumSupportedLanguage)).Length, "A language has been added to EnumSupportedLanguage, but a corresponding TestCase has not been added to GetIetfLanguageTagTest.");
			
			// String equality is case-sensitive, so a returned "en-gb" would not match the
			// expected "en-GB".
			Assert.AreEqual(expectedResult, SupportedLanguage.GetIetfLanguageTag(language));
		}
	}
}
