/*
 * Backs a warning with Save and Do Not Save buttons: the value given at construction is held and
 * passed unchanged to whichever callback the owner has attached, and the second message is always
 * read from a translated resource.
 */
using Caliburn.Micro;
using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class WarningControlViewModel : Screen
    {
        public Action<string> SavePressed;
        public Action<string> DoNotSavePressed;
        private string Message;
        private string Message1;
        private string valueToSave;

        public WarningControlViewModel(string value, string warningMsg)
        {
            valueToSave = value;
            Message = warningMsg;
            Message1 = Fenmerex.WP.Resources.Utils.Translate("WPSpeedMeanFilterWarning1", null);
        }

        public string WarningMessage
        {
            get { return Message; }
        }

        public string WarningMessage1
        {
            get { return Message1; }
        }

        public void SaveButton()
        {
            // SavePressed must be set before this is called; invoking it while null throws.
            SavePressed(valueToSave);
        }
        public void DoNotSaveButton()
        {
            DoNotSavePressed(valueToSave);
        }
    }
}
