/*
 * Checks that a numeric pad bounded to 2400..25000 refuses 26000 with the maximum message and
 * hands nothing on, then accepts 8000 once the entry is cleared.
 */
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Resources.Properties;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.Tests
{
    public partial class PadEntryTests
    {
        [Test]
        public void NumberPadRefusesAKFactorPastTheTachographsMaximum()
        {
            // The bench test's K-factor for a unit with DIL switches (BenchTestViewModel.GetKFactorStep).
            var pad = Open(new ParameterEx { DataType = KeyboardDataType.INT, MinParamValue = 2400, MaxParamValue = 25000,
                MinParamLength = 4, MaxParamLength = 5, KeyboardType = KeyboardInputType.Numeric });

            Type(pad, "26000");
            Press(pad, BtnAction.Enter);
            Assert.AreEqual(string.Format(WPResources.WPInputCannotBeMoreThanParam, 25000), pad.ErrorMessage);
            // A refused entry is not handed on.
            Assert.IsNull(handedOn);

            // Five deletes clear the five digits of 26000.
            for (int i = 0; i < 5; i++)
                Press(pad, BtnAction.Delete);
            Type(pad, "8000");
            Press(pad, BtnAction.Enter);
            Assert.AreEqual("8000", handedOn);
        }
    }
}
