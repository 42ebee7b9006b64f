/*
 * Checks the table that turns each EnumCountry member into its Annex 1B tag string through
 * Country.GetAnnex1BTag. Each TestCase row pairs an expected tag with one member and runs as its
 * own case. Every case first checks the size of EnumCountry, so a change to that enum fails the
 * whole fixture with a reminder message before any lookup is compared.
 */
using System;
using NUnit.Framework;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.Test
{
	[TestFixture()]
	public class CountryTest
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
		/// Expected tags are short upper-case codes of one to three letters, except for
		/// No_Information_Available, whose expected tag is a single space rather than an empty
		/// string, so a lookup that returned an empty string would fail that row.
		/// </summary>
		[TestCase("N", EnumCountry.Norway)]
		[TestCase("EST", EnumCountry.Estonia)]
		[TestCase("F", EnumCountry.France)]
		[TestCase("FIN", EnumCountry.Finland)]
		[TestCase("FL", EnumCountry.Liechtenstien)]
		[TestCase("FR", EnumCountry.Faeroe_Islands)]
		[TestCase("UK", EnumCountry.United_Kingdom)]
		[TestCase("GE", EnumCountry.Georgia)]
		[TestCase("GR", EnumCountry.Greece)]
		[TestCase("H", EnumCountry.Hungary)]
		[TestCase("HR", EnumCountry.Croatia)]
		[TestCase("I", EnumCountry.Italy)]
		[TestCase("IRL", EnumCountry.Ireland)]
		[TestCase("IS", EnumCountry.Iceland)]
		[TestCase("KZ", EnumCountry.Kazakhstan)]
		[TestCase("L", EnumCountry.Luxembourg)]
		[TestCase("LT", EnumCountry.Lithuania)]
		[TestCase("LV", EnumCountry.Latvia)]
		[TestCase("M", EnumCountry.Malta)]
		[TestCase("MC", EnumCountry.Monaco)]
		[TestCase("E", EnumCountry.Spain)]
		[TestCase("MK", EnumCountry.Macedonia)]
		[Test()]
		[TestCase("NL", EnumCountry.The_Netherlands)]
		[TestCase("P", EnumCountry.Portugal)]
		[TestCase("PL", EnumCountry.Poland)]
		[TestCase("RO", EnumCountry.Romania)]
		[TestCase("RSM", EnumCountry.San_Marino)]
		[TestCase("RUS", EnumCountry.Russian_Federation)]
		[TestCase("S", EnumCountry.Sweden)]
		[TestCase("SK", EnumCountry.Slovakia)]
		[TestCase("SLO", EnumCountry.Slovenia)]
		[TestCase("TM", EnumCountry.Turkmenistan)]
		[TestCase("DK", EnumCountry.Denmark)]
		[TestCase("UA", EnumCountry.Ukraine)]
		[TestCase("V", EnumCountry.Vatican_City)]
		[TestCase("YU", EnumCountry.Yugoslavia)]
		[TestCase("SRB", EnumCountry.Serbia)]
		[TestCase("UNK", EnumCountry.Unknown53)]
		[TestCase("EC", EnumCountry.European_Community)]
		[TestCase("EUR", EnumCountry.Rest_of_Europe)]
		[TestCase("WLD", EnumCountry.Rest_of_the_World)]
		[TestCase(" ", EnumCountry.No_Information_Available)]
		[TestCase("MD", EnumCountry.Republic_of_Moldova)]
		[TestCase("A", EnumCountry.Austria)]
		[TestCase("AL", EnumCountry.Albania)]
		[TestCase("TR", EnumCountry.Turkey)]
		[TestCase("AND", EnumCountry.Andorra)]
		[TestCase("ARM", EnumCountry.Armenia)]
		[TestCase("AZ", EnumCountry.Azerbaijan)]
		[TestCase("B", EnumCountry.Belguim)]
		[TestCase("BG", EnumCountry.Bulgaria)]
		[TestCase("BIH", EnumCountry.Bosnia_and_Herzegovina)]
		[TestCase("BY", EnumCountry.Belarus)]
		[TestCase("CH", EnumCountry.Switzerland)]
		[TestCase("CY", EnumCountry.Cyprus)]
		[TestCase("CZ", EnumCountry.Czech_Republic)]
		[TestCase("D", EnumCountry.Germany)]
		public void GetAnnex1BTagTest(String expectedResult, EnumCountry country)
		{
			// The member count is checked inside every case, so if EnumCountry reports any number
			// other than 256 values, each row fails here with this message before its tag is
			// compared.
			Assert.AreEqual(256, System.Enum.GetValues(typeof(EnumCountry)).Length, "A country has been added to EnumCountry, but a corresponding TestCase has not been added to GetAnnex1BTagTest.");
			
			// Comparison is exact string equality, so case and padding matter: United_Kingdom must
			// come back as exactly "UK".
			Assert.AreEqual(expectedResult, Country.GetAnnex1BTag(country));
		}
	}
}
