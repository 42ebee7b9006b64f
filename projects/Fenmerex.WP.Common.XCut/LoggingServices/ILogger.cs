namespace Fenmerex.WP.Common.XCut.LoggingServices
{
    using Fenmerex.WP.Common.XCut.Enum;
    using System;

    /// <summary>
    /// Definition for interface ILogger
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Sets the name of the user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        void SetUserName(string userName);

        /// <summary>
        /// Clears the name of the user.
        /// </summary>
        void ClearUserName();

        /// <summary>
        /// Sets the customer account.
        /// </summary>
        /// <param name="customerAccount">The customer account.</param>
        void SetCustomerAccount(string customerAccount);

        /// <summary>
        /// Clears the customer account.
        /// </summary>
        void ClearCustomerAccount();

        /// <summary>
        /// Adds a log entry with the variant logging level, Sylelia user & customer account at the time.
        /// </summary>
        /// <param name="loggingLevel">The required logging level enumerated type e.g. Information</param>
        /// <param name="operation">The current operation / action being performed e.g. Bad Password, Successful Save, Retries etc</param>
        /// <param name="data">The related data being logged e.g. serial number and password</param>
        void AddLogEntry(
            EnumLogEntryType loggingLevel,
            string operation,
            string data = null);

        /// <summary>
        /// Adds a log entry for handled exceptions e.g. try catch (Exception ex)
        /// </summary>
        /// <param name="loggingLevel">The required logging level enumerated type e.g. Error</param>
        /// <param name="exception">The handled exception object.</param>
        void AddExceptionLogEntry(EnumLogEntryType loggingLevel, Exception exception);

        /// <summary>
        /// Adds a new log entry for the specified exception.
        /// </summary>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="supportingData">The supporting data.</param>
        void AddNewExceptionLogEntry(EnumLogEntryType loggingLevel, Exception exception, object supportingData = null);

        /// <summary>
        /// Clears the expired log files.
        /// </summary>
        /// <param name="fileExpiryInDays">The file expiry in days.</param>
        /// <returns>Count of files deleted</returns>
        int ClearExpiredLogFiles(int fileExpiryInDays);
    }
}
