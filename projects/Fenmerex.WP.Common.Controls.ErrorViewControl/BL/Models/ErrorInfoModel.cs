/*
 * Turns an exception into display text for an error screen: the constructor stores the application
 * code and hands the exception to ParseException, which picks one handler by exception type. Each
 * handler sets Category and builds ErrorCode through FormatErrorCode, for example "Error Code :
 * 0x03FF", with the application code as the first byte and an error code as the second. Sylelia
 * firmware, Sylelia communication and SQL exceptions are recognised on the exception itself or one
 * level down in InnerException, and anything else is treated as an application exception.
 */
using System;

using Fenmerex.WP.Common.Controls.ErrorViewControl.BL.Interfaces;

using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

using System.Data.SqlClient;




namespace Fenmerex.WP.Common.Controls.ErrorViewControl.BL.Models
{
    public class ErrorInfoModel : IErrorInfo
    {
        #region Field Declarations

        /// <summary>
        /// Held as a byte so that FormatErrorCode can print it as the first two hex digits of every
        /// code this instance produces.
        /// </summary>
        private readonly byte _appCode;

        #endregion // End of Field Declarations.


        #region Public Property Declarations

        /// <summary>
        /// The type of exception that has been thrown.
        /// </summary>
        public string Category
        {
            get;
            private set;
        }

        /// <summary>
        /// The error code returned.
        /// </summary>
        public string ErrorCode
        {
            get;
            private set;
        }

        /// <summary>
        /// The main text to display to the user.
        /// </summary>
        public string MainText
        {
            get;
            private set;
        }

        /// <summary>
        /// Information on where to go for Help.
        /// </summary>
        public string HelpInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// Information on where to go for Home.
        /// </summary>
        public string HomeInfo
        {
            get;
            private set;
        }

        #endregion  // End of Public Property Declarations.


        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ErrorInfoModel(Exception ex, EnumAppCode appCode)
        {
            // This must be assigned before ParseException runs, because every handler reads
            // _appCode when it formats the code.
            _appCode = (byte) appCode;
            ParseException( ex );
        }

        #endregion // End of Constructors.


        #region Private Methods

        /// <summary>
        /// A null exception matches no branch, so Category and ErrorCode stay null. The exception's
        /// own type is checked before its InnerException, so a firmware exception that wraps a
        /// SqlException is reported as firmware. Only one level of nesting is examined, and a null
        /// InnerException falls through to the application branch.
        /// </summary>
        private void ParseException( Exception ex )
        {
            if (ex != null)
            {
                if (ex is SyleliaFirmwareException)
                {
                    ParseFirmwareException( ex as SyleliaFirmwareException );
                }
                else if (ex is SyleliaCommunicationException)
                {
                    ParseCommsException( ex as SyleliaCommunicationException );
                }
                else if (ex is SqlException)
                {
                    ParseSqlException( ex as SqlException );
                }
                else if (ex.InnerException is SyleliaFirmwareException)
                {
                    ParseFirmwareException( ex.InnerException as SyleliaFirmwareException );
                }
                else if (ex.InnerException is SyleliaCommunicationException)
                {
                    ParseCommsException( ex.InnerException as SyleliaCommunicationException );
                }
                else if (ex.InnerException is SqlException)
                {
                    ParseSqlException( ex.InnerException as SqlException );
                }
                else
                {
                    ParseApplicationException( ex );
                }
            }
        }

        private void ParseFirmwareException( SyleliaFirmwareException syleliaFex )
        {
            Category = "Firmware Exception";
            ErrorCode = String.Format( "{0} : {1}", "Error Code", FormatErrorCode( _appCode, (byte) syleliaFex.ErrorCode ) );
        }

        private void ParseCommsException( SyleliaCommunicationException syleliaCex )
        {
            Category = "Communications Exception";
            ErrorCode = String.Format( "{0} : {1}", "Error Code", FormatErrorCode( _appCode, (byte) syleliaCex.ErrorCode ) );
        }

        private void ParseSqlException( SqlException sqlEx )
        {
            Category = "Database Exception";
            // The SQL error number is reduced to one of two EnumErrorCode values, and the byte
            // form of that value becomes the second half of the code.
            var errCode = DetermineSqlErrorCode( sqlEx );

            ErrorCode = String.Format( "{0} : {1}", "Error Code", FormatErrorCode( _appCode, (byte) errCode ) );
        }

        private void ParseApplicationException( Exception ex )
        {
            Category = "Application Exception";
            // The value 255 prints as FF, so with an application code of 3 the result is "Error
            // Code : 0x03FF".
            ErrorCode = String.Format( "{0} : {1}", "Error Code", FormatErrorCode( _appCode, 255 ) );
        }

        /// <summary>
        /// BitConverter.ToString on a one-byte array gives two uppercase hex digits, so bytes 0x0A
        /// and 0x07 give "0x0A07". If formatting fails, the placeholder "0x----" keeps the same
        /// width.
        /// </summary>
        private string FormatErrorCode( byte appCode, byte errCode )
        {
            string err;

            try
            {
                err = String.Format( "0x{0}{1}", BitConverter.ToString( new [] { appCode } ),
                                     BitConverter.ToString( new [] { errCode } ) );
            }
            catch (Exception)
            {
                err = "0x----";
            }

            return err;
        }

        private EnumErrorCode DetermineSqlErrorCode( SqlException sqlEx )
        {
            // The numbers -2, 53 and 18456 are SQL Server connection failures (timeout, server not
            // reachable and login failed), and they map to DatabaseReadFailure. Every other number
            // maps to DatabaseWriteFailure.
            switch (sqlEx.Number)
            {
                case -2:
                case 53:
                case 18456:
                    return EnumErrorCode.DatabaseReadFailure;

                default:
                    return EnumErrorCode.DatabaseWriteFailure;
            }
        }

        #endregion
    }
}
