/*
 * Carries one duty choice for a custom bench test (an activity type, a display string and an
 * image), all set by the constructor and still writable afterwards.
 */
using Fenmerex.WP.Common.XCut.Enum;
using System.Windows.Media;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class CustomBenchTestDutysModesModel : ICustomBenchTestDutysModesModel
    {
         public string CustomDuty { get; set; }
         public ImageSource Img { get; set; }
         public EnumBenchTestActivityType DutyType { get; set; }


         public CustomBenchTestDutysModesModel(EnumBenchTestActivityType dutyType, string customDuty, ImageSource img)
         {
             DutyType = dutyType;
             CustomDuty = customDuty;
             Img = img;
         }
    }
}
