/*
 * Asks the user to accept or reject the LFactor held by the one-thousand-metre test model. When
 * the model requires a VRN, it collects one through the keyboard sub-wizard. Activation disables
 * Next and opens the keyboard if the VRN is required and empty; the keyboard's Enter callback then
 * writes the typed text back through a property name recorded beforehand. Accept enables Next and
 * asks the wizard to advance, while Reject hands the model to the LFactor sub-wizard.
 */
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Enums;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Attributes.Attributes;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    [ExportPageViewModel(PageIdentifier.Page_MkIII_ConfirmLFactorCancelTest)]
    public sealed class OneThousandMeterTestAcceptLFactorViewModel : PageViewModel
    {
        private readonly IOneThousandMeterTestLFactor model;
        /// <summary>
        /// Name of the property the keyboard result is written to. It must be set before the
        /// keyboard opens, as SetVRN does, because KeyboardEnterPressed looks the property up by
        /// this name.
        /// </summary>
        private string propertyToUpdateByVirtualKeyboard;

        public OneThousandMeterTestAcceptLFactorViewModel(IOneThousandMeterTestLFactor model)
        {
            this.model = model;
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            CanNext = false;

            EA.Publish(new WizardContentBusyIndicatorMessage(false));

            // LFactor reads straight from the model and has no setter, so the view is told to
            // re-read it on each activation.
            NotifyOfPropertyChange(() => LFactor);

            if (model.VRNRequired)
            {
                // Only an exact empty string opens the keyboard; any other value, including null,
                // skips it.
                if (model.VRN == string.Empty)
                {
                    SetVRN();
                }
            }

            return Task.CompletedTask;
        }

        public int LFactor
        {
            get { return model.LFactor; }
        }

        public string VRN
        {
            get { return model.VRN; }
            set { model.VRN = value; }
        }

        public void Accept()
        {
            // Next stays false from activation until Accept, so it is enabled before the
            // auto-advance message goes out.
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        public void Reject()
        {
            EA.Publish(new LFactorSubWizardRequestedMessage(model));
        }

        public void SetVRN()
        {
            propertyToUpdateByVirtualKeyboard = "VRN";

            // Requests 1 to 13 characters of alphanumeric text, prefilled with the current VRN,
            // and passes -1 for both numeric bounds.
            ParameterTextBoxSelected(WPResources.WPVRN,
                VRN, 1, 13, -1, -1,
                KeyboardInputType.Alphanumeric, KeyboardDataType.Text);
        }

        public void ParameterTextBoxSelected(string labelText, string text,
            int minParamLength, int maxParamLength,
            double minValue, double maxValue,
            KeyboardInputType keyboardType,
            KeyboardDataType paramDataType,
            KeyboardInputType parameterType = KeyboardInputType.Default)
        {
            var defaultContent = "";

            defaultContent = text;

            // The keyboard starts with an empty ParamContent and the caller's text as
            // DefaultContent. It has no validation callback and reports Enter to
            // KeyboardEnterPressed.
            var paramClone = new ParameterEx
            {
                MinParamLength = minParamLength,
                MaxParamLength = maxParamLength,
                ParameterType = parameterType,
                ParamIdentifier = labelText,
                ParamContent = string.Empty,
                MinParamValue = minValue,
                MaxParamValue = maxValue,
                DataType = paramDataType,
                CultureCode = System.Globalization.CultureInfo.CurrentCulture.Name,
                EnterPressed = KeyboardEnterPressed,
                ValidationCallback = null,
                KeyboardType = keyboardType,
                DefaultContent = defaultContent
            };

            EA.Publish(new InvokeKeyboardSubWizardMessage(paramClone));
        }

        public void KeyboardEnterPressed(string newPropertyValue)
        {
            // For example, after SetVRN the name is VRN, so typing ABC123 and pressing Enter sets
            // the VRN property and therefore model.VRN. A name with no matching public property is
            // ignored.
            var propertyReflection = GetType().GetProperty(propertyToUpdateByVirtualKeyboard);
            if (propertyReflection == null) return;

            propertyReflection.SetValue(this, newPropertyValue, null);
        }
    }
}
