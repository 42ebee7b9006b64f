/*
 * Reads PIN numbers from a procedure whose result must have exactly three rows, picking one row by
 * position. With any other row count, both methods return an empty string.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class PinNumberDataProvider : DataProviderBase, IPinNumberDataProvider
    {
        public PinNumberDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        /// <summary>
        /// count is a zero-based row position, so it must be 0, 1 or 2 when three rows come back; 3
        /// or more makes Rows throw IndexOutOfRangeException.
        /// </summary>
        public string ReturnWorkshopPinNumber(byte count)
        {
            var pinNumber = string.Empty;
            var table = GetData("usp_PinNumber_Select", null);

            if (table.Rows.Count == 3)
            {
                if (table.Rows[count]["PinNumber"] != null)
                {
                    pinNumber = table.Rows[count]["PinNumber"].ToString();
                }
            }

            return pinNumber;
        }

        /// <summary>
        /// Reads the same row as ReturnWorkshopPinNumber(1).
        /// </summary>
        public string ReturnCustomBenchPinNumber()
        {
            var pinNumber = string.Empty;
            var table = GetData("usp_PinNumber_Select", null);

            if (table.Rows.Count == 3)
            {
                if (table.Rows[1]["PinNumber"] != null)
                {
                    pinNumber = table.Rows[1]["PinNumber"].ToString();
                }
            }

            return pinNumber;
        }

    }
}
