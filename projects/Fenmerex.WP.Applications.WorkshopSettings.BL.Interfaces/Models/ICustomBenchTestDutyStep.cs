// Declared in no part: written from its implementer (CustomBenchTestDutyStep, part 057) and its callers.
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models
{
    public interface ICustomBenchTestDutyStep : ICustomBenchTestStep
    {
        string Duty { get; set; }
        EnumBenchTestActivityType DutyType { get; set; }
    }
}
