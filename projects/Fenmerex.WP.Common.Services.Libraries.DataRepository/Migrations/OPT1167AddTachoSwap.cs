/*
 * Schema migration that creates a parent table TachoSwapRecords and a child table TachoRDIs, then
 * links each child row to one parent through a foreign key that cascades deletes. Up builds the
 * parent first, then the child and its index. Down removes them in the reverse order.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Fenmerex.WP.Common.Services.Libraries.DataRepository.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(DataDbContext))]
    [Migration("20240328181510_OPT-1167-AddTachoSwap")]
    public partial class OPT1167AddTachoSwap : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Created first because the TachoRDIs foreign key points at this table. Every column
            // is NOT NULL.
            migrationBuilder.CreateTable(
                name: "TachoSwapRecords",
                columns: table => new
                {
                    SystemNameOrEngineType = table.Column<string>(type: "TEXT", nullable: false),
                    SerialNumber = table.Column<string>(type: "TEXT", nullable: false),
                    VRN = table.Column<string>(type: "TEXT", nullable: false),
                    ChassisIdentification = table.Column<string>(type: "TEXT", nullable: false),
                    VehicleManufacturerECUSoftwareNumber = table.Column<string>(type: "TEXT", nullable: false),
                    VehicleManufacturerECUHardwareNumber = table.Column<string>(type: "TEXT", nullable: false),
                    VWECUHardwareVersionNumber = table.Column<string>(type: "TEXT", nullable: false),
                    ApplicationSoftwareIdentification = table.Column<string>(type: "TEXT", nullable: false),
                    VehicleManufacturerSparePartNumber = table.Column<string>(type: "TEXT", nullable: false),
                    SourceTacho = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    // SourceTacho is the key, so each value can be stored only once.
                    // SaveTachoSwapRecord deletes all rows before adding one, so that path leaves
                    // at most one row.
                    table.PrimaryKey("PK_TachoSwapRecords", x => x.SourceTacho);
                });

            migrationBuilder.CreateTable(
                name: "TachoRDIs",
                columns: table => new
                {
                    RDI = table.Column<int>(type: "INTEGER", nullable: false),
                    Data = table.Column<byte[]>(type: "BLOB", nullable: false),
                    TachoSwapRecordId = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    // RDI alone is the key, so the same RDI number cannot be stored twice, even
                    // under two different parent records.
                    table.PrimaryKey("PK_TachoRDIs", x => x.RDI);
                    // Cascade means deleting a TachoSwapRecords row also removes every TachoRDIs
                    // row that points at it.
                    table.ForeignKey(
                        name: "FK_TachoRDIs_TachoSwapRecords_TachoSwapRecordId",
                        column: x => x.TachoSwapRecordId,
                        principalTable: "TachoSwapRecords",
                        principalColumn: "SourceTacho",
                        onDelete: ReferentialAction.Cascade);
                });

            // Speeds up lookups by parent, such as loading TachoRDIEntities with Include or
            // finding child rows during a cascade delete.
            migrationBuilder.CreateIndex(
                name: "IX_TachoRDIs_TachoSwapRecordId",
                table: "TachoRDIs",
                column: "TachoSwapRecordId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped before its parent, the reverse of Up, because this table references
            // TachoSwapRecords.
            migrationBuilder.DropTable(
                name: "TachoRDIs");

            migrationBuilder.DropTable(
                name: "TachoSwapRecords");
        }
    }
}
