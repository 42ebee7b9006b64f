using System.Data;
using Fenmerex.WP.Applications.Taximeter.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Taximeter.Tests
{
    [TestFixture]
    public class TaximeterJobTests
    {
        [Test]
        public void RollingRoadDetails_ReadFromTheSettingsRow()
        {
            var t = new DataTable();
            foreach (var c in new[] { "ID", "RollingRoadEnum", "RollingRoadType", "ResourceID", "AutoCorrFact" }) t.Columns.Add(c);
            t.Columns.Add("RoadTestSpeed", typeof(short));
            foreach (var c in new[] { "KFactor", "MultiFactor", "MaxLError", "NumLMeasures", "MaxDiscard", "LFactAutoCorrThresh" }) t.Columns.Add(c, typeof(int));
            var row = t.Rows.Add("1", "", "Generic", "R1", "1.5", (short)40, 8000, 2, 3, 4, 5, 6);

            var details = new RollingRoadDetails(row);

            Assert.That(details.RollingRoadTypeId, Is.EqualTo(EnumRollingRoadType.ROLLING_ROAD_GENERIC));
            Assert.That(details.CurrentRollingRoadKFactor, Is.EqualTo(8000));
            Assert.That(details.CurrentRollingRoadTestSpeed, Is.EqualTo(40));
        }
    }
}
