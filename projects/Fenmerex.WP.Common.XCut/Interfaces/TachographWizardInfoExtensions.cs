/*
 * Extension methods that compare two ITachographWizardInfo values and render one as text.
 * StrictMatch needs all six properties equal, while LooseMatch needs at least one equal, so two
 * infos for different models match loosely when, say, both are digital.
 */
using Fenmerex.WP.Common.XCut.Enum;
using System;
using System.Linq;
using System.Text;

namespace Fenmerex.WP.Common.XCut.Interfaces
{
    public static class TachographWizardInfoExtensions
    {
        public static bool StrictMatch(this ITachographWizardInfo source, ITachographWizardInfo other)
        {
            return source.Tacho == other.Tacho &&
                   source.Country == other.Country &&
                   source.IsDigital == other.IsDigital &&
                   source.IsAnalogue == other.IsAnalogue &&
                   source.IsRadioStyle == other.IsRadioStyle &&
                   source.HasDilSwitches == other.HasDilSwitches;
        }

        public static bool LooseMatch(this ITachographWizardInfo source, ITachographWizardInfo other)
        {
            return source.Tacho == other.Tacho ||
                   source.Country == other.Country ||
                   source.IsDigital == other.IsDigital ||
                   source.IsAnalogue == other.IsAnalogue ||
                   source.IsRadioStyle == other.IsRadioStyle ||
                   source.HasDilSwitches == other.HasDilSwitches;
        }

        /// <summary>
        /// An instance ToString always wins over an extension, so info.ToString() calls the object
        /// method; this one must be called as TachographWizardInfoExtensions.ToString(info). An
        /// Empty tacho and a blank or null country are left out. For example, an Actia with no
        /// country and only IsDigital true gives "{ Tacho(Actia)  IsDigital }".
        /// </summary>
        public static string ToString(this ITachographWizardInfo source)
        {
            StringBuilder builder = new StringBuilder("{");

            if (source.Tacho != EnumSupportedTachographModel.Empty)
                builder.AppendFormat(" Tacho({0}) ", source.Tacho);

            if (!String.IsNullOrWhiteSpace(source.Country))
                builder.AppendFormat(" Country({0}) ", source.Country);

            builder
                .Append(source.IsAnalogue ? " IsAnalog " : String.Empty)
                .Append(source.IsDigital ? " IsDigital " : String.Empty)
                .Append(source.IsRadioStyle ? " IsRadioStyle " : String.Empty)
                .Append(source.HasDilSwitches ? " HasDilSwitches " : String.Empty);

            builder.Append("}");

            return builder.ToString();
        }
    }
}
