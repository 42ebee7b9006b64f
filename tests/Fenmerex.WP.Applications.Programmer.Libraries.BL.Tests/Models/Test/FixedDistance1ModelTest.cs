/*
 * NUnit tests for FixedDistance1Model that check two things: the constructor rejects a null for
 * each of its three dependencies, and the TrackLength, CurrentLanguageCultureCode and SwapPoints
 * properties are derived from the settings data provider. The three mocks live in fields and come
 * from one repository, so the tests in an instance share them. Each property test follows the same
 * order: rewind the mocks to record mode, expect one property read, replay, build the model with
 * CreateFixedDistance1Model, read the property, then verify. Expectations set after ReplayAll, or
 * a model built before it, would not take part in that check.
 */
using System;
using System.Linq;
using NUnit.Framework;
using Rhino.Mocks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    [TestFixture]
    public partial class FixedDistance1ModelTest
    {
        /// <summary>
        /// A single repository owns all three mocks, so one BackToRecordAll, ReplayAll or VerifyAll
        /// call acts on all of them together.
        /// </summary>
        private MockRepository mocks;
        private Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider mockSettingsDataProvider;
        private Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1ModelCommsHelper mockCommsHelper;
        private Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IDILHandlerModel mockDilHelper;        

        public FixedDistance1ModelTest()
        {
            this.mocks = new MockRepository();
            // These are dynamic mocks, so a call with no expectation is allowed and returns a
            // default value; each test then only has to expect the property it checks.
            this.mockSettingsDataProvider = this.mocks.DynamicMock<Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider>();
            this.mockCommsHelper = this.mocks.DynamicMock<Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1ModelCommsHelper>();
            this.mockDilHelper = this.mocks.DynamicMock<Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IDILHandlerModel>();
        }


        [SetUp]
        public void ClassSetUp()
        {
        }

        [TestFixtureSetUp]
        public void TestSetUp()
        {
        }

        [TestFixtureTearDown]
        public void TestTearDown()
        {
        }

        [TearDown]
        public void ClassTearDown()
        {
        }

        /// <summary>
        /// MessageMatch.Contains passes when the exception message includes the text given; an
        /// ArgumentNullException message names its parameter, which here is the constructor
        /// argument.
        /// </summary>
        [Test]
        [ExpectedException(typeof(ArgumentNullException), ExpectedMessage = "dataProvider", MatchType = MessageMatch.Contains)]
        public void ConstructFixedDistance1ModelWithNullDataProvider()
        {
            // The target is never used: the test passes only if the constructor itself throws.
            FixedDistance1Model target = new FixedDistance1Model(null, this.mockCommsHelper, this.mockDilHelper);
        }

        [Test]
        [ExpectedException( typeof( ArgumentNullException ), ExpectedMessage = "commsHelper", MatchType = MessageMatch.Contains )]
        public void ConstructFixedDistance1ModelWithNullInterfaceComms()
        {
            FixedDistance1Model target = new FixedDistance1Model( this.mockSettingsDataProvider, null, this.mockDilHelper );
        }

        [Test]
        [ExpectedException(typeof(ArgumentNullException), ExpectedMessage = "dilHelper", MatchType = MessageMatch.Contains)]
        public void ConstructFixedDistance1ModelWithNullDILHandlerModel()
        {
            FixedDistance1Model target = new FixedDistance1Model(this.mockSettingsDataProvider, this.mockCommsHelper, null);
        }

        [Test]
        public void GetTrackLengthTest()
        {
            // The mocks are shared with earlier tests, so this drops any leftover expectations or
            // replay state before recording new ones.
            this.mocks.BackToRecordAll();

            // This records that the provider's track length will be read once and will return 25;
            // VerifyAll then fails if the model never reads it.
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Return(25);

            this.mocks.ReplayAll();

            FixedDistance1Model target = this.CreateFixedDistance1Model();
            // A 25 here shows that TrackLength is the provider's value.
            Assert.AreEqual(25, target.TrackLength);

            this.mocks.VerifyAll();
        }

        [Test]
        public void GetCurrentLanguageCultureCodeTest()
        {
            this.mocks.BackToRecordAll();

            // Same pattern as the track length test: the culture code must come from the
            // provider's property.
            Expect.Call(this.mockSettingsDataProvider.CurrentLanguageCultureCode).Return("en-GB");

            this.mocks.ReplayAll();

            FixedDistance1Model target = this.CreateFixedDistance1Model();
            Assert.AreEqual("en-GB", target.CurrentLanguageCultureCode);

            this.mocks.VerifyAll();
        }

        /// <summary>
        /// Each listed country expects SwapPoints to be false.
        /// </summary>
        [Test]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Belguim, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Switzerland, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Germany, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.SouthAfrica, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Netherlands, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Australia, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Czech_Republic, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Denmark, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Spain, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.France, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Italy, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Portugal, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.NewZealand, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Finland, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Romania, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Sweden, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Poland, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Lithuania, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Russian_Federation, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Norway, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Hungary, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.United_Kingdom, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Ireland, false)]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Brazil, false )]
        [TestCase(Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.Slovenia, false)]
        public void GetSwapPointsForCountryPreRunTest( Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry country, bool result )
        {
            // This guard runs for each case before any mocking. It fails as soon as the enum holds
            // a number of values other than 85.
            Assert.AreEqual( 85, Enum.GetValues( typeof( Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry ) ).Length, "A supported country has been added to EnumSupportedCountry, but a corresponding TestCase has not been added to GetSwapPointsForCountryDefaultTest." );

            this.mocks.BackToRecordAll();

            // The country under test is supplied through the provider, so the model works out
            // SwapPoints from this value; for example Germany must give false.
            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(country);

            this.mocks.ReplayAll();

            FixedDistance1Model target = this.CreateFixedDistance1Model();
            Assert.AreEqual( result, target.SwapPoints );

            // Verification fails if the model never read CurrentCountryId while computing
            // SwapPoints.
            this.mocks.VerifyAll();
        }
    }
}
