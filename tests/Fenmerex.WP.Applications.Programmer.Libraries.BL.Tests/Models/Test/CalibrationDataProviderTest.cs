/*
 * Reads three workshop calibration values through CalibrationDataProvider from a live SQL Server
 * database named in the application configuration. It checks them against fixed expected values.
 * Only the single test does work, since the set-up and tear-down methods are empty.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    using System;
    using NUnit.Framework;
    using Rhino.Mocks;

    using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using System.Configuration;

    /// <summary>
    /// The category lets runs without a reachable server exclude this fixture.
    /// </summary>
    [TestFixture, Category("LiveSqlServer")]
    public class CalibrationDataProviderTest
    {
        /// <summary>
        /// The constant keys are compile-time values, so reading them here works even though they
        /// are declared below. A missing key leaves the name null.
        /// </summary>
        private static readonly string myServerName = ConfigurationManager.AppSettings[AppSettingsServerName];
        private static readonly string myDatabaseName = ConfigurationManager.AppSettings[AppSettingsDatabaseName];

        private const string AppSettingsServerName = "ServerName";
        private const string AppSettingsDatabaseName = "DatabaseName";

        public CalibrationDataProviderTest()
        {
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
        

        [Test]
        public void GetWorkshopCalibrationSettings()
        {
            var testObject = new CalibrationDataProvider(myServerName, myDatabaseName);

            // The expected numbers are whatever the database's settings hold, so the test fails if
            // that data changes even when the provider is correct.
            Assert.AreEqual(77, testObject.GetCalibrationAdjustmentValue());
            Assert.AreEqual(new DateTime(2012, 1, 1), testObject.GetNextCalibrationDueDate());
            Assert.AreEqual(55, testObject.GetCalibrationWarningPeriod());
        }

    }
}
