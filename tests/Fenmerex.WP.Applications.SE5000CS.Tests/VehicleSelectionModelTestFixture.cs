/*
 * Tests that VehicleSelectionModel.GetVehicles passes a manufacturer number and the connected
 * tachograph's details to IVehicleDataProvider.GetVehiclesByManufacturerSE5000 and returns what
 * the provider returns. Each test switches the shared Rhino Mocks repository back to record mode,
 * stubs the tachograph through RecordSE5000 and records one expected provider call. It then
 * replays, runs the model and verifies. The order record, ReplayAll, call, VerifyAll is required
 * by the record/replay style, since expectations set after ReplayAll are not in force.
 */
using NUnit.Framework;
using Rhino.Mocks;
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Linq;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libaries.TE
{
    /// <summary>
    /// The mocks are built once in the constructor and reused by every test, so every test starts
    /// with BackToRecordAll to discard the previous test's expectations.
    /// </summary>
    [TestFixture]
    public class VehicleSelectionModelTestFixture
    {
        /// <summary>
        /// mock repository.
        /// </summary>
        private MockRepository _mocks;
        /// <summary>
        /// mock vehicle data provider.
        /// </summary>
        private IVehicleDataProvider _mockVehicleDataProvider;
        /// <summary>
        /// mock tacho graph information.
        /// </summary>
        private ITachographInformation _mockTachographInfo;

        /// <summary>
        /// default constructor.
        /// </summary>
        public VehicleSelectionModelTestFixture()
        {
            _mocks = new MockRepository();
            // Dynamic mocks return default values for calls that were never recorded instead of
            // failing, so only the recorded provider call is checked by VerifyAll.
            _mockVehicleDataProvider = _mocks.DynamicMock<IVehicleDataProvider>();
            _mockTachographInfo = _mocks.DynamicMock<ITachographInformation>();
        }

        /// <summary>
        /// Records the tachograph the model now reads: an SE5000 before PCB revision 1 (software 7.5, hardware
        /// issue R01) with the given ADR answer.
        /// </summary>
        private void RecordSE5000(EnumTachoParameterValue isAdr)
        {
            // SetupResult stubs these properties for any number of reads without making them part
            // of VerifyAll. TachoId is stubbed as the SE4000 value, so every expected provider
            // call below names SE4000.
            SetupResult.For(_mockTachographInfo.TachoId).Return(EnumSupportedTachographModel.SE4000);
            SetupResult.For(_mockTachographInfo.NormalisedSwVersion).Return("7.5");
            SetupResult.For(_mockTachographInfo.SystemSupplierEcuHardwareVersionNumber).Return("123R01");
            SetupResult.For(_mockTachographInfo.IsAdr).Return(isAdr);
        }

        /// <summary>
        /// test case to get vehicles by manufacture.
        /// </summary>
        [Test]
        public void CanGetVehiclesByManufacturer()
        {
            // Clears expectations left by an earlier test, which share the same repository.
            _mocks.BackToRecordAll();
            RecordSE5000(EnumTachoParameterValue.AdrFalse);
            var manufacturer = new Manufacturer(1) {Name = "Manufacturer 1"};
            var resultVehicles = new List<IVehicle>
                {
                    new Vehicle(1)
                        {
                            ModelName = "Vehicle 1",
                            VehicleManufacturer = manufacturer.Name
                        },
                    new Vehicle(2)
                        {
                            ModelName = "Vehicle 2",
                            VehicleManufacturer = manufacturer.Name
                        },
                    new Vehicle(3)
                        {
                            ModelName = "Vehicle 3",
                            VehicleManufacturer = manufacturer.Name
                        }
                };

            // IgnoreArguments makes any argument list match, so this test checks only that the
            // provider's list comes back unchanged: three vehicles, with "Vehicle 1" first.
            Expect.Call(_mockVehicleDataProvider.GetVehiclesByManufacturerSE5000(EnumSupportedTachographModel.SE4000,
                                                                                 -1, true, 0))
                .Return(resultVehicles)
                .IgnoreArguments();
            
            // Ends recording; from here the mocks answer calls with the recorded results.
            _mocks.ReplayAll();

            var target = new VehicleSelectionModel(_mockVehicleDataProvider);
            var vehicles = target.GetVehicles(1, _mockTachographInfo);
            Assert.AreEqual("Vehicle 1", vehicles.First().ModelName);
            Assert.AreEqual(3, vehicles.Count);

            // Fails the test if the recorded provider call was not made.
            _mocks.VerifyAll();
        }

        /// <summary>
        /// test case to get adr vehicles.
        /// </summary>
        [Test]
        public void CanGetAdrVehicles()
        {
            _mocks.BackToRecordAll();
            // The tachograph reports AdrFalse, yet the expected call below passes true as the
            // third argument. Without IgnoreArguments the model must produce exactly manufacturer
            // 1, true and 0, or the mock returns no list.
            RecordSE5000(EnumTachoParameterValue.AdrFalse);
            var manufacturer = new Manufacturer(1) { Name = "Manufacturer 1" };
            var resultVehicles = new List<IVehicle>
                {
                    new Vehicle(1)
                        {
                            ModelName = "Vehicle 1",
                            VehicleManufacturer = manufacturer.Name,
                            IsAdr = true
                        },
                    new Vehicle(2)
                        {
                            ModelName = "Vehicle 2",
                            VehicleManufacturer = manufacturer.Name,
                            IsAdr = true
                        },
                    new Vehicle(3)
                        {
                            ModelName = "Vehicle 3",
                            VehicleManufacturer = manufacturer.Name,
                            IsAdr = true
                        }
                };

            // Arguments are matched exactly here, so the manufacturer number 1 given to
            // GetVehicles must reach the provider unchanged.
            Expect.Call(_mockVehicleDataProvider.GetVehiclesByManufacturerSE5000(EnumSupportedTachographModel.SE4000,
                                                                                 1, true, 0))
                .Return(resultVehicles);

            _mocks.ReplayAll();

            var target = new VehicleSelectionModel(_mockVehicleDataProvider);
            var vehicles = target.GetVehicles(1, _mockTachographInfo);
            // Three vehicles and IsAdr on the first only hold if the model returned the provider's
            // list as recorded.
            Assert.AreEqual(3, vehicles.Count);
            Assert.IsTrue(vehicles.First().IsAdr);

            _mocks.VerifyAll();
        }

        /// <summary>
        /// test case to get non adr vehicles.
        /// </summary>
        [Test]
        public void CanGetNonAdrVehicles()
        {
            _mocks.BackToRecordAll();
            // The tachograph reports AdrTrue here, the mirror of CanGetAdrVehicles, and the call
            // below expects false as the third argument.
            RecordSE5000(EnumTachoParameterValue.AdrTrue);
            var manufacturer = new Manufacturer(1) { Name = "Manufacturer 1" };
            var resultVehicles = new List<IVehicle>
                {
                    new Vehicle(1)
                        {
                            ModelName = "Non-Adr Vehicle 1",
                            VehicleManufacturer = manufacturer.Name,
                            IsAdr = false
                        },
                    new Vehicle(2)
                        {
                            ModelName = "Non-Adr Vehicle 2",
                            VehicleManufacturer = manufacturer.Name,
                            IsAdr = false
                        },
                    new Vehicle(3)
                        {
                            ModelName = "Non-Adr Vehicle 3",
                            VehicleManufacturer = manufacturer.Name,
                            IsAdr = false
                        }
                };

            // Exact argument matching: manufacturer 1, false, 0.
            Expect.Call(_mockVehicleDataProvider.GetVehiclesByManufacturerSE5000(EnumSupportedTachographModel.SE4000,
                                                                                 1, false, 0))
                .Return(resultVehicles);

            _mocks.ReplayAll();

            var target = new VehicleSelectionModel(_mockVehicleDataProvider);
            var vehicles = target.GetVehicles(1, _mockTachographInfo);
            Assert.AreEqual(3, vehicles.Count);
            // The first vehicle's name and IsAdr flag show the order and contents of the
            // provider's list were kept.
            Assert.AreEqual("Non-Adr Vehicle 1", vehicles.First().ModelName);
            Assert.IsFalse(vehicles.First().IsAdr);

            _mocks.VerifyAll();
        }

        /// <summary>
        /// Tests the exception raised when the manufacturer identification is zero
        /// </summary>
        [Test]
        [ExpectedException(typeof(SyleliaException), ExpectedMessage = "Invalid Manufacturer Identification Number")]
        public void CannotGetVehiclesUsingZeroManufacturerID()
        {
            // The exception is expected from GetVehicles itself, and the test never reaches
            // VerifyAll. The provider expectation below is therefore never checked, even if the
            // model throws before calling it.
            _mocks.BackToRecordAll();
            RecordSE5000(EnumTachoParameterValue.AdrTrue);
            // Records the provider call for manufacturer 0 returning null. Since the exception
            // ends the test, a passing result does not depend on whether this call is made.
            Expect.Call(_mockVehicleDataProvider.GetVehiclesByManufacturerSE5000(EnumSupportedTachographModel.SE4000,
                                                                                 0, false, 0))
            .Return(null);
            // Switches to replay so the call below runs against the recorded mocks.
            _mocks.ReplayAll();

            var target = new VehicleSelectionModel(_mockVehicleDataProvider);
            // Zero is the manufacturer number that must be rejected with a SyleliaException
            // carrying the exact message given in the attribute.
            target.GetVehicles(0, _mockTachographInfo);
        }
    }
}
