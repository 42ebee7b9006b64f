/*
 * CAN bus data holder with a speed flag, enums for message type and data type, and received bytes
 * stored as a list of byte arrays. Every member is settable.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ITachoCanBusData
    {
        bool CanBusSpeed { get; set; }
        EnumCanBusMessageType CanBusMessageType { get; set; }
        EnumCanBusDataType DataType { get; set; }
        List<byte[]> ReceivedData { get; set; }
    }
}
