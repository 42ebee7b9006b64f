/*
 * Checks how a Packet is built from a message type and payload: its Length, Data, Checksum and the
 * byte frame returned by AsBytes. Expected values come from the local CalculateChecksum helper and
 * from a frame built by hand. That frame holds the 0xF0 header, the high then low length byte, the
 * message id byte, the data and the checksum, where Length counts the id byte plus the data.
 * Constructor tests also fix the accepted payload size, from one byte up to 65534 bytes. Null is
 * rejected with ArgumentNullException, and empty or oversized payloads with ArgumentException.
 */
namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms.Test
{
    using System;
    using System.Collections.Generic;

    using NUnit.Framework;

    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms.Types;

    [TestFixture]
    public class PacketTest
    {
        /// <summary>
        /// Start-of-frame byte that both the hand-built frame and CalculateChecksum place first in
        /// every packet.
        /// </summary>
        private const byte ExpectedHeader = 0xF0;

        [Test]
        public void Packet_Constructs_Correctly_With_Byte_Parameter()
        {
            // Single-byte constructor: Data holds that one byte, so Length is 1 + 1 = 2.
            var actualMessage = new Packet(MessageTypes.__MAX, Convert.ToByte(MessageTypes.__MAX));
            Assert.NotNull(actualMessage);
            Assert.AreEqual(ExpectedHeader, 0xF0);
            Assert.AreEqual(actualMessage.MessageId, MessageTypes.__MAX);
            Assert.NotNull(actualMessage.Data);
            Assert.AreEqual(actualMessage.Data.Length, 1);
            Assert.AreEqual(actualMessage.Length, 2);
            Assert.AreEqual(actualMessage.Checksum, CalculateChecksum(actualMessage));
        }

        [Test]
        public void Packet_Constructs_Correctly_With_Array_Of_Byte()
        {
            var actualMessage = new Packet(MessageTypes.__MAX, new[] { Convert.ToByte(MessageTypes.__MAX) });
            Assert.NotNull(actualMessage);
            Assert.AreEqual(ExpectedHeader, 0xF0);
            Assert.AreEqual(actualMessage.MessageId, MessageTypes.__MAX);
            Assert.NotNull(actualMessage.Data);
            Assert.AreEqual(actualMessage.Data.Length, 1);
            Assert.AreEqual(actualMessage.Length, 2);
            Assert.AreEqual(actualMessage.Checksum, CalculateChecksum(actualMessage));
        }

        [Test]
        public void Packet_Constructs_Correctly_With_Array_Of_Byte_Is_Of_Maximum_Size()
        {
            // 65534 zero bytes plus the id byte give a Length of 65535, the largest value 16 bits
            // can hold, so this is the upper edge that must still be accepted.
            var actualMessage = new Packet(MessageTypes.__MAX, new byte[65534]);
            Assert.NotNull(actualMessage);
            Assert.AreEqual(ExpectedHeader, 0xF0);
            Assert.AreEqual(actualMessage.MessageId, MessageTypes.__MAX);
            Assert.NotNull(actualMessage.Data);
            Assert.AreEqual(actualMessage.Data.Length, 65534);
            Assert.AreEqual(actualMessage.Length, 65535);
            Assert.AreEqual(actualMessage.Checksum, CalculateChecksum(actualMessage));
        }

        [Test]
        public void Packet_Checksum_Is_Correct_When_Data_Length_Is_One()
        {
            var message = new Packet(MessageTypes.__MAX, new[] { Convert.ToByte(MessageTypes.__MAX) });
            Assert.AreEqual(message.Checksum, CalculateChecksum(message));
        }

        [Test]
        public void Packet_Checksum_Is_Correct_When_Data_Length_Is_Greater_Than_One()
        {
            var data = new byte[]
                           {
                               100, 101, 102, 103, 104, 105, 106,
                               107, 108, 109
                           };
            var message = new Packet(MessageTypes.__MAX, data);
            Assert.AreEqual(message.Checksum, CalculateChecksum(message));
        }

        [Test]
        public void Packet_Length_Is_Correct_When_Data_Length_Is_Greater_Than_One()
        {
            var data = new byte[]
                           {
                               100, 101, 102, 103, 104, 105, 106, 107,
                               108, 109
                           };
            var message = new Packet(MessageTypes.__MAX, data);
            // Length counts the message id byte as well as the payload, so 10 data bytes give 11.
            var expectedLength = data.Length + 1;
            Assert.AreEqual(message.Length, expectedLength);
        }

        [Test]
        public void Packet_Data_Is_Correct_When_Converted_To_Bytes()
        {
            var data = new byte[]
                           {
                               100, 101, 102, 103, 104, 105, 106,
                               107, 108, 109
                           };
            var message = new Packet(MessageTypes.__MAX, data);
            // UshortType splits the 16-bit Length into the HighByte and LowByte used in the frame;
            // Convert.ToUInt16 would throw OverflowException if the length went past 65535.
            var expectedLength = new UshortType(Convert.ToUInt16(data.Length + 1));
            var expectedChecksum = CalculateChecksum(message);

            // The high length byte comes before the low one, so for 10 data bytes the frame starts
            // F0 00 0B and is 1 + 2 + 1 + 10 + 1 = 15 bytes once the checksum is added.
            var expectedBytes = new List<byte> { ExpectedHeader, expectedLength.HighByte, expectedLength.LowByte, Convert.ToByte(MessageTypes.__MAX) };
            expectedBytes.AddRange(data);
            expectedBytes.Add(expectedChecksum);

            var actualBytes = message.AsBytes;
            Assert.AreEqual(actualBytes, expectedBytes.ToArray());
        }

        [Test]
        public void Packet_Constructor_Throws_An_ArgumentNullException_When_Passed_Null_Data()
        {
            Assert.Throws<ArgumentNullException>(() =>
                                                 {
                                                     // ReSharper disable once AssignNullToNotNullAttribute
                                                     var message = new Packet(MessageTypes.__MAX, null);
                                                 });
        }

        [Test]
        public void Packet_Constructor_Throws_An_ArgumentException_When_Passed_Data_That_Is_Too_Short()
        {
            Assert.Throws<ArgumentException>(() =>
                                             {
                                                 // An empty payload is rejected even though a Length
                                                 // of 1 would fit, so at least one data byte is
                                                 // required.
                                                 var message = new Packet(MessageTypes.__MAX, new byte[0]);
                                             });
        }

        [Test]
        public void Packet_Constructor_Throws_An_ArgumentException_When_Passed_Data_That_Is_Too_Long()
        {
            var data = new byte[] { 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x6b, 0x6c, 0x6d };
            // 10 bytes repeated 7000 times give 70000 data bytes, and a Length of 70001 cannot fit
            // in 16 bits.
            data = data.Repeat(7000);

            Assert.Throws<ArgumentException>(() =>
                                             {
                                                 var message = new Packet(MessageTypes.__MAX, data);
                                             });
        }

        /// <summary>
        /// Adds the header, both length bytes, the message id and every data byte, then keeps the
        /// low eight bits. For the bytes 100 to 109, the data adds 1045, the header 240 and the
        /// length bytes 0 and 11, and then the id byte is added.
        /// </summary>
        private byte CalculateChecksum(Packet testPacket)
        {
            long calculatedChecksum = 0;
            calculatedChecksum += ExpectedHeader;

            var length = new UshortType(testPacket.Length);
            calculatedChecksum += length.HighByte;
            calculatedChecksum += length.LowByte;
            calculatedChecksum += Convert.ToByte(testPacket.MessageId);

            foreach (var dataByte in testPacket.Data)
            {
                calculatedChecksum += dataByte;
            }

            // The modulo keeps the result within 0 to 255, because Convert.ToByte throws
            // OverflowException for any larger value.
            return Convert.ToByte(calculatedChecksum % 256);
        }
    }
}
