/*
 * Checks which bench test data provider BenchTestFactory.BuildDataProvider returns for a tacho
 * type and a country alpha tag. Each test records property values on a Rhino Mocks stub of
 * ITachoType, switches the repository to replay, builds a new factory and compares the exact
 * runtime type of the result. The expected types show the selection rule. A digital tacho yields a
 * provider from the Digital family, an analogue radio-style tacho one from the Radio family, and
 * an analogue tacho that is not radio-style one from the NonRadio family. The alpha tag then picks
 * the country variant within that family.
 */
using DataObjectInterfaces = Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using DataProviderImplementation = Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders;
using DataProviderInterface = Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using DigitalProviders = Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital;
using NonRadioProviders = Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.NonRadio;
using RadioProviders = Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Radio;

namespace DA_Programmer.Test
{
    using System;

    using NUnit.Framework;

    using Rhino.Mocks;

    [TestFixture]
    public class BenchTestFactoryTest
    {
        /// <summary>
        /// Alpha tag shared by the three single-case tests, each of which expects a French provider
        /// for it.
        /// </summary>
        private const string FRENCH_TAG = "F";

        private MockRepository mocks;

        /// <summary>
        /// One stub serves the digital, radio and non-radio cases alike; only the property values
        /// each test records tell them apart.
        /// </summary>
        private DataObjectInterfaces.ITachoType digitalTachoStub;

        [SetUp]
        public void SetUp()
        {
            // Recreated before every test so that values recorded in one test don't carry into the
            // next.
            this.mocks = new MockRepository();

            this.digitalTachoStub = this.mocks.Stub<DataObjectInterfaces.ITachoType>();
        }        

        [Test]
        public void Valid_BuildDataProvider_ReturnsDigitalBenchTest()
        {
            // Only IsDigital is recorded here, so the test expects the factory to choose the
            // digital family from that flag alone.
            Expect.Call(this.digitalTachoStub.IsDigital).Return(true);

            // Rhino Mocks hands back recorded values only after replay, so this call must come
            // after every Expect.Call and before the factory reads the stub.
            this.mocks.ReplayAll();

            var factory = new DataProviderImplementation.BenchTestFactory();

            var dataProvider = factory.BuildDataProvider(digitalTachoStub, FRENCH_TAG);

            // Comparing GetType values demands the exact class, so a subclass or a base provider
            // would fail the test.
            Assert.AreEqual(dataProvider.GetType(), typeof(DigitalProviders.FrenchDigitalBenchTestDataProvider));
        }        

        [Test]
        public void Valid_BuildDataProvider_ReturnsRadioBenchTest()
        {
            // Analogue together with radio-style selects the Radio family; the next test records
            // IsRadioStyle as false and expects NonRadio instead.
            Expect.Call(this.digitalTachoStub.IsAnalogue).Return(true);

            Expect.Call(this.digitalTachoStub.IsRadioStyle).Return(true);

            this.mocks.ReplayAll();

            var factory = new DataProviderImplementation.BenchTestFactory();

            var dataProvider = factory.BuildDataProvider(digitalTachoStub, FRENCH_TAG);

            Assert.AreEqual(dataProvider.GetType(), typeof(RadioProviders.FrenchRadioBenchTestDataProvider));
        }

        [Test]
        public void Valid_BuildDataProvider_ReturnsNonRadioBenchTest()
        {
            Expect.Call(this.digitalTachoStub.IsAnalogue).Return(true);

            Expect.Call(this.digitalTachoStub.IsRadioStyle).Return(false);

            this.mocks.ReplayAll();

            var factory = new DataProviderImplementation.BenchTestFactory();

            var dataProvider = factory.BuildDataProvider(digitalTachoStub, FRENCH_TAG);

            Assert.AreEqual(dataProvider.GetType(), typeof(NonRadioProviders.FrenchNonRadioBenchTestDataProvider));
        }

        [Test]
        [TestCase("P", typeof(DigitalProviders.PortugueseDigitalBenchTestDataProvider))]
        [TestCase("E", typeof(DigitalProviders.SpanishDigitalBenchTestDataProvider))]
        [TestCase("B", typeof(DigitalProviders.IxladexDigitalBenchTestDataProvider))]
        [TestCase("IRL", typeof(DigitalProviders.UKDigitalBenchTestDataProvider))]
        [TestCase("F", typeof(DigitalProviders.FrenchDigitalBenchTestDataProvider))]
        [TestCase("S", typeof(DigitalProviders.SwedishDigitalBenchTestDataProvider))]
        [TestCase("UK", typeof(DigitalProviders.UKDigitalBenchTestDataProvider))]
        [TestCase("I", typeof(DigitalProviders.FrenchDigitalBenchTestDataProvider))]
        public void Valid_BuildDataProviderForAllDigital_ReturnsDigitalProvider(string alphaTag, Type expectedType)
        {
            Expect.Call(this.digitalTachoStub.IsDigital).Return(true);

            this.mocks.ReplayAll();

            var factory = new DataProviderImplementation.BenchTestFactory();

            var dataProvider = factory.BuildDataProvider(digitalTachoStub, alphaTag);

            Assert.AreEqual(dataProvider.GetType(), expectedType);
        }

