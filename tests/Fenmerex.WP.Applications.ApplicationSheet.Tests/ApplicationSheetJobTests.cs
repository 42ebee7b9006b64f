using Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.ApplicationSheet.Tests
{
    /// <summary>The manufacturer and vehicle picks through the selection models and the program's data providers, SQL Server replaced.</summary>
    [TestFixture]
    public class ApplicationSheetJobTests
    {
        [Test]
        public void PickManufacturer_ReadsItBackFromTheProvider()
        {
            var provider = SqlStandIn.Of<ManufacturerDataProvider>(out var sql);
            sql.Tables["usp_VehicleManufacturersById_Select"] = a => SqlStandIn.Table(new[] { "ID", "VehicleManufacturer", "VehicleManufacturerImagePath", "ResourceID" },
                new object[] { (short)a["@manufacturerID"], "MAN", "MAN.png", "R7" });
            var model = new ManufacturerSelectionModel(provider);
            model.CurrentManufacturer = new Manufacturer(7);
            Assert.That(model.CurrentManufacturer.Name, Is.EqualTo("MAN"));
        }

        [Test]
        public void PickVehicle_ListsTheManufacturersVehicles()
        {
            var provider = SqlStandIn.Of<VehicleDataProvider>(out var sql);
            sql.Tables["usp_VehicleModelsByManufacturer_Select"] = a => SqlStandIn.Table(
                new[] { "ID", "VehicleModel", "VehicleModelYear", "ResourceID", "AnalogSheet", "DigitalSheet", "ERSLSheet", "VehicleManufacturer" },
                new object[] { (short)a["@manufacturerID"] * 10, "TGX", "2020", "R1", false, true, false, "MAN" });
            var model = new VehicleSelectionModel(provider);
            Assert.That(model.GetAllVehicles(7, default(EnumApplicationSheetType))[0].VehicleID, Is.EqualTo(70));
            Assert.That(model.GetAllVehicles(0, default(EnumApplicationSheetType)), Is.Empty);
        }
    }
}
