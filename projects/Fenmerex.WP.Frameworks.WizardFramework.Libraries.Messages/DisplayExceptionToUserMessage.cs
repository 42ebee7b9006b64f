/*
 * Turns an exception into the texts a wizard shows the user and writes the exception to the error
 * log, all within the constructor. The constructor first lets ParseException pick one parse method
 * by the exception's type, or by its direct inner exception's type. That method fills Category,
 * ErrorCode and the two texts. The log line is then built from Category and ErrorCode, so parsing
 * has to come first. The texts come either from the exception itself or from two tables keyed by
 * error code. The shown code joins the application code and the error code as hex bytes.
 */
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    using System;
    using System.Collections.Generic;
    using Fenmerex.WP.Common.Services.Libraries.Logger;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
    using Fenmerex.WP.Resources;
    using Fenmerex.WP.Resources.Properties;

    /// <summary>
    /// Both text tables are instance fields, so each message builds them again and reads every
    /// resource and translation when it is constructed. A duplicate key added to either initializer
    /// makes Add throw ArgumentException, and then every construction of this message fails. Keys
    /// are not contiguous: there are gaps such as 0x1A to 0x1F and 0x23, and codes missing from a
    /// table fall back to the 0xFF entry.
    /// </summary>
    public sealed class DisplayExceptionToUserMessage : IDisplayExceptionToUserMessage
    {
        /// <summary>
        /// Application code as a byte. It supplies the first two hex digits of every code shown to
        /// the user.
        /// </summary>
        private readonly byte _appCode;

        /// <summary>
        /// The Log/Error File Manager 
        /// </summary>
        private LogFileManager _logFileManager;

        /// <summary>
        /// A Dictionary of User friendly Error Display Messages.
        /// </summary>
        private Dictionary<int, string> UserFriendlyErrors = new Dictionary<int, string>
                                                                  {
                                                                      { 0x00, WPResources.WPFriendlyError0x00 },
                                                                      { 0x01, WPResources.WPFriendlyError0x01 },
                                                                      { 0x02, WPResources.WPFriendlyError0x02 },
                                                                      { 0x03, WPResources.WPFriendlyError0x03 },
                                                                      { 0x04, WPResources.WPFriendlyError0x04 },
                                                                      { 0x05, WPResources.WPFriendlyError0x05 },
                                                                      { 0x06, WPResources.WPFriendlyError0x06 },
                                                                      { 0x07, WPResources.WPFriendlyError0x07 },
                                                                      { 0x08, WPResources.WPFriendlyError0x08 },
                                                                      { 0x09, WPResources.WPFriendlyError0x09 },
                                                                      { 0x0A, WPResources.WPFriendlyError0x0A },
                                                                      { 0x0B, WPResources.WPFriendlyError0x0B },
                                                                      { 0x0C, WPResources.WPFriendlyError0x0C },
                                                                      { 0x0D, WPResources.WPFriendlyError0x0D },
                                                                      { 0x0E, WPResources.WPFriendlyError0x0E },
                                                                      { 0x0F, WPResources.WPFriendlyError0x0F },
                                                                      { 0x10, WPResources.WPFriendlyError0x10 },
                                                                      { 0x11, WPResources.WPFriendlyError0x11 },
                                                                      { 0x12, WPResources.WPFriendlyError0x12 },
                                                                      { 0x13, WPResources.WPFriendlyError0x13 },
                                                                      { 0x14, WPResources.WPFriendlyError0x14 },
                                                                      { 0x15, WPResources.WPFriendlyError0x15 },
                                                                      { 0x16, WPResources.WPFriendlyError0x16 },
                                                                      { 0x17, WPResources.WPFriendlyError0x17 },
                                                                      { 0x18, WPResources.WPFriendlyError0x18 },
                                                                      { 0x19, WPResources.WPFriendlyError0x19 },
                                                                      { 0x20, WPResources.WPFriendlyError0x20 },
                                                                      { 0x21, WPResources.WPFriendlyError0x21 },
                                                                      { 0x22, WPResources.WPFriendlyError0x22 },
                                                                      { 0x24, WPResources.WPFriendlyError0x24 },
                                                                      { 0x25, WPResources.WPFriendlyError0x25 },
                                                                      { 0x26, WPResources.WPFriendlyError0x26 },
                                                                      { 0x27, WPResources.WPFriendlyError0x27 },
                                                                      { 0x28, WPResources.WPFriendlyError0x28 },
                                                                      { 0x29, WPResources.WPFriendlyError0x29 },
                                                                      { 0x30, WPResources.WPFriendlyError0x30 },
                                                                      { 0x40, Utils.Translate("WPFriendlyError0x40", null) },
                                                                      { 0x41, Utils.Translate("WPFriendlyError0x41", null) },
                                                                      { 0x90, WPResources.WPFriendlyError0x90 },
                                                                      { 0x91, WPResources.WPFriendlyError0x91 },
                                                                      { 0x92, WPResources.WPFriendlyError0x92 },
                                                                      { 0x93, WPResources.WPFriendlyError0x93 },
                                                                      { 0xA0, Utils.Translate("WPFriendlyError0xA0", null) },
                                                                      { 0xBA, Utils.Translate("WPFriendlyError0xBA", null) },
                                                                      { 0xBC, Utils.Translate("WPFriendlyError0xBC", null) },
                                                                      { 0xC1, WPResources.WPFriendlyError0xC1 },
                                                                      { 0xC2, Utils.Translate("WPFriendlyError0xC2", null) },
                                                                      { 0xD0, WPResources.WPFriendlyError0xD0 },
                                                                      { 0xD1, WPResources.WPFriendlyError0xD1 },
                                                                      { 0xDF, WPResources.WPFriendlyError0xDF },
                                                                      { 0xE0, WPResources.WPFriendlyError0xE0 },
                                                                      { 0xE1, WPResources.WPFriendlyError0xE1 },
                                                                      { 0xE2, WPResources.WPFriendlyError0xE2 },
                                                                      { 0xE3, WPResources.WPFriendlyError0xE3 },
                                                                      { 0xE4, WPResources.WPFriendlyError0xE4 },
                                                                      { 0xEF, WPResources.WPFriendlyError0xEF },
                                                                      { 0xF0, WPResources.WPFriendlyError0xF0 },
                                                                      { 0xF1, WPResources.WPFriendlyError0xF1 },
                                                                      { 0xF2, WPResources.WPFriendlyError0xF2 },
                                                                      { 0xF3, WPResources.WPFriendlyError0xF3 },
                                                                      { 0xFD, WPResources.WPFriendlyError0xFD },
                                                                      { 0xFE, WPResources.WPFriendlyError0xFE },
                                                                      { 0xFF, WPResources.WPFriendlyError0xFF }
                                                                  };

        /// <summary>
        /// A Dictionary of Suggested Resolution to Error Code Messages, based on Error Code.
        /// </summary>
        private Dictionary<int, string> HelpMessages = new Dictionary<int, string>
                                                            {
                                                                { 0x00, WPResources.WPErrorSolution0x00 },
                                                                { 0x01, WPResources.WPErrorSolution0x01 },
                                                                { 0x02, WPResources.WPErrorSolution0x02 },
                                                                { 0x03, WPResources.WPErrorSolution0x03 },
                                                                { 0x04, WPResources.WPErrorSolution0x04 },
                                                                { 0x05, WPResources.WPErrorSolution0x05 },
                                                                { 0x06, WPResources.WPErrorSolution0x06 },
                                                                { 0x07, WPResources.WPErrorSolution0x07 },
                                                                { 0x08, WPResources.WPErrorSolution0x08 },
                                                                { 0x09, WPResources.WPErrorSolution0x09 },
                                                                { 0x0A, WPResources.WPErrorSolution0x0A },
                                                                { 0x0B, WPResources.WPErrorSolution0x0B },
                                                                { 0x0C, WPResources.WPErrorSolution0x0C },
                                                                { 0x0D, WPResources.WPErrorSolution0x0D },
                                                                { 0x0E, WPResources.WPErrorSolution0x0E },
                                                                { 0x0F, WPResources.WPErrorSolution0x0F },
                                                                { 0x10, WPResources.WPErrorSolution0x10 },
                                                                { 0x11, WPResources.WPErrorSolution0x11 },
                                                                { 0x12, WPResources.WPErrorSolution0x12 },
                                                                { 0x13, WPResources.WPErrorSolution0x13 },
                                                                { 0x14, WPResources.WPErrorSolution0x14 },
                                                                { 0x15, WPResources.WPErrorSolution0x15 },
                                                                { 0x16, WPResources.WPErrorSolution0x16 },
                                                                { 0x17, WPResources.WPErrorSolution0x17 },
                                                                { 0x18, WPResources.WPErrorSolution0x18 },
                                                                { 0x19, WPResources.WPErrorSolution0x19 },
                                                                { 0x20, WPResources.WPErrorSolution0x20 },
                                                                { 0x21, WPResources.WPErrorSolution0x21 },
                                                                { 0x22, WPResources.WPErrorSolution0x22 },
                                                                { 0x24, WPResources.WPErrorSolution0x24 },
                                                                { 0x25, WPResources.WPErrorSolution0x25 },
                                                                { 0x26, WPResources.WPErrorSolution0x26 },
                                                                { 0x27, WPResources.WPErrorSolution0x27 },
                                                                { 0x28, WPResources.WPErrorSolution0x28 },
                                                                { 0x29, WPResources.WPErrorSolution0x29 },
                                                                { 0x30, WPResources.WPErrorSolution0x30 },
                                                                { 0x40, Utils.Translate("WPErrorSolution0x40", null) },
                                                                { 0x41, Utils.Translate("WPErrorSolution0x41", null) },
                                                                { 0x90, WPResources.WPErrorSolution0x90 },
                                                                { 0x91, WPResources.WPErrorSolution0x91 },
                                                                { 0x92, WPResources.WPErrorSolution0x92 },
                                                                { 0x93, WPResources.WPErrorSolution0x93 },
                                                                { 0xA0, Utils.Translate("WPErrorSolution0xA0", null) },
                                                                { 0xBA, Utils.Translate("WPErrorSolution0xBA", null) },
                                                                { 0xBC, Utils.Translate("WPErrorSolution0xBC", null) },
                                                                { 0xC1, WPResources.WPErrorSolution0xC1 },
                                                                { 0xC2, Utils.Translate("WPErrorSolution0xC2", null) },
                                                                { 0xD0, WPResources.WPErrorSolution0xD0 },
                                                                { 0xD1, WPResources.WPErrorSolution0xD1 },
                                                                { 0xDF, WPResources.WPErrorSolution0xDF },
                                                                { 0xE0, WPResources.WPErrorSolution0xE0 },
                                                                { 0xE1, WPResources.WPErrorSolution0xE1 },
                                                                { 0xE2, WPResources.WPErrorSolution0xE2 },
                                                                { 0xE3, WPResources.WPErrorSolution0xE3 },
                                                                { 0xE4, WPResources.WPErrorSolution0xE4 },
                                                                { 0xEF, WPResources.WPErrorSolution0xEF },
                                                                { 0xF0, WPResources.WPErrorSolution0xF0 },
                                                                { 0xF1, WPResources.WPErrorSolution0xF1 },
                                                                { 0xF2, WPResources.WPErrorSolution0xF2 },
                                                                { 0xF3, WPResources.WPErrorSolution0xF3 },
                                                                { 0xFD, WPResources.WPErrorSolution0xFD },
                                                                { 0xFE, WPResources.WPErrorSolution0xFE },
                                                                { 0xFF, WPResources.WPErrorSolution0xFF }
                                                            };

        #region Constructors and Destructors

        /// <summary>
        /// Passes an empty fingerprint, so the log line gets no Fingerprint part, and sends the log
        /// to a fixed folder path.
        /// </summary>
        public DisplayExceptionToUserMessage(Exception ex, EnumAppCode appCode)
            : this(ex, appCode, string.Empty, "C:\\Your Documents\\OptimoErrorLogs\\")
        {
        }

        /// <summary>
        /// As above, with the application's fingerprint added to the log entry and the log kept in
        /// <paramref name="logFolder"/>.
        /// </summary>
        public DisplayExceptionToUserMessage(Exception ex, EnumAppCode appCode, string fingerprint, string logFolder)
        {
            // Created before parsing, so the folder and app code given here govern the single log
            // entry written at the end of this constructor.
            _logFileManager = new LogFileManager(EnumLogFormat.TextAndXml, appCode, logFolder, true);
            // A non-constant cast, so in the default unchecked context an EnumAppCode value above
            // 255 keeps only its low eight bits. For example, 259 would be shown as 03.
            _appCode = (byte)appCode;

            // Parse the Exception to construct user friendly error messages etc.
            ParseException(ex);

            // Add error to error Log.
            string innerExceptionInfo = "Category = " + Category + " | App Code = " + ErrorCode + " | Source = " + ex.Source +
                                         " | Target = " + ex.TargetSite + " | Message = " + ex.Message;
            // The line above reads Category and ErrorCode, which ParseException has just set, so
            // the order of these steps matters. ex must not be null: ParseException skips a null
            // exception, but the line above reads ex.Source. A null or empty fingerprint adds
            // nothing to the line. The part labelled App Code holds the whole ErrorCode text, for
            // example "<label> : 0x030A".
            if (!string.IsNullOrEmpty(fingerprint))
                innerExceptionInfo += " | Fingerprint = " + fingerprint;

            // One log entry per message, written after parsing, with the full exception object and
            // the composed line.
            _logFileManager.AddNewExceptionLogEntry(EnumLogEntryType.Exception, ex, innerExceptionInfo);
        }

        #endregion

        /// <summary>
        /// Left for whoever receives the message to set. Nothing in this class reads or writes it.
        /// </summary>
        public bool Handled { get; set; }
        /// <summary>
        /// For a SyleliaException this comes from its error code. Otherwise it comes from the
        /// exception's type. Every parse path sets it.
        /// </summary>
        public string Category { get; private set; }
        
        /// <summary>
        /// The resource label, then " : ", then a code from FormatErrorCode. App code 3 with error
        /// 10 gives "&lt;label&gt; : 0x030A".
        /// </summary>
        public string ErrorCode { get; private set; }
        /// <summary>
        /// Taken from the exception when it supplies its own strings, else from HelpMessages. The
        /// SQL path and the fallback path use fixed resources instead.
        /// </summary>
        public string SuggestedHelpMessage { get; private set; }
        /// <summary>
        /// Chosen the same way as SuggestedHelpMessage, but from UserFriendlyErrors.
        /// </summary>
        public string UserFriendlyErrorMessage { get; private set; }

        #region Private Methods

        /// <summary>
        /// Parse the Exception to construct user friendly error messages etc.
        /// </summary>
        /// <param name="ex"></param>
        private void ParseException(Exception ex)
        {
            // With a null exception, no branch runs and Category, ErrorCode and both texts stay
            // unset.
            if (ex != null)
            {
                // The exception's own type is tested before its inner exception, so a wrapper is
                // only looked through when it is not itself a recognised type. The derived Sre
                // types come before SyleliaException in both chains, because SyleliaException would also
                // match them and would pick the wrong category.
                if (ex is SyleliaFirmwareException)
                {
                    ParseFirmwareException((SyleliaFirmwareException)ex);
                }
                else if (ex is SyleliaCommunicationException)
                {
                    ParseCommsException((SyleliaCommunicationException)ex);
                }
                else if (ex is SyleliaNetworkException)
                {
                    ParseNetworkException((SyleliaNetworkException)ex);
                }
                else if (ex is SyleliaWebServiceException)
                {
                    ParseWebServiceException((SyleliaWebServiceException)ex);
                }
                else if (ex is SyleliaNoCardException)
                {
                    ParseNoCardException((SyleliaNoCardException)ex);
                }
                else if (ex is SyleliaException)
                {
                    ParseSreException((SyleliaException)ex);
                }
                else if (ex is System.Data.SqlClient.SqlException)
                {
                    ParseSqlException((System.Data.SqlClient.SqlException)ex);
                }

                else if (ex.InnerException is SyleliaFirmwareException)
                {
                    // Only the direct inner exception is examined. An exception nested two levels
                    // inside unrecognised wrappers ends up in ParseApplicationException.
                    ParseFirmwareException((SyleliaFirmwareException)ex.InnerException);
                }
                else if (ex.InnerException is SyleliaNetworkException)
                {                    
                    ParseNetworkException((SyleliaNetworkException)ex.InnerException);
                }
                else if (ex.InnerException is SyleliaNoCardException)
                {
                    ParseNoCardException((SyleliaNoCardException)ex.InnerException);
                }
                else if (ex.InnerException is SyleliaCommunicationException)
                {
                    ParseCommsException((SyleliaCommunicationException)ex.InnerException);
                }
                else if (ex.InnerException is SyleliaException)
                {
                    ParseSreException((SyleliaException)ex.InnerException);
                }
                else if (ex.InnerException is System.Data.SqlClient.SqlException)
                {
                    ParseSqlException((System.Data.SqlClient.SqlException)ex.InnerException);
                }
                else
                {
                    // Neither the exception nor its inner exception is a recognised type, so the
                    // generic unspecified-error result is used whatever the inner exception holds.
                    ParseApplicationException(ex);
                }
            }
        }

        /// <summary>
        /// This method and the next four typed ones only fix the category and then defer to the
        /// shared helper. Any change to how codes or texts are chosen for Sylelia exceptions
        /// belongs in that helper.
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
        /// A SqlException has no EnumErrorCode of its own, so one is derived from its error number.
        /// The category and both texts are the same database resource, with no table lookup.
        /// </summary>
        private void ParseSqlException(System.Data.SqlClient.SqlException sqlEx)
        {
            Category = WPResources.DatabaseErr;
            EnumErrorCode error = DetermineSqlErrorCode(sqlEx);
            // Example: number 53 maps to DatabaseNotFound, so with app code 3 the shown code is
            // "0x03" followed by that enum value's low byte in hex.
            ErrorCode = string.Format("{0} : {1}", WPResources.WPErrorCode, FormatErrorCode(_appCode, (byte)error)); 
            UserFriendlyErrorMessage = WPResources.DatabaseErr;
            SuggestedHelpMessage = WPResources.DatabaseErr;
        }

        private void ParseSreException(SyleliaException sreEx)
        {
            // Only these two codes change the category. Every other code, including codes missing
            // from both tables, counts as an application error.
            switch (sreEx.ErrorCode)
            {
                case EnumErrorCode.DatabaseNotFound:
                case EnumErrorCode.DatabaseInconsistency:
                    Category = WPResources.DatabaseErr;
                    break;
                default:
                    Category = WPResources.ApplicationErr;
                    break;
            }

            // Called after the category is chosen, because the helper never touches Category.
            ParseDetailsFromSreExceptionAndDerivatives(sreEx);
        }

        /// <summary>
        /// The code shown to the user always comes from the exception. The texts come from the
        /// exception when it supplies them, otherwise from the two tables keyed by the same code.
        /// </summary>
        private void ParseDetailsFromSreExceptionAndDerivatives(SyleliaException sreEx)
        {
            // The enum is cast to byte, so only its low eight bits reach the code.
            ErrorCode = string.Format("{0} : {1}", WPResources.WPErrorCode, FormatErrorCode(_appCode, (byte)sreEx.ErrorCode));

            // When the exception reports its strings as available, they are used as they stand,
            // even if the tables hold different texts for the same code.
            if (sreEx.ErrorStringsAvailable)
            {
                UserFriendlyErrorMessage = sreEx.FriendlyDescription;
                SuggestedHelpMessage = sreEx.SuggestedResolution;
            }
            else
            {
                // The texts are looked up by the whole code; a code without an entry (as those past
                // a byte) gets the tables' texts for an unknown error (0xFF).
                UserFriendlyErrorMessage = UserFriendlyErrors.TryGetValue((int)sreEx.ErrorCode, out var text) ? text : UserFriendlyErrors[0xFF];
                // Reuses text as the out variable. The 0xFF keys must stay in both tables, or this
                // fallback indexer throws KeyNotFoundException. Example: code 0x23 has no entry,
                // so a SyleliaException with that code and no strings of its own shows the 0xFF
                // texts, while its shown code still ends in 23.
                SuggestedHelpMessage = HelpMessages.TryGetValue((int)sreEx.ErrorCode, out text) ? text : HelpMessages[0xFF];
            }
        }
 
        /// <summary>
        /// Fallback for unrecognised types. It uses a fixed application category, the Unspecified
        /// code and the 0xFF texts, read directly from resources rather than from the tables.
        /// </summary>
        private void ParseApplicationException(Exception ex)
        {
            Category = WPResources.ApplicationErr;
            // Casting a constant enum value to byte compiles only in an unchecked context if the
            // value lies outside 0 to 255. The cast then keeps only the low eight bits.
            ErrorCode = string.Format("{0} : {1}", WPResources.WPErrorCode, FormatErrorCode(_appCode, unchecked((byte)EnumErrorCode.Unspecified)));
            UserFriendlyErrorMessage = WPResources.WPFriendlyError0xFF;
            SuggestedHelpMessage = WPResources.WPErrorSolution0xFF;
        }

        /// <summary>
        /// BitConverter.ToString of a one-byte array gives two uppercase hex digits, including a
        /// leading zero. The :X specifiers have no effect on those strings. So appCode 3 and
        /// errCode 10 give "0x030A", and 255 with 255 gives "0xFFFF": always "0x" plus four digits.
        /// </summary>
        private string FormatErrorCode(byte appCode, byte errCode)
        {
            string errorCode;
            try
            {
                // It doesn't make sense to not be able to get hold of appCode or errCode, but this is extra protection to ensure that the application continues to operate.
                errorCode = string.Format("0x{0:X}{1:X}", BitConverter.ToString(new byte[] { appCode }), BitConverter.ToString(new byte[] { errCode }));
            }
            catch (Exception)
            {
                // Keeps the "0x" prefix and four places of a real code, so the shown text keeps
                // its layout.
                errorCode = "0x----";
            }
            return errorCode;
        }

        /// <summary>
        /// Error numbers -2, 53 and 18456 become DatabaseNotFound, and any other number becomes
        /// DatabaseCorrupted. The result only affects the shown code, since ParseSqlException sets
        /// the same category and texts either way.
        /// </summary>
        private EnumErrorCode DetermineSqlErrorCode(System.Data.SqlClient.SqlException sqlEx)
        {
            EnumErrorCode error;
            switch (sqlEx.Number)
            {
                case -2:
                case 53:
                case 18456:
                    error = EnumErrorCode.DatabaseNotFound;
                    break;
                default:
                    error = EnumErrorCode.DatabaseCorrupted;
                    break;

            }
            return error;
        }

        #endregion
    }
}
