/*
 * Numeric keypad view model that raises EnterPressed when the Enter button is pressed, before
 * handing every button, Enter included, to the base NumPadViewModel handler, so subscribers run
 * before the base class processes Enter.
 */
using System;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
{
    public class CustomBenchTestNumPadViewModel : NumPadViewModel
    {
        public event EventHandler EnterPressed;
        public CustomBenchTestNumPadViewModel(Parameter defaultParam, string selectedLang) : base(defaultParam, selectedLang)
        {
           
        }

        public override void BtnIsPressed(object sender, EventArgs e)
        {
            var b = (ActionButton)sender;

            if (b.Action == BtnAction.Enter)
            {
                EnterPressed?.Invoke(sender, e);
            }

            base.BtnIsPressed(sender, e);
        }
    }
}
