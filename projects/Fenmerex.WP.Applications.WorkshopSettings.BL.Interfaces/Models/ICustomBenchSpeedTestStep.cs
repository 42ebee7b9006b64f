// Declared in no part: written from its implementer (CustomBenchSpeedTestStep, part 057) and its callers.
namespace Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models
{
    public interface ICustomBenchSpeedTestStep : ICustomBenchTestStep
    {
        int Speed { get; set; }
    }
}
