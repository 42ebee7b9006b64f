/*
 * Number pad view model that, on Enter, first raises its own EnterPressed event with the original
 * sender and arguments. It then passes every button, including Enter, to the base NumPadViewModel
 * handling.
 */
using System;
using System.Windows;

using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Interfaces;

using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;


namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
{
    public class CustomBenchTestNumPadViewModel : NumPadViewModel
    {
        #region CONSTRUCTOR

        public CustomBenchTestNumPadViewModel(Parameter defaultParam, string selectedLang)
            : base(defaultParam, selectedLang)
        {
        }

        #endregion

        /// <summary>
        /// Raised on Enter before the base class processes the button.
        /// </summary>
        public event EventHandler EnterPressed;

        public override void BtnIsPressed(object sender, EventArgs e)
        {
            ActionButton btn = (ActionButton)sender;

            if (btn.Action == BtnAction.Enter)
            {
                // Copies the delegate to a local so the null check and the invocation use the same
                // handler list.
                EventHandler handler = EnterPressed;
                if (handler != null)
                {
                    handler(sender, e);
                }
            }

            base.BtnIsPressed(sender, e);
        }
    }
}
