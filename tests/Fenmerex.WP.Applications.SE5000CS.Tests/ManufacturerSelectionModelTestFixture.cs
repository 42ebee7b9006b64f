using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Rhino.Mocks;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.SE5000CS.Libaries.TE
{
    [TestFixture]
    public class ManufacturerSelectionModelTestFixture
    {
        /// <summary>
        /// Built in the constructor rather than in SetUp, so this repository and its mocks outlive
        /// each test; every test must call BackToRecordAll before recording, or it inherits the
        /// previous test's state.
        /// </summary>
        private MockRepository _mocks;
        private IManufacturerDataProvider _mockManufacturerDataProvider;

        private ITachographInformation _mockTachographInfo;

        public ManufacturerSelectionModelTestFixture()
        {
            _mocks = new MockRepository();
            _mockManufacturerDataProvider = _mocks.DynamicMock<IManufacturerDataProvider>();
            _mockTachographInfo = _mocks.DynamicMock<ITachographInformation>();
        }

        [SetUp]
        public void SetUp()
        {
        }

        /// <summary>
        /// Records the tachograph the model now reads: a non-ADR SE5000 before PCB revision 1 (software 7.5,
        /// hardware issue R01), for which it asks for the format-0 list with the flag true.
        /// </summary>
        private void RecordNonAdrSE5000()
        {
            // SetupResult stubs these properties without expecting them, so VerifyAll does not
            // fail if the model reads only some of them.
            SetupResult.For(_mockTachographInfo.TachoId).Return(EnumSupportedTachographModel.Fenmerex);
            SetupResult.For(_mockTachographInfo.NormalisedSwVersion).Return("7.5");
            SetupResult.For(_mockTachographInfo.SystemSupplierEcuHardwareVersionNumber).Return("123R01");
            SetupResult.For(_mockTachographInfo.IsAdr).Return(EnumTachoParameterValue.No);
        }

        [Test]
        public void CanGetAllManufacturers()
        {
            // Clears expectations left by an earlier test and puts both mocks back into record
            // mode.
            _mocks.BackToRecordAll();
            RecordNonAdrSE5000();
            var manufacturers = new List<IManufacturer>
                                    {
                                        new Manufacturer(1) {Name = "Manufacturer 1"},
                                        new Manufacturer(2) {Name = "Manufacturer 2"},
                                        new Manufacturer(3) {Name = "Manufacturer 3"},
                                        new Manufacturer(4) {Name = "Manufacturer 4"},
                                    };

            // No IgnoreArguments here, so the model must pass exactly true and 0; any other
            // arguments do not match the expectation and VerifyAll fails.
            Expect.Call(_mockManufacturerDataProvider.GetAllManufacturersSE5000(true, 0)).Return(manufacturers);

            // From here the mocks answer calls with the recorded values instead of recording them.
            _mocks.ReplayAll();

            var model = new ManufacturerSelectionModel(_mockManufacturerDataProvider);
            var result = model.GetAllManufacturers(_mockTachographInfo);
            Assert.AreEqual("Manufacturer 1", result.First().Name);
            Assert.AreEqual(4, result.Count);
            // Fails the test if the expected provider call was never made.
            _mocks.VerifyAll();
        }

        [Test]
        public void CanGetSpecificManufacturer()
        {
            _mocks.BackToRecordAll();
            // IgnoreArguments makes the -1 a placeholder, so the model's own argument of 4 still
            // matches.
            Expect.Call(_mockManufacturerDataProvider.GetManufacturer(-1)).Return(new Manufacturer(4) { Name = "Manufacturer 4" }).IgnoreArguments();

            _mocks.ReplayAll();

            var model = new ManufacturerSelectionModel(_mockManufacturerDataProvider);
            var manufacturer = model.GetManufacturer(4);

            Assert.AreEqual("Manufacturer 4", manufacturer.Name);
            _mocks.VerifyAll();

        }

        [Test]
        public void CanDetermineMissingManufacturer()
        {
            _mocks.BackToRecordAll();
            // default(IManufacturer) is null, so this checks that the model passes a missing
            // manufacturer back as null.
            Expect.Call(_mockManufacturerDataProvider.GetManufacturer(-1)).Return(default(IManufacturer)).IgnoreArguments();

            _mocks.ReplayAll();

            var model = new ManufacturerSelectionModel(_mockManufacturerDataProvider);
            var manufacturer = model.GetManufacturer(4);

            Assert.IsNull(manufacturer);
            _mocks.VerifyAll();
            
        }

        [Test]
        public void CanHandleEmptyManufacturerList()
        {
            _mocks.BackToRecordAll();
            RecordNonAdrSE5000();
            var manufacturers = new List<IManufacturer>();

            Expect.Call(_mockManufacturerDataProvider.GetAllManufacturersSE5000(true,0)).Return(manufacturers);

            _mocks.ReplayAll();

            var model = new ManufacturerSelectionModel(_mockManufacturerDataProvider);
            var result = model.GetAllManufacturers(_mockTachographInfo);
            // An empty provider list must come back as an empty collection, not null, or Count
            // would throw.
            Assert.AreEqual(0, result.Count);
            _mocks.VerifyAll();
            
        }

        
    }
}
