using System;
using System.Data.SqlClient;
using Fenmerex.WP.Common.ControlsNet6.ErrorViewControl.BL.Interfaces;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.ControlsNet6.ErrorViewControl.BL.Models
{
    /// <summary>
    /// Category and ErrorCode stay null when the constructor gets a null exception.
    /// </summary>
    public class ErrorInfoModel : IErrorInfo
    {
        //Declare a member attribute for the AppCode.
        private readonly byte _appCode;

        //Declare the interface comply strips as required by the IErrorInfo.
        public string Category { get; private set; }
        public string ErrorCode { get; private set; }
        public string MainText { get; private set; }
        public string HelpInfo { get; private set; }
        public string HomeInfo { get; private set; }


        /// <summary>
        /// The enum value is cast to a byte, so only its low eight bits appear in the code.
        /// </summary>
        public ErrorInfoModel(Exception ex, EnumAppCode appCode)
        {
            //Save the AppCode to the member attribute.
            _appCode = (byte)appCode;

            //Parse the given Exception based on its Type (Derived Type) and populate the currently cached InfoStrips.
            ParseException(ex);

        }

        private void ParseException(Exception ex)
        {
            // A null exception leaves every strip null rather than falling back to the application
            // category.
            if (ex != null)
            {
                //Check if the Exception is a SyleliaFirmwareException.
                if (ex is SyleliaFirmwareException)
                {
                    // A direct match wins over the inner exception. Only one level of
                    // InnerException is checked below, so deeper wrapping ends up as an
                    // application error.
                    ParseFirmwareException((SyleliaFirmwareException)ex);
                }
                else if (ex is SyleliaCommunicationException)    //Check if the Exception is a SyleliaCommunicationException
                {
                    ParseCommsException((SyleliaCommunicationException)ex);
                }
                else if (ex is SqlException)    //Check if the Exception is a SqlException.
                {
                    ParseSqlException((SqlException)ex);
                }
                else
                {
                    //Check if the Exception at Hand holds an InnerException that is a SyleliaFirmwareException.
                    if (ex.InnerException is SyleliaFirmwareException)
                        ParseFirmwareException((SyleliaFirmwareException)ex.InnerException);
                    //Check if the Exception at Hand holds an InnerException that is a SyleliaCommunicationException.
                    else if (ex.InnerException is SyleliaCommunicationException)
                        ParseCommsException((SyleliaCommunicationException)ex.InnerException);
                    //Check if the Exception at Hand holds an InnerException that is a SqlException.
                    else if (ex.InnerException is SqlException)
                        ParseSqlException((SqlException)ex.InnerException);
                    else
                        ParseApplicationException(ex);
                }
            }
        }

        private void ParseFirmwareException(SyleliaFirmwareException syleliaFex)
        {
            //Populate the Category attribute based on the Exception Type 'Firmware Exception'.
            Category = "Firmware Exception";

            //Populate the ErrorCode attribute with the relevant information.
            ErrorCode = $"{"Error Code"} : {FormatErrorCode(_appCode, (byte)syleliaFex.ErrorCode)}";
        }

        private void ParseCommsException(SyleliaCommunicationException syleliaCex)
        {
            //Populate the Category attribute based on the Exception Type 'Communications Exception'.
            Category = "Communications Exception";

            //Populate the ErrorCode attribute with the relevant information.
            ErrorCode = $"{"Error Code"} : {FormatErrorCode(_appCode, (byte)syleliaCex.ErrorCode)}";
        }

        private void ParseSqlException(SqlException sqlEx)
        {
            //Populate the Category attribute based on the Exception Type 'Database Exception'.
            Category = "Database Exception";

            //Determine a relevant Error Code as predetermined ny the Development Team.
            EnumErrorCode syleliaErrCode = DetermineSqlErrorCode(sqlEx);

            //Populate the ErrorCode attribute with the relevant information.
            ErrorCode = $"{"Error Code"} : {FormatErrorCode(_appCode, (byte)syleliaErrCode)}";
        }

        private void ParseApplicationException(Exception ex)
        {
            //Populate the Category attribute based on the Exception Type 'Application Exception'.
            Category = "Application Exception";

            //Populate the ErrorCode attribute with the relevant information.
            ErrorCode = $"{"Error Code"} : {FormatErrorCode(_appCode, 255)}";
        }

        /// <summary>
        /// Joins two bytes as uppercase hex with no separator. For example, appCode 3 and errCode
        /// 255 give "0x03FF".
        /// </summary>
        private string FormatErrorCode(byte appCode, byte errCode)
        {
            string outputErrCode;

            try
            {
                outputErrCode = $"0x{BitConverter.ToString(new byte[] { appCode })}{BitConverter.ToString(new byte[] { errCode })}";
            }
            catch (Exception)
            {
                // Keeps the same "0x" plus four-character width when formatting fails.
                outputErrCode = "0x----";
            }

            return outputErrCode;
        }

        /// <summary>
        /// Only these SQL numbers map to the connection code; any other number counts as a command
        /// failure.
        /// </summary>
        private EnumErrorCode DetermineSqlErrorCode(SqlException sqlEx)
        {
            switch (sqlEx.Number)
            {
                case -2:  //No-connection found
                case 53:  //Named Instance not found
                case 18456:  //Login failed for user
                    return EnumErrorCode.SqlConnectionFail;
                default:
                    return EnumErrorCode.SqlCommandFail;
            }

        }
    }
}
