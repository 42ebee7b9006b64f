namespace Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces
{
    using Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces.DataModels;

    /// <summary>
    /// The Taximeter data provider (implemented by TaximeterDataProvider, part 175; used by TaximeterModel, part 086).
    /// </summary>
    public interface ITaximeterDataProvider
    {
        IRollingRoadDetails CurrentRollingRoadDetails { get; set; }

        IWorkshopSettings CurrentWorkshopSettings { get; set; }

        byte? GetCalibrationAdjustmentValue();
    }
}
