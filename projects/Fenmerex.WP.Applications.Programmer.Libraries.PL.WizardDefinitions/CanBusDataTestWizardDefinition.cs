/*
 * Builds the CAN bus data test wizard, which sits in the dot-point menu group. It has a
 * CanTesterViewModel page followed by a CanBusDataTestViewModel page, both on a
 * CanBusDataTestModel chosen by tachograph type. It subscribes to EA when its pages are
 * initialised, not in a constructor, and from then on routes messages. Keyboard and DSRC test
 * requests open sub-wizards, and a logging request opens a chained wizard. A sub-wizard done
 * message resumes this wizard, and an unregister message naming one of its own built pages ends
 * the subscription. Dispose also unsubscribes, at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Attributes;
using Unity;


namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    [TachoMenu("CANBUSDATA", Frameworks.WizardFramework.Libraries.PL.Enums.ButtonGroup.DotPointGroup, "/Images/T5/T5", "svg_canbus_btn_up", "svg_canbus_btn_down", "svg_canbus_btn_disabled", menuOrder: 15)]
    public class CanBusDataTestWizardDefinition : WizardDefinitionBase, IHandleSubWizard<InvokeKeyboardSubWizardMessage>,
        IHandle<ISubWizardDoneMessage>, IHandle<IUnregisterWizardFromEA>, IHandle<CanDsrcDataTestWizardMessage>, IHandle<CanLoggingWizardMessage>
    {
        private readonly ITachoDataProvider _tachoDataProvider;
        private readonly IWizardDefinition _previousWizardDefinition;

        /// <summary>
        /// On its own this constructor leaves _tachoDataProvider null, and InitialisePages needs
        /// that provider. The constructor marked for injection chains here first, so the help
        /// section is set before the fields.
        /// </summary>
        public CanBusDataTestWizardDefinition(WizardDefinitionBase previousDefinition)
          : base(previousDefinition)
        {
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.Bluetooth;
        }

        /// <summary>
        /// Unity uses this constructor when it resolves the class. The previous definition is also
        /// stored in _previousWizardDefinition.
        /// </summary>
        [InjectionConstructor]
        public CanBusDataTestWizardDefinition(WizardDefinitionBase previousDefinition, ITachoDataProvider tachoDataProvider)
          : this(previousDefinition)
        {
            _tachoDataProvider = tachoDataProvider;
            _previousWizardDefinition = previousDefinition;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Subscribing here means the HandleAsync methods only start receiving messages once
            // pages are being built.
            EA.Subscribe(this);

            var tchModel = _tachoDataProvider.GetTachoTypeFromDB();

            // The stored tacho type decides which registered model variant the pages get.
            var model = DetermineModelFromTachoType(tchModel.TachoId);

            var wizard = MakeWizard().WithModelOfType(model);
            wizard = wizard.AddPageOfType<CanTesterViewModel>().WithDescription("");

            return
                wizard.EndsWithPageOfType<CanBusDataTestViewModel>().WithDescription("");
        }

        private CanBusDataTestModel DetermineModelFromTachoType(Common.XCut.Enum.EnumSupportedTachographModel tachoModel)
        {
            // The SE5000v2 single-app or dual-app Connekt service device maps to "SE5000_Connekt".
            // Any other model, for example DSCT2000V2, maps to "Default".
            var modelName =
                (tachoModel == Common.XCut.Enum.EnumSupportedTachographModel.SE5000v2_SingleAppSim_Connekt_ServiceDevice
                || tachoModel == Common.XCut.Enum.EnumSupportedTachographModel.SE5000v2_DualAppSim_Connekt_ServiceDevice)
                ? "SE5000_Connekt"
                : "Default";

            return Common.Helpers.CaliburnMicroExtensions.IoC.Get<CanBusDataTestModel>(modelName);
        }

        /// <summary>
        /// The disposing flag turns repeated calls into no-ops. The EA subscription is dropped only
        /// when disposeManagedObjects is true.
        /// </summary>
        public override void Dispose(bool disposeManagedObjects)
        {
            if (!disposing)
            {
                disposing = true;

                if (disposeManagedObjects)
                {
                    EA.Unsubscribe(this);
                }
            }
        }

        /// <summary>
        /// Tags the keypad parameter with the KeyBoard help section, stored as an int, before
        /// opening the keypad sub-wizard. The cast requires message.Model to be a ParameterEx,
        /// otherwise it throws InvalidCastException.
        /// </summary>
        public Task HandleAsync(InvokeKeyboardSubWizardMessage message, CancellationToken cancellationToken)
        {
            ((ParameterEx)message.Model).IntEnumHelpFileSection = Convert.ToInt32(Common.XCut.Enum.EnumHelpFileSection.KeyBoard);

            InvokeSubWizard<KeypadSubWizardDefintion>(this, message);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Any done message, whichever sub-wizard sent it, returns control to this wizard's pages.
        /// </summary>
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            ResumeMainWizard();
            return Task.CompletedTask;
        }

        /// <summary>
        /// A null invoking page is ignored. Only pages whose Lazy has been created are compared,
        /// and only by reference. A message from another wizard's page, or naming a page not yet
        /// built, therefore leaves the subscription in place.
        /// </summary>
        public Task HandleAsync(IUnregisterWizardFromEA message, CancellationToken cancellationToken)
        {
            if (message.InvokingPage == null) return Task.CompletedTask;

            var unregisterCheckPage = Pages.Any(page => page.IsValueCreated && ReferenceEquals(page.Value, message.InvokingPage));

            if (unregisterCheckPage)
            {
                EA.Unsubscribe(this);
            }

            return Task.CompletedTask;
        }

        public Task HandleAsync(CanDsrcDataTestWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<CanDsrcDataTestWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Logging is opened as a chained wizard, whereas the DSRC test above is opened as a
        /// sub-wizard.
        /// </summary>
        public Task HandleAsync(CanLoggingWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeChainedWizard<CanLoggingWizardDefinition>(this, message);
            return Task.CompletedTask;
        }
    }
}
