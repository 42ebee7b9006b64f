using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    using System.Configuration;

    using NUnit.Framework;

    using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

    /// <summary>
    /// Runs against the live database given by the ServerName and DatabaseName app settings.
    /// Results depend on the rows in the country, language and settings tables.
    /// </summary>
    [TestFixture, Category("LiveSqlServer")]
    public class SettingsDataProviderTest
    {
        private const string AppSettingsServerName = "ServerName";
        private const string AppSettingsDatabaseName = "DatabaseName";
        /// <summary>
        /// Constants are compile-time values, so these static fields can use them regardless of
        /// declaration order. A missing app setting yields null.
        /// </summary>
        private static readonly string myServerName = ConfigurationManager.AppSettings[AppSettingsServerName];
        private static readonly string myDatabaseName = ConfigurationManager.AppSettings[AppSettingsDatabaseName];
        /// <summary>
        /// One tacho provider is shared by every test in the fixture and injected into each
        /// SettingsDataProvider.
        /// </summary>
        private ITachoDataProvider myTachoDataProvider = null;

        /// <summary>
        /// Constructor creates a tachoDP that is injected into each SettingsDataProvider under test.
        /// </summary>
        public SettingsDataProviderTest()
        {
            // Built in the constructor, so a bad connection setting fails when the fixture is
            // created, before any test runs.
            myTachoDataProvider = new TachoDataProvider(myServerName, myDatabaseName);
        }

        [SetUp]
        public void ClassSetUp()
        {
        }

        /// <summary>
        /// This function will be called first and only once
        /// Test Initialization
        /// </summary>
        [TestFixtureSetUp]
        public void TestSetUp()
        {


        }

        /// <summary>
        /// This function will be called last and only once
        /// Test Shut Down
        /// </summary>
        [TestFixtureTearDown]
        public void TestTearDown()
        {

        }

        [TearDown]
        public void ClassTearDown()
        {
        }

        /// <summary>
        /// Method tests that any valid country can be retrieved from CountryTable by its id and carries the expected alpha reference tag.
        /// Also checks that the number of supported countries matches the test cases.
        /// </summary>
        [Test]
        [TestCase(EnumSupportedCountry.LT, "LT")]
        [TestCase(EnumSupportedCountry.I, "I")]
        [TestCase(EnumSupportedCountry.PL, "PL")]
        [TestCase(EnumSupportedCountry.P, "P")]
        [TestCase(EnumSupportedCountry.RO, "RO")]
        [TestCase(EnumSupportedCountry.RUS, "RUS")]
        [TestCase(EnumSupportedCountry.SLO, "SLO")]
        [TestCase(EnumSupportedCountry.E, "E")]
        [TestCase(EnumSupportedCountry.S, "S")]
        [TestCase(EnumSupportedCountry.CH, "CH")]
        [TestCase(EnumSupportedCountry.NL, "NL")]
        [TestCase(EnumSupportedCountry.TR, "TR")]
        [TestCase(EnumSupportedCountry.UK, "UK")]
        [TestCase(EnumSupportedCountry.LV, "LV")]
        [TestCase(EnumSupportedCountry.A, "A")]
        [TestCase(EnumSupportedCountry.N, "N")]
        [TestCase(EnumSupportedCountry.B, "B")]
        [TestCase(EnumSupportedCountry.BG, "BG")]
        [TestCase(EnumSupportedCountry.HR, "HR")]
        [TestCase(EnumSupportedCountry.CZ, "CZ")]
        [TestCase(EnumSupportedCountry.DK, "DK")]
        [TestCase(EnumSupportedCountry.EST, "EST")]
        [TestCase(EnumSupportedCountry.FIN, "FIN")]
        [TestCase(EnumSupportedCountry.F, "F")]
        [TestCase(EnumSupportedCountry.D, "D")]
        [TestCase(EnumSupportedCountry.GR, "GR")]
        [TestCase(EnumSupportedCountry.H, "H")]
        [TestCase(EnumSupportedCountry.IRL, "IRL")]
        public void GetSupportedCountryByCountryId(EnumSupportedCountry countryId, string expectedAlphaRefTag)
        {
            // A new provider per case, so no cached country list carries between cases.
            var testObject = new SettingsDataProvider(myServerName, myDatabaseName, myTachoDataProvider);

            // This acts as a guard tying the table to the test cases. 28 rows match the 28
            // TestCase lines above. Adding a country row without a case fails every case with this
            // message.
            Assert.AreEqual(28, testObject.GetAllSupportedCountry().Count, "A supported Country has been added to CountryTable, but a corresponding TestCase has not been added to GetSupportedCountryByCountryId.");
            
            // Each case checks that the id round-trips and that the alpha tag is the one the bench
            // test factory keys on.
            var returnedCountry = testObject.GetSupportedCountryByCountryId(countryId);
            
            Assert.AreEqual(returnedCountry.CountryId, countryId);
            Assert.AreEqual(returnedCountry.AlphaRefTag, expectedAlphaRefTag);
        }

        /// <summary>
        /// Gets the language by language id interfacing with the DB language table
        /// </summary>
        [Test]
        [TestCase(EnumSupportedLanguage.pt_PT, "pt-PT")]
        [TestCase(EnumSupportedLanguage.uk_UA, "uk-UA")]
        [TestCase(EnumSupportedLanguage.de_DE, "de-DE")]
        [TestCase(EnumSupportedLanguage.tr_TR, "tr-TR")]
        [TestCase(EnumSupportedLanguage.cs_CZ, "cs-CZ")]
        [TestCase(EnumSupportedLanguage.da_DK, "da-DK")]
        [TestCase(EnumSupportedLanguage.nl_NL, "nl-NL")]
        [TestCase(EnumSupportedLanguage.en_GB, "en-GB")]
        [TestCase(EnumSupportedLanguage.fi_FI, "fi-FI")]
        [TestCase(EnumSupportedLanguage.fr_FR, "fr-FR")]
        [TestCase(EnumSupportedLanguage.it_IT, "it-IT")]
        [TestCase(EnumSupportedLanguage.pl_PL, "pl-PL")]
        [TestCase(EnumSupportedLanguage.ro_RO, "ro-RO")]
        [TestCase(EnumSupportedLanguage.ru_RU, "ru-RU")]
        [TestCase(EnumSupportedLanguage.es_ES, "es-ES")]
        [TestCase(EnumSupportedLanguage.sv_SE, "sv-SE")]
        public void GetSupportedLanguageByLanguageId(EnumSupportedLanguage languageId, string expectedCultureCode)
        {
            var testObject = new SettingsDataProvider(myServerName, myDatabaseName, myTachoDataProvider);

            // This count guards the language table in the same way as the country count. Every
            // case fails if the number of rows differs from 14.
            Assert.AreEqual(14, testObject.GetAllSupportedLanguage().Count, "A supported Language has been added to LanguageTable, but a corresponding TestCase has not been added to GetSupportedLanguageByLanguageId.");

            var returnedLanguage = testObject.GetSupportedLanguageByLanguageId(languageId);

            // The returned culture code must be a standard culture name such as "en-GB", with a
            // hyphen, whereas the enum member uses an underscore.
            Assert.AreEqual(returnedLanguage.LanguageId, languageId);
            Assert.AreEqual(returnedLanguage.CultureCode, expectedCultureCode);
        }

        /// <summary>
        /// Tests that the workshop settings are retrieved by calling SettingsDataProvider.WorkshopCalibrationSettings and comparing the DA.Interfaces.DataModels object to the 
        /// matching properties of the provider.
        /// </summary>
        [Test]
        public void GetWorkshopCalibrationSettings()
        {
            var testObject = new SettingsDataProvider(myServerName, myDatabaseName, myTachoDataProvider);

            // The settings object is compared to the provider's flat properties, so both must read
            // the same stored values.
            var workshopCalibrationSettings = testObject.WorkshopCalibrationSettings;

            Assert.AreEqual(workshopCalibrationSettings.FixedDistanceTrackLength, testObject.FixedDistanceTrackLength);
            Assert.AreEqual(workshopCalibrationSettings.FixedDistance1NumberOfRuns, testObject.FixedDistance1NumberOfRuns);
            Assert.AreEqual(workshopCalibrationSettings.FixedDistanceTrackLength, testObject.FixedDistance2TrackLength);
            Assert.AreEqual(workshopCalibrationSettings.FixedDistance2NumberOfRuns, testObject.FixedDistance2NumberOfRuns);
        }

        /// <summary>
        /// Tests that the current tacho used is retrieved by calling SettingsDataProvider.CurrentTacograph and comparing the DA.Interfaces.DataModels object to the 
        /// matching properties of the provider.
        /// </summary>
        [Test]
        public void GetCurrentTacograph()
        {
            var testObject = new SettingsDataProvider(myServerName, myDatabaseName, myTachoDataProvider);
          
            // The current tachograph is read through the injected tacho provider. The flags
            // compared here are the same ones the bench test factory uses to pick a family.
            var currentTacograph = testObject.CurrentTacograph;

            Assert.AreEqual(currentTacograph.TachoNameId, testObject.CurrentTacographTachoNameId);
            Assert.AreEqual(currentTacograph.TachoId, testObject.CurrentTacographTachoId);
            Assert.AreEqual(currentTacograph.IsDigital, testObject.CurrentTachographIsDigital);
            Assert.AreEqual(currentTacograph.IsAnalogue, testObject.CurrentTachographIsAnalogue);
            Assert.AreEqual(currentTacograph.IsRadioStyle, testObject.CurrentTachographIsRadioStyle);
            Assert.AreEqual(currentTacograph.HasDilSwitches, testObject.CurrentTachographHasDilSwitches);
        }
    }
}
