/*
 * Sub-wizard page that edits a bit-field parameter through a checkbox list, seeded from the
 * parameter's default hex value. The list's WarningIssued event fills in the warning text and
 * opens the dialog. Its SavePressed event closes the sub-wizard and passes the new value to the
 * parameter's EnterPressed action, which is captured at construction.
 */
using Fenmerex.WP.Common.Controls.CheckboxListControl.PL.ViewModels;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public sealed class CheckboxListPageViewModel : PageViewModel
    {
        private bool isDialogOpen;
        private string warningMessage;
        private readonly Action<string> savePressedAction;

        /// <summary>
        /// indicates if the warning dialog is to be displayed
        /// </summary>
        public bool IsDialogOpen
        {
            get { return isDialogOpen; }
            set
            {
                isDialogOpen = value;
                NotifyOfPropertyChange(() => IsDialogOpen);
            }
        }

        public string WarningMessage
        {
            get { return warningMessage; }
            set 
            {
                warningMessage = value;
                NotifyOfPropertyChange(() => WarningMessage);
            }
        }

        public CheckboxListPageViewModel(ParameterEx model)
        {
            Description = model.PageTitle;
            // DefaultContent is read as hex. Two characters are parsed as a byte, so "A5" gives
            // 165; any other length is parsed as a 16-bit value, so "01FF" gives 511. A null
            // DefaultContent throws here, and more than four hex digits overflow UInt16.
            if (model.DefaultContent.Length==2)
            {
                CheckList = new CheckboxListViewModel(model.BitFieldParameterData, Convert.ToByte(model.DefaultContent,16), model.BitFieldParameterWarnings);
            }
            else
            {
                CheckList = new CheckboxListViewModel(model.BitFieldParameterData, Convert.ToUInt16(model.DefaultContent, 16), model.BitFieldParameterWarnings);
            }
            CheckList.SavePressed += new Action<string>(CheckboxList_SavePressed);
            CheckList.WarningIssued += new Action<string>(CheckboxList_WarningIssued);

            // The callback is kept so CheckboxList_SavePressed can write the new value back to the
            // parameter.
            savePressedAction = model.EnterPressed;
        }

        private void CheckboxList_WarningIssued(string Warning)
        {
            // The message is set before the dialog opens, so the dialog shows the current warning.
            WarningMessage = Warning;
            IsDialogOpen = true;
        }
     
        private void CheckboxList_SavePressed(string newValue)
        {
            EA.Publish(new SubWizardDoneMessage()); //close the sub wizard shell
            savePressedAction(newValue); //set the parameter value
        }

        public override void Populate()
        {
            // Only hides the busy indicator, because the checkbox list is already built in the
            // constructor.
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null, false));
        }

        public CheckboxListViewModel CheckList
        {
            get;
            set;
        }
    }
}
