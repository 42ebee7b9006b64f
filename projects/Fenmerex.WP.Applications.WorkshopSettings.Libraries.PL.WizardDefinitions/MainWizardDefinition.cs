/*
 * Runs the main settings wizard and hands off to sub-wizards on demand. InitialisePages registers
 * the instance with EA and returns the ordered list of main pages, starting with language
 * selection and ending with device information. Each handler for a request message starts the
 * matching sub-wizard definition, passing this instance and the message. The ISubWizardDoneMessage
 * handler then calls ResumeMainWizard to go back to the main pages. Every handler does its work
 * synchronously and returns an already-completed task.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    /// <summary>
    /// The IHandleSubWizard and IHandle interfaces fix which message types this class answers, so
    /// adding a sub-wizard means adding an interface here and a matching HandleAsync below.
    /// </summary>
    public sealed class MainWizardDefinition
        : WizardDefinitionBase
        , IHandleSubWizard<AddressUpdateWizardMessage>
        , IHandleSubWizard<TextUpdateWizardMessage>
        , IHandleSubWizard<NumberUpdateWizardMessage>
        , IHandleSubWizard<DateUpdateWizardMessage>
        , IHandleSubWizard<RollingRoadWizardMessage>
        , IHandleSubWizard<CalibrationSettingsWizardMessage>
        , IDefaultWizardDefinition
        , IHandleSubWizard<RestartDialogWizardMessage>
        , IHandle<ISubWizardDoneMessage>
        , IHandle<EulaWizardMessage>
        , IHandle<CustomBenchTestSettingsMessage>
        , IHandle<WirelessDetailsSettingsMessage>
        , IHandle<IxladexCorrectionTableWizardMessage>
        , IHandle<PinNumberStorageMessage>
        , IHandle<IxladexRollerMaintenanceDetailsSettingMessage>
    {
        public MainWizardDefinition()
            : base()
        {
        }

        /// <summary>
        /// Returns the pages in display order, and each WithDescription call attaches a resource
        /// text to the page added just before it.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Registration happens here rather than in the constructor, so it runs each time
            // InitialisePages runs.
            EA.Subscribe(this);

            // Pages appear in the order they are added, so Settings3ViewModel comes before
            // Settings2ViewModel. The three Country pages share one description, as do the three
            // WorkshopSettings pages, and EndsWithPageOfType marks the last page.
            var pages = MakeWizard()
                .WithModelOfType<ILanguageModel>()
                .AddPageOfType<LanguageViewModel>().WithDescription(WPResources.LanguageSelect)
                .AddPageOfType<Country1ViewModel>().WithDescription(WPResources.Country)
                .AddPageOfType<Country2ViewModel>().WithDescription(WPResources.Country)
                .AddPageOfType<Country3ViewModel>().WithDescription(WPResources.Country)
                .AddPageOfType<CompanyDetailsViewModel>().WithDescription(WPResources.WorkshopSettings)
                .AddPageOfType<Settings1ViewModel>().WithDescription(WPResources.WorkshopSettings)
                .AddPageOfType<Settings3ViewModel>().WithDescription(WPResources.WorkshopSettings)
                .AddPageOfType<Settings2ViewModel>().WithDescription(WPResources.WorkshopSettings)
                .AddPageOfType<DeviceInformation1ViewModel>().WithDescription(WPResources.DeviceInformation)
                .EndsWithPageOfType<DeviceInformation2ViewModel>().WithDescription(WPResources.DeviceInformation);

            return pages;
        }

        #region Events

        #region AddressUpdateWizardMessage
        public Task HandleAsync(AddressUpdateWizardMessage message, CancellationToken cancellationToken)
        {
            // InvokeSubWizard takes the definition type as a generic argument, with this instance
            // and the incoming message as arguments. Every other sub-wizard handler below uses the
            // same call shape.
            InvokeSubWizard<AddressUpdateWizardDefinition>(this, message);
            // The cancellation token is not consulted, and the handler finishes synchronously and
            // reports completion at once.
            return Task.CompletedTask;
        }
        #endregion

        #region NumberUpdateWizardMessage
        public Task HandleAsync(NumberUpdateWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<NumberUpdateWizardDefinition>(this, message);
            return Task.CompletedTask;
        }
        #endregion
        #region TextUpdateWizardMessage
        public Task HandleAsync(TextUpdateWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<TextUpdateWizardDefinition>(this, message);
            return Task.CompletedTask;
        }
        #endregion

        public Task HandleAsync(RollingRoadWizardMessage message, CancellationToken cancellationToken)
        {
            // Unlike the other handlers, this one first publishes a
            // WizardContentBusyIndicatorMessage with false as its first argument, so that message
            // goes out ahead of the sub-wizard hand-off.
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null, false));
            InvokeSubWizard<RollingRoadWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(DateUpdateWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<DateUpdateWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(CalibrationSettingsWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<CalibrationSettingsWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(RestartDialogWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<RestartDialogWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(WirelessDetailsSettingsMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<WirelessDetailsUpdateWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(IxladexRollerMaintenanceDetailsSettingMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<IxladexRollerMaintenanceDetailsUpdateWizardDefintion>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(EulaWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<EulaWizardDefinition>(this, message);
            return Task.CompletedTask;
        }


        public Task HandleAsync(IxladexCorrectionTableWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<IxladexCorrectionTableWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(CustomBenchTestSettingsMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<CustomBenchTestSettingsWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The new modifier hides an inherited HandleAsync with this signature. Because the class
        /// lists IHandle&lt;ISubWizardDoneMessage&gt; itself, interface calls for that message
        /// reach this method rather than the base one.
        /// </summary>
        public new Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            // Writes a trace line naming the concrete type before resuming, so each return from a
            // sub-wizard shows up in trace output.
            Trace.WriteLine(GetType().Name + ".Handle(IsubWizardDoneMessage) -> Calling ResumMainWizard()");
            // ResumeMainWizard is called for every ISubWizardDoneMessage, whichever sub-wizard
            // sent it.
            ResumeMainWizard();
            return Task.CompletedTask;
        }

        public Task HandleAsync(PinNumberStorageMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<PinNumberStorageWizardDefinition>(this, message);
            return Task.CompletedTask;
        }
        #endregion
    }
}
