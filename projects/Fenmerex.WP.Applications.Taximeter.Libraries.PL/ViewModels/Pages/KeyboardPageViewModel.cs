/*
 * Hosts a KeyboardShellViewModel built from a ParameterEx as a wizard page and relays the shell's
 * Enter and Escape events. The ParameterEx supplies the page title, the keyboard type, the culture
 * and two callbacks. On either key the page calls the matching callback and publishes
 * SubWizardDoneMessage through EA, in a different order for each key.
 */
namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages;

using System;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

public sealed class KeyboardPageViewModel : PageViewModel
{
    private readonly KeyboardShellViewModel keyboard;
    private readonly Action<string> enterPressedAction;
    private readonly EventHandler escapePressedAction;

    public KeyboardPageViewModel(ParameterEx model)
    {
        enterPressedAction = model.EnterPressed;
        escapePressedAction = model.EscapePressed;

        // Description is left as it is when PageTitle is null.
        if (model.PageTitle != null)
        {
            Description = model.PageTitle;
        }
        CanNext = false;

        keyboard = CreateKeyboard(model);
    }

    public KeyboardShellViewModel Keyboard => keyboard;

    private KeyboardShellViewModel CreateKeyboard(ParameterEx parameter)
    {
        // The whole ParameterEx is passed along with its type and culture, so the shell receives
        // its limits and initial content as well.
        KeyboardShellViewModel keyboardShell = new(
            parameter.KeyboardType,
            parameter,
            parameter.CultureCode);

        keyboardShell.EnterPressed += EnterPressed;
        keyboardShell.EscapePressed += EscapePressed;
        return keyboardShell;
    }

    private void EscapePressed(object sender, EventArgs e)
    {
        // Escape runs the caller's callback before the done message is published. Either callback
        // may be null, and the null-conditional call skips it.
        escapePressedAction?.Invoke(sender, e);
        EA.Publish(new SubWizardDoneMessage());
    }

    private void EnterPressed(string newContent)
    {
        // Enter publishes the done message first and only then hands the typed text to the
        // callback, which is the reverse of Escape's order.
        EA.Publish(new SubWizardDoneMessage());
        enterPressedAction?.Invoke(newContent);
    }
}
