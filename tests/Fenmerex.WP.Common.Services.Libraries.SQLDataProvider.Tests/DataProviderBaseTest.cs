/*
 * Exercises a stored-procedure data provider on SQL Server through DataProviderBaseTestHarnes. The
 * tests cover constructor argument checks, the four call kinds (BaseGetData,
 * BaseExecuteWithTimeout, BaseExecuteIntScalar and BaseExecuteWithResults), and the Get and
 * GetAsString conversions on SyleliaSqlParameter. The server and database names come from the test
 * config, and the three expected error messages are built from them once, so each failure test
 * compares against text that matches the connection string the provider builds. Every test creates
 * its own harness and parameter list, so no test depends on another's outcome or order. Tests
 * marked LiveSqlServer need the nine dbo procedures and the rows with IDs 0 and 1; the others
 * expect to pass or fail before any connection is made.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using NUnit.Framework;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.SQLDataProvider.Test
{
   [TestFixture]
   public partial class DataProviderBaseTest
   {
      /// <summary>
      /// Both settings are read once when the type is first used. Every test that reaches the
      /// database needs them set in the test assembly's config file under these keys.
      /// </summary>
      private static readonly string myServerName = ConfigurationManager.AppSettings["ServerName"];
      /// <summary>
      /// A missing key leaves its field null. The null-name constructor tests show that null is
      /// rejected, so with no config every test that passes these fields would throw
      /// ArgumentOutOfRangeException at construction rather than reach the database.
      /// </summary>
      private static readonly string myDatabaseName = ConfigurationManager.AppSettings["DatabaseName"];

      /// <summary>
      /// Passed to BaseExecuteWithTimeout in every Execute test. It must stay at 1 or more, because
      /// ExecuteWithTimeoutLessThanOne shows that 0 is rejected before any call is made.
      /// </summary>
      private const int TimeOutInSeconds = 30;
      /// <summary>
      /// The parameterless GetData procedure is expected to return two rows. The tests at 155, 164
      /// and 173 hard-code the same 2.
      /// </summary>
      private const int GetDataTableRowCount = 2;
      /// <summary>
      /// Each Execute procedure is expected to report exactly one affected row. If the procedure
      /// body changes so that it touches more or fewer rows, these tests fail.
      /// </summary>
      private const int ExecuteRowAffectedCount = 1;

      private const string AppSettingsServerName = "ServerName";
      private const string AppSettingsDatabaseName = "DatabaseName";
      /// <summary>
      /// The unknown names must match nothing on the server: no server, database, procedure or
      /// parameter may carry them. If one were ever created, the failure tests that use it would
      /// stop throwing. UnknownServerName and UnknownDatabaseName also appear verbatim in the
      /// expected messages.
      /// </summary>
      private const string UnknownStoredProcedureName = "UnknownStoredProcedureName";
      private const string UnknownServerName = "UnknownServerName";
      private const string UnknownDatabaseName = "UnknownDatabaseName";
      private const string UnknownParameterName = "UnknownParameterName";

      /// <summary>
      /// All nine procedures live in the dbo schema of the configured database. The names are
      /// passed with the schema prefix, so the provider has to accept qualified names as they are.
      /// </summary>
      private const string GetDataParameterlessSproc = "dbo.GetDataParameterless";
      private const string GetDataParameterisedSproc = "dbo.GetDataParameterised";
      private const string ExecuteParameterlessSproc = "dbo.ExecuteParameterless";
      private const string ExecuteParameterisedSproc = "dbo.ExecuteParameterised";
      private const string ExecuteIntScalarParameterlessSproc = "dbo.ExecuteIntScalarParameterless";
      private const string ExecuteIntScalarParameterisedSproc = "dbo.ExecuteIntScalarParameterised";
      private const string ExecuteDateTimeScalarParameterlessSproc = "dbo.ExecuteDateTimeScalarParameterless";
      private const string ExecuteWithResultsParameterlessSproc = "dbo.ExecuteWithResultsParameterless";
      private const string ExecuteWithResultsOutParameterisedSproc = "dbo.ExecuteWithResultsOutParameterised";

      /// <summary>
      /// These names must match the parameter names declared in the test procedures, including the
      /// leading '@'. A name the procedure does not declare is exactly what the UnknownParameter
      /// tests use to force a failure.
      /// </summary>
      private const string GetDataParameterName = "@GetDataTableID";
      /// <summary>
      /// The same name is used as an input in the Execute tests and as an output in the
      /// ExecuteWithResults test. In the output case it also becomes the dictionary key of the
      /// expected result, '@' included.
      /// </summary>
      private const string ExecuteParameterName = "@IntFieldParam";
      /// <summary>
      /// Only the passing parameterised scalar test uses this name. The scalar invalid-type test
      /// uses ExecuteParameterName instead.
      /// </summary>
      private const string ExecuteIntScalarParameterName = "@ExecuteScalarTableID";

      /// <summary>
      /// Static readonly fields are initialised in textual order. myServerName and myDatabaseName
      /// must therefore stay declared above these three messages, or the messages would be built
      /// with null in those places. ExceptionMessageTemplate is a const, so its position below does
      /// not matter.
      /// </summary>
      private static readonly string UnknownServerExceptionMessage = string.Format(
              ExceptionMessageTemplate, UnknownServerName, myDatabaseName);
      /// <summary>
      /// Worked example: with ServerName "S1" and DatabaseName "D1", this message ends in
      /// Server=S1;Integrated Security=true;Database=UnknownDatabaseName'. The server message swaps
      /// the other way and names UnknownServerName with D1.
      /// </summary>
      private static readonly string UnknownDatabaseExceptionMessage = string.Format(
              ExceptionMessageTemplate, myServerName, UnknownDatabaseName);
      /// <summary>
      /// The general message names the real server and database. It is the expected text whenever
      /// the connection string is valid but the call itself fails, whether because of an unknown
      /// procedure, a missing or wrong parameter, or a bad scalar type.
      /// </summary>
      private static readonly string GeneralExceptionMessage = string.Format(
              ExceptionMessageTemplate, myServerName, myDatabaseName);
      /// <summary>
      /// Shared by many tests as the "no parameters" input. It is never added to here, so each test
      /// sees it empty.
      /// </summary>
      private List<SyleliaSqlParameter> myEmptyParameterList = new List<SyleliaSqlParameter>();

      /// <summary>
      /// Tests compare the whole exception message for equality, not containment. Any change to the
      /// wording or to the connection string format in the provider must be mirrored here.
      /// Integrated Security means the account running the tests needs a login on the configured
      /// server.
      /// </summary>
      private const string ExceptionMessageTemplate =
              "Error connecting to, or retrieving data from, database. ConnectionString = 'Server={0};Integrated Security=true;Database={1}'";

      /// <summary>
      /// The attribute, not the method name, decides when this runs: SetUp runs before each test.
      /// It is empty, since every test builds its own harness and inputs inline.
      /// </summary>
      [SetUp]
      public void ClassSetUp()
      {
      }

      /// <summary>
      /// TestFixtureSetUp runs once before the first test of the fixture. It is empty, so the
      /// static fields are the only fixture-wide preparation.
      /// </summary>
      [TestFixtureSetUp]
      public void TestSetUp()
      {
      }

      /// <summary>
      /// TestFixtureTearDown runs once after the last test. Nothing is released here, so the tests
      /// must leave no open resources of their own.
      /// </summary>
      [TestFixtureTearDown]
      public void TestTearDown()
      {
      }

      /// <summary>
      /// TearDown runs after each test and does nothing. Any row written by the Execute tests is
      /// therefore left in the database between runs.
      /// </summary>
      [TearDown]
      public void ClassTearDown()
      {
      }

      // DataProviderBase constructor tests
      [Test]
      [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "serverName", MatchType = MessageMatch.Contains)]
      public void ConstructDataProviderBaseWithNullServerName()
      {
         // The constructor tests touch no database. They pass only if the name checks run inside
         // the constructor itself and the message contains the parameter name;
         // MessageMatch.Contains leaves the rest of the wording free.
         new DataProviderBaseTestHarnes(null, myDatabaseName);
      }
      /// <summary>
      /// Empty is a separate case from null, so validation that checks only for null would fail
      /// here.
      /// </summary>
      [Test]
      [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "serverName", MatchType = MessageMatch.Contains)]
      public void ConstructDataProviderBaseWithEmptyServerName()
      {
         new DataProviderBaseTestHarnes(string.Empty, myDatabaseName);
      }
      [Test]
      [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "serverName", MatchType = MessageMatch.Contains)]
      public void ConstructDataProviderBaseWithWhiteSpaceAsServerName()
      {
         // A single space must be rejected just like null and empty, so validation has to treat
         // whitespace-only names as missing.
         var serverName = " ";
         new DataProviderBaseTestHarnes(serverName, myDatabaseName);
      }
      /// <summary>
      /// The database name gets the same three rejections, with "databaseName" in the message. A
      /// valid server name is passed in each case, so the exception can come only from the argument
      /// under test.
      /// </summary>
      [Test]
      [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "databaseName", MatchType = MessageMatch.Contains)]
      public void ConstructDataProviderBaseWithNullDatabaseName()
      {
         new DataProviderBaseTestHarnes(myServerName, null);
      }
      [Test]
      [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "databaseName", MatchType = MessageMatch.Contains)]
      public void ConstructDataProviderBaseWithEmptyDatabaseName()
      {
         new DataProviderBaseTestHarnes(myServerName, string.Empty);
      }
      [Test]
      [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "databaseName", MatchType = MessageMatch.Contains)]
      public void ConstructDataProviderBaseWithWhiteSpaceAsDatabaseName()
      {
         // Only a single space is tried here. Tabs or other whitespace characters are not covered
         // by these tests.
         var databaseName = " ";
         new DataProviderBaseTestHarnes(myServerName, databaseName);
      }
      [Test]
      public void ConstructDataProviderBaseWithValidParameters()
      {
         // This test has no LiveSqlServer category, so it is expected to pass where no server
         // answers. That holds only while constructing with valid names opens no connection.
         Assert.IsNotNull(new DataProviderBaseTestHarnes(myServerName, myDatabaseName));
      }

      // BaseGetData tests
      [Test]
      [Category("LiveSqlServer")]
      public void GetDataWithUnknownServerName()
      {
         // The constructor only validates the names. A bad server shows up as a SyleliaException
         // on the first call, with the message naming the server actually used.
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(UnknownServerName, myDatabaseName);
         // The lambda defers the call so ExceptionAssert.Throws can run it and hand back the
         // exception. The message and error code are then checked on the returned object.
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterlessSproc, myEmptyParameterList));
         Assert.AreEqual(UnknownServerExceptionMessage, ex.Message);
         // The error code is checked separately from the message. A SyleliaException raised for
         // some other reason, carrying the same text, would still fail.
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void GetDataWithUnknownDatabaseName()
      {
         // Here the server is reachable but the database is not. The expected text keeps the
         // configured server and carries UnknownDatabaseName, which shows that the message reports
         // the names actually used.
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, UnknownDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterlessSproc, myEmptyParameterList));
         Assert.AreEqual(UnknownDatabaseExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void GetDataWithUnknownStoredProcedureName()
      {
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         // A missing procedure on a reachable database yields the general message that names the
         // configured server and database. That message is indistinguishable from the one for bad
         // parameters, so only the error code and message are checked.
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseGetData(UnknownStoredProcedureName, myEmptyParameterList));
         // The procedure name does not appear in the message, so this text cannot tell which
         // procedure was missing.
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }

      [Test]
      [Category("LiveSqlServer")]
      public void GetDataWithParameterlessStoredProcedureAndNullParameterList()
      {
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         // A null parameter list must be accepted and treated the same as an empty list for
         // procedures that take no parameters.
         DataTable dataTable = theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterlessSproc, null);
         Assert.IsNotNull(dataTable);
         // This literal 2 is the same count as GetDataTableRowCount. If the parameterless
         // procedure's result grows or shrinks, both this and the constant have to change.
         Assert.AreEqual(2, dataTable.Rows.Count);
      }
      /// <summary>
      /// Together with the null-list test, this shows that an empty list and null lead to the same
      /// two rows.
      /// </summary>
      [Test]
      [Category("LiveSqlServer")]
      public void GetDataWithParameterlessStoredProcedureAndEmptyParameterList()
      {
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         DataTable dataTable = theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterlessSproc, myEmptyParameterList);
         Assert.IsNotNull(dataTable);
         Assert.AreEqual(2, dataTable.Rows.Count);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void GetDataWithParameterlessStoredProcedureAndParameter()
      {
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         DataTable dataTable = theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterlessSproc, myEmptyParameterList);
         Assert.IsNotNull(dataTable);
         Assert.AreEqual(2, dataTable.Rows.Count);
      }

      [Test]
      [Category("LiveSqlServer")]
      public void GetDataWithParameterisedStoredProcedureAndNullParameterList()
      {
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         // A procedure with a required parameter called with null or no parameters must surface as
         // a SyleliaException with the database error code, not as a raw SqlException.
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterisedSproc, null));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void GetDataWithParameterisedStoredProcedureAndEmptyParameterList()
      {
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterisedSproc, myEmptyParameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      /// <summary>
      /// Only the parameter name is wrong in this case: the type Int and the value 1 are otherwise
      /// usable. That leaves the name as the sole cause of the expected failure.
      /// </summary>
      [Test]
      [Category("LiveSqlServer")]
      public void GetDataWithParameterisedStoredProcedureAndUnknownParameter()
      {
         // UnknownParameterName has no leading '@' and is not declared by the procedure.
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(UnknownParameterName, SqlDbType.Int, 1, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterisedSproc, parameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void GetDataWithParameterisedStoredProcedureAndInvalidParameterType()
      {
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(GetDataParameterName, SqlDbType.UniqueIdentifier, Guid.Empty, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterisedSproc, myEmptyParameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void GetDataWithParameterisedStoredProcedureAndParameter()
      {
         // ID 1 selects the row whose typed columns are all NULL. The Get tests below rely on the
         // same row; ID 0 selects the fully populated row.
         const int getDataTableID = 1;
         // Filtering by ID returns a single row, compared with two from the parameterless
         // procedure.
         const int expectedRowCount = 1;
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(GetDataParameterName, SqlDbType.Int, getDataTableID, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var results = theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterisedSproc, parameterList);
         Assert.IsNotNull(results);
         // Only the row count is checked here. The values in this row are asserted field by field
         // in the Get tests further down.
         Assert.AreEqual(expectedRowCount, results.Rows.Count);
      }

      // BaseExecuteWithTimeout tests
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithUnknownServerName()
      {
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(UnknownServerName, myDatabaseName);
         // Connection failures from the timeout variant must be wrapped the same way as from
         // BaseGetData, with the same message and error code.
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(ExecuteParameterlessSproc, myEmptyParameterList, TimeOutInSeconds));
         // The execute path reports the unknown server with the same text as BaseGetData. This
         // shows that both paths build the connection string and the error wrapping the same way.
         Assert.AreEqual(UnknownServerExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithUnknownDatabaseName()
      {
         // Unknown database on the execute path: the expected message keeps the configured server
         // name.
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, UnknownDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(ExecuteParameterlessSproc, myEmptyParameterList, TimeOutInSeconds));
         Assert.AreEqual(UnknownDatabaseExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithUnknownStoredProcedureName()
      {
         // A missing procedure on the execute path fails only once the reachable database runs the
         // call, so the general message applies.
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(UnknownStoredProcedureName, myEmptyParameterList, TimeOutInSeconds));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      /// <summary>
      /// This test has no LiveSqlServer category, so it must pass without a server. The
      /// ArgumentOutOfRangeException therefore has to come before any connection is opened, and its
      /// message must contain "timeOutInSeconds".
      /// </summary>
      [Test]
      [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "timeOutInSeconds", MatchType = MessageMatch.Contains)]
      public void ExecuteWithTimeoutLessThanOne()
      {
         // Zero is the only value tried; no negative timeout is passed.
         const int incorrectTimeout = 0;
         var theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(ExecuteParameterlessSproc, myEmptyParameterList, incorrectTimeout);
      }

      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithParameterlessStoredProcedureAndNullParameterList()
      {
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         // The return value is the affected-row count reported by the procedure, compared against
         // ExecuteRowAffectedCount.
         Assert.AreEqual(ExecuteRowAffectedCount, theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(ExecuteParameterlessSproc, null, TimeOutInSeconds));
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithParameterlessStoredProcedureAndEmptyParameterList()
      {
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         // An empty list behaves like null here: the procedure runs and reports one affected row.
         Assert.AreEqual(ExecuteRowAffectedCount, theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(ExecuteParameterlessSproc, myEmptyParameterList, TimeOutInSeconds));
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithParameterlessStoredProcedureAndParameter()
      {
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         Assert.AreEqual(ExecuteRowAffectedCount, theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(ExecuteParameterlessSproc, myEmptyParameterList, TimeOutInSeconds));
      }

      /// <summary>
      /// The parameterised execute procedure is called with no parameter. The expected error is the
      /// wrapped server-side failure rather than an argument check, so a client-side rule about
      /// required parameters would change this outcome.
      /// </summary>
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithParameterisedStoredProcedureAndNullParameterList()
      {
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(ExecuteParameterisedSproc, null, TimeOutInSeconds));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithParameterisedStoredProcedureAndEmptyParameterList()
      {
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(ExecuteParameterisedSproc, myEmptyParameterList, TimeOutInSeconds));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      /// <summary>
      /// As in the BaseGetData version, only the parameter name is wrong, and the test expects the
      /// general wrapped error.
      /// </summary>
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithParameterisedStoredProcedureAndUnknownParameter()
      {
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(UnknownParameterName, SqlDbType.Int, 1, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(ExecuteParameterisedSproc, parameterList, TimeOutInSeconds));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithParameterisedStoredProcedureAndInvalidParameterType()
      {
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(ExecuteParameterName, SqlDbType.UniqueIdentifier, Guid.Empty, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(ExecuteParameterisedSproc, myEmptyParameterList, TimeOutInSeconds));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithParameterisedStoredProcedureAndParameter()
      {
         // The value 3 is sent as input. Only the affected-row count is asserted, not whether or
         // where the value was stored.
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(ExecuteParameterName, SqlDbType.Int, 3, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         // One affected row is expected, the same as in the parameterless execute tests.
         Assert.AreEqual(ExecuteRowAffectedCount, theDataProviderBaseTestHarnes.BaseExecuteWithTimeout(ExecuteParameterisedSproc, parameterList, TimeOutInSeconds));
      }


      // BaseExecuteIntScalar tests
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithUnknownServerName()
      {
         // The scalar path wraps connection failures the same way as the other calls, with the
         // unknown server named in the text.
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(UnknownServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteIntScalar(ExecuteIntScalarParameterlessSproc, myEmptyParameterList));
         Assert.AreEqual(UnknownServerExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithUnknownDatabaseName()
      {
         // Unknown database on the scalar path: the configured server and UnknownDatabaseName
         // appear in the message.
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, UnknownDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteIntScalar(ExecuteIntScalarParameterlessSproc, myEmptyParameterList));
         Assert.AreEqual(UnknownDatabaseExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithUnknownStoredProcedureName()
      {
         // A missing procedure on the scalar path gives the general message, the same as for
         // BaseGetData and BaseExecuteWithTimeout.
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteIntScalar(UnknownStoredProcedureName, myEmptyParameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithincorrectStoredProcedureReturnType()
      {
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         // The procedure returns a date and time, not an integer. A scalar that cannot be treated
         // as an int must come back as a wrapped database error rather than an
         // InvalidCastException.
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteIntScalar(ExecuteDateTimeScalarParameterlessSproc, myEmptyParameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }

      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithParameterlessStoredProcedureAndNullParameterList()
      {
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         // The parameterless scalar procedure is expected to return 5.
         Assert.AreEqual(5, theDataProviderBaseTestHarnes.BaseExecuteIntScalar(ExecuteIntScalarParameterlessSproc, null));
      }
      /// <summary>
      /// An empty list yields the same scalar 5 as null.
      /// </summary>
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithParameterlessStoredProcedureAndEmptyParameterList()
      {
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         Assert.AreEqual(5, theDataProviderBaseTestHarnes.BaseExecuteIntScalar(ExecuteIntScalarParameterlessSproc, myEmptyParameterList));
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithParameterlessStoredProcedureAndParameter()
      {
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         Assert.AreEqual(5, theDataProviderBaseTestHarnes.BaseExecuteIntScalar(ExecuteIntScalarParameterlessSproc, myEmptyParameterList));
      }

      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithParameterisedStoredProcedureAndNullParameterList()
      {
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteIntScalar(ExecuteIntScalarParameterisedSproc, null));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithParameterisedStoredProcedureAndEmptyParameterList()
      {
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteIntScalar(ExecuteIntScalarParameterisedSproc, myEmptyParameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      /// <summary>
      /// Only the name is wrong in this case; it is not declared by the scalar procedure.
      /// </summary>
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithParameterisedStoredProcedureAndUnknownParameter()
      {
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(UnknownParameterName, SqlDbType.Int, 1, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteIntScalar(ExecuteIntScalarParameterisedSproc, parameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithParameterisedStoredProcedureAndInvalidParameterType()
      {
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(ExecuteParameterName, SqlDbType.UniqueIdentifier, Guid.Empty, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteIntScalar(ExecuteIntScalarParameterisedSproc, myEmptyParameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteIntScalarWithParameterisedStoredProcedureAndParameter()
      {
         // This uses ExecuteIntScalarParameterName, the name that the parameterised scalar
         // procedure declares, with the input value 2.
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(ExecuteIntScalarParameterName, SqlDbType.Int, 2, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         // With @ExecuteScalarTableID = 2, the procedure is expected to return 9.
         Assert.AreEqual(9, theDataProviderBaseTestHarnes.BaseExecuteIntScalar(ExecuteIntScalarParameterisedSproc, parameterList));
      }

      // BaseExecuteWithResults tests
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithResultsWithUnknownServerName()
      {
         // Connection failures from BaseExecuteWithResults are wrapped like those of the other
         // three calls.
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(UnknownServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithResults(ExecuteWithResultsParameterlessSproc, myEmptyParameterList));
         Assert.AreEqual(UnknownServerExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithResultsWithUnknownDatabaseName()
      {
         // Unknown database for the results path: the expected text swaps in UnknownDatabaseName.
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, UnknownDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithResults(ExecuteWithResultsParameterlessSproc, myEmptyParameterList));
         Assert.AreEqual(UnknownDatabaseExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithResultsWithUnknownStoredProcedureName()
      {
         // Unknown procedure for the results path gives the general message.
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithResults(UnknownStoredProcedureName, myEmptyParameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }

      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithResultsWithParameterlessStoredProcedureAndNullParameterList()
      {
         // An empty expected dictionary asserts that a procedure with no output parameters yields
         // an empty result dictionary, not null.
         var results = new Dictionary<string, object>();
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         ValidateWithResults(results, theDataProviderBaseTestHarnes.BaseExecuteWithResults(ExecuteWithResultsParameterlessSproc, null));
      }
      /// <summary>
      /// With an empty list, the results dictionary is again expected to be empty, so
      /// ValidateWithResults passes on the count check alone.
      /// </summary>
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithResultsWithParameterlessStoredProcedureAndEmptyParameterList()
      {
         var results = new Dictionary<string, object>();
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         ValidateWithResults(results, theDataProviderBaseTestHarnes.BaseExecuteWithResults(ExecuteWithResultsParameterlessSproc, myEmptyParameterList));
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithResultsWithParameterlessStoredProcedureAndParameter()
      {
         var results = new Dictionary<string, object>();
         DataProviderBaseTestHarnes theDataProviderBaseTestHarnes =
                 new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         ValidateWithResults(results, theDataProviderBaseTestHarnes.BaseExecuteWithResults(ExecuteWithResultsParameterlessSproc, myEmptyParameterList));
      }

      /// <summary>
      /// The output-parameter procedure is called with null. The test expects a wrapped server
      /// error, not an empty dictionary.
      /// </summary>
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithResultsWithParameterisedStoredProcedureAndNullParameterList()
      {
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithResults(ExecuteWithResultsOutParameterisedSproc, null));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      /// <summary>
      /// Empty list against the output-parameter procedure: same wrapped error as null.
      /// </summary>
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithResultsWithParameterisedStoredProcedureAndEmptyParameterList()
      {
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithResults(ExecuteWithResultsOutParameterisedSproc, myEmptyParameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      /// <summary>
      /// An unknown input name sent to a procedure that expects an output parameter is also
      /// expected to fail on the server.
      /// </summary>
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithResultsWithParameterisedStoredProcedureAndUnknownParameter()
      {
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(UnknownParameterName, SqlDbType.Int, 1, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithResults(ExecuteWithResultsOutParameterisedSproc, parameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithResultsWithParameterisedStoredProcedureAndInvalidParameterType()
      {
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(ExecuteParameterName, SqlDbType.UniqueIdentifier, Guid.Empty, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var ex = ExceptionAssert.Throws<SyleliaException>(() => theDataProviderBaseTestHarnes.BaseExecuteWithResults(ExecuteWithResultsOutParameterisedSproc, myEmptyParameterList));
         Assert.AreEqual(GeneralExceptionMessage, ex.Message);
         Assert.AreEqual(EnumErrorCode.SyleliaDatabaseError, ex.ErrorCode);
      }
      [Test]
      [Category("LiveSqlServer")]
      public void ExecuteWithResultsWithParameterisedStoredProcedureAndParameter()
      {
         // The expected value is an int 99. The type check in ValidateWithResults means that a
         // long or decimal 99 would also fail.
         var expectedResults = new Dictionary<string, object>
                              {
                                 {ExecuteParameterName, 99}
                              };

         // The parameter is marked Output, so the 3 given here is not what comes back. The
         // procedure sets @IntFieldParam to 99, and the provider returns it keyed by the full
         // parameter name.
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(ExecuteParameterName, SqlDbType.Int, 3, ParameterDirection.Output)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         // ValidateWithResults expects exactly one entry. Any extra value that the provider put in
         // the dictionary would fail the count check.
         ValidateWithResults(expectedResults, theDataProviderBaseTestHarnes.BaseExecuteWithResults(ExecuteWithResultsOutParameterisedSproc, parameterList));
      }

      // Get tests
      [Test]
      [Category("LiveSqlServer")]
      public void GetWhenReturnedDataFieldsAreNull()
      {
         // ID 1 again selects the all-NULL row, so every conversion below starts from DBNull.
         const int getDataTableID = 1;
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(GetDataParameterName, SqlDbType.Int, getDataTableID, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var results = theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterisedSproc, parameterList);
         // Row 0 of the ID 1 result holds NULL in every typed column. Each Get below checks what
         // DBNull converts to for that target type.
         DataRow theDataRow = results.Rows[0];

         // DBNull maps to default(T): 0 for numbers, false for bool, MinValue for dates,
         // Guid.Empty, and null for string and byte[].
         Assert.AreEqual(0, SyleliaSqlParameter.Get<Int64>(theDataRow["BigIntField"]));
         Assert.AreEqual(false, SyleliaSqlParameter.Get<Boolean>(theDataRow["BitField"]));
         Assert.AreEqual(0, SyleliaSqlParameter.Get<Decimal>(theDataRow["DecimalField"]));
         Assert.AreEqual(0, SyleliaSqlParameter.Get<int>(theDataRow["IntField"]));
         Assert.AreEqual(0, SyleliaSqlParameter.Get<UInt64>(theDataRow["MoneyField"]));
         Assert.AreEqual(0, SyleliaSqlParameter.Get<decimal>(theDataRow["NumericField"]));
         Assert.AreEqual(0, SyleliaSqlParameter.Get<Int16>(theDataRow["SmallIntField"]));
         Assert.AreEqual(0, SyleliaSqlParameter.Get<UInt64>(theDataRow["SmallMoneyField"]));
         Assert.AreEqual(0, SyleliaSqlParameter.Get<Byte>(theDataRow["TinyIntField"]));
         // FloatField and RealField are both read as float here. With DBNull, the requested type
         // alone decides the 0.
         Assert.AreEqual(0, SyleliaSqlParameter.Get<float>(theDataRow["FloatField"]));
         Assert.AreEqual(0, SyleliaSqlParameter.Get<float>(theDataRow["RealField"]));
         // DateTime.MinValue is default(DateTime), the value a NULL date column maps to when read
         // as DateTime.
         Assert.AreEqual(DateTime.MinValue, SyleliaSqlParameter.Get<DateTime>(theDataRow["DataField"]));
         Assert.AreEqual(DateTime.MinValue, SyleliaSqlParameter.Get<DateTime>(theDataRow["DataTimeField"]));
         Assert.AreEqual(DateTime.MinValue, SyleliaSqlParameter.Get<DateTime>(theDataRow["DateTime2Field"]));
         // DateTimeOffset.MinValue is the expected value for a NULL datetimeoffset, not a date
         // with offset zero at some other point.
         Assert.AreEqual(DateTimeOffset.MinValue, SyleliaSqlParameter.Get<DateTimeOffset>(theDataRow["DateTimeOffsetField"]));
         Assert.AreEqual(DateTime.MinValue, SyleliaSqlParameter.Get<DateTime>(theDataRow["SmallDateTimeField"]));
         // string is a reference type, so default(string) is null rather than string.Empty.
         // GetAsString, in the next test, is the call that gives empty text.
         Assert.AreEqual(null, SyleliaSqlParameter.Get<string>(theDataRow["CharField"]));
         Assert.AreEqual(null, SyleliaSqlParameter.Get<string>(theDataRow["VarCharField"]));
         Assert.AreEqual(null, SyleliaSqlParameter.Get<string>(theDataRow["NCharField"]));
         Assert.AreEqual(null, SyleliaSqlParameter.Get<string>(theDataRow["NVarCharField"]));
         // Byte is a value type, so a NULL binary read as Byte comes back as 0. Read as Byte[], it
         // comes back as null at 588.
         Assert.AreEqual(0, SyleliaSqlParameter.Get<Byte>(theDataRow["BinaryField"]));
         Assert.AreEqual(null, SyleliaSqlParameter.Get<Byte[]>(theDataRow["VarBinaryField"]));
         Assert.AreEqual(Guid.Empty, SyleliaSqlParameter.Get<Guid>(theDataRow["UniqueIdentifierField"]));
         // The xml column is read as string, so a NULL xml value gives null, like the character
         // columns.
         Assert.AreEqual(null, SyleliaSqlParameter.Get<string>(theDataRow["XmlField"]));
      }

      [Test]
      [Category("LiveSqlServer")]
      public void GetAsStringWhenReturnedStringFieldsAreNull()
      {
         // The same all-NULL row is fetched again, because each test makes its own call.
         const int getDataTableID = 1;
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(GetDataParameterName, SqlDbType.Int, getDataTableID, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var results = theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterisedSproc, parameterList);
         DataRow theDataRow = results.Rows[0];

         // GetAsString returns string.Empty for DBNull regardless of the column's SQL type,
         // including numeric, date, binary and xml columns.
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["BigIntField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["BitField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["DecimalField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["IntField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["MoneyField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["NumericField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["SmallIntField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["SmallMoneyField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["TinyIntField"]));
         // Numeric, date, binary and xml columns all fall under the same DBNull rule, so their SQL
         // types play no part in these results.
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["FloatField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["RealField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["DataField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["DataTimeField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["DateTime2Field"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["DateTimeOffsetField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["SmallDateTimeField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["CharField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["VarCharField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["NCharField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["NVarCharField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["BinaryField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["VarBinaryField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["UniqueIdentifierField"]));
         Assert.AreEqual(string.Empty, SyleliaSqlParameter.GetAsString(theDataRow["XmlField"]));
      }

      [Test]
      [Category("LiveSqlServer")]
      public void GetAsStringWhenReturnedStringFieldsAreNullAndOptionalDefaultGiven()
      {
         const int getDataTableID = 1;
         // Any text works as the default if it differs from string.Empty. That way the test can
         // tell a returned default apart from the no-default result.
         var myDefault = "MyDefault";
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(GetDataParameterName, SqlDbType.Int, getDataTableID, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var results = theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterisedSproc, parameterList);
         DataRow theDataRow = results.Rows[0];

         // When a default is given, it replaces the empty string for every NULL column.
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["BigIntField"], myDefault));
         // The default is returned only because each column is NULL. The same default is passed in
         // the non-null test below and is ignored there.
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["BitField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["DecimalField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["IntField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["MoneyField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["NumericField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["SmallIntField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["SmallMoneyField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["TinyIntField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["FloatField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["RealField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["DataField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["DataTimeField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["DateTime2Field"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["DateTimeOffsetField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["SmallDateTimeField"], myDefault));
         Assert.AreEqual(null, SyleliaSqlParameter.Get<string>(theDataRow["CharField"]));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["VarCharField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["NCharField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["NVarCharField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["BinaryField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["VarBinaryField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["UniqueIdentifierField"], myDefault));
         Assert.AreEqual(myDefault, SyleliaSqlParameter.GetAsString(theDataRow["XmlField"], myDefault));
      }

      [Test]
      [Category("LiveSqlServer")]
      public void GetWhenReturnedDataFieldsAreNotNull()
      {
         // ID 0 selects the row with every column populated with the known values asserted below.
         const int getDataTableID = 0;
         // The parameter value 0 matters because it selects the populated row. Passing 1 here
         // would give the NULL row and every equality below would fail.
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(GetDataParameterName, SqlDbType.Int, getDataTableID, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var results = theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterisedSproc, parameterList);
         DataRow theDataRow = results.Rows[0];

         // BigIntField is read as Int64. NUnit compares the int literal 1 with the long result
         // numerically, so the width difference does not fail the check.
         Assert.AreEqual(1, SyleliaSqlParameter.Get<Int64>(theDataRow["BigIntField"]));
         Assert.AreEqual(true, SyleliaSqlParameter.Get<Boolean>(theDataRow["BitField"]));
         // The m suffix makes the expected value a decimal, so this comparison needs no numeric
         // conversion.
         Assert.AreEqual(10m, SyleliaSqlParameter.Get<Decimal>(theDataRow["DecimalField"]));
         Assert.AreEqual(2, SyleliaSqlParameter.Get<int>(theDataRow["IntField"]));
         // SQL money is read back as decimal. 10.2 here is a double that NUnit compares
         // numerically with the decimal 10.2000.
         Assert.AreEqual(10.2, SyleliaSqlParameter.Get<decimal>(theDataRow["MoneyField"]));
         Assert.AreEqual(10m, SyleliaSqlParameter.Get<decimal>(theDataRow["NumericField"]));
         // smallint is read as Int16 and compared numerically with the int literal 3.
         Assert.AreEqual(3, SyleliaSqlParameter.Get<Int16>(theDataRow["SmallIntField"]));
         // smallmoney is read as decimal too. The double literal 10.4 is compared numerically with
         // the decimal 10.4000.
         Assert.AreEqual(10.4, SyleliaSqlParameter.Get<decimal>(theDataRow["SmallMoneyField"]));
         // tinyint maps to Byte, which holds 0 to 255, so 4 reads back unchanged.
         Assert.AreEqual(4, SyleliaSqlParameter.Get<Byte>(theDataRow["TinyIntField"]));
         // SQL float is double precision, and 10.5 is exactly representable in binary, so equality
         // is safe here, unlike the real column below.
         Assert.AreEqual(10.5, SyleliaSqlParameter.Get<double>(theDataRow["FloatField"]));
         // real is single precision, so 10.6 is not stored exactly. The value is checked within
         // 10.59 to 10.61 instead of by equality.
         Assert.GreaterOrEqual((double)SyleliaSqlParameter.Get<float>(theDataRow["RealField"]), 10.59);
         // Worked number: 10.6 stored as single precision is about 10.6000004, which lies inside
         // the 10.59 to 10.61 range.
         Assert.LessOrEqual((double)SyleliaSqlParameter.Get<float>(theDataRow["RealField"]), 10.61);
         // A date column has no time part, so the expected DateTime has midnight as its time.
         Assert.AreEqual(new DateTime(2007, 09, 22), SyleliaSqlParameter.Get<DateTime>(theDataRow["DataField"]));
         // SQL datetime keeps these whole-second values without change, so an exact match works
         // here.
         Assert.AreEqual(new DateTime(2007, 10, 23, 14, 23, 16), SyleliaSqlParameter.Get<DateTime>(theDataRow["DataTimeField"]));
         // The datetime2 value also has whole seconds, so it too matches exactly.
         Assert.AreEqual(new DateTime(2007, 10, 24, 15, 24, 17), SyleliaSqlParameter.Get<DateTime>(theDataRow["DateTime2Field"]));
         // new TimeSpan(0) gives a zero offset. DateTimeOffset equality compares the instant, so
         // the same moment stored with a different offset would also pass.
         Assert.AreEqual(new DateTimeOffset(2007, 10, 25, 16, 25, 18, new TimeSpan(0)), SyleliaSqlParameter.Get<DateTimeOffset>(theDataRow["DateTimeOffsetField"]));
         // smalldatetime keeps no seconds, so the expected value has seconds of 0.
         Assert.AreEqual(new DateTime(2007, 10, 25, 17, 26, 0), SyleliaSqlParameter.Get<DateTime>(theDataRow["SmallDateTimeField"]));
         // A char column is padded to its declared width. The expectation "a" with no trailing
         // spaces therefore holds only while the column is one character wide.
         Assert.AreEqual("a", SyleliaSqlParameter.Get<string>(theDataRow["CharField"]));
         Assert.AreEqual("bcdef", SyleliaSqlParameter.Get<string>(theDataRow["VarCharField"]));
         // nchar is padded the same way as char, so "g" again relies on a one-character width.
         Assert.AreEqual("g", SyleliaSqlParameter.Get<string>(theDataRow["NCharField"]));
         Assert.AreEqual("hijkl", SyleliaSqlParameter.Get<string>(theDataRow["NVarCharField"]));
         // NUnit compares arrays element by element, so contents rather than references are
         // checked. binary(1) gives one byte and varbinary gives all five.
         Assert.AreEqual(new byte[] { 1 }, SyleliaSqlParameter.Get<Byte[]>(theDataRow["BinaryField"]));
         Assert.AreEqual(new byte[] { 2, 3, 4, 5, 6 }, SyleliaSqlParameter.Get<Byte[]>(theDataRow["VarBinaryField"]));
         // Guid parsing ignores case, so the upper-case literal equals the value read back.
         Assert.AreEqual(new Guid("0E984725-C51C-4BF4-9960-E1C80E27ABA0"), SyleliaSqlParameter.Get<Guid>(theDataRow["UniqueIdentifierField"]));
         // The xml value reads back as text in the self-closing form, with a space before the
         // slash, and must match that exactly.
         Assert.AreEqual("<MyXml />", SyleliaSqlParameter.Get<string>(theDataRow["XmlField"]));
      }

      [Test]
      [Category("LiveSqlServer")]
      public void GetAsStringWhenReturnedStringFieldsAreNotNull()
      {
         // The populated row again, this time converted to text instead of typed values.
         const int getDataTableID = 0;
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(GetDataParameterName, SqlDbType.Int, getDataTableID, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var results = theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterisedSproc, parameterList);
         DataRow theDataRow = results.Rows[0];

         // GetAsString formats with the current thread culture. The expected date strings assume
         // day/month/year order with a 24-hour clock, and the decimals assume '.' as the
         // separator. Running under a different culture changes these strings and fails the tests.
         Assert.AreEqual("1", SyleliaSqlParameter.GetAsString(theDataRow["BigIntField"]));
         // Boolean text is "True" with a capital T, not the 1 that SQL shows for a bit.
         Assert.AreEqual("True", SyleliaSqlParameter.GetAsString(theDataRow["BitField"]));
         // The decimal 10 has no fractional digits, so its text is "10" with no point.
         Assert.AreEqual("10", SyleliaSqlParameter.GetAsString(theDataRow["DecimalField"]));
         Assert.AreEqual("2", SyleliaSqlParameter.GetAsString(theDataRow["IntField"]));
         // money has a fixed scale of four, and decimal keeps that scale when converted to text.
         // So 10.2 prints as "10.2000" while the decimal column with scale 0 prints as "10".
         Assert.AreEqual("10.2000", SyleliaSqlParameter.GetAsString(theDataRow["MoneyField"]));
         Assert.AreEqual("10", SyleliaSqlParameter.GetAsString(theDataRow["NumericField"]));
         Assert.AreEqual("3", SyleliaSqlParameter.GetAsString(theDataRow["SmallIntField"]));
         Assert.AreEqual("10.4000", SyleliaSqlParameter.GetAsString(theDataRow["SmallMoneyField"]));
         Assert.AreEqual("4", SyleliaSqlParameter.GetAsString(theDataRow["TinyIntField"]));
         // A double 10.5 prints without trailing zeros, unlike the money columns.
         Assert.AreEqual("10.5", SyleliaSqlParameter.GetAsString(theDataRow["FloatField"]));
         // The real value is formatted as a float, whose default text rounds to "10.6" even though
         // the stored value is not exactly 10.6.
         Assert.AreEqual("10.6", SyleliaSqlParameter.GetAsString(theDataRow["RealField"]));
         // A date column read back as DateTime still prints a time, so its text ends in 00:00:00.
         Assert.AreEqual("22/09/2007 00:00:00", SyleliaSqlParameter.GetAsString(theDataRow["DataField"]));
         Assert.AreEqual("23/10/2007 14:23:16", SyleliaSqlParameter.GetAsString(theDataRow["DataTimeField"]));
         Assert.AreEqual("24/10/2007 15:24:17", SyleliaSqlParameter.GetAsString(theDataRow["DateTime2Field"]));
         // DateTimeOffset text includes the offset, so a zero offset adds " +00:00".
         Assert.AreEqual("25/10/2007 16:25:18 +00:00", SyleliaSqlParameter.GetAsString(theDataRow["DateTimeOffsetField"]));
         Assert.AreEqual("25/10/2007 17:26:00", SyleliaSqlParameter.GetAsString(theDataRow["SmallDateTimeField"]));
         // Character columns come back as stored. With no NULL involved, GetAsString gives the
         // same text as Get<string>.
         Assert.AreEqual("a", SyleliaSqlParameter.GetAsString(theDataRow["CharField"]));
         Assert.AreEqual("bcdef", SyleliaSqlParameter.GetAsString(theDataRow["VarCharField"]));
         Assert.AreEqual("g", SyleliaSqlParameter.GetAsString(theDataRow["NCharField"]));
         Assert.AreEqual("hijkl", SyleliaSqlParameter.GetAsString(theDataRow["NVarCharField"]));
         // A byte array has no formatting of its own, so its text is the type name "System.Byte[]"
         // rather than its contents.
         Assert.AreEqual(typeof(Byte[]).ToString(), SyleliaSqlParameter.GetAsString(theDataRow["BinaryField"]));
         // The varbinary column prints the same type name as binary, even though it holds five
         // bytes.
         Assert.AreEqual(typeof(Byte[]).ToString(), SyleliaSqlParameter.GetAsString(theDataRow["VarBinaryField"]));
         // Guid.ToString gives lower case with hyphens, unlike the literal at 705.
         Assert.AreEqual("0e984725-c51c-4bf4-9960-e1c80e27aba0", SyleliaSqlParameter.GetAsString(theDataRow["UniqueIdentifierField"]));
         // xml text is the same as the Get<string> result.
         Assert.AreEqual("<MyXml />", SyleliaSqlParameter.GetAsString(theDataRow["XmlField"]));
      }
      [Test]
      [Category("LiveSqlServer")]
      public void GetAsStringWhenReturnedStringFieldsAreNotNullAndOptionalDefaultGiven()
      {
         // ID 0 is the populated row, so the default given below should never appear in any
         // result.
         const int getDataTableID = 0;
         var myDefault = "MyDefault";
         var parameterList = new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter(GetDataParameterName, SqlDbType.Int, getDataTableID, ParameterDirection.Input)
                    };
         var theDataProviderBaseTestHarnes = new DataProviderBaseTestHarnes(myServerName, myDatabaseName);
         var results = theDataProviderBaseTestHarnes.BaseGetData(GetDataParameterisedSproc, parameterList);
         DataRow theDataRow = results.Rows[0];

         // A supplied default has no effect when the column holds a value. Each result matches the
         // no-default test above.
         Assert.AreEqual("1", SyleliaSqlParameter.GetAsString(theDataRow["BigIntField"], myDefault));
         Assert.AreEqual("True", SyleliaSqlParameter.GetAsString(theDataRow["BitField"], myDefault));
         Assert.AreEqual("10", SyleliaSqlParameter.GetAsString(theDataRow["DecimalField"], myDefault));
         Assert.AreEqual("2", SyleliaSqlParameter.GetAsString(theDataRow["IntField"], myDefault));
         Assert.AreEqual("10.2000", SyleliaSqlParameter.GetAsString(theDataRow["MoneyField"], myDefault));
         Assert.AreEqual("10", SyleliaSqlParameter.GetAsString(theDataRow["NumericField"], myDefault));
         Assert.AreEqual("3", SyleliaSqlParameter.GetAsString(theDataRow["SmallIntField"], myDefault));
         Assert.AreEqual("10.4000", SyleliaSqlParameter.GetAsString(theDataRow["SmallMoneyField"], myDefault));
         Assert.AreEqual("4", SyleliaSqlParameter.GetAsString(theDataRow["TinyIntField"], myDefault));
         Assert.AreEqual("10.5", SyleliaSqlParameter.GetAsString(theDataRow["FloatField"], myDefault));
         Assert.AreEqual("10.6", SyleliaSqlParameter.GetAsString(theDataRow["RealField"], myDefault));
         Assert.AreEqual("22/09/2007 00:00:00", SyleliaSqlParameter.GetAsString(theDataRow["DataField"], myDefault));
         Assert.AreEqual("23/10/2007 14:23:16", SyleliaSqlParameter.GetAsString(theDataRow["DataTimeField"], myDefault));
         Assert.AreEqual("24/10/2007 15:24:17", SyleliaSqlParameter.GetAsString(theDataRow["DateTime2Field"], myDefault));
         Assert.AreEqual("25/10/2007 16:25:18 +00:00", SyleliaSqlParameter.GetAsString(theDataRow["DateTimeOffsetField"], myDefault));
         Assert.AreEqual("25/10/2007 17:26:00", SyleliaSqlParameter.GetAsString(theDataRow["SmallDateTimeField"], myDefault));
         Assert.AreEqual("a", SyleliaSqlParameter.GetAsString(theDataRow["CharField"], myDefault));
         Assert.AreEqual("bcdef", SyleliaSqlParameter.GetAsString(theDataRow["VarCharField"], myDefault));
         Assert.AreEqual("g", SyleliaSqlParameter.GetAsString(theDataRow["NCharField"], myDefault));
         Assert.AreEqual("hijkl", SyleliaSqlParameter.GetAsString(theDataRow["NVarCharField"], myDefault));
         // The binary columns hold values, so even with a default the result is the type name, not
         // myDefault.
         Assert.AreEqual(typeof(Byte[]).ToString(), SyleliaSqlParameter.GetAsString(theDataRow["BinaryField"], myDefault));
         Assert.AreEqual(typeof(Byte[]).ToString(), SyleliaSqlParameter.GetAsString(theDataRow["VarBinaryField"], myDefault));
         // The GUID column is not NULL, so its lower-case text wins over the default.
         Assert.AreEqual("0e984725-c51c-4bf4-9960-e1c80e27aba0", SyleliaSqlParameter.GetAsString(theDataRow["UniqueIdentifierField"], myDefault));
         Assert.AreEqual("<MyXml />", SyleliaSqlParameter.GetAsString(theDataRow["XmlField"], myDefault));
      }


      /// <summary>
      /// Compares two output dictionaries key by key. Checking the counts first means any extra key
      /// in the actual results also fails, even though only expected keys are looped over.
      /// </summary>
      private void ValidateWithResults(IDictionary<String, Object> expectedResults, IDictionary<String, Object> actualResults)
      {
         Assert.AreEqual(expectedResults.Count, actualResults.Count);
         foreach (String key in expectedResults.Keys)
         {
            // ContainsKey uses whatever comparer actualResults was built with. With the default
            // one, '@IntFieldParam' and '@intfieldparam' are different keys.
            Assert.IsTrue(actualResults.ContainsKey(key));
            // Type is checked before value so that a numerically equal value of a different type,
            // such as long 99 against int 99, still fails. A null actual value throws here instead
            // of comparing.
            Assert.AreEqual(expectedResults[key].GetType(), actualResults[key].GetType());
            // Worked case: expected int 99 against actual int 99 passes both checks, while an
            // actual int 98 passes the type check and fails here. A null expected value would
            // throw on the type check above, so every expected entry must be non-null.
            Assert.AreEqual(expectedResults[key], actualResults[key]);
         }
      }


   }
}
