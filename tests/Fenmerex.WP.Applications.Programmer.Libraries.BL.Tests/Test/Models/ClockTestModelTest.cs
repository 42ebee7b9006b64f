/*
 * Checks that ClockTestModel hands back the date and time its clock-test data provider supplies,
 * using Rhino Mocks in record-then-replay mode. Each test gets fresh mocks from the setup, records
 * its expectations, calls ReplayAll, builds the model through the helper and then asserts on the
 * result.
 */
using NUnit.Framework;
using Rhino.Mocks;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.DTO;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Test.Models
{
    [TestFixture]
    public class ClockTestModelTest
    {
        private MockRepository mocks;
        private IClockTestDataProvider _mockDataProvider;
        private ITachoDataProvider _mockTachoDataProvider;
        private ISettingsDataProvider _mockSettingsDataProvider;
        private IKLineMessageRoutines _mockKLineMessageRoutines;

        [SetUp]
        public void Init()
        {
            // A new repository per test keeps expectations recorded in one test from leaking into
            // the next.
            mocks = new MockRepository();

            // Dynamic mocks return default values for unexpected calls instead of failing the
            // test.
            _mockDataProvider = mocks.DynamicMock<IClockTestDataProvider>();
            _mockTachoDataProvider = mocks.DynamicMock<ITachoDataProvider>();
            _mockSettingsDataProvider = mocks.DynamicMock<ISettingsDataProvider>();
            _mockKLineMessageRoutines = mocks.DynamicMock<IKLineMessageRoutines>();
        }

        [Test]
        public void CanGetTimeFromOptimo()
        {
            var expected = new DateTimeWrapper
                {
                    Date = "2011/01/01",
                    Time = "09:50"
                };

            // Recorded while the repository is in record mode, so the provider's call answers with
            // this wrapper.
            Expect.Call(_mockDataProvider.GetOptimoDateTime()).Return(expected);

            // Without switching to replay, calls on the mocks would be recorded rather than
            // answered.
            mocks.ReplayAll();

            var model = GetModel();

            var actual = model.GetOptimoDateTime();

            Assert.IsNotNull(actual);
            Assert.AreEqual(expected.Date, actual.Date);
            Assert.AreEqual(expected.Time, actual.Time);
        }

        /// <summary>
        /// Call only after ReplayAll so the injected mocks return their recorded values.
        /// </summary>
        private ClockTestModel GetModel()
        {
            return new ClockTestModel(_mockDataProvider, _mockTachoDataProvider, _mockSettingsDataProvider);
        }
    }
}
