/*
 * Declares a settable bench-test activity type, a custom duty string and an image, grouped as one
 * bench-test duty entry.
 */
using System.Windows.Media;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public interface ICustomBenchTestDutysModesModel
    {
        EnumBenchTestActivityType DutyType { get; set; }

        string CustomDuty { get; set; }

        ImageSource Img { get; set; }
    }

    
}
