using System.Reflection;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    public partial class ProgrammerJobTests
    {
        [Test]
        public void FrenchRollingRoad_OpensTheProgrammingSessionAndWritesTheFingerprint()
        {
            // A radio-style (K-line) unit that takes the W and L factors but not the K factor: the result is the
            // session, the fingerprint and the two writes.
            var tacho = Tacho("Intellic_1C", EnumSupportedTachographModel.INTELLIC1B);
            var settings = Settings(tacho, EnumSupportedCountry.France);
            var helper = new RollingRoadFrenchModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint, settings);
            var model = new RollingRoadFrenchModel(settings, helper, new DilHandlerModel(), new Bench.ProgrammerOnSql()) { LFactor = 3000 };
            // The W factor the helper reports at the end of its runs.
            typeof(RollingRoadFrenchModelCommsHelper).GetMethod("OnAverageWFactorCalculated", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(helper, new object[] { new PulseCountEventArgs(8000, true) });

            model.SendResultsToTachograph();

            CollectionAssert.IsSubsetOf(new byte[] { 0x10, 0x2E }, bench.Services);
        }
    }
}
