/*
 * Checks that PacketFactory turns the byte frame from a Packet's AsBytes back into an equal
 * Packet, and that it rejects malformed frames. Each round-trip test builds a Packet, serialises
 * it, passes the bytes to Make and compares checksum, message id, length and data one field at a
 * time. Each failure test spoils one part of a frame, such as the header, the total size or the
 * checksum. It then expects Make to throw SyleliaCommunicationException, or Parsable to return
 * false for the same kind of input. The last tests cover PacketToHexString formatting and the Make
 * overload that takes a message type and payload.
 */
namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms.Test
{
    using System;

    using NUnit.Framework;

    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms.Types;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    /// <summary>
    /// Tests for <see cref="PacketFactory"/>
    /// </summary>
    [TestFixture]
    public class PacketFactoryTest
    {
        [Test]
        public void PacketFactory_Can_Reconstruct_A_Byte_Array_To_A_Message()
        {
            // Uses the single-byte Packet constructor, so the frame carries one data byte and a
            // Length of 2, which is the message id plus the data.
            var expectedMessage = new Packet(MessageTypes.__MAX, Convert.ToByte(MessageTypes.__MAX));

            var actualBytes = expectedMessage.AsBytes;
            var actualMessage = PacketFactory.Make(actualBytes);

            Assert.AreEqual(actualMessage.Checksum, expectedMessage.Checksum);
            Assert.AreEqual(actualMessage.MessageId, expectedMessage.MessageId);
            Assert.AreEqual(actualMessage.Length, expectedMessage.Length);
            Assert.AreEqual(actualMessage.Data, expectedMessage.Data);
        }

        [Test]
        public void PacketFactory_Can_Reconstruct_A_Long_Byte_Array_To_A_Message()
        {
            byte[] data = { 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x6b, 0x6c, 0x6d };
            var expectedMessage = new Packet(MessageTypes.__MAX, data);

            var actualBytes = expectedMessage.AsBytes;
            var actualMessage = PacketFactory.Make(actualBytes);

            Assert.AreEqual(actualMessage.Checksum, expectedMessage.Checksum);
            Assert.AreEqual(actualMessage.MessageId, expectedMessage.MessageId);
            Assert.AreEqual(actualMessage.Length, expectedMessage.Length);
            Assert.AreEqual(actualMessage.Data, expectedMessage.Data);
        }

        [Test]
        public void PacketFactory_Can_Reconstruct_A_Meesage_From_A_Very_Long_Byte_Array()
        {
            byte[] data = { 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x6b, 0x6c, 0x6d };
            // Repeating the 10 bytes 30 times gives 300 data bytes and a Length of 301 (0x012D),
            // so the high length byte is non-zero and both length bytes go through the round trip.
            data = data.Repeat(30);
            var expectedMessage = new Packet(MessageTypes.ReportSelfTestResults, data);

            var actualBytes = expectedMessage.AsBytes;
            var actualMessage = PacketFactory.Make(actualBytes);

            Assert.AreEqual(actualMessage.Checksum, expectedMessage.Checksum);
            Assert.AreEqual(actualMessage.MessageId, expectedMessage.MessageId);
            Assert.AreEqual(actualMessage.Length, expectedMessage.Length);
            Assert.AreEqual(actualMessage.Data, expectedMessage.Data);
        }

        [Test]
        public void PacketFactory_Throws_An_ArgumentNullException_When_It_Receives_Null_Data()
        {
            // Null input must fail with ArgumentNullException rather than the
            // SyleliaCommunicationException raised for the malformed frames below.
            Assert.Throws<ArgumentNullException>(
                () => PacketFactory.Make((byte[])null));
        }

        [Test]
        public void PacketFactory_Throws_An_SyleliaCommunicationException_When_It_Receives_Data_With_An_Invalid_Header_Byte()
        {
            var data = new byte[] { 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x6b, 0x6c, 0x6d };
            var expectedMessage = new Packet(MessageTypes.ReportSelfTestResults, data);

            var bytes = expectedMessage.AsBytes;
            // Index 0 holds the 0xF0 header, so writing 0x00 there leaves length, id, data and
            // checksum as they were and isolates the header check.
            bytes[0] = 0x00;

            Assert.Throws<SyleliaCommunicationException>(
                () => PacketFactory.Make(bytes));
        }

        [Test]
        public void PacketFactory_Throws_An_SyleliaCommunicationException_When_It_Receives_Data_That_Is_Too_Long()
        {
            byte[] data = { 0xF0, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x6b, 0x6c, 0x6d };
            // Eleven bytes repeated 7000 times make 77000 bytes, more than a 16-bit length can
            // describe (at most 65535), even though the first byte is a valid 0xF0 header.
            data = data.Repeat(7000);

            Assert.Throws<SyleliaCommunicationException>(
                () => PacketFactory.Make(data));
        }

        [Test]
        public void PacketFactory_Throws_An_SyleliaCommunicationException_When_It_Receives_Data_That_Is_Too_Short()
        {
            // Only a header and two length bytes: the frame ends before any message id, data or
            // checksum byte.
            byte[] data = { 0xF0, 0x64, 0x65 };

            Assert.Throws<SyleliaCommunicationException>(
                () => PacketFactory.Make(data));
        }

        [Test]
        public void PacketFactory_Throws_An_SyleliaCommunicationException_When_Checksum_Fails_On_Data()
        {
            var data = new byte[] { 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x6b, 0x6c, 0x6d };
            var expectedMessage = new Packet(MessageTypes.ReportSelfTestResults, data);

            var bytes = expectedMessage.AsBytes;
            // The checksum is the last byte, and the cast back to byte wraps 255 + 1 to 0, so the
            // stored value always differs from the computed one while everything else stays valid.
            bytes[bytes.Length - 1] = (byte)(bytes[bytes.Length - 1] + 1);

            Assert.Throws<SyleliaCommunicationException>(
                () => PacketFactory.Make(bytes));
        }

        [Test]
        public void PacketFactory_Parsable_Returns_True_When_Given_A_Well_Formed_Byte_Array()
        {
            var data = new byte[] { 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x6b, 0x6c, 0x6d };
            var expectedMessage = new Packet(MessageTypes.ReportSelfTestResults, data);

            var bytes = expectedMessage.AsBytes;
            // Parsable is the non-throwing check: these tests give it the same kinds of input as
            // the Make tests above and expect false wherever Make throws.
            bool isParsable = PacketFactory.Parsable(bytes);

            Assert.True(isParsable);
        }

        [Test]
        public void PacketFactory_Parsable_Returns_False_When_Given_A_Byte_Array_With_A_Bad_Header()
        {
            var data = new byte[] { 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x6b, 0x6c, 0x6d };
            var expectedMessage = new Packet(MessageTypes.ReportSelfTestResults, data);

            var bytes = expectedMessage.AsBytes;
            bytes[0] = 0x00;

            bool isParsable = PacketFactory.Parsable(bytes);

            Assert.False(isParsable);
        }

        [Test]
        public void PacketFactory_Parsable_Returns_False_When_It_Receives_Data_That_Is_Too_Long()
        {
            byte[] data = { 0xF0, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x6b, 0x6c, 0x6d };
            data = data.Repeat(7000);

            bool isParsable = PacketFactory.Parsable(data);

            Assert.False(isParsable);
        }

        [Test]
        public void PacketFactory_Parsable_Returns_False_When_It_Receives_Data_That_Is_Too_Short()
        {
            byte[] data = { 0xF0, 0x64, 0x65 };

            bool isParsable = PacketFactory.Parsable(data);

            Assert.False(isParsable);
        }

        [Test]
        public void PacketFactory_Parsable_Returns_False_When_Checksum_Fails_On_Data()
        {
            var data = new byte[] { 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x6b, 0x6c, 0x6d };
            var expectedMessage = new Packet(MessageTypes.ReportSelfTestResults, data);

            var bytes = expectedMessage.AsBytes;
            bytes[bytes.Length - 1] = (byte)(bytes[bytes.Length - 1] + 1);

            bool isParsable = PacketFactory.Parsable(bytes);

            Assert.False(isParsable);
        }

        [Test]
        public void PacketFactory_PacketToHexString_Returns_Empty_String_When_Packet_Is_Null()
        {
            Packet testPacket = null;

            // Calling this on a null reference only works because PacketToHexString is an
            // extension method, which receives null as an argument instead of raising
            // NullReferenceException; it must answer with an empty string.
            string hexString = testPacket.PacketToHexString();

            Assert.AreEqual(string.Empty, hexString);
        }

        [Test]
        public void PacketFactory_PacketToHexString_Returns_Valid_String_With_Valid_Packet()
        {
            // Frame bytes in order, each written as 0x and two upper-case hex digits, with single
            // spaces between them. Checksum: 0xF0 + 0x00 + 0x02 + 0xEE + 0xEE = 718, and 718 mod
            // 256 = 206 = 0xCE.
            const string expectedHexString = "0xF0 0x00 0x02 0xEE 0xEE 0xCE";

            Packet testPacket = new Packet(MessageTypes.__MAX, new[] { Convert.ToByte(MessageTypes.__MAX) });

            string hexString = testPacket.PacketToHexString();

            Assert.AreEqual(expectedHexString, hexString);
        }

        [Test]
        public void PacketFactory_Make_Valid_Packet()
        {
            Packet expectedResult = new Packet(MessageTypes.__MAX, new[] { Convert.ToByte(MessageTypes.__MAX) });
            // The factory overload must give the same fields as calling the Packet constructor
            // directly with the same type and payload.
            Packet actualResult = PacketFactory.Make(MessageTypes.__MAX, new[] { Convert.ToByte(MessageTypes.__MAX) });

            Assert.AreEqual(expectedResult.MessageId, actualResult.MessageId);
            Assert.AreEqual(expectedResult.Length, actualResult.Length);
            Assert.AreEqual(expectedResult.Data, actualResult.Data);
            Assert.AreEqual(expectedResult.Checksum, actualResult.Checksum);
        }

        /// <summary>
        /// A null payload through the factory overload must raise ArgumentNullException, as the
        /// Packet constructor does in PacketTest.
        /// </summary>
        [Test]
        public void PacketFactory_Make_Invalid_Packet_With_Null_Data()
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            Assert.Throws<ArgumentNullException>(() => PacketFactory.Make(MessageTypes.__MAX, null));
        }
    }
}
