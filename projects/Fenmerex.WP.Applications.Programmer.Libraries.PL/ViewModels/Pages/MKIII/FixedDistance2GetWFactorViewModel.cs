/*
 * Collects the vehicle's existing W factor during fixed distance 2. Selecting the W factor box
 * opens a numeric keyboard sub-wizard bounded by the model's minimum and maximum W factor.
 * Pressing Enter on that keyboard parses the entry and stores it in the model. When a sub-wizard
 * done message arrives, the page enables Next and asks the wizard to advance on its own.
 */
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Caliburn.Micro;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
	/// <summary>
	/// This class will be the view model point for entering the existing w factor during fixed distance 2
	/// </summary>
	/// <seealso cref="Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic.PageViewModel" />
	public class FixedDistance2GetWFactorViewModel : PageViewModel, IFixedDistance2GetWFactorViewModel, IHandle<ISubWizardDoneMessage>
    {

        #region Private Variables

        private IFixedDistance2Model myModel;
        #endregion



        /// <summary>
        /// Initializes a new instance of the <see cref="FixedDistance2GetWFactorViewModel"/> class.
        /// </summary>
        public FixedDistance2GetWFactorViewModel(IFixedDistance2Model model)
        {
            // Subscribing here is what routes sub-wizard done messages to HandleAsync; without it
            // the page would never enable Next or advance.
            EA.Subscribe(this);
            myModel = model;
            // Next stays disabled until a sub-wizard reports completion.
            CanNext = false;
            Description = string.Format(WPResources.WPFixedDistance2ParamM, myModel.TrackLength);
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Clears the wizard's busy indicator on every activation, before the base activation
            // runs.
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            return base.OnActivateAsync(cancellationToken);
        }

        #region Public Methods

        public void wFactorTextBoxSelected()
        {
            // Digit limits come from the printed bounds: with limits of 2000 and 99999 the keypad
            // takes 4 to 5 digits, and the value range still applies on top.
            var paramEx = new ParameterEx
            {
                ParamIdentifier = WPResources.EnterWFactor,
                ParamContent = string.Empty,
                DataType = KeyboardDataType.UnsignedInteger,
                MinParamValue = myModel.MinWFactor,
                MaxParamValue = myModel.MaxWFactor,
                MinParamLength = myModel.MinWFactor.ToString().Length,
                MaxParamLength = myModel.MaxWFactor.ToString().Length,
                KeyboardType = KeyboardInputType.Numpad,
                EnterPressed = EnterPressed
            };
            // EnterPressed stores the value; completion comes back separately through HandleAsync.
            EA.Publish(new InvokeKeyboardSubWizardMessage(paramEx));
            
        }


        void EnterPressed(string outputContent)
        {
            // The keypad takes unsigned integers within the model's limits, so the text parses as
            // an int.
            int wFactor = int.Parse(outputContent);
            myModel.SetExistingWFactor(wFactor);
        }

        #endregion

        #region Handles

        /// <summary>
        /// Reacts to any ISubWizardDoneMessage received; CanNext is set before the auto-advance is
        /// published, so the page is already marked able to move on.
        /// </summary>
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
            return Task.CompletedTask;
        }

        #endregion
    }


}
