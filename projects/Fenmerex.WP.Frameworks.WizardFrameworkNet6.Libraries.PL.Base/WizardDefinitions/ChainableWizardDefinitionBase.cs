/*
 * Lets a wizard definition hand over to another wizard named by a message that arrives on the
 * event aggregator. HandleAsync stores the latest message, and the next call to Next consumes it
 * to resolve the follow-on wizard. Without a pending message, Next behaves as the base definition
 * does.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;

public abstract class ChainableWizardDefinitionBase<TNextWizardMessage> : WizardDefinitionBase,
    IHandle<TNextWizardMessage> where TNextWizardMessage : class, IChainNextWizardMessage
{
    private TNextWizardMessage? message;

    protected ChainableWizardDefinitionBase(WizardDefinitionBase previousDefinition) : base(previousDefinition)
    {
        // Subscribing here is what lets HandleAsync receive TNextWizardMessage.
        EA.Subscribe(this);
    }

    protected ChainableWizardDefinitionBase(WizardDefinitionBase previousDefinition,
        IList<Lazy<IPageViewModel>> pages) : base(previousDefinition, pages)
    {
        EA.Subscribe(this);
    }

    public override Tuple<IWizardDefinition, IPageViewModel> Next()
    {
        if (message is null) return base.Next();

        IWizardDefinition? nextWizardDefinition;
        // The check is made on the generic type, not the instance, so every message of this class
        // either carries a chained model or none does.
        if (typeof(IInvokeChainedWizardWithModelMessage).IsAssignableFrom(typeof(TNextWizardMessage)))
        {
            nextWizardDefinition =
                (IWizardDefinition)IoC.GetWizard(message.NextWizardType, "previousDefinition", this,
                    "chainedModel", ((IInvokeChainedWizardWithModelMessage)message).ChainedModel);
        }
        else
        {
            nextWizardDefinition =
                (IWizardDefinition)IoC.GetWizard(message.NextWizardType, "previousDefinition", this);
        }

        // Clearing it makes the following Next call fall back to base navigation.
        message = default;
        return Tuple.Create(nextWizardDefinition, nextWizardDefinition.First);
    }
    
    public virtual Task HandleAsync(TNextWizardMessage msg, CancellationToken cancellationToken)
    {
        // A later message replaces an unconsumed earlier one, and AutoAdvance asks for navigation
        // straight away.
        message = msg;
        if (msg.AutoAdvance) EA.Publish(new AutoAdvanceWizardMessage());
        return Task.CompletedTask;
    }
}
