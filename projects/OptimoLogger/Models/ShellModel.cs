/*
 * Holds one device serial number and moves it between the UI and a SQL Server database through two
 * stored procedures. The constructor builds a Windows-authentication connection string from the
 * ServerName and DatabaseName app settings. Retrieve reads the serial from the first row of the
 * select procedure, Save sends the current serial to the update procedure, and Validate checks its
 * format and shows a warning box when it fails. Setting SerialNumber raises PropertyChanged, so
 * bound views follow changes, including those Retrieve makes.
 */
using Caliburn.Micro;
using OptimoLogger.Interfaces;
using OptimoLogger.Logger;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace OptimoLogger.Models
{
    public class ShellModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Exact required length; Validate rejects anything shorter or longer, e.g. a nine-digit
        /// value.
        /// </summary>
        private const int SnLength = 10;
        private const string ConnectionStringTemplate =
            "Server={0};Integrated Security=true;Initial Catalog={1}";
        private const string StoredProcedureToSelect = "usp_Device_Select";
        private const string StoredProcedureToUpdate = "usp_Device_Update";

        private readonly string _serverName;
        private readonly string _databaseName;
        private readonly string _connectionString;
        /// <summary>
        /// GetCurrentMethod here is the constructor running this initializer, so the logger is
        /// keyed to ShellModel.
        /// </summary>
        private ILog log = LogManager.GetLog(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Ten zeros already pass Validate, so a model that never loaded a serial still validates.
        /// </summary>
        private string _sn = "0000000000";

        public ShellModel()
        {
            // AppSettings.Get returns null for a missing key, and string.Format turns that into an
            // empty part, so the failure only shows up when a connection is tried.
            _serverName = ConfigurationManager.AppSettings.Get("ServerName");
            _databaseName = ConfigurationManager.AppSettings.Get("DatabaseName");
            _connectionString = string.Format(ConnectionStringTemplate, _serverName, _databaseName);
        }

        // Serial Number
        public string SerialNumber
        {
            get { return _sn; }
            set
            {
                _sn = value;
                // Raised on every set, even when the value is unchanged.
                OnPropertyChanged("SerialNumber");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        #endregion

        public void Retrieve()
        {
            log.Info("Retrieve");
            DataTable dt = new DataTable();
            try
            {
                using (var conn = new SqlConnection(_connectionString))
                using (var cmd = new SqlCommand(StoredProcedureToSelect, conn))
                using (var da = new SqlDataAdapter())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    da.SelectCommand = cmd;
                    // Fill opens and closes a closed connection itself, which is why no Open call
                    // is needed here.
                    da.Fill(dt);
                    // Will work with 1 first row for now.
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first row is used; with no rows the current serial stays as it
                        // was. A DBNull value becomes an empty string, which then fails Validate.
                        SerialNumber = dt.Rows[0]["DeviceSerialNumber"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                string message =
                    string.Format("Cannot connect to or retrieve data from database {0}.{1}", _serverName, _databaseName);
                // Every failure, including a missing column, is rethrown as
                // InvalidOperationException naming the server and database, with the original kept
                // as InnerException.
                throw new InvalidOperationException(message, ex);
            }
        }

        public bool Save()
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand(StoredProcedureToUpdate, connection))
                {
                    connection.Open();
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandTimeout = 30;
                    command.Parameters.Add(new SqlParameter("serialNumber", SerialNumber));
                    // True when at least one row is reported as affected; if the procedure sets
                    // NOCOUNT ON, ExecuteNonQuery returns -1 and this gives false.
                    return command.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception ex)
            {
                string message =
                    string.Format("Cannot connect to or update data in database {0}.{1}", _serverName, _databaseName);
                throw new InvalidOperationException(message, ex);
            }
        }

        public bool Validate()
        {
            if (SerialNumber.Length != SnLength)
            {
                string message = string.Format("Serial Number must be a string of {0} char length!", SnLength);
                MessageBox.Show(message, "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (!IsDigitsOnly(SerialNumber))
            {
                MessageBox.Show("Serial Number must contain digits only!", "Invalid Data", MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                return false;
            }

            return true;
        }

        private static bool IsDigitsOnly(string str)
        {
            // Only ASCII 0 to 9 pass, unlike char.IsDigit, which also accepts other Unicode
            // digits; an empty string returns true, but the length check runs first.
            return str.All(c => c >= '0' && c <= '9');
        }
    }
}
