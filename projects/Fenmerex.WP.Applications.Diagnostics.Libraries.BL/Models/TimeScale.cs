// Declared in no part under this name: PowerManagementViewModel (part 193) maps its combo-box texts to seconds and back
// through a TimeScale. The scale and its text are PowerManagementIcon's (part 004); this adds the two ways the page calls.
using System;
using System.Linq;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Models
{
    public class TimeScale : PowerManagementIcon.TimeScale
    {
        private readonly uint[] scale;

        public TimeScale(uint[] scale) : base(scale)
        {
            this.scale = scale;
        }

        public string SecondsToDisplayValue => DisplayValue;

        /// <summary>The seconds of the scale entry shown as the given text; a text the scale does not show throws.</summary>
        public uint DisplayValueToSeconds(string displayValue)
        {
            var text = new PowerManagementIcon.TimeScale(scale);
            return scale.First(seconds =>
            {
                text.Seconds = seconds;
                return text.DisplayValue == displayValue;
            });
        }
    }
}
