// Declared in no part: the members both bench-test step kinds (CustomBenchSpeedTestStep, CustomBenchTestDutyStep,
// part 057) share, as their callers use them.
using System.Windows;
using System.Windows.Media;

namespace Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models
{
    public interface ICustomBenchTestStep
    {
        int Key { get; set; }
        string StepTitle { get; set; }
        string StepDescription { get; set; }
        int Duration { get; set; }
        Visibility ButtonVisibility { get; set; }
    }
}
