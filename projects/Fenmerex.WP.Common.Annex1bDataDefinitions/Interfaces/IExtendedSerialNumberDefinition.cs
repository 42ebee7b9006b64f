/*
 * Mixes a composed manufacturer code with raw fields: a byte array, a 32-bit unsigned serial
 * number (0 to 4,294,967,295) and one type byte.
 */
using System;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IExtendedSerialNumberDefinition
    {
        ManufacturerCodeDefinition ManufacturerCode { get; set; }
        Byte[] MonthYear { get; set; }
        UInt32 SerialNumber { get; set; }
        Byte Type { get; set; }
    }
}
