#region

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions
{
    /// <summary>
    /// The chainable wizard definition base.
    /// </summary>
    /// <typeparam name="TNextWizardMessage">
    /// The next wizard message type
    /// </typeparam>
    public abstract class ChainableWizardDefinitionBase<TNextWizardMessage> : WizardDefinitionBase, IHandle<TNextWizardMessage>
        where TNextWizardMessage : class, IChainNextWizardMessage
    {
        #region Fields

        /// <summary>
        /// The message.
        /// </summary>
        private TNextWizardMessage message;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChainableWizardDefinitionBase{TNextWizardMessage}"/> class.
        /// </summary>
        /// <param name="previousDefinition">
        /// The previous definition.
        /// </param>
        protected ChainableWizardDefinitionBase(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {
            // Subscribing lets this definition receive its chain message.
            EA.Subscribe(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChainableWizardDefinitionBase{TNextWizardMessage}"/> class.
        /// </summary>
        /// <param name="previousDefinition">
        /// The previous definition.
        /// </param>
        /// <param name="pages">
        /// The pages.
        /// </param>
        protected ChainableWizardDefinitionBase(WizardDefinitionBase previousDefinition, IList<Lazy<IPageViewModel>> pages)
            : base(previousDefinition, pages)
        {
            EA.Subscribe(this);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The next.
        /// </summary>
        /// <returns>
        /// The <see cref="Tuple{IWizardDefinition,IPageViewModel}"/>.
        /// </returns>
        public override Tuple<IWizardDefinition, IPageViewModel> Next()
        {
            IWizardDefinition nextDefinition;
            // Without a pending chain message, paging continues within this wizard as usual.
            if (this.message == null)
            {
                return base.Next();
            }
            else
            {
                // The check is on the generic argument, not the runtime message, so the model is
                // passed only when TNextWizardMessage itself implements the model interface.
                if (typeof(IInvokeChainedWizardWithModelMessage).IsAssignableFrom(typeof(TNextWizardMessage)))
                {
                    nextDefinition = (IWizardDefinition)IoC.GetWizard(
                        this.message.NextWizardType, "previousDefinition", this, "chainedModel", ((IInvokeChainedWizardWithModelMessage)this.message).ChainedModel);
                }
                else
                {
                   nextDefinition = (IWizardDefinition)IoC.GetWizard(this.message.NextWizardType, "previousDefinition", this);
                }

                // Cleared after use so a later Next goes back to normal paging unless a new
                // message arrives.
                this.message = null;
            }

            return Tuple.Create(nextDefinition, nextDefinition.First);
        }

        #endregion

        #region Implemented Interfaces

        #region IHandle<TNextWizardMessage>

        /// <summary>
        /// Handles the specified TNextWizard message.
        /// </summary>
        /// <param name="msg">
        /// The message.
        /// </param>
        public virtual Task HandleAsync(TNextWizardMessage msg, CancellationToken cancellationToken)
        {
            // Only stores the request; the switch happens on the next call to Next.
            this.message = msg;
            // With AutoAdvance the wizard asks to move forward itself, which then reaches Next
            // with the stored message.
            if (msg.AutoAdvance)
            {
                EA.Publish(new AutoAdvanceWizardMessage());
            }

            return Task.CompletedTask;
        }

        #endregion

        #endregion
    }
}
