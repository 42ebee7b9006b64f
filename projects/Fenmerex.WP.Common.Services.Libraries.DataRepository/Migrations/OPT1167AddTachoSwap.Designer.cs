using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Fenmerex.WP.Common.Services.Libraries.DataRepository;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;
#nullable disable

namespace Fenmerex.WP.Common.Services.Libraries.DataRepository.Migrations
{
    partial class OPT1167AddTachoSwap
    {
    /// <inheritdoc />
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
#pragma warning disable 612, 618
        // Records the EF Core version that built this model; it holds no schema information.
        modelBuilder.HasAnnotation("ProductVersion", "6.0.26");

        modelBuilder.Entity("Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap.TachoRDI", b =>
        {
            // A plain integer key, so each RDI value can be stored only once across all records.
            b.Property<int>("RDI")
                .HasColumnType("INTEGER");

            // Data is required, so an RDI item with null Data fails on save.
            b.Property<byte[]>("Data")
                .IsRequired()
                .HasColumnType("BLOB");

            // Required foreign key; an RDI item cannot be saved without a parent record.
            b.Property<string>("TachoSwapRecordId")
                .IsRequired()
                .HasColumnType("TEXT");

            b.HasKey("RDI");

            b.HasIndex("TachoSwapRecordId");

            b.ToTable("TachoRDIs");
        });

        modelBuilder.Entity("Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap.TachoSwapRecord", b =>
        {
            // The string key is not marked required because a key can never be null anyway.
            b.Property<string>("SourceTacho")
                .HasColumnType("TEXT");

            b.Property<string>("ApplicationSoftwareIdentification")
                .IsRequired()
                .HasColumnType("TEXT");

            b.Property<string>("ChassisIdentification")
                .IsRequired()
                .HasColumnType("TEXT");

            b.Property<string>("SerialNumber")
                .IsRequired()
                .HasColumnType("TEXT");

            b.Property<string>("SystemNameOrEngineType")
                .IsRequired()
                .HasColumnType("TEXT");

            b.Property<string>("VRN")
                .IsRequired()
                .HasColumnType("TEXT");

            b.Property<string>("VWECUHardwareVersionNumber")
                .IsRequired()
                .HasColumnType("TEXT");

            b.Property<string>("VehicleManufacturerECUHardwareNumber")
                .IsRequired()
                .HasColumnType("TEXT");

            b.Property<string>("VehicleManufacturerECUSoftwareNumber")
                .IsRequired()
                .HasColumnType("TEXT");

            b.Property<string>("VehicleManufacturerSparePartNumber")
                .IsRequired()
                .HasColumnType("TEXT");

            // Matches the primary key set up in Up; the two must change together.
            b.HasKey("SourceTacho");

            b.ToTable("TachoSwapRecords");
        });

        modelBuilder.Entity("Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap.TachoRDI", b =>
        {
            // Links each RDI to its record through TachoRDIEntities and cascades deletes, matching
            // the foreign key in Up.
            b.HasOne("Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap.TachoSwapRecord", "TachoSwapRecord")
                .WithMany("TachoRDIEntities")
                .HasForeignKey("TachoSwapRecordId")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            b.Navigation("TachoSwapRecord");
        });

        // TachoRDIEntities is the collection that GetTachoSwapFullRecord loads with Include.
        modelBuilder.Entity("Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap.TachoSwapRecord", b =>
        {
            b.Navigation("TachoRDIEntities");
        });
#pragma warning restore 612, 618
    }
}
}
