/*
 * Defines the messages that tachograph swap screens publish to open other wizards. There are two
 * chained-wizard messages carrying a model, the view-stored-data one requiring an ITachoSwapModel,
 * and two sub-wizard messages. Each passes its model unchanged to its framework base constructor.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Messages
{
public class InvokeTachoSwapChainedWizardWithModelMessage : InvokeChainedWizardWithModelMessage
{
    public InvokeTachoSwapChainedWizardWithModelMessage(object model) : base(model) { }
}

public class InvokeViewStoredDataSubWizardMessage : InvokeSubWizardMessage
{
    public InvokeViewStoredDataSubWizardMessage(object model) : base(model) { }
}

public class InvokeViewStoredDataChainedWizardWithModelMessage : InvokeTachoSwapChainedWizardWithModelMessage
{
    public InvokeViewStoredDataChainedWizardWithModelMessage(ITachoSwapModel model) : base(model) { }
}

public class InvokeWriteStoredDataToTachoSubWizardMessage : InvokeSubWizardMessage
{
    public InvokeWriteStoredDataToTachoSubWizardMessage(object model) : base(model) { }
}
}
