namespace Fenmerex.WP.Common.Services.Libraries.Logger.Test
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using NUnit.Framework;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    /// <summary>
    /// This class is used to test the methods in the LogFileManager class.
    /// </summary>
    [TestFixture]
    public class LogFileManagerTest
    {
        /// <summary>
        /// Represents the Log File extension.
        /// </summary>
        private const string myLogFileExtension = ".LOG";

        /// <summary>
        /// Represents the Log File name template.
        /// </summary>
        private const string myLogFileNameTemplate = "AppLog_{0:MMddyyyy}{1}";

        /// <summary>
        /// Represents the Log File path.
        /// </summary>
        private const string myFilePath = "TestFilePath/LogFiles/";

        /// <summary>
        /// Represents the absolute file path.
        /// </summary>
        private string myAbsoluteFilePath;

        /// <summary>
        /// Represents the file name.
        /// </summary>
        private string myFileName;

        /// <summary>
        /// Represents the absolute file name.
        /// </summary>
        private string myAbsoluteFileName;

        /// <summary>
        /// Represents a CREATE SRE LOG row.
        /// </summary>
        private IDictionary<string, string> myExpectedCreateLogFileEntry;

        #region Set Up & Tear Down

        /// <summary>
        /// Called before each test method in this test class.
        /// </summary>
        [SetUp]
        public void ClassSetUp()
        {
            //// Generate the full directory path
            this.myAbsoluteFilePath = Path.GetFullPath(myFilePath);

            //// Create Log File name based on current date and file name needs to also contain the current DLL version,
            //// Since this is a test class, we will ignore the version part.
            this.myFileName = string.Format(
                myLogFileNameTemplate,
                DateTime.Today,
                myLogFileExtension);

            //// Generate the full file directory path to be uses with the File Handler methods
            this.myAbsoluteFileName = Path.Combine(this.myAbsoluteFilePath, this.myFileName);

            //// Create a CREATE SRE LOG entry to be used as default expected entry in all tests unless the 
            //// test requires an initialised log without this CREATE SRE LOG entry.
            this.myExpectedCreateLogFileEntry = LoggingTestUtility.CreateSyleliaAppLog2LogEntry(
                EnumAppCode.Undefined,
                EnumLogEntryType.Information,
                LogFileManager.NoDataMarker,
                LogFileManager.NoDataMarker,
                "HOUSE KEEPING",
                string.Format("Creating/opening Log File: {0}, at Directory: {1}.", this.myFileName, this.myAbsoluteFilePath),
                LogFileManager.NoDataMarker);
        }

        /// <summary>
        /// Called once before any of the tests in the test fixture have run.
        /// </summary>
        [TestFixtureSetUp]
        public void TestSetUp()
        {
            // Nothing to do
        }

        /// <summary>
        /// Called once just before the containing class is torn down and
        /// after all tests in the class have run.
        /// </summary>
        [TestFixtureTearDown]
        public void TestTearDown()
        {
            // Nothing to do
        }

        /// <summary>
        /// Called at the end of each test method in this test class.
        /// </summary>
        [TearDown]
        public void ClassTearDown()
        {
            // Nothing to do
        }
        #endregion

        #region Test LogFileManager Constructor

        /// <summary>
        /// Test the LogFileManager class to ensure it constructs Log File Manager
        /// with Null File Path.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "filePath", MatchType = MessageMatch.Contains)]
        public void ConstructLogFileManagerWithNullFilePath()
        {
            // A null path must fail with an SyleliaLoggingException whose message names "filePath",
            // not with a plain argument exception.
            new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, null, false);
        }

        /// <summary>
        /// Test the LogFileManager class to ensure it constructs Log File Manager
        /// with Empty File Path.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "filePath", MatchType = MessageMatch.Contains)]
        public void ConstructLogFileManagerWithEmptyFilePath()
        {
            // An empty path fails the same way as a null one.
            new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, string.Empty, false);
        }

        /// <summary>
        /// Test the LogFileManager class to ensure it constructs Log File Manager
        /// with White Space File Path.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "filePath", MatchType = MessageMatch.Contains)]
        public void ConstructLogFileManagerWithWhiteSpaceAsFilePath()
        {
            // No Trailing Directory Separator Character
            string filePath = " ";

            // A path made only of whitespace is treated as missing, not as a directory name.
            new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, filePath, false);
        }
        
        /// <summary>
        /// Test the LogFileManager class to ensure it constructs Log File Manager
        /// with Illegal File Path Character.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "Illegal characters in path.")]
        [Category("WindowsOnly")] // '*' is a legal file name character on Unix file systems.
        public void ConstructLogFileManagerWithIllegalFilePath()
        {
            // No Trailing Directory Separator Character
            string filePath = "*";

            // The expected message is the exact text the framework's path methods raise for a
            // character such as '*'. Because the message must match exactly, that inner text has
            // to come through unchanged inside the SyleliaLoggingException.
            new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, filePath, false);
        }

        /// <summary>
        /// Test the LogFileManager class to ensure it constructs Log File Manager
        /// with Trailing Directory Separator Character and valid flush batch size period.
        /// Directory and File do not pre-exist, so this test verifies the directory, file and 
        /// LogFileManager are created.
        /// </summary>
        [Test]
        public void ConstructLogFileManagerWithValidParametersWhenDirectoryDoesNotExist()
        {
            // Only the housekeeping row is expected. Construction alone must write exactly one
            // entry naming the file and the full directory path.
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry
                                                                                  };

            // Ensure the directory where logs are written to does not preexist.
            LoggingTestUtility.DeleteDirectory(myFilePath);

            //// Create a log file and flush to file when buffer is full.
            Assert.IsNotNull(new LogFileManager(
                EnumLogFormat.SreAppLog2, 
                EnumAppCode.Undefined, 
                myFilePath,
                false));

            // The file must hold the housekeeping row straight after construction, so the
            // constructor creates the missing directory and the file itself.
            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            // The directory is removed so that later tests that expect it to be absent start
            // clean.
            LoggingTestUtility.DeleteDirectory(myFilePath);
        }

        /// <summary>
        /// Test the LogFileManager class to ensure it constructs Log File Manager
        /// with Trailing Directory Separator Character and valid flush batch size period.
        /// </summary>
        [Test]
        public void ConstructLogFileManagerWithValidParametersWhenDirectoryExistsButLogFileDoesNot()
        {
            // The directory exists but today's file does not, so the constructor must create only
            // the file.
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry
                                                                                  };

            // Make sure directory where logs are written to pre exist.
            LoggingTestUtility.CreateDirectory(myFilePath);

            //// Create a log file and flush to file when buffer is full.
            Assert.IsNotNull(new LogFileManager(
                EnumLogFormat.SreAppLog2,
                EnumAppCode.Undefined,
                myFilePath,
                false));

            // The housekeeping row is expected whether or not the directory existed beforehand.
            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            // The directory is removed so that the next test controls whether it exists.
            LoggingTestUtility.DeleteDirectory(myFilePath);
        }

        /// <summary>
        /// Test the LogFileManager class to ensure it constructs Log File Manager
        /// with Trailing Directory Separator Character and valid flush batch size period.
        /// </summary>
        [Test]
        public void ConstructLogFileManagerWithValidParametersWhenDirectoryAndLogFileExists()
        {
            // The file is pre-created with today's log name, so the constructor opens an existing
            // file.
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry
                                                                                  };

            // Make sure directory and file where logs are written to pre exist.
            LoggingTestUtility.CreateDirectoryAndFile(myFilePath, this.myFileName, 3);

            //// Create a log file and flush to file when buffer is full.
            Assert.IsNotNull(new LogFileManager(
                EnumLogFormat.SreAppLog2,
                EnumAppCode.Undefined,
                myFilePath,
                false));

            // Even with a pre-existing file, the expected contents are just the housekeeping row.
            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            // The directory and the pre-created file are removed together.
            LoggingTestUtility.DeleteDirectory(myFilePath);
        }
        #endregion

        #region Test AddLogEntry

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with a Null Operation input.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "operation", MatchType = MessageMatch.Contains)]
        public void AddLogEntryWithNullOperation()
        {
            //// Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            // Construction writes the housekeeping row before the invalid call below, so the file
            // exists even though the test ends in an exception.
            LogFileManager manager = new LogFileManager(
                EnumLogFormat.SreAppLog2, 
                EnumAppCode.Undefined, 
                myFilePath, 
                false);
            // Null operation must throw an SyleliaLoggingException whose message names "operation".
            // The null data is not what triggers it.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, null, null);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with an Empty Operation input.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "operation", MatchType = MessageMatch.Contains)]
        public void AddLogEntryWithEmptyOperation()
        {
            //// Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Empty operation is rejected like null operation, unlike empty data, which is
            // accepted.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, string.Empty, null);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with an White Space Operation input.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "operation", MatchType = MessageMatch.Contains)]
        public void AddLogEntryWithWhiteSpaceOperation()
        {
            //// Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            // One space is enough to count as whitespace-only.
            string operation = " ";

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Whitespace-only operation is rejected too, so the check covers null, empty and
            // whitespace.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, null);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with a Valid Operation input.
        /// </summary>
        [Test]
        public void AddLogEntryWithValidOperation()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            // Non-ASCII characters in the operation must be written and read back unchanged, so
            // the file encoding has to preserve them.
            string operation = "Valid Operation with some unicode: ﷼ﺘﭳ₩₱₡";

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry, 
                                                                                      LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.Undefined, EnumLogEntryType.InternalInformation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, operation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker)
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // This entry must be readable from the file straight after the call returns, because
            // the assert below reads the file at once.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, null);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with a Valid Operation and Valid Data
        /// input containing Log File delimiter characters.
        /// </summary>
        [Test]
        public void AddLogEntryWithValidOperationContainingForbiddenCharacters()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            // Each '|' must be written as '¦', and the CR LF pair must collapse to a single space.
            // Otherwise one entry would be split into extra columns or extra lines when the file
            // is read back.
            string operation = "This is a Bar | Character. This is a CRLF\r\nPair.";

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry, 
                                                                                      LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.Undefined, EnumLogEntryType.InternalInformation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, "This is a Bar ¦ Character. This is a CRLF Pair.", LogFileManager.NoDataMarker, LogFileManager.NoDataMarker)
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Forbidden characters in the operation must not throw. They are replaced, not
            // rejected.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, null);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with a Valid Operation and
        /// a Null Data.
        /// </summary>
        [Test]
        public void AddLogEntryWithNullData()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            string operation = "Valid Operation";

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry, 
                                                                                      LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.Undefined, EnumLogEntryType.InternalInformation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, operation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker)
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Null data is written as NoDataMarker in the data column instead of an empty field.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, null);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with a Valid Operation and
        /// an Empty Data.
        /// </summary>
        [Test]
        public void AddLogEntryWithEmptyData()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            string operation = "Valid Operation";

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry, 
                                                                                      LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.Undefined, EnumLogEntryType.InternalInformation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, operation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker)
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Empty data is written as NoDataMarker, just like null data.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, string.Empty);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with a Valid Operation and
        /// a White Space Data.
        /// </summary>
        [Test]
        public void AddLogEntryWithWhiteSpaceData()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            string operation = "Valid Operation";
            string data = " ";

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry, 
                                                                                      LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.Undefined, EnumLogEntryType.InternalInformation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, operation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker)
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Whitespace-only data is also written as NoDataMarker. Data is never rejected;
            // operation, by contrast, throws on the same input.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, data);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with a Valid Operation and Valid Data
        /// input.
        /// </summary>
        [Test]
        public void AddLogEntryWithValidData()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            string operation = "Valid Operation";
            string data = "Valid Data";

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry, 
                                                                                      LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.Undefined, EnumLogEntryType.InternalInformation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, operation, data, LogFileManager.NoDataMarker)
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Data that is not blank is written unchanged into the data column.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, data);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with a Valid Operation and Valid Data
        /// input containing Log File delimiter characters.
        /// </summary>
        [Test]
        public void AddLogEntryWithValidDataContainingForbiddenCharacters()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            string operation = "Valid Operation";
            // The same cleaning applies to the data column: '|' becomes '¦' and CR LF becomes one
            // space, giving "This is a Bar ¦ Character. This is a CRLF Pair."
            string data = "This is a Bar | Character. This is a CRLF\r\nPair.";

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry, 
                                                                                      LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.Undefined, EnumLogEntryType.InternalInformation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, operation, "This is a Bar ¦ Character. This is a CRLF Pair.", LogFileManager.NoDataMarker)
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Forbidden characters in data are replaced, not rejected.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, data);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with a Valid Operation and Valid Data
        /// input with and without Customer Account and User Name assigned.
        /// </summary>
        [Test]
        public void AddLogEntryWithCustomerAccountAndUserName()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            string operation = "Valid Operation";
            string customerAccount = "Valid Customer Account";
            string userName = "Valid User Name";

            //// Expected Output
            IList<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);

            // Clearing before anything was set must not throw, and it leaves both context columns
            // as NoDataMarker.
            manager.ClearCustomerAccount();
            manager.ClearUserName();

            expectedLogEntries.Add(LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.Undefined, EnumLogEntryType.InternalInformation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, operation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker));

            // Written before any account or user name is set.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, null);

            // The file is checked after each entry, and the expected list grows by one row each
            // time, so entries are appended in call order and earlier rows stay in place.
            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            // Serve up Customer Account and User Name for every message printed.
            manager.SetCustomerAccount(customerAccount);
            // Once set, account and user name are written into every following entry until they
            // are cleared.
            manager.SetUserName(userName);

            // The second entry expects the set account and user name in their own columns.
            // Operation and data are the same as in the first entry.
            expectedLogEntries.Add(LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.Undefined, EnumLogEntryType.InternalInformation, customerAccount, userName, operation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker));

            // Written while the account and user name are set.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, null);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            //// Clear Customer Account and user name
            manager.ClearCustomerAccount();
            // After clearing, entries go back to NoDataMarker in both context columns.
            manager.ClearUserName();

            // The third row matches the first, which shows that clearing fully undoes the earlier
            // set.
            expectedLogEntries.Add(LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.Undefined, EnumLogEntryType.InternalInformation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, operation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker));

            // Written after clearing, so both context columns must fall back to NoDataMarker.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, null);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddLogEntry method with a Valid Operation and Valid Data
        /// input containing Log File delimiter characters with Customer Account and User Name
        /// assigned.
        /// </summary>
        [Test]
        public void AddLogEntryWithCustomerAccountAndUserNameWithForbiddenCharacters()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            string operation = "Valid Operation";
            // Account and user name are cleaned the same way as operation and data before they are
            // written into their columns.
            string customerAccount = "This is a Bar | Character. This is a CRLF\r\nPair.";
            string userName = "This is a Bar | Character. This is a CRLF\r\nPair.";

            //// Expected Output
            IList<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);

            // Serve up Customer Account and User Name for every message printed.
            manager.SetCustomerAccount(customerAccount);
            manager.SetUserName(userName);

            // Both context columns expect the cleaned text, so cleaning happens when the entry is
            // written, not only when operation and data are passed in.
            expectedLogEntries.Add(LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.Undefined, EnumLogEntryType.InternalInformation, "This is a Bar ¦ Character. This is a CRLF Pair.", "This is a Bar ¦ Character. This is a CRLF Pair.", operation, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker));

            // This entry picks up the account and user name set above, with no further arguments.
            manager.AddLogEntry(EnumLogEntryType.InternalInformation, operation, null);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }
        #endregion

        #region Test AddExceptionLogEntry

        /// <summary>
        /// Test the LogFileManager AddExceptionLogEntry method with Null Exception.
        /// </summary>
        [Test]
        public void AddExceptionLogEntryWithNullException()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // A null exception is accepted without throwing and adds no row, so only the
            // housekeeping row is expected.
            manager.AddExceptionLogEntry(EnumLogEntryType.InternalInformation, null);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddExceptionLogEntry method with a SyleliaLoggingException.
        /// </summary>
        [Test]
        public void AddExceptionLogEntryWithSreLoggingException()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            // An SyleliaLoggingException passed to AddExceptionLogEntry adds no row. The expected file
            // holds only the housekeeping row, unlike the SyleliaException case below.
            SyleliaLoggingException exception = new SyleliaLoggingException(EnumErrorCode.ObjectNotInitialized);

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.DataLayer, myFilePath, false);
            this.myExpectedCreateLogFileEntry["EnumAppCode"] = EnumAppCode.DataLayer.ToString(); // the housekeeping row carries the manager's app code
            // The type and app code differ from the other tests here, yet the file still holds
            // only the housekeeping row.
            manager.AddExceptionLogEntry(EnumLogEntryType.InternalDebug, exception);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddExceptionLogEntry method with a
        /// Non-SyleliaLoggingException with No Message.
        /// </summary>
        [Test]
        public void AddExceptionLogEntryWithExceptionWithEmptyMessage()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            // No message is given here, and the expected row puts NoDataMarker in the operation
            // column. The last column still holds TransformForLogging of the exception text.
            InvalidOperationException exception = new InvalidOperationException(string.Empty);

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry, 
                                                                                      LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.DataLayer, EnumLogEntryType.InternalDebug, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, LogFileManager.TransformForLogging(exception.ToString()))
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.DataLayer, myFilePath, false);
            this.myExpectedCreateLogFileEntry["EnumAppCode"] = EnumAppCode.DataLayer.ToString(); // the housekeeping row carries the manager's app code
            // A DataLayer manager writes DataLayer as the app code of exception rows, as the
            // expected row shows.
            manager.AddExceptionLogEntry(EnumLogEntryType.InternalDebug, exception);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddExceptionLogEntry method with a
        /// Non-SyleliaLoggingException with a Message.
        /// </summary>
        [Test]
        public void AddExceptionLogEntryWithExceptionWithMessage()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            string exceptionMessage = "Valid Message";

            // With a message, the operation column holds the message unchanged and the data column
            // stays NoDataMarker.
            InvalidOperationException exception = new InvalidOperationException(exceptionMessage);

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry, 
                                                                                      LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.DataLayer, EnumLogEntryType.InternalDebug, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, exceptionMessage, LogFileManager.NoDataMarker, LogFileManager.TransformForLogging(exception.ToString()))
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.DataLayer, myFilePath, false);
            this.myExpectedCreateLogFileEntry["EnumAppCode"] = EnumAppCode.DataLayer.ToString(); // the housekeeping row carries the manager's app code
            manager.AddExceptionLogEntry(EnumLogEntryType.InternalDebug, exception);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddExceptionLogEntry method with a
        /// Non-SyleliaLoggingException with a Message containing Log Entry forbidden characters.
        /// </summary>
        [Test]
        public void AddExceptionLogEntryWithExceptionWithMessageContainingForbiddenCharacters()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            // The exception message goes into the operation column and is cleaned like any other
            // text. The last column holds the whole exception text passed through
            // TransformForLogging.
            string exceptionMessage = "This is a Bar | Character. This is a CRLF\r\nPair.";

            InvalidOperationException exception = new InvalidOperationException(exceptionMessage);

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry, 
                                                                                      LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.DataLayer, EnumLogEntryType.InternalDebug, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, "This is a Bar ¦ Character. This is a CRLF Pair.", LogFileManager.NoDataMarker, LogFileManager.TransformForLogging(exception.ToString()))
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.DataLayer, myFilePath, false);
            this.myExpectedCreateLogFileEntry["EnumAppCode"] = EnumAppCode.DataLayer.ToString(); // the housekeeping row carries the manager's app code
            // The row's last column is built with the same TransformForLogging, so it must give
            // the same output for the same exception text.
            manager.AddExceptionLogEntry(EnumLogEntryType.InternalDebug, exception);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager AddExceptionLogEntry method with a
        /// SyleliaException with a Custom Error Code.
        /// </summary>
        [Test]
        public void AddExceptionLogEntryWithSreException()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            string exceptionMessage = "Valid Message";

            // An SyleliaException is logged like any other non-logging exception: the message goes in
            // the operation column and the transformed exception text goes in the last column.
            SyleliaException exception = new SyleliaException(exceptionMessage, EnumErrorCode.ObjectNotInitialized);

            //// Expected Output
            IEnumerable<IDictionary<string, string>> expectedLogEntries = new List<IDictionary<string, string>>
                                                                                  {
                                                                                      this.myExpectedCreateLogFileEntry, 
                                                                                      LoggingTestUtility.CreateSyleliaAppLog2LogEntry(EnumAppCode.DataLayer, EnumLogEntryType.InternalDebug, LogFileManager.NoDataMarker, LogFileManager.NoDataMarker, exceptionMessage, LogFileManager.NoDataMarker, LogFileManager.TransformForLogging(exception.ToString()))
                                                                                  };

            //// Create a log file and flush to file when buffer is full.
            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.DataLayer, myFilePath, false);
            this.myExpectedCreateLogFileEntry["EnumAppCode"] = EnumAppCode.DataLayer.ToString(); // the housekeeping row carries the manager's app code
            manager.AddExceptionLogEntry(EnumLogEntryType.InternalDebug, exception);

            LoggingTestUtility.AssertLogFileContents(myFilePath, this.myFileName, expectedLogEntries);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }
        #endregion

        #region Test SetCustomerAccount

        /// <summary>
        /// Test the LogFileManager SetCustomerAccount method with a Null text 
        /// argument.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "customerAccount", MatchType = MessageMatch.Contains)]
        public void SetCustomerAccountWithNullText()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Null account must throw an SyleliaLoggingException whose message names
            // "customerAccount".
            manager.SetCustomerAccount(null);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager SetCustomerAccount method with an Empty text 
        /// argument.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "customerAccount", MatchType = MessageMatch.Contains)]
        public void SetCustomerAccountWithEmptyText()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Empty account is rejected too, so clearing the account goes through
            // ClearCustomerAccount, not an empty value.
            manager.SetCustomerAccount(string.Empty);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager SetCustomerAccount method with an White Space 
        /// text argument.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "customerAccount", MatchType = MessageMatch.Contains)]
        public void SetCustomerAccountWithWhiteSpaceText()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            string text = " ";

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Whitespace-only account is rejected as well.
            manager.SetCustomerAccount(text);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }
        #endregion

        #region Test SetUserName

        /// <summary>
        /// Test the LogFileManager SetUserName method with a Null text 
        /// argument.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "userName", MatchType = MessageMatch.Contains)]
        public void SetUserNameWithNullText()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Null user name must throw an SyleliaLoggingException whose message names "userName".
            manager.SetUserName(null);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager SetUserName method with an Empty text 
        /// argument.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "userName", MatchType = MessageMatch.Contains)]
        public void SetUserNameWithEmptyText()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Empty user name is rejected, so ClearUserName is the only way to blank the column.
            manager.SetUserName(string.Empty);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager SetUserName method with an White Space text 
        /// argument.
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaLoggingException), ExpectedMessage = "userName", MatchType = MessageMatch.Contains)]
        public void SetUserNameWithWhiteSpaceText()
        {
            // Ensure File Does Not exist
            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);

            string text = " ";

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);
            // Whitespace-only user name is rejected as well.
            manager.SetUserName(text);

            LoggingTestUtility.DeleteFile(this.myAbsoluteFileName);
        }
        #endregion

        #region Test ClearExpiredLogFiles

        /// <summary>
        /// Test the LogFileManager ClearExpiredLogFiles method with an expiry period less
        /// than zero.
        /// </summary>
        [Test]
        public void ClearExpiredLogFilesWithNegativeExpiryPeriod()
        {
            // The seeded file has the same name as today's log, so the constructor opens an
            // existing file rather than creating a new one.
            LoggingTestUtility.CreateDirectoryAndFile(this.myAbsoluteFilePath, this.myFileName, 3);

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);

            // The count is taken after the constructor has run, so it includes today's log file as
            // well as the seeded ones.
            int totalFiles = LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath);

            // A negative period returns zero and deletes nothing, so the directory count before
            // and after must match.
            Assert.AreEqual(0, manager.ClearExpiredLogFiles(-1));

            Assert.AreEqual(totalFiles, LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath));

            LoggingTestUtility.DeleteDirectory(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager ClearExpiredLogFiles method with an expiry period equal
        /// to zero.
        /// </summary>
        [Test]
        public void ClearExpiredLogFilesWithZeroExpiryPeriod()
        {
            // Three files are seeded with third arguments 1, 2 and 3. The counts in the tests
            // below step down by one per day, so each file's third argument sets the age at which
            // it expires.
            LoggingTestUtility.CreateDirectoryAndFile(this.myAbsoluteFilePath, "TestLog1.log", 1);
            LoggingTestUtility.CreateFile(this.myAbsoluteFilePath, "TestLog2.log", 2);
            LoggingTestUtility.CreateFile(this.myAbsoluteFilePath, "TestLog3.log", 3);

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);

            // Counted after construction: three seeded files plus today's log file.
            int totalFiles = LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath);

            // A zero period removes nothing, just like a negative one, even though every seeded
            // file is older than zero days. Only a period of one or more deletes anything.
            Assert.AreEqual(0, manager.ClearExpiredLogFiles(0));

            Assert.AreEqual(totalFiles, LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath));

            LoggingTestUtility.DeleteDirectory(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager ClearExpiredLogFiles method with an expiry period of
        /// one day.
        /// </summary>
        [Test]
        public void ClearExpiredLogFilesWith1DayExpiryPeriod()
        {
            LoggingTestUtility.CreateDirectoryAndFile(this.myAbsoluteFilePath, "TestLog1.log", 1);
            LoggingTestUtility.CreateFile(this.myAbsoluteFilePath, "TestLog2.log", 2);
            LoggingTestUtility.CreateFile(this.myAbsoluteFilePath, "TestLog3.log", 3);

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);

            // Counted after construction: three seeded files plus today's log file, so 4 here.
            int totalFiles = LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath);

            // Expiry of one day removes all three seeded files but keeps today's log, which the
            // constructor created: 4 files counted, 3 removed, 1 left.
            Assert.AreEqual(3, manager.ClearExpiredLogFiles(1));

            Assert.AreEqual(totalFiles - 3, LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath));

            LoggingTestUtility.DeleteDirectory(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager ClearExpiredLogFiles method with an expiry period of
        /// two day.
        /// </summary>
        [Test]
        public void ClearExpiredLogFilesWith2DayExpiryPeriod()
        {
            LoggingTestUtility.CreateDirectoryAndFile(this.myAbsoluteFilePath, "TestLog1.log", 1);
            LoggingTestUtility.CreateFile(this.myAbsoluteFilePath, "TestLog2.log", 2);
            LoggingTestUtility.CreateFile(this.myAbsoluteFilePath, "TestLog3.log", 3);

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);

            // Counted after construction, so today's log is part of totalFiles and must survive
            // the purge.
            int totalFiles = LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath);

            // Expiry of two days removes two of the three seeded files, those created with 2 and
            // 3, and keeps the one created with 1 and today's log: 4 files counted, 2 removed.
            Assert.AreEqual(2, manager.ClearExpiredLogFiles(2));

            Assert.AreEqual(totalFiles - 2, LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath));

            LoggingTestUtility.DeleteDirectory(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager ClearExpiredLogFiles method with an expiry period of
        /// three day.
        /// </summary>
        [Test]
        public void ClearExpiredLogFilesWith3DayExpiryPeriod()
        {
            LoggingTestUtility.CreateDirectoryAndFile(this.myAbsoluteFilePath, "TestLog1.log", 1);
            LoggingTestUtility.CreateFile(this.myAbsoluteFilePath, "TestLog2.log", 2);
            LoggingTestUtility.CreateFile(this.myAbsoluteFilePath, "TestLog3.log", 3);

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);

            // Counted after construction, so today's log file is part of the total.
            int totalFiles = LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath);

            // Expiry of three days removes only the file created with 3. A file goes once its
            // third argument is at least the expiry period.
            Assert.AreEqual(1, manager.ClearExpiredLogFiles(3));

            Assert.AreEqual(totalFiles - 1, LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath));

            LoggingTestUtility.DeleteDirectory(this.myAbsoluteFileName);
        }

        /// <summary>
        /// Test the LogFileManager ClearExpiredLogFiles method with an expiry period of
        /// four day.
        /// </summary>
        [Test]
        public void ClearExpiredLogFilesWith4DayExpiryPeriod()
        {
            LoggingTestUtility.CreateDirectoryAndFile(this.myAbsoluteFilePath, "TestLog1.log", 1);
            LoggingTestUtility.CreateFile(this.myAbsoluteFilePath, "TestLog2.log", 2);
            LoggingTestUtility.CreateFile(this.myAbsoluteFilePath, "TestLog3.log", 3);

            LogFileManager manager = new LogFileManager(EnumLogFormat.SreAppLog2, EnumAppCode.Undefined, myFilePath, false);

            // Counted after construction, so today's log file is part of the total.
            int totalFiles = LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath);

            // Expiry of four days is past every seeded file, so nothing is removed and the count
            // is unchanged.
            Assert.AreEqual(0, manager.ClearExpiredLogFiles(4));

            Assert.AreEqual(totalFiles, LoggingTestUtility.GetDirectoryFileCount(this.myAbsoluteFilePath));

            LoggingTestUtility.DeleteDirectory(this.myAbsoluteFileName);
        } 
        #endregion
    }
}
