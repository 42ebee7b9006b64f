/*
 * Holds one duty step of a custom bench test: the duty text and its activity type, a duration, a
 * slot Key, a display title and description, and whether its buttons are visible. The full
 * constructor sets everything except StepTitle and ButtonVisibility, which the model assigns when
 * it adds or clears a slot.
 */
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Common.XCut.Enum;
using System.Windows;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class CustomBenchTestDutyStep : ICustomBenchTestDutyStep, ICustomBenchTestStep
    {
        public CustomBenchTestDutyStep()
        {

        }

        public CustomBenchTestDutyStep(EnumBenchTestActivityType dutyType, int key, string stepDescription, string duty, int duration)
        {
            DutyType = dutyType;
            Key = key;
            StepDescription = stepDescription;
            Duty = duty;
            Duration = duration;
        }

        public int Key { get; set; }
        public string StepTitle { get; set; }
        public Visibility ButtonVisibility { get; set; }
        public string Duty { get; set; }
        public int Duration { get; set; }
        public EnumBenchTestActivityType DutyType { get; set; }
        public string StepDescription { get; set; }

        #region CBT Types icons change
        /// <summary>
        /// Each read looks the icon up again in the shared theme resources, and the setter discards
        /// any value assigned to it.
        /// </summary>
        public System.Windows.Media.ImageSource ImgDel
        {

            get { return Themes.SharedResources.TryFindSvgImgSrcResource("svg_SelectDelete", null); } 
            set { }
        }

        public System.Windows.Media.ImageSource ImgTrash
        {

            get { return Themes.SharedResources.TryFindSvgImgSrcResource("svg_SelectTrash", null); }
            set { }
        }

        #endregion
    
}
}
