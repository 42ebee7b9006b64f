/*
 * Checks K-line record formatters in pairs: a send formatter encodes a value and writes it under a
 * record identifier, and a display formatter reads that record back and decodes it. OnUnit swaps
 * each formatter's private K-line routine for a double backed by the shared records dictionary, so
 * a write from one formatter feeds the read in the next. One test instead runs the formatters' own
 * routines against TachoOnTheBox.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Tests.Shared;
using Kline.Parameters.Additional.CompoundParameters;
using NUnit.Framework;
using Rdi = Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.Tests
{
    /// <summary>
    /// The formatters with their K-line routines replaced by a unit that keeps each record written and answers a
    /// read of a record it holds with its bytes from offset 7; a read of any other record fails.
    /// </summary>
    [TestFixture]
    public class FormatRecordIdentifierTest
    {
        /// <summary>
        /// NUnit keeps one fixture instance for all its tests by default, so records written in one
        /// test are still present in later ones; each test sets or writes the records it checks
        /// before reading them.
        /// </summary>
        private readonly Dictionary<Rdi, byte[]> records = new Dictionary<Rdi, byte[]>();

        private T OnUnit<T>(T formatter, System.Func<object[], object> write = null)
        {
            var routines = Double.Of<IKLineMessageRoutines>(out var unit);
            // The double hands each call its arguments as an array: the record identifier at index
            // 1 and, for a write, the payload at index 2. A write func passed in replaces this
            // storing one.
            unit.Returns["WriteData"] = write ?? (a => { records[(Rdi)a[1]] = (byte[])a[2]; return new KlineHeader.responseMesssage(0); });
            // The seven zero bytes in front put the stored data where the formatters read it; for
            // example, 05 12 34 comes back as ten bytes with 05 at index 7.
            unit.Returns["ReadData"] = a => records.TryGetValue((Rdi)a[1], out var data)
                ? new KlineHeader.responseMesssage { status = true, receivedData = new byte[7].Concat(data).ToArray() }
                : new KlineHeader.responseMesssage(0);
            // GetField finds only a private field declared on T itself; if T has no _klineRoutine
            // it returns null and SetValue throws, so each formatter used here must declare the
            // field under that exact name.
            typeof(T).GetField("_klineRoutine", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(formatter, routines);
            return formatter;
        }

        [Test]
        public void FormatSubsystemIdentification_DecodesTheSubsystemIdentificationRecord()
        {
            // The id is the first byte and the message is the next two, high byte first: 0x12,
            // 0x34 decodes to 0x1234.
            records[Rdi.SubsystemIdentification] = new byte[] { 0x05, 0x12, 0x34 };

            var result = OnUnit(new FormatDisplayOemSpecificParameters()).FormatSubsystemIdentification(null);

            Assert.AreEqual(5, result.Item1.IdentificationId);
            Assert.AreEqual(0x1234, result.Item1.IdentificationMessage);
        }

        [Test]
        public void FormatSubsystemIdentification_TachoAdditionalReadsBackTheRecordTheSendWrote()
        {
            // The send takes the id as the string "05" and the message as a number; reading back 5
            // checks that the string is written as the id byte.
            OnUnit(new FormatSendTachoAdditionalParameters()).FormatSubsystemIdentification(null,
                new SubsystemIdentificationParameter { IdentificationMessage = 0x1234 }, ReadModifyParameterType.VehicleOdometerId, "05", 0x6E);

            var result = OnUnit(new FormatDisplayTachoAdditionalParameters()).FormatSubsystemIdentification(null);

            Assert.AreEqual(5, result.subsystemId.IdentificationId);
            Assert.AreEqual(0x1234, result.subsystemId.IdentificationMessage);
        }

        [Test]
        public void FormatCAN2RemoteDownload_ReadsBackTheFlagTheSendWrote()
        {
            OnUnit(new FormatSendRemoteDownloadParameters()).FormatCAN2RemoteDownload(null, "1381", true, 0x6E);

            var result = OnUnit(new FormatDisplayRemoteDownloadParameters()).FormatCAN2RemoteDownload(null, "1381");

            Assert.AreEqual(EnumErrorCode.noErrorCode, result.Item2);
            Assert.IsTrue(result.Item1);
        }

        [Test]
        public void FormatActiveDiagnosticSession_SE5000ReadsBackTheSessionTheSendWrote()
        {
            // The formatters' own K-line routines, over a stand-in interface box with the unit on its K-line.
            var box = new TachoOnTheBox();

            Assert.IsTrue(new FormatSendTachoIdentificationParameters().FormatActiveDiagnosticSession(box, "SE5000", 0x85, 0x6E));

            var result = new FormatDisplayTachoIdentificationParameters().FormatActiveDiagnosticSession(box, "SE5000");
            Assert.AreEqual(EnumErrorCode.NONE, result.Item2);
            Assert.AreEqual(0x85, result.Item1);
        }

        [Test]
        public void FormatDiagnosticStandardBradeto_NewVersionReplacesOnlyTheVersionByte()
        {
            var read = new DiagnosticStandardParameter
            {
                ActiveDiagnosticStatusOfVU = 1, ActiveDiagnosticVariant = 2, ActiveDiagnosticVersion = 3, ActiveDiagnosticSession = 4,
            };

            // Only the version is replaced: from status 1, variant 2, version 3 and session 4,
            // with a new version 9, the record written is 1, 2, 9, 4.
            OnUnit(new FormatSendTachoMainParameters())
                .FormatDiagnosticStandardBradeto(null, read, ReadModifyParameterType.ActiveDiagnosticVersion, 9, 0x6E);

            // The record is status, variant, version, session.
            CollectionAssert.AreEqual(new byte[] { 1, 2, 9, 4 }, records[Rdi.KLINE_RDI_ACTIVE_DIAGNOSTIC]);
        }

        [Test]
        public void FormatQUARIREXConfigurationList_EnablingAnEntryWithOtherBitsSendsTheEnableMessage()
        {
            // The list starts from a byte set that already has other bits on, so the formatter
            // must still choose the enable message; the check is on the chassis id change record,
            // not on the list's own record.
            var list = new QUARIREXConfigurationList(new byte[] { 0xfd, 0x20, 0x02, 0x00 }) { EnableChassisId = true };

            OnUnit(new FormatSendTachoMainParameters()).FormatQUARIREXConfigurationList(null, list);

            CollectionAssert.AreEqual(list.CHID_ENABLE_MESSAGE, records[Rdi.KLINE_RDI_ENABLE_CHANGE_CHASSIS_ID]);
        }

        [Test]
        public void FormatQUARIREXConfigurationList_AnUnconfirmedListWriteIsNoSuccess()
        {
            // Both writes answer positively; the list write's reply carries another service identifier than 0x6E.
            var send = OnUnit(new FormatSendTachoMainParameters(), a => new KlineHeader.responseMesssage
                { status = true, receivedData = new byte[] { 0, 0, 0, 0, (byte)((Rdi)a[1] == Rdi.KLINE_RDI_SOMETHING_HIGH ? 0x7B : 0x6E) } });

            // This write func stores nothing, so records stays untouched; the formatter returns
            // false although every reply's status is true, and the only difference between the
            // replies is the byte at index 4.
            Assert.IsFalse(send.FormatQUARIREXConfigurationList(null, new QUARIREXConfigurationList()));
        }
    }
}
