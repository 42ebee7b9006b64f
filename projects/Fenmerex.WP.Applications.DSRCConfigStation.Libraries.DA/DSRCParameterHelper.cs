/*
 * Turns UDS read-data identifiers and their raw bytes into display text: MapName returns the label
 * from WPResources, and MapDisplayValue returns the formatted value. Both switches cover the same
 * nineteen identifiers and return null for any other, so every identifier that has a label also
 * has a display value.
 */
namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataProviders
{
    using Fenmerex.WP.Resources.Properties;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    internal static class DSRCParameterHelper
    {
        /// <summary>
        /// An unknown identifier gives null rather than an exception, so callers must handle null.
        /// </summary>
        public static string MapName(ushort rdi)
        {
            return rdi switch
            {
                0xF182 => WPResources.WPAppDataIdent,
                0xF187 => WPResources.WPVMSparePartNum,
                0xF188 => WPResources.WPVMECUSoftNum,
                0xF191 => WPResources.WPVehicleManufacturerHardwareNumber,
                0xF192 => WPResources.HardwareNumber,
                0xF193 => WPResources.HardwareVersion,
                0xF1F0 => WPResources.WPDSRCCANAddress,
                0xF1F1 => WPResources.WPDSRCParameterGroupNumber,
                0xF1F2 => WPResources.CANBusSpeed,
                0xF1F3 => WPResources.J1939Priority,
                0xF1F4 => WPResources.HeartbeatC01,
                0xF1F5 => WPResources.DiagnosticMessage1,
                0xF1F6 => WPResources.OWSSourceID,
                0xF1F7 => WPResources.DSRCActiveApp,
                0xF1F8 => WPResources.DSRCCertID,
                0xF1F9 => WPResources.DSRCCertIDPGN,
                0xF1FA => WPResources.OWSJ1939TransportProtocol,
                0xFD10 => WPResources.WPPowerManagement,
                0xFD97 => WPResources.SystemName,
                _ => null
            };
        }

        /// <summary>
        /// data is copied to an array once, so a lazy sequence is enumerated a single time. Text
        /// identifiers are decoded as ASCII without trimming, and numeric ones become "0x" plus
        /// uppercase hex with no separators, so bytes 00 1F give "0x001F". On empty data, only
        /// 0xF1F2, which reads just the first byte, throws IndexOutOfRangeException; the other arms
        /// return "" or "0x".
        /// </summary>
        public static string MapDisplayValue(ushort rdi, IEnumerable<byte> data)
        {
            byte[] dataBytes = data.ToArray();

            return rdi switch
            {
                0xF182 => Encoding.ASCII.GetString(dataBytes),
                0xF187 => Encoding.ASCII.GetString(dataBytes),
                0xF188 => Encoding.ASCII.GetString(dataBytes),
                0xF191 => Encoding.ASCII.GetString(dataBytes),
                0xF192 => Encoding.ASCII.GetString(dataBytes),
                0xF193 => Encoding.ASCII.GetString(dataBytes),
                0xF1F0 => "0x" + BitConverter.ToString(dataBytes).Replace("-", ""),
                0xF1F1 => "0x" + BitConverter.ToString(dataBytes).Replace("-", ""),
                0xF1F2 => MapCANSelectionDisplayValue(dataBytes[0]),
                0xF1F3 => "0x" + BitConverter.ToString(dataBytes).Replace("-", ""),
                0xF1F4 => "0x" + BitConverter.ToString(dataBytes).Replace("-", ""),
                0xF1F5 => "0x" + BitConverter.ToString(dataBytes).Replace("-", ""),
                0xF1F6 => "0x" + BitConverter.ToString(dataBytes).Replace("-", ""),
                0xF1F7 => "0x" + BitConverter.ToString(dataBytes).Replace("-", ""),
                0xF1F8 => Encoding.ASCII.GetString(dataBytes),
                0xF1F9 => "0x" + BitConverter.ToString(dataBytes).Replace("-", ""),
                0xF1FA => "0x" + BitConverter.ToString(dataBytes).Replace("-", ""),
                0xFD10 => "0x" + BitConverter.ToString(dataBytes).Replace("-", ""),
                0xFD97 => Encoding.ASCII.GetString(dataBytes),
                _ => null
            };
        }

        /// <summary>
        /// The values 0 and 1 get their own labels, and any other byte shows the WPNA resource
        /// text.
        /// </summary>
        private static string MapCANSelectionDisplayValue(byte value) => value switch
        {
            0x00 => WPResources.STANDARD,
            0x01 => WPResources.FastExtended,
            _ => WPResources.WPNA
        };
    }
}
