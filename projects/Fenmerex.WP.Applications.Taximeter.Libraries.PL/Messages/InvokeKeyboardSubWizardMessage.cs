/*
 * Carries a keyboard ParameterEx as the untyped Model of an IInvokeSubWizardMessage, which the
 * tariff page publishes to open a keypad.
 */
namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.Messages;

using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

public class InvokeKeyboardSubWizardMessage : IInvokeSubWizardMessage {
	public InvokeKeyboardSubWizardMessage(ParameterEx param) {
		Model = param;
	}

	public object Model { get; private set; }
}
