/*
 * Declares serial message type codes and three static string-to-int lookup tables, which start
 * null because nothing here assigns them.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    enum SerialDataMessageType
    {
        VrnRms = 0x2E,
        Vin = 0x2F,
        Din1Din2 = 0x31
    }

    internal class Convert2200ColumnData
    {
        internal static Dictionary<string, int> ComponentRangeTable;

        internal static Dictionary<string, int> ComponentOrderTable;

        internal static Dictionary<string, int> SubComponentOrderTable;
    }
}
