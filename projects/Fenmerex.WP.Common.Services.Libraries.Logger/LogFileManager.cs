/*
 * Writes log entries for one application to a daily file in a chosen directory, and wraps failures
 * of its public operations in SyleliaLoggingException. The constructor resolves and creates the
 * directory, builds the day's file name and a FileLogger, then logs its own start-up entry.
 * Optional user name and customer account values are set and cleared between calls, stored already
 * sanitised, and stamped into later single-line entries. AddLogEntry and AddExceptionLogEntry each
 * write one pipe-delimited line of nine fields. AddNewExceptionLogEntry writes a multi-line block
 * framed by asterisks, and ClearExpiredLogFiles deletes old .LOG files in the same directory.
 */
using System;
using System.Globalization;
using System.IO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.LoggingServices;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.Logger
{
    public class LogFileManager : ILogger
    {
        #region private consts and variables

        const string newLine = "\n";

        /// <summary>
        /// Field separator of single-line entries. TransformForLogging replaces it inside values
        /// with '¦', so a value can never add a field.
        /// </summary>
        private const char Delimiter = '|';
        /// <summary>
        /// Written in place of any absent or blank value, so every field position is filled.
        /// </summary>
        private const string NoData = "-";

        private const string LogFileExtension = ".LOG";

        /// <summary>
        /// Nine fields: format, app code, level, timestamp, customer account, user name, operation
        /// or message, data, and exception text.
        /// </summary>
        private const string LogFormat2Template = "{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}";
        /// <summary>
        /// Day-month-year, 24-hour time, then five digits of fractional second, with the literal
        /// separators quoted.
        /// </summary>
        private const string LogFormat2DateFormat = "dd'-'MM'-'yyyy HH':'mm':'ss' 'fffff";
        /// <summary>
        /// Nine values, one per line, between asterisk rules. The \n separators are replaced with
        /// Environment.NewLine before use.
        /// </summary>
        private const string LogFormat3Template = "**************************************************" +
                                                   "\n" + "{0}" + "\n" + "{1}" + "\n" + "{2}" + "\n" + "{3}" + "\n" + "{4}" + "\n" + "{5}" + "\n" +
                                                   "{6}" + "\n" + "{7}" + "\n" + "{8}" + "\n" + "**************************************************";

        private const string HouseKeeping = "HOUSE KEEPING";

        /// <summary>
        /// Number of leading characters of exception.ToString() kept as the header in
        /// AddNewExceptionLogEntry.
        /// </summary>
        private const int ExceptionHeaderLength = 34;

        private EnumLogFormat myLogFormat;
        private EnumAppCode myAppCode;
        private string myAbsolutePath;
        readonly FileLogger logger;

        /// <summary>
        /// Null means no value, and the single-line entries then write NoData. The values are
        /// stored already transformed, so they are not transformed again for each entry.
        /// </summary>
        private string myUserName = null;
        private string myCustomerAccount = null;

        #endregion

        #region Interface

        /// <summary>
        /// logType true selects the "ErrLog_" file name and false selects "AppLog_". Any failure in
        /// here, including a bad path, surfaces as SyleliaLoggingException.
        /// </summary>
        public LogFileManager(EnumLogFormat logFormat, EnumAppCode appCode, string filePath, bool logType = false)
        {
            try
            {
                myLogFormat = logFormat;
                myAppCode = appCode;
                string logFileName;
                string logFilePathName;
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    throw new ArgumentOutOfRangeException("filePath");
                }
                // GetFullPath resolves a relative path against the current directory, so the
                // stored path stays fixed even if the current directory changes later.
                myAbsolutePath = Path.GetFullPath(filePath);
                if (!Directory.Exists(myAbsolutePath))
                {
                    // FileLogger throws when the directory is missing, so it is created here
                    // first.
                    Directory.CreateDirectory(myAbsolutePath);
                }
                logFileName = GetLogFileName(logType);
                // The name from GetLogFileName contains no format items, so Format returns it
                // unchanged and ignores the date and extension arguments.
                logFilePathName = String.Format(CultureInfo.InvariantCulture, logFileName, DateTime.Today, LogFileExtension);
                // Must be assigned before the AddLogEntry call below, which appends through it.
                logger = new FileLogger(myAbsolutePath, logFilePathName);
                AddLogEntry(EnumLogEntryType.Information, HouseKeeping,
                    String.Format(CultureInfo.InvariantCulture, "Creating/opening Log File: {0}, at Directory: {1}.",
                        logFilePathName, myAbsolutePath));
            }
            catch (Exception exc)
            {
                // Wraps the ArgumentOutOfRangeException for a blank path as well as any IO error
                // from resolving or creating the directory.
                throw new SyleliaLoggingException(exc.Message, exc, EnumErrorCode.LoggingGeneralError);
            }
        }

        /// <summary>
        /// The invariant date string has the form MM/dd/yyyy followed by a time. Remove(10) keeps
        /// the ten date characters, and stripping '/' leaves eight digits, giving
        /// AppLog_MMddyyyy.LOG with the digits filled in. The name is computed only here, so a new
        /// day gets a new file only when a new manager is constructed.
        /// </summary>
        private string GetLogFileName(bool logType)
        {
            string logFile = logType ? "ErrLog_" : "AppLog_";
            string strDate = DateTime.Today.ToString(CultureInfo.InvariantCulture);
            string strDatProcessed = strDate.Remove(10);
            logFile += strDatProcessed;
            logFile += LogFileExtension;
            logFile = logFile.Replace("/", String.Empty);
            return logFile;
        }

        /// <summary>
        /// Public read-only copies of the separator and the empty-value marker used in entries.
        /// </summary>
        public static char DelimiterCharacter { get { return Delimiter; } }

        public static string NoDataMarker { get { return NoData; } }

        /// <summary>
        /// Blank input throws, wrapped; use ClearUserName to remove the value. The name appears in
        /// single-line entries until cleared, but the multi-line exception block omits it.
        /// </summary>
        public void SetUserName(string userName)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(userName))
                {
                    throw new ArgumentOutOfRangeException("userName");
                }
                myUserName = TransformForLogging(userName);
            }
            catch (Exception exc)
            {
                throw new SyleliaLoggingException(exc.Message, exc, EnumErrorCode.LoggingGeneralError);
            }
        }

        public void ClearUserName()
        {
            myUserName = null;
        }

        /// <summary>
        /// Same rules as SetUserName: blank input throws, and the stored value is already
        /// transformed.
        /// </summary>
        public void SetCustomerAccount(string customerAccount)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(customerAccount))
                {
                    throw new ArgumentOutOfRangeException("customerAccount");
                }
                myCustomerAccount = TransformForLogging(customerAccount);
            }
            catch (Exception exc)
            {
                throw new SyleliaLoggingException(exc.Message, exc, EnumErrorCode.LoggingGeneralError);
            }
        }

        public void ClearCustomerAccount()
        {
            myCustomerAccount = null;
        }

        /// <summary>
        /// The operation is required, and blank data becomes NoData. The ninth field is always
        /// NoData here, so these lines have the same field count as exception lines.
        /// </summary>
        public void AddLogEntry(EnumLogEntryType loggingLevel, string operation, string data = null)
        {
            try
            {
                string transformedCustomerAccount;
                string transformedUserName;
                string transformedData;
                string transformedOperation;
                string logEntry;

                if (string.IsNullOrWhiteSpace(operation))
                {
                    throw new ArgumentOutOfRangeException("operation");
                }
                transformedCustomerAccount = myCustomerAccount ?? NoData;
                transformedUserName = myUserName ?? NoData;
                // Checked before transforming because TransformForLogging throws on blank text.
                transformedData = string.IsNullOrWhiteSpace(data) ? NoData : TransformForLogging(data);
                transformedOperation = TransformForLogging(operation);
                logEntry = String.Format(CultureInfo.InvariantCulture, LogFormat2Template,
                    myLogFormat, myAppCode, loggingLevel,
                    DateTime.Now.ToString(LogFormat2DateFormat, CultureInfo.InvariantCulture),
                    transformedCustomerAccount,
                    transformedUserName,
                    transformedOperation,
                    transformedData,
                    NoData
                    );
                // Only one thread using this instance has the file open at a time.
                lock (this)
                {
                    logger.Append(logEntry);
                }
            }
            catch (Exception exc)
            {
                throw new SyleliaLoggingException(exc.Message, exc, EnumErrorCode.LoggingGeneralError);
            }
        }

        /// <summary>
        /// Does nothing for null or for a SyleliaLoggingException, the type this class wraps its
        /// own failures in, so a logging failure passed back in is not written again. The message
        /// fills the operation field and the data field is NoData. The full exception.ToString(),
        /// flattened to one line, fills the ninth field.
        /// </summary>
        public void AddExceptionLogEntry(EnumLogEntryType loggingLevel, Exception exception)
        {
            try
            {
                string transformedCustomerAccount;
                string transformedUserName;
                string transformedMessage;
                string transformedMessage1;
                string logEntry;

                if (exception == null)
                {
                    return;
                }
                if (exception is SyleliaLoggingException)
                {
                    return;
                }
                transformedCustomerAccount = myCustomerAccount ?? NoData;
                transformedUserName = myUserName ?? NoData;
                transformedMessage = string.IsNullOrWhiteSpace(exception.Message) ? NoData : TransformForLogging(exception.Message);
                transformedMessage1 = TransformForLogging(exception.ToString());
                logEntry = String.Format(CultureInfo.InvariantCulture, LogFormat2Template,
                   myLogFormat, myAppCode, loggingLevel,
                   DateTime.Now.ToString(LogFormat2DateFormat),
                   transformedCustomerAccount,
                   transformedUserName,
                   transformedMessage,
                   NoData,
                   transformedMessage1
                   );
                lock (this)
                {
                    logger.Append(logEntry);
                }
            }
            catch (Exception exc)
            {
                throw new SyleliaLoggingException(exc.Message, exc, EnumErrorCode.LoggingGeneralError);
            }

        }

        /// <summary>
        /// Writes a block in this order: format, app code, level, timestamp, message, supporting
        /// data, source, header, stack trace. Each value is flattened to one line, while the
        /// template supplies the line breaks. The skip rules match AddExceptionLogEntry.
        /// </summary>
        public void AddNewExceptionLogEntry(EnumLogEntryType loggingLevel, Exception exception,
            object supportingData = null)
        {
            try
            {
                string transformedMessage;
                string transformedMessage1;
                string transformedMessage2;
                string transformedMessage3;
                string logEntry;

                if (exception == null)
                {
                    return;
                }
                if (exception is SyleliaLoggingException)
                {
                    return;
                }
                string exceptionText = exception.ToString();
                // Math.Min keeps Substring in range when the text is shorter than the header
                // length; for example, a 20-character text is kept whole.
                string exceptionHeader = exceptionText.Substring(0, Math.Min(ExceptionHeaderLength, exceptionText.Length));
                transformedMessage = string.IsNullOrWhiteSpace(exception.Message) ? NoData : TransformForLogging(exception.Message);
                transformedMessage1 = string.IsNullOrWhiteSpace(exception.Source) ? NoData : TransformForLogging(exception.Source);
                transformedMessage2 = string.IsNullOrWhiteSpace(exceptionHeader) ? NoData : TransformForLogging(exceptionHeader);
                // StackTrace is null for an exception that was never thrown, which gives NoData.
                transformedMessage3 = string.IsNullOrWhiteSpace(exception.StackTrace) ? NoData : TransformForLogging(exception.StackTrace.ToString(CultureInfo.InvariantCulture));
                // A null object, or one whose ToString() is blank, gives NoData.
                var transformedMessageData = supportingData == null || string.IsNullOrWhiteSpace(supportingData.ToString()) ? NoData : TransformForLogging(supportingData.ToString());

                logEntry = String.Format(CultureInfo.InvariantCulture, LogFormat3Template.Replace("\n", Environment.NewLine),
                   myLogFormat, myAppCode, loggingLevel,
                   DateTime.Now.ToString(LogFormat2DateFormat),
                   transformedMessage,
                   transformedMessageData,
                   transformedMessage1,
                   transformedMessage2,
                   transformedMessage3
                   );
                lock (this)
                {
                    logger.Append(logEntry);
                }
            }
            catch (Exception exc)
            {
                throw new SyleliaLoggingException(exc.Message, exc, EnumErrorCode.LoggingGeneralError);
            }

        }

        /// <summary>
        /// Writes a housekeeping entry first, even for a non-positive count, which then returns 0
        /// without deleting anything. It deletes files directly in the log directory ending in
        /// .LOG, in any letter case, whose last access time plus the given days is at or before
        /// now. For example, with 7 days, a file last accessed 10 days ago expired 3 days ago and
        /// is removed, while one accessed 5 days ago stays. A failing delete stops the loop and
        /// throws, so no count is returned.
        /// </summary>
        public int ClearExpiredLogFiles(int fileExpiryInDays)
        {
            try
            {
                int result = 0;
                AddLogEntry(EnumLogEntryType.Information, HouseKeeping,
                    string.Format(CultureInfo.InvariantCulture, "Removing log files over {0} day(s) old",
                        fileExpiryInDays));
                if (fileExpiryInDays <= 0)
                {
                    return result;
                }
                if (!Directory.Exists(myAbsolutePath))
                {
                    return result;
                }
                string[] files = Array.FindAll(Directory.GetFiles(myAbsolutePath), f => f.EndsWith(LogFileExtension, StringComparison.OrdinalIgnoreCase));
                for (int i = 0; i < files.Length; i++)
                {
                    string filename = files[i];
                    DateTime expiryDate = File.GetLastAccessTime(filename).AddDays(fileExpiryInDays);
                    if (expiryDate <= DateTime.Now)
                    {
                        File.Delete(filename);
                        result++;
                    }
                }
                return result;
            }
            catch (Exception exc)
            {
                throw new SyleliaLoggingException(exc.Message, exc, EnumErrorCode.LoggingGeneralError);
            }
        }

        /// <summary>
        /// Fits a value into one field of one line: '|' becomes '¦', then CRLF and the platform
        /// newline become single spaces. For example, "a|b\r\nc" becomes "a¦b c". Blank input
        /// throws, so callers check for blanks first.
        /// </summary>
        internal static string TransformForLogging(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new ArgumentOutOfRangeException("text");
            }

            text = text.Replace(Delimiter, '¦');
            return text.Replace("\r\n", " ").Replace(Environment.NewLine, " ");
        }

        #endregion
    }
}
