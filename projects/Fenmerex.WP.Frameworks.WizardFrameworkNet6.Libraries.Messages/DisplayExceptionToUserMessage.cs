/*
 * Turns an exception into what a user is shown (a category, a formatted error code, a friendly
 * message and a suggested fix) and writes a log entry for it as the message is built. The
 * constructor creates a file logger and stores the application code, then ParseException picks one
 * handler by exception type, testing the exception itself first and, for other types, its direct
 * inner exception. The SRE handlers set only the category and share one method that prefers texts
 * carried on the exception and otherwise looks them up in the two code-keyed tables. Every handler
 * builds ErrorCode from the application code byte and an error byte.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Common.Services.Libraries.Logger;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class DisplayExceptionToUserMessage : IDisplayExceptionToUserMessage
    {

        /// <summary>
        /// Fallback texts keyed by the error code, used when an SRE exception
        /// carries no strings of its own.
        /// </summary>
        private Dictionary<int, string> UserFriendlyErrors =
        new Dictionary<int, string>
        {
            {0x00, WPResources.WPFriendlyError0x00},
            {0x01, WPResources.WPFriendlyError0x01},
            {0x02, WPResources.WPFriendlyError0x02},
            {0x03, WPResources.WPFriendlyError0x03},
            {0x04, WPResources.WPFriendlyError0x04},
            {0x05, WPResources.WPFriendlyError0x05},
            {0x06, WPResources.WPFriendlyError0x06},
            {0x07, WPResources.WPFriendlyError0x07},
            {0x08, WPResources.WPFriendlyError0x08},
            {0x09, WPResources.WPFriendlyError0x09},
            {0x0A, WPResources.WPFriendlyError0x0A},
            {0x0B, WPResources.WPFriendlyError0x0B},
            {0x0C, WPResources.WPFriendlyError0x0C},
            {0x0D, WPResources.WPFriendlyError0x0D},
            {0x0E, WPResources.WPFriendlyError0x0E},
            {0x0F, WPResources.WPFriendlyError0x0F},
            {0x10, WPResources.WPFriendlyError0x10},
            {0x11, WPResources.WPFriendlyError0x11},
            {0x12, WPResources.WPFriendlyError0x12},
            {0x13, WPResources.WPFriendlyError0x13},
            {0x14, WPResources.WPFriendlyError0x14},
            {0x15, WPResources.WPFriendlyError0x15},
            {0x16, WPResources.WPFriendlyError0x16},
            {0x17, WPResources.WPFriendlyError0x17},
            {0x18, WPResources.WPFriendlyError0x18},
            {0x19, WPResources.WPFriendlyError0x19},
            {0x1A, WPResources.WPFriendlyError0x1A},
            {0x1B, WPResources.WPFriendlyError0x1B},
            {0x20, WPResources.WPFriendlyError0x20},
            {0x21, WPResources.WPFriendlyError0x21},
            {0x22, WPResources.WPFriendlyError0x22},
            {0x24, WPResources.WPFriendlyError0x24},
            {0x25, WPResources.WPFriendlyError0x25},
            {0x26, WPResources.WPFriendlyError0x26},
            {0x27, WPResources.WPFriendlyError0x27},
            {0x28, WPResources.WPFriendlyError0x28},
            {0x29, WPResources.WPFriendlyError0x29},
            {0x30, WPResources.WPFriendlyError0x30},
            {0x40, Utils.Translate("WPFriendlyError0x40")},
            {0x41, Utils.Translate("WPFriendlyError0x41")},
            {0x50, WPResources.WPFriendlyError0x50},
            {0x51, WPResources.WPFriendlyError0x51},
            {0x60, WPResources.WPFriendlyError0x60},
            {0x61, WPResources.WPFriendlyError0x61},
            {0x90, WPResources.WPFriendlyError0x90},
            {0x91, WPResources.WPFriendlyError0x91},
            {0x92, WPResources.WPFriendlyError0x92},
            {0x93, WPResources.WPFriendlyError0x93},
            {0xA0, Utils.Translate("WPFriendlyError0xA0")},
            {0xBA, Utils.Translate("WPFriendlyError0xBA")},
            {0xBC, Utils.Translate("WPFriendlyError0xBC")},
            {0xC1, WPResources.WPFriendlyError0xC1},
            {0xC2, Utils.Translate("WPFriendlyError0xC2")},
            {0xD0, WPResources.WPFriendlyError0xD0},
            {0xD1, WPResources.WPFriendlyError0xD1},
            {0xDF, WPResources.WPFriendlyError0xDF},
            {0xE0, WPResources.WPFriendlyError0xE0},
            {0xE1, WPResources.WPFriendlyError0xE1},
            {0xE2, WPResources.WPFriendlyError0xE2},
            {0xE3, WPResources.WPFriendlyError0xE3},
            {0xE4, WPResources.WPFriendlyError0xE4},
            {0xEF, WPResources.WPFriendlyError0xEF},
            {0xF0, WPResources.WPFriendlyError0xF0},
            {0xF1, WPResources.WPFriendlyError0xF1},
            {0xF2, WPResources.WPFriendlyError0xF2},
            {0xF3, WPResources.WPFriendlyError0xF3},
            {0xFD, WPResources.WPFriendlyError0xFD},
            {0xFE, WPResources.WPFriendlyError0xFE},
            {0xFF, WPResources.WPFriendlyError0xFF}
        };

        /// <summary>
        /// Must hold the same keys as UserFriendlyErrors, because both are looked up with the same
        /// code.
        /// </summary>
        private Dictionary<int, string> HelpMessages =
        new Dictionary<int, string>
        {
            {0x00, WPResources.WPErrorSolution0x00},
            {0x01, WPResources.WPErrorSolution0x01},
            {0x02, WPResources.WPErrorSolution0x02},
            {0x03, WPResources.WPErrorSolution0x03},
            {0x04, WPResources.WPErrorSolution0x04},
            {0x05, WPResources.WPErrorSolution0x05},
            {0x06, WPResources.WPErrorSolution0x06},
            {0x07, WPResources.WPErrorSolution0x07},
            {0x08, WPResources.WPErrorSolution0x08},
            {0x09, WPResources.WPErrorSolution0x09},
            {0x0A, WPResources.WPErrorSolution0x0A},
            {0x0B, WPResources.WPErrorSolution0x0B},
            {0x0C, WPResources.WPErrorSolution0x0C},
            {0x0D, WPResources.WPErrorSolution0x0D},
            {0x0E, WPResources.WPErrorSolution0x0E},
            {0x0F, WPResources.WPErrorSolution0x0F},
            {0x10, WPResources.WPErrorSolution0x10},
            {0x11, WPResources.WPErrorSolution0x11},
            {0x12, WPResources.WPErrorSolution0x12},
            {0x13, WPResources.WPErrorSolution0x13},
            {0x14, WPResources.WPErrorSolution0x14},
            {0x15, WPResources.WPErrorSolution0x15},
            {0x16, WPResources.WPErrorSolution0x16},
            {0x17, WPResources.WPErrorSolution0x17},
            {0x18, WPResources.WPErrorSolution0x18},
            {0x19, WPResources.WPErrorSolution0x19},
            {0x1A, WPResources.WPErrorSolution0x1A},
            {0x1B, WPResources.WPErrorSolution0x1B},
            {0x20, WPResources.WPErrorSolution0x20},
            {0x21, WPResources.WPErrorSolution0x21},
            {0x22, WPResources.WPErrorSolution0x22},
            {0x24, WPResources.WPErrorSolution0x24},
            {0x25, WPResources.WPErrorSolution0x25},
            {0x26, WPResources.WPErrorSolution0x26},
            {0x27, WPResources.WPErrorSolution0x27},
            {0x28, WPResources.WPErrorSolution0x28},
            {0x29, WPResources.WPErrorSolution0x29},
            {0x30, WPResources.WPErrorSolution0x30},
            {0x40, Utils.Translate("WPErrorSolution0x40")},
            {0x41, Utils.Translate("WPErrorSolution0x41")},
            {0x50, WPResources.WPErrorSolution0x50},
            {0x51, WPResources.WPErrorSolution0x51},
            {0x60, WPResources.WPErrorSolution0x60},
            {0x61, WPResources.WPErrorSolution0x61},
            {0x90, WPResources.WPErrorSolution0x90},
            {0x91, WPResources.WPErrorSolution0x91},
            {0x92, WPResources.WPErrorSolution0x92},
            {0x93, WPResources.WPErrorSolution0x93},
            {0xA0, Utils.Translate("WPErrorSolution0xA0")},
            {0xBA, Utils.Translate("WPErrorSolution0xBA")},
            {0xBC, Utils.Translate("WPErrorSolution0xBC")},
            {0xC1, WPResources.WPErrorSolution0xC1},
            {0xC2, Utils.Translate("WPErrorSolution0xC2")},
            {0xD0, WPResources.WPErrorSolution0xD0},
            {0xD1, WPResources.WPErrorSolution0xD1},
            {0xDF, WPResources.WPErrorSolution0xDF},
            {0xE0, WPResources.WPErrorSolution0xE0},
            {0xE1, WPResources.WPErrorSolution0xE1},
            {0xE2, WPResources.WPErrorSolution0xE2},
            {0xE3, WPResources.WPErrorSolution0xE3},
            {0xE4, WPResources.WPErrorSolution0xE4},
            {0xEF, WPResources.WPErrorSolution0xEF},
            {0xF0, WPResources.WPErrorSolution0xF0},
            {0xF1, WPResources.WPErrorSolution0xF1},
            {0xF2, WPResources.WPErrorSolution0xF2},
            {0xF3, WPResources.WPErrorSolution0xF3},
            {0xFD, WPResources.WPErrorSolution0xFD},
            {0xFE, WPResources.WPErrorSolution0xFE},
            {0xFF, WPResources.WPErrorSolution0xFF}
        };

        /// <summary>
        /// Application code as one byte; FormatErrorCode makes it the first two hex digits of every
        /// ErrorCode.
        /// </summary>
        private readonly byte _appCode;
        /// <summary>
        /// Created per message in the constructor with text format and the given folder, and used
        /// there once to write the exception entry.
        /// </summary>
        LogFileManager _logFileManager;

        /// <summary>
        /// Passes an empty fingerprint, so the log line gets no Fingerprint part, and a fixed log
        /// folder.
        /// </summary>
        public DisplayExceptionToUserMessage(Exception ex, EnumAppCode appCode)
            : this(ex, appCode, string.Empty, @"C:\Your Documents\OptimoErrorLogs\")
        {
        }

        /// <summary>
        /// As above, with the station's fingerprint added to the log entry and the log kept in logFolder.
        /// </summary>
        public DisplayExceptionToUserMessage(Exception ex, EnumAppCode appCode, string fingerprint, string logFolder)
        {
            _logFileManager = new LogFileManager(EnumLogFormat.TextFormat, appCode, logFolder, true);
            // Must be assigned before ParseException, because FormatErrorCode reads _appCode; run
            // the other way round, every code would start with the byte default 00.
            _appCode = (byte)appCode;
            // Sets Category and ErrorCode, which the log line below reads; types with no specific
            // handler get the application-error values with error byte FF.
            ParseException(ex);

            //Log text files with .Net Exceptions
            var logData = "Category = " + Category
                          + " | App Code = " + ErrorCode
                          + " | Source = " + ex.Source
                          + " | Target = " + ex.TargetSite
                          + " | Message = " + ex.Message;
            // Null and empty both skip the fingerprint; the "App Code" part carries the whole
            // ErrorCode string, label included, e.g. "<code label> : 0x031B".
            if (!string.IsNullOrEmpty(fingerprint))
                logData += " | Fingerprint = " + fingerprint;
            // The exception itself goes along with the composed line, logged as an Error entry.
            _logFileManager.AddNewExceptionLogEntry(EnumLogEntryType.Error, ex, logData);
        }

        /// <summary>
        /// Settable flag that starts false; nothing in this class reads or sets it.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Category holds a resource text naming the kind of failure; ErrorCode holds "&lt;code
        /// label&gt; : 0x" followed by four hex digits.
        /// </summary>
        public string Category { get; private set; }
        public string ErrorCode { get; private set; }
        /// <summary>
        /// SuggestedHelpMessage and UserFriendlyErrorMessage come either from the exception itself
        /// or from the code tables, depending on the handler.
        /// </summary>
        public string SuggestedHelpMessage { get; private set; }
        public string UserFriendlyErrorMessage { get; private set; }

        /// <summary>
        /// Only the exception and its direct inner exception are examined; an SRE or SQL exception
        /// nested two levels deep is reported as a plain application error.
        /// </summary>
        private void ParseException(Exception ex)
        {
            // For a null exception no handler runs, so all four text properties stay null.
            if (ex != null)
            {
                // Derived SRE types are tested before SyleliaException, so each gets its own category;
                // moving the SyleliaException test up would hide them.
                if (ex is SyleliaFirmwareException)
                    ParseFirmwareException((SyleliaFirmwareException)ex);
                else if (ex is SyleliaCommunicationException)
                    ParseCommsException((SyleliaCommunicationException)ex);
                else if (ex is SyleliaNetworkException)
                    ParseNetworkException((SyleliaNetworkException)ex);
                else if (ex is SyleliaWebServiceException)
                    ParseWebServiceException((SyleliaWebServiceException)ex);
                else if (ex is SyleliaNoCardException)
                    ParseNoCardException((SyleliaNoCardException)ex);
                else if (ex is SyleliaException)
                    ParseSreException((SyleliaException)ex);
                else if (ex is SqlException)
                    ParseSqlException((SqlException)ex);
                else
                {
                    // Reached only when the outer type matched none of the tests above; e.g. an
                    // InvalidOperationException wrapping a SqlException is reported as a database
                    // error, while a null or unrecognised InnerException fails every test and ends
                    // in ParseApplicationException.
                    if (ex.InnerException is SyleliaFirmwareException)
                        ParseFirmwareException((SyleliaFirmwareException)ex.InnerException);
                    else if (ex.InnerException is SyleliaNetworkException)
                        ParseNetworkException((SyleliaNetworkException)ex.InnerException);
                    else if (ex.InnerException is SyleliaNoCardException)
                        ParseNoCardException((SyleliaNoCardException)ex.InnerException);
                    else if (ex.InnerException is SyleliaCommunicationException)
                        ParseCommsException((SyleliaCommunicationException)ex.InnerException);
                    else if (ex.InnerException is SyleliaException)
                        ParseSreException((SyleliaException)ex.InnerException);
                    else if (ex.InnerException is SqlException)
                        ParseSqlException((SqlException)ex.InnerException);
                    else
                        ParseApplicationException(ex);
                }
            }
        }

        /// <summary>
        /// This and the next four handlers set only Category and leave code and texts to the shared
        /// SRE method, so the category is all that differs between SRE subtypes.
        /// </summary>
        private void ParseFirmwareException(SyleliaFirmwareException sreFex)
        {
            Category = WPResources.WPFirmwareError;
            ParseDetailsFromSreExceptionAndDerivatives(sreFex);
        }

        private void ParseCommsException(SyleliaCommunicationException sreCex)
        {
            Category = WPResources.CommunicationErr;
            ParseDetailsFromSreExceptionAndDerivatives(sreCex);
        }

        private void ParseNetworkException(SyleliaNetworkException sreNetworkException)
        {
            Category = WPResources.NetworkError;
            ParseDetailsFromSreExceptionAndDerivatives(sreNetworkException);
        }

        private void ParseNoCardException(SyleliaNoCardException sreNoCardException)
        {
            Category = WPResources.WPNoCardError;
            ParseDetailsFromSreExceptionAndDerivatives(sreNoCardException);
        }

        private void ParseWebServiceException(SyleliaWebServiceException sreWebServiceException)
        {
            Category = WPResources.NoCardError;
            ParseDetailsFromSreExceptionAndDerivatives(sreWebServiceException);
        }

        /// <summary>
        /// The error byte comes from DetermineSqlErrorCode, not the exception, and both user texts
        /// are the same DatabaseErr resource as the category, so the code tables are not used; e.g.
        /// Number 53 yields the WPSQLServerNotPresent byte.
        /// </summary>
        private void ParseSqlException(SqlException sqlEx)
        {
            Category = WPResources.DatabaseErr;
            var code = DetermineSqlErrorCode(sqlEx);
            // string.Format joins the resource label and the four-digit code with " : ".
            ErrorCode = string.Format("{0} : {1}", WPResources.WPErrorCode, FormatErrorCode(_appCode, (byte)code));
            UserFriendlyErrorMessage = WPResources.DatabaseErr;
            SuggestedHelpMessage = WPResources.DatabaseErr;
        }

        /// <summary>
        /// Only the two database-absence codes get the database category; every other SRE code,
        /// WPUnknownDatabaseError included, is categorised as an application error.
        /// </summary>
        private void ParseSreException(SyleliaException sreEx)
        {
            switch (sreEx.ErrorCode)
            {
                case EnumErrorCode.WPSQLServerNotPresent:
                case EnumErrorCode.WPDatabaseNotPresent:
                    Category = WPResources.DatabaseErr;
                    break;
                default:
                    Category = WPResources.ApplicationErr;
                    break;
            }
            // Runs after the switch so the category chosen here stays, while code and texts are
            // filled in the same way as for the derived SRE types.
            ParseDetailsFromSreExceptionAndDerivatives(sreEx);
        }

        /// <summary>
        /// Shared by every SRE handler and fills ErrorCode, UserFriendlyErrorMessage and
        /// SuggestedHelpMessage but never Category, so callers must set that themselves.
        /// </summary>
        private void ParseDetailsFromSreExceptionAndDerivatives(SyleliaException sreEx)
        {
            // The byte cast keeps only the low byte of the error code in the default unchecked
            // context, so a code of 0x123 would display as ...23 while the table lookup below uses
            // the whole value.
            ErrorCode = string.Format("{0} : {1}", WPResources.WPErrorCode, FormatErrorCode(_appCode, (byte)sreEx.ErrorCode));
            // When ErrorStringsAvailable is true both texts are taken from the exception as they
            // are, even if empty; the tables are consulted only when it is false.
            if (sreEx.ErrorStringsAvailable)
            {
                UserFriendlyErrorMessage = sreEx.FriendlyDescription;
                SuggestedHelpMessage = sreEx.SuggestedResolution;
            }
            else
            {
                // Looked up by the whole code; a code missing from the tables (as those past a byte)
                // gets their texts for an unknown error (0xFF).
                UserFriendlyErrorMessage = UserFriendlyErrors.TryGetValue((int)sreEx.ErrorCode, out var text) ? text : UserFriendlyErrors[0xFF];
                // The two lookups are independent; e.g. code 0x23 is in neither table (they jump
                // from 0x22 to 0x24), so both texts fall back to the 0xFF entries.
                SuggestedHelpMessage = HelpMessages.TryGetValue((int)sreEx.ErrorCode, out text) ? text : HelpMessages[0xFF];
            }
        }

        /// <summary>
        /// Used for any exception not recognised directly or as an inner exception; it reads the
        /// 0xFF resources directly, the same ones the tables hold under 0xFF, and reports error
        /// byte FF.
        /// </summary>
        private void ParseApplicationException(Exception ex)
        {
            Category = WPResources.ApplicationErr;
            ErrorCode = string.Format("{0} : {1}", WPResources.WPErrorCode, FormatErrorCode(_appCode, (byte)0xFF));
            UserFriendlyErrorMessage = WPResources.WPFriendlyError0xFF;
            SuggestedHelpMessage = WPResources.WPErrorSolution0xFF;
        }

        /// <summary>
        /// BitConverter.ToString on a one-byte array gives two uppercase hex digits with no dash,
        /// so appCode 3 and errCode 0x1B give "0x031B", and any pair of bytes yields exactly four
        /// digits.
        /// </summary>
        private string FormatErrorCode(byte appCode, byte errCode)
        {
            string retVal;
            try
            {
                retVal = string.Format("0x{0}{1}", BitConverter.ToString(new[] { appCode }), BitConverter.ToString(new[] { errCode }));
            }
            catch (Exception)
            {
                // Placeholder that keeps the code four characters wide if formatting throws.
                retVal = "0x----";
            }
            return retVal;
        }

        /// <summary>
        /// Maps SqlException.Number to an error code for ParseSqlException; the byte of the result
        /// becomes the second half of the displayed code.
        /// </summary>
        private EnumErrorCode DetermineSqlErrorCode(SqlException sqlEx)
        {
            switch (sqlEx.Number)
            {
                case -2:
                case 53:
                case 18456:
                    // The three numbers above are grouped as the server not being present.
                    return EnumErrorCode.WPSQLServerNotPresent;

                default:
                    // Any other number, 0 included, is reported as an unknown database error.
                    return EnumErrorCode.WPUnknownDatabaseError;
            }
        }


    }
}
