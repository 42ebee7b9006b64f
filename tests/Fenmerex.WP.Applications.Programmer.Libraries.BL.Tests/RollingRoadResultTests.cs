using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    [TestFixture]
    public class RollingRoadResultTests
    {
        [TearDown]
        public void TearDown() => new KLineMessageRoutines().StopTesterPresent();

        [Test]
        public void FrenchRollingRoad_OpensTheProgrammingSessionAndWritesTheFingerprint()
        {
            var bench = new Bench();
            // A K-line unit that takes none of the three factors: the result is the session and the fingerprint.
            var type = Double.Of<ITachoType>(out _, ("TachoNameId", "Intellic_1C"), ("TachoId", EnumSupportedTachographModel.INTELLIC1B), ("KLine", true));
            var tacho = Double.Of<ITachoDataProvider>(out Double t);
            t.Returns["GetTachoTypeFromDB"] = a => type;
            var settings = Double.Of<ISettingsDataProvider>(out _, ("CurrentTacograph", type), ("CurrentTacographTachoId", EnumSupportedTachographModel.INTELLIC1B),
                ("WorkshopCalibrationSettings", Double.Of<IWorkshopCalibrationSettings>(out _)));
            var helper = new RollingRoadFrenchModelCommsHelper(new KLineMessageRoutines(), tacho, Double.Of<IKLineFingerprint>(out _), settings);
            var model = new RollingRoadFrenchModel(settings, helper, new DilHandlerModel(), Double.Of<IProgrammerDataProvider>(out _));

            model.SendResultsToTachograph();

            CollectionAssert.IsSubsetOf(new byte[] { 0x10, 0x2E }, bench.Services);
        }
    }
}
