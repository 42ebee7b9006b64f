/*
 * Read-and-modify data wizard, plus the single-page sub wizard definitions it can open. The main
 * wizard picks its final page from the tachograph type stored in the database. Each Invoke message
 * opens a matching sub wizard through InvokeSubWizard, and a done message resumes the main wizard.
 * An unregister message unsubscribes and disposes the wizard, but only when the sending page is
 * one of its own. Keyboard and checkbox requests first write this wizard's help section into the
 * ParameterEx model, and that is how the keypad sub wizard gets its help section.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    [TachoMenu("READAndMODIFYDATA", ButtonGroup.Programming, imageFilePath: "/Images/T5/T5", buttonUpFileName: "svg_read_btn_up", 
        buttonDownFileName: "svg_read_btn_down", buttonDisabledFileName: "svg_read_btn_disabled", gotoId: 1)]
    public class ReadModifyWizardDefinition : WizardDefinitionBase,
        IHandleSubWizard<InvokeKeyboardSubWizardMessage>,
        IHandle<InvokeKeyboardSubWizardMessage>,
        IHandleSubWizard<InvokeOpenChoiceReadModifySubWizardMessage>,
        IHandle<InvokeOpenChoiceReadModifySubWizardMessage>,
        IHandle<ISubWizardDoneMessage>,
        IHandle<IUnregisterWizardFromEA>,
        IHandle<InvokeCheckboxListSubWizardMessage>,
        IHandle<InvokeWarningSubWizardMessage>,
        IHandleSubWizard<InvokeLFactorCalculationSubWizardMessage>,
        IHandle<InvokeLFactorCalculationSubWizardMessage>,
        IHandleSubWizard<InvokeLFactorSelectionSubWizardMessage>,
        IHandle<InvokeLFactorSelectionSubWizardMessage>
    {
        /// <summary>
        /// The provider is kept so that InitialisePages reads the tachograph type when the pages
        /// are built, not when the wizard is constructed.
        /// </summary>
        private readonly ITachoDataProvider _tachoDataProvider;
        public ReadModifyWizardDefinition(WizardDefinitionBase previousDefinition, ITachoDataProvider tachoDataProvider) : base(previousDefinition)
        {
            _tachoDataProvider = tachoDataProvider;
            EA.Subscribe(this);
            HelpFileSection = EnumHelpFileSection.Tachograph_Wizard_Read_and_Modify_Data;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            var tachoType = _tachoDataProvider.GetTachoTypeFromDB();

            // VU550 and the QUARIREX1394 simulator use the 2400 page. Every other model uses the
            // standard page.
            if (tachoType.TachoId == EnumSupportedTachographModel.VU550 || tachoType.TachoId == EnumSupportedTachographModel.QUARIREX1394Simulator)
            {
                return BuildPages<ReadModify2400ViewModel>();
            }

            return BuildPages<ReadModifyViewModel>();
        }

        /// <summary>
        /// Shared page list with group selection first and T as the last page, so the two
        /// tachograph branches differ only in that final page.
        /// </summary>
        private IList<Lazy<IPageViewModel>> BuildPages<T>() where T : IPageViewModel
        {
            return MakeWizard()
                    .WithModelOfType<IReadModifyModel>()
                    .AddPageOfType<ReadModifyGroupSelectionViewModel>().WithDescription("THIS SHOULD DO SOMETHING!")
                    .EndsWithPageOfType<T>().WithDescription(WPResources.LegalParameters);
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            var value = base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);
            EA.Subscribe(this);
            return value;
        }

        /// <summary>
        /// The model must be a ParameterEx, or the cast throws InvalidCastException. The help
        /// section is stored before InvokeSubWizard because KeypadSubWizardDefintion reads
        /// IntEnumHelpFileSection in its constructor and casts it back to the enum.
        /// </summary>
        public Task HandleAsync(InvokeKeyboardSubWizardMessage message, CancellationToken cancellationToken)
        {
            ((ParameterEx)message.Model).IntEnumHelpFileSection = Convert.ToInt32(EnumHelpFileSection.Tachograph_Wizard_Read_and_Modify_Data);

            InvokeSubWizard<KeypadSubWizardDefintion>(this, message);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Resumes the main wizard when a sub wizard reports done; the namespace-level
        /// KeypadSubWizardDefintion does not handle this message itself.
        /// </summary>
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            ResumeMainWizard();

            return Task.CompletedTask;
        }

        public Task HandleAsync(IUnregisterWizardFromEA message, CancellationToken cancellationToken)
        {
            // A message without an invoking page is ignored, and this wizard stays subscribed.
            if (message.InvokingPage == null)
                return Task.CompletedTask;

            // Only pages whose Lazy value already exists are compared, so the check never forces a
            // page to be built. A message from another wizard's page leaves this one subscribed.
            if (Pages.Any(page => page.IsValueCreated && page.Value == message.InvokingPage))
            {
                EA.Unsubscribe(this);

                // Disposes only together with the unsubscribe, when the page belongs to this wizard.
                Dispose();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Works as in the keyboard case: the model must be a ParameterEx, and the help section is
        /// written before the checkbox list sub wizard is opened.
        /// </summary>
        public Task HandleAsync(InvokeCheckboxListSubWizardMessage message, CancellationToken cancellationToken)
        {
            ((ParameterEx)message.Model).IntEnumHelpFileSection = Convert.ToInt32(EnumHelpFileSection.Tachograph_Wizard_Read_and_Modify_Data);

            InvokeSubWizard<CheckboxListSubWizardDefinition>(this, message);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens the warning sub wizard with the message as received; unlike the keyboard and
        /// checkbox cases, no help section is set first.
        /// </summary>
        public Task HandleAsync(InvokeWarningSubWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<WarningSubWizardDefinition>(this, message);

            return Task.CompletedTask;
        }

        public Task HandleAsync(InvokeLFactorCalculationSubWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<LFactorCalculationSubWizardDefintion>(this, message);

            return Task.CompletedTask;
        }

        public Task HandleAsync(InvokeLFactorSelectionSubWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<LFactorSelectionSubWizardDefinition>(this, message);

            return Task.CompletedTask;
        }

        public Task HandleAsync(InvokeOpenChoiceReadModifySubWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<OpenChoiceReadModifyWizardDefinition>(this, message);

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Sub wizard with a single LFactorCalculationPageViewModel page, built on the
    /// ILFactorCalculationModel passed to the base constructor.
    /// </summary>
    public class LFactorCalculationSubWizardDefintion : SubWizardDefinitionBase<ILFactorCalculationModel>
    {
        public LFactorCalculationSubWizardDefintion(ILFactorCalculationModel model) : base(model) { }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
            => MakeWizard().EndsWithPageOfType<LFactorCalculationPageViewModel>().WithDescription(string.Empty);
    }

    /// <summary>
    /// Sub wizard with a single LFactorSelectionViewModel page, built on the ILFactorSelectionModel
    /// passed to the base constructor.
    /// </summary>
    public class LFactorSelectionSubWizardDefinition : SubWizardDefinitionBase<ILFactorSelectionModel>
    {
        public LFactorSelectionSubWizardDefinition(ILFactorSelectionModel model) : base(model) { }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
            => MakeWizard().EndsWithPageOfType<LFactorSelectionViewModel>().WithDescription(string.Empty);
    }

    /// <summary>
    /// Keypad sub wizard opened by ReadModifyWizardDefinition. It takes its help section from the
    /// int the caller stored on the ParameterEx, cast with no range check, and leaves the done
    /// message to the main wizard.
    /// </summary>
    public class KeypadSubWizardDefintion : SubWizardDefinitionBase<ParameterEx>
    {
        public KeypadSubWizardDefintion(ParameterEx model) : base(model)
        {
            HelpFileSection = (EnumHelpFileSection)model.IntEnumHelpFileSection;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
            => MakeWizard().EndsWithPageOfType<KeyboardPageViewModel>().WithDescription(string.Empty);
    }
}
