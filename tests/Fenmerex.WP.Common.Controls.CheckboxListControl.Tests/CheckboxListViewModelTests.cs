/*
 * Checks that the checkbox list ticks the options whose bits are set in the starting value and
 * saves the ticked bits as hex, two digits for a byte and four for a ushort.
 */
using System.Collections.Generic;
using System.Linq;
using Fenmerex.WP.Common.Controls.CheckboxListControl.PL.ViewModels;
using Fenmerex.WP.Common.Controls.ControlsXCut.CheckboxListControl;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Controls.CheckboxListControl.Tests
{
    public class CheckboxListViewModelTests
    {
        [Test]
        public void ReportsTheTickedBitsAsHex()
        {
            var options = new List<CheckboxData>
            {
                new CheckboxData { OptionText = "A", NumericValue = 0x01 },
                new CheckboxData { OptionText = "B", NumericValue = 0x02 },
                new CheckboxData { OptionText = "C", NumericValue = 0x04 },
            };
            var list = new CheckboxListViewModel(options, (byte)0x05);
            // 0x05 holds the bits 0x01 and 0x04, so A and C start ticked and B does not.
            CollectionAssert.AreEqual(new[] { true, false, true }, list.Options.Select(o => o.OptionSelected));

            string saved = null;
            list.SavePressed = s => saved = s;
            list.Options[1].OptionSelected = true;
            list.SaveButton();
            // Ticking B adds 0x02: 0x05 | 0x02 = 0x07, written as "07".
            Assert.AreEqual("07", saved);

            var wide = new CheckboxListViewModel(options, (ushort)0x0002);
            wide.SavePressed = s => saved = s;
            wide.SaveButton();
            // A ushort value is written with four hex digits even when only one bit is set.
            Assert.AreEqual("0002", saved);
        }
    }
}
