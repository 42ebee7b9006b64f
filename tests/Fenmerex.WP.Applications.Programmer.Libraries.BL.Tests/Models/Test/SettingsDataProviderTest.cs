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
        [TestCase(EnumSupportedCountry.Lithuania, "LT")]
        [TestCase(EnumSupportedCountry.Italy, "I")]
        [TestCase(EnumSupportedCountry.Poland, "PL")]
        [TestCase(EnumSupportedCountry.Portugal, "P")]
        [TestCase(EnumSupportedCountry.Romania, "RO")]
        [TestCase(EnumSupportedCountry.Russian_Federation, "RUS")]
        [TestCase(EnumSupportedCountry.Slovenia, "SLO")]
        [TestCase(EnumSupportedCountry.Spain, "E")]
        [TestCase(EnumSupportedCountry.Sweden, "S")]
        [TestCase(EnumSupportedCountry.Switzerland, "CH")]
        [TestCase(EnumSupportedCountry.The_Netherlands, "NL")]
        [TestCase(EnumSupportedCountry.Turkey, "TR")]
        [TestCase(EnumSupportedCountry.United_Kingdom, "UK")]
        [TestCase(EnumSupportedCountry.Latvia, "LV")]
        [TestCase(EnumSupportedCountry.Austria, "A")]
        [TestCase(EnumSupportedCountry.Norway, "N")]
        [TestCase(EnumSupportedCountry.Belguim, "B")]
        [TestCase(EnumSupportedCountry.Bulgaria, "BG")]
        [TestCase(EnumSupportedCountry.Croatia, "HR")]
        [TestCase(EnumSupportedCountry.Czech_Republic, "CZ")]
        [TestCase(EnumSupportedCountry.Denmark, "DK")]
        [TestCase(EnumSupportedCountry.Estonia, "EST")]
        [TestCase(EnumSupportedCountry.Finland, "FIN")]
        [TestCase(EnumSupportedCountry.France, "F")]
        [TestCase(EnumSupportedCountry.Germany, "D")]
        [TestCase(EnumSupportedCountry.Greece, "GR")]
        [TestCase(EnumSupportedCountry.Hungary, "H")]
        [TestCase(EnumSupportedCountry.Ireland, "IRL")]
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
        [TestCase(EnumSupportedLanguage.Portuguese_Portugal, "pt-PT")]
        [TestCase(EnumSupportedLanguage.Ukrainian_Ukraine, "uk-UA")]
        [TestCase(EnumSupportedLanguage.German_Germany, "de-DE")]
        [TestCase(EnumSupportedLanguage.Turkish_Turkey, "tr-TR")]
        [TestCase(EnumSupportedLanguage.Czech_CzechRepublic, "cs-CZ")]
        [TestCase(EnumSupportedLanguage.Danish_Denmark, "da-DK")]
        [TestCase(EnumSupportedLanguage.Dutch_TheNetherlands, "nl-NL")]
        [TestCase(EnumSupportedLanguage.English_UK, "en-GB")]
        [TestCase(EnumSupportedLanguage.Finnish_Finland, "fi-FI")]
        [TestCase(EnumSupportedLanguage.French_France, "fr-FR")]
        [TestCase(EnumSupportedLanguage.Italian_Italy, "it-IT")]
        [TestCase(EnumSupportedLanguage.Polish_Poland, "pl-PL")]
        [TestCase(EnumSupportedLanguage.Romanian_Romania, "ro-RO")]
        [TestCase(EnumSupportedLanguage.Russian_Russia, "ru-RU")]
        [TestCase(EnumSupportedLanguage.Spanish_Spain, "es-ES")]
        [TestCase(EnumSupportedLanguage.Swedish_Sweden, "sv-SE")]
        public void GetSupportedLanguageByLanguageId(EnumSupportedLanguage languageId, string expectedCultureCode)
        {
            var testObject = new SettingsDataProvider(myServerName, myDatabaseName, myTachoDataProvider);

            // This count guards the language table in the same way as the country count. Every
            // case fails if the number of rows differs from 16.
            Assert.AreEqual(16, testObject.GetAllSupportedLanguage().Count, "A supported Language has been added to LanguageTable, but a corresponding TestCase has not been added to GetSupportedLanguageByLanguageId.");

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
