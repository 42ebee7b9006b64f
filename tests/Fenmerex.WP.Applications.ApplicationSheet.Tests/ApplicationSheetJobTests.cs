using System.Collections.Generic;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.ApplicationSheet.Tests
{
    [TestFixture]
    public class ApplicationSheetJobTests
    {
        private sealed class Providers : IManufacturerDataProvider, IVehicleDataProvider
        {
            public List<IManufacturer> GetAllManufacturers(EnumApplicationSheetType t) { return new List<IManufacturer> { new Manufacturer(7) { Name = "MAN" } }; }
            public IManufacturer GetManufacturer(short id) { return new Manufacturer(id) { Name = "MAN" }; }
            public List<IVehicle> GetVehiclesByManufacturer(short m, EnumApplicationSheetType t) { return new List<IVehicle> { new Vehicle(m * 10) { ModelName = "TGX" } }; }
            public IVehicle GetVehicle(int id) { return new Vehicle(id); }
        }

        [Test]
        public void PickManufacturer_ReadsItBackFromTheProvider()
        {
            var model = new ManufacturerSelectionModel(new Providers());
            model.CurrentManufacturer = new Manufacturer(7);
            Assert.That(model.CurrentManufacturer.Name, Is.EqualTo("MAN"));
        }

        [Test]
        public void PickVehicle_ListsTheManufacturersVehicles()
        {
            var model = new VehicleSelectionModel(new Providers());
            Assert.That(model.GetAllVehicles(7, default(EnumApplicationSheetType))[0].VehicleID, Is.EqualTo(70));
            Assert.That(model.GetAllVehicles(0, default(EnumApplicationSheetType)), Is.Empty);
        }
    }
}
