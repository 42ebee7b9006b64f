/*
 * Serial data holder with a data type enum and received bytes stored as a settable list of byte
 * arrays.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ITachoSerialData
    {
        EnumSerialDataType DataType { get; set; }
        List<byte[]> ReceivedData { get; set; }
    }
}
