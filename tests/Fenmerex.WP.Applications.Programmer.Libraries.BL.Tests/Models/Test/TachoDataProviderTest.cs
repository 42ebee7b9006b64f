/*
 * Checks, against a live SQL Server database named in the app settings, that each tachograph name
 * id resolves to the expected model enum value. Each test case builds its own provider from the
 * configured server and database name. It confirms the tacho table holds exactly 14 rows, then
 * looks up one name id and compares the name id and model of the result. The setup and teardown
 * hooks are empty, so the cases share only the two static settings.
 */
using System.Configuration;
using NUnit.Framework;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    /// <summary>
    /// The LiveSqlServer category lets a runner include or skip these tests, which need a reachable
    /// server.
    /// </summary>
    [TestFixture, Category("LiveSqlServer")]
    public class TachoDataProviderTest
    {
        #region Constructor
        public TachoDataProviderTest()
        {
        }
        #endregion

        #region Variables

        private const string AppSettingsServerName = "ServerName";

        private const string AppSettingsDatabaseName = "DatabaseName";

        /// <summary>
        /// Read once, when the class is first used; a missing key gives null, which goes straight
        /// to the provider.
        /// </summary>
        private static readonly string myServerName = ConfigurationManager.AppSettings[AppSettingsServerName];
        private static readonly string myDatabaseName = ConfigurationManager.AppSettings[AppSettingsDatabaseName];

        #endregion

        #region Setup and Tear Down

        [SetUp]
        public void ClassSetUp()
        {
        }

        [TestFixtureSetUp]
        public void TestSetUp()
        {
        }

        [TestFixtureTearDown]
        public void TestTearDown()
        {
        }

        [TearDown]
        public void ClassTearDown()
        {
        }

        #endregion

        #region Testcases

        /// <summary>
        /// Fourteen cases, one per table row, matching the count asserted in the test body.
        /// </summary>
        [TestCase("SE5000", EnumSupportedTachographModel.SE5000)]
        [TestCase("2400", EnumSupportedTachographModel.Sylelia2400)]
        [TestCase("8400", EnumSupportedTachographModel.Sylelia8400)]
        [TestCase("8300", EnumSupportedTachographModel.Sylelia8300)]
        [TestCase("M1N1", EnumSupportedTachographModel.SyleliaM1N1)]
        [TestCase("1381", EnumSupportedTachographModel.Quarirex1381)]
        [TestCase("1324", EnumSupportedTachographModel.Quarirex1324)]
        [TestCase("1319", EnumSupportedTachographModel.Quarirex1319)]
        [TestCase("1318", EnumSupportedTachographModel.Quarirex1318)]
        [TestCase("1314", EnumSupportedTachographModel.Quarirex1314)]
        [TestCase("Smartach", EnumSupportedTachographModel.Smartach)]
        [TestCase("Efkon", EnumSupportedTachographModel.Efkon)]
        [TestCase("EGK100", EnumSupportedTachographModel.EGK100)]
        [TestCase("2200", EnumSupportedTachographModel.Sylelia2200)]
        [Test]
        public void GetTachoTypeFromDbBasedOnTachoNameId(string tachoNameId, EnumSupportedTachographModel expectedModel)
        {
            TachoDataProvider tDataProvider = new TachoDataProvider(myServerName, myDatabaseName);

            // If a row is added to or removed from the table, every case fails here before its
            // lookup runs.
            Assert.AreEqual(14, tDataProvider.GetAllTachosFromDB().Count, "A supported Tachograph Model has been added to TachoTypeTable, but a corresponding TestCase has not been added to GetTachoTypeFromDbBasedOnTachoNameId.");
            var tTypeNew = tDataProvider.GetTachoTypeFromDB(tachoNameId);

            Assert.AreEqual(tTypeNew.TachoNameId, tachoNameId);
            // For example, "2400" must come back as Sylelia2400.
            Assert.AreEqual(tTypeNew.TachoId, expectedModel);
        }

        #endregion
    }
}
