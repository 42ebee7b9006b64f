/*
 * Page that asks the user for an existing w-factor. Selecting the text box publishes an
 * InvokeKeyboardSubWizardMessage carrying a ParameterEx limited to the model's MinWFactor to
 * MaxWFactor range, and the keyboard calls KvmEnterPressed back when Enter is pressed. That
 * callback parses the text and stores it in the shared IFixedDistance1Model. Only then does it set
 * CanNext and publish AutoAdvanceWizardMessage, so the wizard can move on only after a value has
 * been entered.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Helpers.UI_Utils;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class FixedDistance1GetWFactorViewModel : PageViewModel, IFixedDistance1GetWFactorViewModel
    {
        #region local data

        private IFixedDistance1Model myModel;

        #endregion local data

        #region construction and initialisation

        public FixedDistance1GetWFactorViewModel(IFixedDistance1Model model)
        {
            this.myModel = model;
            // Next stays disabled until KvmEnterPressed has stored a value in the model.
            this.CanNext = false;
            this.Description = string.Format(Resources.Properties.WPResources.FixedDistance1M, myModel.TrackLength);
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Each time the page is activated, a WizardContentBusyIndicatorMessage with false is
            // sent before the base activation runs.
            EA.Publish(new WizardContentBusyIndicatorMessage(false));

            return base.OnActivateAsync(cancellationToken);
        }

        #endregion construction and initialisation

        #region functions

        public void wFactorTextBoxSelected()
        {
            Trace.WriteLine( this.GetType().Name + ".wFactorTextBlockSelected() : Entered.");

            ParameterEx modelParameter;
            modelParameter = new ParameterEx();
            modelParameter.ParamIdentifier = Resources.Properties.WPResources.EnterWFactor;
            // The keyboard is given empty content each time, not the value entered before.
            modelParameter.ParamContent = string.Empty;
            modelParameter.DataType = KeyboardDataType.UnsignedInteger;
            modelParameter.MinParamValue = (double) this.myModel.MinWFactor;
            modelParameter.MaxParamValue = (double) this.myModel.MaxWFactor;
            // Length limits come from the digit counts of the bounds: with MinWFactor 2000 and
            // MaxWFactor 25000, the entry must be 4 to 5 characters long.
            modelParameter.MinParamLength = this.myModel.MinWFactor.ToString().Length; // Start of IPPO-880 [Defect] Tachograph Programmer 1.0.5:[K-Factor settings] Previously input values retained in textbox and its not cleared.
            modelParameter.MaxParamLength = this.myModel.MaxWFactor.ToString().Length; // Start of IPPO-880 [Defect] Tachograph Programmer 1.0.5:[K-Factor settings] Previously input values retained in textbox and its not cleared.
            // KvmEnterPressed is passed as the callback, and it is the only path by which the
            // entered value reaches the model.
            modelParameter.EnterPressed = this.KvmEnterPressed;
            modelParameter.KeyboardType = Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Default;

            EA.Publish(new InvokeKeyboardSubWizardMessage(modelParameter));
        }

        private void KvmEnterPressed(string outputContent)
        {
            Trace.WriteLine( this.GetType().Name + ".KvmEnterPressed() entered.");

            EA.Subscribe(this);

            // The text is parsed with int.Parse, so it must be a whole number within int range;
            // the model then receives it as the existing w-factor.
            var enteredValue = int.Parse(outputContent);
            this.myModel.SetExistingWFactor(enteredValue);

            // Next is enabled only after the value is stored, and the auto-advance message then
            // moves the wizard on.
            this.CanNext = true;

            EA.Publish(new AutoAdvanceWizardMessage());
        }

        #endregion functions
    }
}
