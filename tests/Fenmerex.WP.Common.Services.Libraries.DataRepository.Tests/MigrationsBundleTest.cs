/*
 * Runs the migrations bundle as a separate dotnet process against a new SQLite file in a unique
 * temp folder and checks which Tacho tables it creates. It then points the repository's shared
 * static DataDbContext.dbPath at that folder and round-trips one record that carries one RDI. The
 * static path is global state, so its old value is saved first and put back in finally. Pools are
 * cleared there too, so the file can be deleted.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.Repositories.TachoSwap;
using Microsoft.Data.Sqlite;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.DataRepository.Tests
{
    [TestFixture]
    public class MigrationsBundleTest
    {
        [Test]
        public void BundleCreatesStoreAndTachoSwapRepositoryRoundTrips()
        {
            // Format N gives 32 hex digits with no hyphens, so each run gets its own folder and
            // never reuses an older store.
            var folder = Path.Combine(Path.GetTempPath(), "optimo-store-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var dbFile = Path.Combine(folder, "appdata.db");
            // Given --connection, the bundle leaves the default folder alone.
            var defaultFolder = DataDbContext.dbPath;
            // Recorded before the bundle runs, so the later check compares against the same state
            // rather than assuming the folder is absent.
            var defaultFolderExisted = Directory.Exists(defaultFolder);
            try
            {
                // The migrations bundle (part 199), run as its own process on a fresh path.
                var bundle = Path.Combine(AppContext.BaseDirectory, "Fenmerex.WP.Common.Services.Libraries.DataRepository.MigrationsBundle.dll");
                // Both streams are redirected so their text can be shown in the failure messages
                // of the assertions below.
                var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
                // ArgumentList quotes each item itself, so a temp path containing spaces stays one
                // argument.
                foreach (var argument in new[] { bundle, "--connection", "Data Source=" + dbFile })
                {
                    start.ArgumentList.Add(argument);
                }

                using (var process = Process.Start(start))
                {
                    var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                    // Waits up to 120000 ms, two minutes; a false result fails the test with the
                    // collected output.
                    Assert.IsTrue(process.WaitForExit(120000), output);
                    Assert.AreEqual(0, process.ExitCode, output);
                }

                Assert.AreEqual(defaultFolderExisted, Directory.Exists(defaultFolder));

                // Pooling=False keeps this connection from holding the file open after the using
                // block, which the delete in finally needs.
                using (var connection = new SqliteConnection("Data Source=" + dbFile + ";Pooling=False"))
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    // group_concat over the sorted inner query yields one comma-joined string, so
                    // the assertion checks the exact set of Tacho tables and that no other Tacho
                    // table exists.
                    command.CommandText = "SELECT group_concat(name) FROM (SELECT name FROM sqlite_master WHERE type = 'table' AND name LIKE 'Tacho%' ORDER BY name)";
                    Assert.AreEqual("TachoRDIs,TachoSwapRecords", command.ExecuteScalar());
                }

                // The repository on the store just made.
                DataDbContext.dbPath = folder;
                // Created only after dbPath points at the test folder, so it works on the store
                // the bundle just made rather than the default one.
                var repository = new TachoSwapRepository();
                var record = new TachoSwapRecord
                {
                    SourceTacho = "SE5000-1234567", SystemNameOrEngineType = "SE5000", SerialNumber = "1234567", VRN = "AB12CDE",
                    ChassisIdentification = "WDB9634031L000001", VehicleManufacturerECUSoftwareNumber = "SW1", VehicleManufacturerECUHardwareNumber = "HW1",
                    VWECUHardwareVersionNumber = "H01", ApplicationSoftwareIdentification = "APP1", VehicleManufacturerSparePartNumber = "SP1",
                };
                // One RDI entry with a three-byte payload, so the read-back can check the child
                // row's identifier and data as well as the parent.
                record.TachoRDIEntities.Add(new TachoRDI(0xF190, new byte[] { 0x57, 0x44, 0x42 }));
                repository.SaveTachoSwapRecord(record);

                // Read back through the repository rather than from the saved object, so the
                // values must come from the database.
                var read = repository.GetTachoSwapFullRecord();
                Assert.AreEqual("AB12CDE", read.VRN);
                Assert.AreEqual(1, read.TachoRDIEntities.Count);
                Assert.AreEqual(0xF190, read.TachoRDIEntities[0].RDI);
                CollectionAssert.AreEqual(new byte[] { 0x57, 0x44, 0x42 }, read.TachoRDIEntities[0].Data);
            }
            finally
            {
                // Releases pooled SQLite handles that may still be open; without this the delete
                // can fail because the file is in use.
                SqliteConnection.ClearAllPools();
                Directory.Delete(folder, true);
                // Put back even when an assertion fails, since the static path is shared with
                // every later test in the process.
                DataDbContext.dbPath = defaultFolder;
            }
        }
    }
}