        [Test]
        [TestCase("PL", typeof(RadioProviders.BelgianRadioBenchTestDataProvider))]
        [TestCase("S", typeof(RadioProviders.SwedishRadioBenchTestDataProvider))]
        [TestCase("UK", typeof(RadioProviders.UKRadioBenchTestDataProvider))]
        [TestCase("IRL", typeof(RadioProviders.UKRadioBenchTestDataProvider))]
        [TestCase("F", typeof(RadioProviders.FrenchRadioBenchTestDataProvider))]
        [TestCase("I", typeof(RadioProviders.FrenchRadioBenchTestDataProvider))]
        [TestCase("B", typeof(NonRadioProviders.IxladexRadioBenchTestDataProvider))]
        [TestCase("D", typeof(RadioProviders.GermanRadioBenchTestDataProvider))]
        [TestCase("NL", typeof(RadioProviders.DutchRadioBenchTestDataProvider))]
        public void Valid_BuildDataProviderForAllRadio_ReturnsRadioProvider(string alphaTag, Type expectedType)
        {
            Expect.Call(this.digitalTachoStub.IsAnalogue).Return(true);

            Expect.Call(this.digitalTachoStub.IsRadioStyle).Return(true);

            this.mocks.ReplayAll();

            var factory = new DataProviderImplementation.BenchTestFactory();

            var dataProvider = factory.BuildDataProvider(digitalTachoStub, alphaTag);

            Assert.AreEqual(dataProvider.GetType(), expectedType);
        }

        [Test]
        [TestCase("D", typeof(NonRadioProviders.GermanNonRadioBenchTestDataProvider))]
        [TestCase("PL", typeof(NonRadioProviders.BelgianNonRadioBenchTestDataProvider))]
        [TestCase("S", typeof(NonRadioProviders.SwedishNonRadioBenchTestDataProvider))]
        [TestCase("F", typeof(NonRadioProviders.FrenchNonRadioBenchTestDataProvider))]
        [TestCase("UK", typeof(NonRadioProviders.UKNonRadioBenchTestDataProvider))]
        [TestCase("B", typeof(NonRadioProviders.IxladexNonRadioBenchTestDataProvider))]
        [TestCase("IRL", typeof(NonRadioProviders.UKNonRadioBenchTestDataProvider))]
        [TestCase("NL", typeof(NonRadioProviders.DutchNonRadioBenchTestDataProvider))]
        [TestCase("I", typeof(NonRadioProviders.FrenchNonRadioBenchTestDataProvider))]
        public void Valid_BuildDataProviderForAllNonRadio_ReturnsNonRadioProvider(string alphaTag, Type expectedType)
        {
            Expect.Call(this.digitalTachoStub.IsAnalogue).Return(true);

            Expect.Call(this.digitalTachoStub.IsRadioStyle).Return(false);

            this.mocks.ReplayAll();

            var factory = new DataProviderImplementation.BenchTestFactory();

            var dataProvider = factory.BuildDataProvider(digitalTachoStub, alphaTag);

            Assert.AreEqual(dataProvider.GetType(), expectedType);
        }

        [Test]
        [TestCase(true, false, false, typeof(DigitalProviders.UKMKIIDigitalBenchTestDataProvider))]
        [TestCase(false, true, true, typeof(RadioProviders.UKMKIIRadioBenchTestDataProvider))]
        [TestCase(false, true, false, typeof(NonRadioProviders.UKMKIINonRadioBenchTestDataProvider))]
        public void Valid_BuildDataProviderForDefault_ReturnsDefaultDataProviders(
            bool isDigital, 
            bool isAnalogue, 
            bool isRadioStyle,
            Type expectedType)
        {
            // All three flags are recorded here, unlike in the tests above, because the rows cover
            // both the digital and the analogue paths.
            Expect.Call(this.digitalTachoStub.IsDigital).Return(isDigital);

            Expect.Call(this.digitalTachoStub.IsAnalogue).Return(isAnalogue);

            Expect.Call(this.digitalTachoStub.IsRadioStyle).Return(isRadioStyle);

            this.mocks.ReplayAll();

            var factory = new DataProviderImplementation.BenchTestFactory();

            // string.Empty matches none of the country tags used above, so the provider checked is
            // the factory's fallback.
            var dataProvider = factory.BuildDataProvider(digitalTachoStub, string.Empty);

            Assert.AreEqual(dataProvider.GetType(), expectedType);
        }

    }
}
