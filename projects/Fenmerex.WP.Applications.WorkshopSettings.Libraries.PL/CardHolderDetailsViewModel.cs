/*
 * Lets the user enter a workshop card holder's name and PIN on one two-field keyboard, then stores
 * them in the pin storage model. On each activation the keyboard fields are refilled from the
 * model's CardHolderName and WorkshopCardPin, so the page shows whichever card the storage list
 * picked for editing. Enter writes both fields back through SetCardDetails and asks the wizard to
 * advance. Escape asks the wizard to close without writing anything.
 */
using System;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;


namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    /// <summary>
    /// This page is used to enter Name and Pin-Code of the workshop card holder
    /// </summary>
    public class CardHolderDetailsViewModel : PageViewModel, ICardHolderDetailsViewModel
    {
        /// <summary>
        /// Built once in the constructor. Its Enter and Escape events are the page's two exits.
        /// </summary>
        private MultiParameterKeyboardViewModel multiParameterKeyboard;

        public MultiParameterKeyboardViewModel MultiParameterKeyboard
        {
            get { return multiParameterKeyboard; }
            set
            {
                multiParameterKeyboard = value;
                NotifyOfPropertyChange(() => MultiParameterKeyboard);
            }
        }

        private IPinNumberStorageModel _model;

        public CardHolderDetailsViewModel(IPinNumberStorageModel model)
            : base()
        {           
            _model = model;

            //Create the parameter settings
            ParameterMultiEx paramSettings = new ParameterMultiEx()
            {
                ParameterType = Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Alphanumeric_and_other_characters_multiInput,
                DataType = Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Alphanumeric,
                ParameterArray = new string[] { @"CardHolderNameGoesHere", @"CardHolderPINGoesHere" },
                ParameterMixMaxLengths = new Tuple<byte, byte>[] { new Tuple<byte, byte>(1, 30), new Tuple<byte, byte>(4, 8) }
            };                       

            //Build the keyboard
            multiParameterKeyboard = new MultiParameterKeyboardViewModel(paramSettings);
            // The first keyboard parameter holds the name and the second holds the PIN. Each is
            // limited by the matching length pair above: 1 to 30 characters for the name and 4 to
            // 8 for the PIN.
            multiParameterKeyboard.EnterPressed += multiParameterKeyboard_EnterPressed;
            multiParameterKeyboard.EscapePressed += multiParameterKeyboard_EscapePressed;  

            Description = "CardHolderDetailsPageTitleHere";

            //Wizard Menu Setup
            CanPrevious = false;
            // Only Finish starts enabled. Next stays off until Enter has saved the details.
            CanNext = false;
            CanFinish = true;
            CanHelp = false;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Refilled on every activation rather than in the constructor, because the model's
            // values change each time a different card is chosen for editing.
            multiParameterKeyboard.Parameter1Text = _model.CardHolderName;
            multiParameterKeyboard.Parameter2Text = _model.WorkshopCardPin;
          
            await base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Saves with CardStorageIndex plus one, so an index of 9 set by the storage page's
        /// EditCardInfo is saved as 10.
        /// </summary>
        void multiParameterKeyboard_EnterPressed(object sender, EventArgs e)
        {
            //All data has been successfully entered
            _model.SetCardDetails(multiParameterKeyboard.Parameter1Text, multiParameterKeyboard.Parameter2Text,
                _model.CardStorageIndex + 1);

            //We are done
            CanNext = true;
            // CanNext is raised first because the page starts with Next disabled. The auto-advance
            // message then moves the wizard on.
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        void multiParameterKeyboard_EscapePressed(object sender, EventArgs e)
        {
            // Nothing typed is written to the model before the wizard is told to close.
            EA.Publish(new CloseWizardMessage());
        }
    }
}
