using System;
using System.Linq;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    public partial class ProgrammerJobTests
    {
        /// <summary>
        /// The 1000 m test's odometer read on an analogue unit goes to the record its error data names
        /// (analogue_RDI_HRTVD, 0x12), given in tenths of a kilometre (200 counts per km, read / 20).
        /// </summary>
        [Test]
        public void OneThousandMetres_AnAnalogueUnitsOdometerIsReadFromItsRecord()
        {
            bench.Payload = request => request[0] == 0x21 ? new byte[] { 0, 0, 0x4E, 0x20 } : new byte[0];

            Assert.AreEqual(1000m, new FormatDisplayAnnex1bParameters().WirelessSafeReadOdometer(bench.Box, "2400"));
            CollectionAssert.Contains(bench.KLineRequests.Select(r => BitConverter.ToString(r)), "21-12");
        }
    }
}
