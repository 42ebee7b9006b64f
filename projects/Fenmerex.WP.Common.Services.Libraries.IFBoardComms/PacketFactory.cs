using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms
{
    public static class PacketFactory
    {
        public static Packet Make(MessageTypes dataType, byte[] data)
        {
            return new Packet(dataType, data);
        }

        /// <summary>
        /// Copies the list so that it can be validated and sliced as an array.
        /// </summary>
        public static Packet Make(IList<byte> data)
        {
            return Make(data.ToArray());
        }

        public static Packet Make(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // Throws SyleliaCommunicationException when the frame is rejected. The receive parser
            // catches this exception type and reports it to its observer.
            DataIsValid(data);

            // The message id at index 3 is cast without checking that the enum defines it.
            byte[] payload = data.Skip(4).ToArray(); // retrieve payload after the start of the packet i.e Header, MSB-Payload size, LSB-payload size, Message Id
            // The length field is not compared with the payload here; only the frame bounds,
            // header and checksum are checked.
            payload = payload.Take(payload.Length - 1).ToArray(); // Remove checksom
            var rePacket = new Packet((MessageTypes) data[3], payload); // Delegate all checks to Packet constructor
            return rePacket;
        }

        /// <summary>
        /// Determines whether this [can parse] the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        public static bool Parsable(IList<byte> data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // Each check depends on the one before it, so the header and checksum are never read
            // from a list that is too short.
            bool correctMinimalLength = (data.Count >= Packet.MinimumMessageSize) && (data.Count <= Packet.MaximumMessageSize);
            bool correctHeader = correctMinimalLength && (data[0] == Packet.Header);
            bool correctChecksum = correctHeader && GoodChecksum(data);

            bool retVal = correctMinimalLength && correctHeader && correctChecksum;

            // Only check the length in the header if the packet is potentially valid
            if (retVal)
            {
                var headerLength = new Types.UshortType(data[1], data[2]);
                // The header length counts the message id and the data, which is the total size
                // minus the header, the two length bytes and the checksum.
                var packetLength = data.Count - Packet.MessageInfraStructureSize;
                retVal = packetLength == headerLength.Value;
            }
            return retVal;
        }

        /// <summary>
        /// Throws on the first failed check instead of returning a result. The checks run in an
        /// order that keeps the index reads in range.
        /// </summary>
        public static void DataIsValid(byte[] data)
        {
            if (data.Length < Packet.MinimumMessageSize)
            {
                throw new SyleliaCommunicationException("Invalid Packet Data Length", EnumErrorCode.UNIT_DB_COMMS_ERR, new SyleliaAppExtendedExceptionInfo());
            }

            if (data.Length > Packet.MaximumMessageSize)
            {
                throw new SyleliaCommunicationException("Invalid Packet Data Length", EnumErrorCode.UNIT_DB_COMMS_ERR, new SyleliaAppExtendedExceptionInfo());
            }

            if (data[0] != Packet.Header)
            {
                throw new SyleliaCommunicationException("Invalid Packet Header", EnumErrorCode.UNIT_DB_COMMS_ERR, new SyleliaAppExtendedExceptionInfo());
            }
            
            if (!GoodChecksum(data))
            {
                throw new SyleliaCommunicationException("Invalid Packet Checksum", EnumErrorCode.UNIT_DB_COMMS_ERR, new SyleliaAppExtendedExceptionInfo());
            }
            
        }

        public static bool GoodChecksum(IList<byte> data)
        {
            
            // Reads the last byte, so an empty list throws ArgumentOutOfRangeException.
            return (data[data.Count - 1] == CalculateChecksum(data));
        }

        private static int CalculateChecksum(IList<byte> data)
        {
            // The sum covers everything before the last byte, header included. This matches
            // Packet.Checksum.
            byte[] rawData = data.Take(data.Count - 1).ToArray(); // Remove checksum
            
            int retVal = rawData.Sum(item => item); // sum all elements
            retVal %= 256; // Mod 256
            
            return retVal;
        }

        /// <summary>
        /// Converts a Packet into human readable Hex string format.
        /// </summary>
        /// <param name="thePacket"></param>
        public static string PacketToHexString(this Packet thePacket)
        {
            if (thePacket == null) return string.Empty;
            return ByteArrayToHexFormat(thePacket.AsBytes);
        }

        /// <summary>
        /// Converts a byte array into a human readable Hex arary format.
        /// This option uses StringBuilder, rather than string appeding for slightly faster performance
        /// </summary>
        /// <param name="theBytes">The byte array to be converted</param>
        /// <param name="prefix">An optional prefix to each byte, e.g. "0x"</param>
        /// <returns>A string, in the format of (prefix)XX prefix)XX prefix)XX</returns>
        public static string ByteArrayToHexFormat(byte[] theBytes, string prefix = "0x")
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                if (theBytes != null && theBytes.Length > 0)
                {
                    for (int i = 0; i < theBytes.Length; i++)
                    {
                        sb.Append(prefix + AsHexString(theBytes[i]));
                        if (i < theBytes.Length - 1)
                        {
                            sb.Append(" ");
                        }
                    }
                }
                else
                {
                    // Null and empty input both produce this marker text instead of throwing.
                    sb.Append("Empty or Null Array");
                }
            }
            catch (Exception)
            {
                sb.Clear();
                sb.Append(prefix + "XX");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Convert a single byte to a hex string representation. 
        /// </summary>
        private static string AsHexString(byte theByte)
        {
            string hexValue = string.Empty;
            try
            {
                // BitConverter gives two uppercase hex digits, so 0xF0 becomes "F0".
                hexValue = BitConverter.ToString(new[] { theByte });
            }
            catch (Exception)
            {
                hexValue = "--";
            }
            return hexValue;
        }
    }
}
