namespace Fenmerex.WP.Applications.CrossReference.Libraries.DA.Interfaces
{
    /// <summary>
    /// One cross-referenced part (implemented by CrossReferencedItem, part 064; listed by PageFoundPartsViewModel, part 129).
    /// </summary>
    public interface ICrossReferencedItem
    {
        string FenmerexPartNo { get; }

        string CompetitorPartNo { get; }

        string VehicleManufacturer { get; }
    }
}
