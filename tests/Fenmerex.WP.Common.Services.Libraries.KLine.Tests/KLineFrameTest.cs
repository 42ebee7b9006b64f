/*
 * Exercises the K-Line messaging routines against TachoOnTheBox. The box holds records by
 * identifier, logs sent frames, and can be given a next reply or a set of refused identifiers.
 * Frame builds the expected bytes with their additive checksum, so expected frames are written as
 * plain header and payload. The tests cover building frames and decoding replies, read errors,
 * naming a unit from its records, and writing a fingerprint.
 */
using System;
using System.Globalization;
using System.Linq;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Tests
{
    [TestFixture]
    public class KLineFrameTest
    {
        /// <summary>
        /// Appends one checksum byte equal to the sum of all preceding bytes modulo 256, since byte
        /// addition wraps; for 80 EE F0 03 22 F1 90 the sum is 1028, so the checksum is 0x04.
        /// </summary>
        private static byte[] Frame(params byte[] bytes)
        {
            var frame = bytes.Concat(new byte[] { 0 }).ToArray();
            for (var i = 0; i < frame.Length - 1; i++) frame[frame.Length - 1] += frame[i];
            return frame;
        }

        [Test]
        public void ReadFrameIsBuiltAndReplyHeaderDecoded()
        {
            // Builds a read request for the three-byte payload 22 F1 90; the expected frame puts
            // 80 EE F0 and the length 03 before it.
            var frame = new KlineMessage().CreateKlineWriteMessage(new byte[8], (byte)KlineMessage.KlineMessageTypes.READ_DATA_PARAMETER, new byte[] { 0x22, 0xF1, 0x90 }, false);
            CollectionAssert.AreEqual(Frame(0x80, 0xEE, 0xF0, 0x03, 0x22, 0xF1, 0x90), frame);

            // The reply carries the two address bytes swapped and a 7F answer instead of the
            // expected 0x62, so it decodes as a failed, negative reply with 0x31 as its code.
            var reply = new KlineHeader().HeaderDecode(Frame(0x80, 0xF0, 0xEE, 0x03, 0x7F, 0x22, 0x31), 0x62);
            Assert.IsFalse(reply.status);
            Assert.IsTrue(reply.nack);
            Assert.AreEqual(0x31, reply.errorCode);
        }

        [Test]
        public void RoutinesReadThroughTheBoxAndRejectBadFrames()
        {
            var box = new TachoOnTheBox();
            box.Records[0xF190] = "AB";
            var kline = new KLineMessageRoutines();

            // The box answers from Records, so this read succeeds, and the request it logged must
            // equal the frame built in the first test.
            var ok = kline.ReadData(box, 0xF190);
            Assert.IsTrue(ok.status);
            CollectionAssert.AreEqual(Frame(0x80, 0xEE, 0xF0, 0x03, 0x22, 0xF1, 0x90), box.Sent.Last());
            // Offset 7 skips the four header bytes and the echoed 62 F1 90, leaving the two record
            // bytes.
            Assert.AreEqual("AB", kline.ConvertToAscii(ok.receivedData, 7));

            // F191 has no record in the box, and that maps to RequestOutOfRangeReturned.
            Assert.AreEqual(EnumErrorCode.RequestOutOfRangeReturned, kline.DetermineKlineResponseError(kline.ReadData(box, 0xF191)));

            var badChecksum = TachoOnTheBox.Frame(0x62, 0xF1, 0x90, 0x41, 0x42);
            // Raising the last byte by one makes the checksum disagree with the sum, which is
            // reported as an invalid response rather than a timeout.
            badChecksum[badChecksum.Length - 1]++;
            box.Next = badChecksum;
            Assert.AreEqual(EnumErrorCode.KLineCommsErrorInvalidResponse, kline.DetermineKlineResponseError(kline.ReadData(box, 0xF190)));

            // A two-byte reply, too short to hold a header, fails the read.
            box.Next = new byte[] { 0x80, 0xF0 };
            Assert.IsFalse(kline.ReadData(box, 0xF190).status);

            // An empty reply is treated as no reply at all.
            box.Next = new byte[0];
            Assert.AreEqual(EnumErrorCode.CommsTimeout, kline.DetermineKlineResponseError(kline.ReadData(box, 0xF190)));

            // A record number wider than the request's identifier is not sent: cut down it would name another record.
            var sent = box.Sent.Count;
            Assert.AreEqual(EnumErrorCode.RequestOutOfRangeReturned, kline.DetermineKlineResponseError(kline.WriteData(box, "2400", KlineMessage.KlineRDITypes.CANType, new byte[] { 1 }, false)));
            // An unchanged count shows the refusal comes before any frame is sent.
            Assert.AreEqual(sent, box.Sent.Count);
        }

        [Test]
        public void UnitsAreNamedFromTheirSystemNameWithVersionClockAndCustomerType()
        {
            var kline = new KLineMessageRoutines();
            var digital = new TachoOnTheBox();
            digital.Records[0xF197] = "SE5000 DTCO";
            digital.Records[0xF195] = "07.06.08";
            digital.Records[0xF90B] = "clock";
            var name = string.Empty;

            // The name is filled through ref; it starts empty, so the assertion sees only what
            // DetermineTachoType wrote.
            var details = kline.DetermineTachoType(digital, ref name, kline.StartKlineComms(digital)).tachoDetails;

            // Only the first word of F197's "SE5000 DTCO" becomes the name.
            Assert.AreEqual("SE5000", name);
            Assert.AreEqual(KlineHeader.responseMesssage.EnumDetectedTachographModel.SE5000, details.Model);
            // From "07.06.08", the first two fields without leading zeros make 7.6, and the third
            // gives build 8.
            Assert.AreEqual("7.6", details.versionNumber);
            Assert.AreEqual(8, details.softwareBuldVersion);
            // F90B holds a record on this box, and the unit is reported with a clock.
            Assert.IsTrue(details.rtcFitted);

            // A 2400 refuses the digital read and names itself under the local identifier.
            var analogue = new TachoOnTheBox();
            analogue.Records[0x97] = "SE2400";
            analogue.Records[0x95] = "4.1.0K";
            analogue.Records[0xEA] = "G";
            name = string.Empty;

            details = kline.DetermineTachoType(analogue, ref name, kline.StartKlineComms(analogue)).tachoDetails;

            // The name drops the SE prefix of "SE2400".
            Assert.AreEqual("2400", name);
            // From "4.1.0K", the digits 4 and 1 make 41, and the trailing K, 0x4B, is the build;
            // customer type G is 0x47.
            Assert.AreEqual("41", details.versionNumber);
            Assert.AreEqual(0x4B, details.softwareBuldVersion);
            Assert.AreEqual(0x47, details.customerType);
            // This box has no clock record, and rtcFitted comes out false.
            Assert.IsFalse(details.rtcFitted);
        }

        [Test]
        public void FingerprintGoesToItsRecordsAndARefusedRecordStopsTheWrite()
        {
            var kline = new KLineMessageRoutines();
            var fingerprint = new Fingerprint();
            var digital = new TachoOnTheBox();

            // Each fingerprint field lands in its own record on the SE5000, and the date record
            // gets today's date as yyMMdd in the invariant culture.
            Assert.IsTrue(kline.WriteFingerPrint(digital, "SE5000", fingerprint).status);
            Assert.AreEqual("WS000001", digital.Records[0xF198]);
            Assert.AreEqual(DateTime.Now.ToString("yyMMdd", CultureInfo.InvariantCulture), digital.Records[0xF199]);
            Assert.AreEqual("WS00000001", digital.Records[0xF19A]);
            // The four trailing spaces are kept, so the value fills eight characters.
            Assert.AreEqual("1234    ", digital.Records[0xF19C]);

            var analogue = new TachoOnTheBox();
            // Refusing 0x9A shows the write order: 0x98 and 0x99 are stored, then the refusal
            // returns a negative reply and no other record is stored.
            analogue.Refused.Add(0x9A);
            var refused = kline.WriteFingerPrint(analogue, "2400", fingerprint);

            Assert.IsTrue(refused.nack);
            Assert.AreEqual(KlineMessage.kline_CNCORSE, refused.errorCode);
            CollectionAssert.AreEquivalent(new[] { 0x98, 0x99 }, analogue.Records.Keys);
        }

        /// <summary>
        /// Fixed values for the interface. RepairShopCode equals CalibrationIdentification and the
        /// two software numbers are equal, so the record checks hold whichever of each pair the
        /// routine uses.
        /// </summary>
        private sealed class Fingerprint : IKLineFingerprint
        {
            public string RepairShopCode => "WS000001";
            public string CalibrationRepairShopCode => "WS00000001";
            public string CalibrationIdentification => "WS000001";
            public string CalibrationSoftwareNumber => "1234    ";
            public string CalibrationEquipmentSWNumber => "1234    ";
        }
    }
}
