/*
 * Checks that a sub-wizard left through Home does not resume when a later sub-wizard ends. A small
 * Menu wizard stands in as the root, and a hand-built Unity container holds the program's own
 * models. The test records every page the wizards hand to the shell. It opens the
 * send-configuration wizard and leaves it, then opens the create-configuration wizard. It
 * publishes one SubWizardDoneMessage and expects exactly one page back, the menu.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.ViewContexts;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;
using Unity;
using Unity.Injection;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.SE5000CS.Tests
{
    /// <summary>
    /// The SE5000CS sub-wizards on the shared wizard stack, through the program's own definitions and pages; the test
    /// plays the shell (it records each page the wizards hand it). Runs under Mono.
    /// </summary>
    [TestFixture]
    public class SubWizardResumeTests : IHandle<WizardInvokedMessage>
    {
        /// <summary>
        /// Wizard/page pairs in the order the wizards asked the shell to show them.
        /// </summary>
        private readonly List<Tuple<IWizardDefinition, IPageViewModel>> shown = new List<Tuple<IWizardDefinition, IPageViewModel>>();

        public Task HandleAsync(WizardInvokedMessage message, CancellationToken cancellationToken)
        {
            shown.Add(message.Wizard);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The root wizard on its menu page, opening sub-wizards as SE5000CSWizardDefinition does (the root's first
        /// page, the tachograph select, holds an ImageSource, which Mono cannot load).
        /// </summary>
        private sealed class Menu : WizardDefinitionBase
        {
            /// <summary>
            /// A single-page wizard whose only page is the SE5000 menu, backed by ISE5000CSModel.
            /// </summary>
            protected override IList<Lazy<IPageViewModel>> InitialisePages() =>
                MakeWizard().WithModelOfType<ISE5000CSModel>().EndsWithPageOfType<SE5000MenuViewModel>().WithDescription("");

            /// <summary>
            /// Makes the protected InvokeSubWizard callable from the test, with this menu as the
            /// parent that the sub-wizard returns to.
            /// </summary>
            public void Open<TWizardDefinition>(IInvokeSubWizardMessage message) where TWizardDefinition : IWizardDefinition =>
                InvokeSubWizard<TWizardDefinition>(this, message);
        }

        [Test]
        public void SendConfigurationLeftByHome_DoesNotResumeOnTheNextSubWizardsEnd()
        {
            IUnityContainer unity = new UnityContainer();
            // Every lookup through IoC goes straight to this container.
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            // The container registers itself so types that need the container can resolve it.
            unity.RegisterInstance(unity);
            unity.RegisterInstance<IEventAggregator>(new EventAggregator());
            // The string-taking constructor is chosen explicitly for PageViewContext.
            unity.RegisterType<IPageViewContext, PageViewContext>(new InjectionConstructor(typeof(string)));
            unity.RegisterInstance<IInterfaceComms>(new TachoOnTheBox());
            unity.RegisterType<ITachographInformation, TachographInformation>();
            unity.RegisterInstance<ISE5000CSModel>(new SE5000CSModel(new ManufacturerDataProvider("server", "database"), new VehicleDataProvider("server", "database")));
            unity.RegisterType<ISE5000WriteUserConfigurationModel, SE5000SendUserConfigurationModel>();
            unity.RegisterType<ISE5000CreateNewConfigurationModel, SE5000CreateNewConfigurationModel>();
            unity.RegisterInstance<ISE5000FinalPageModel>(new SE5000FinalPageModel());
            unity.RegisterInstance<ISE5000ActiveUserConfigModel>(new SE5000ActiveUserConfigModel());
            // Subscribed before any wizard opens so every invocation lands in `shown`.
            EA.Subscribe(this);
            var menu = new Menu();
            // Kept to compare page identity after Home and after the done message.
            var menuPage = menu.First;

            // send a configuration, then leave its wizard as the shell's Cancel does
            menu.Open<SE5000SendUserConfigurationWizardDefinition>(new InvokeSE5000SendConfigurationSubWizardMessage(null));
            // Home with no chain action on the send wizard, the newest shown pair, must hand back
            // this same menu page.
            Assert.AreSame(menuPage, shown[shown.Count - 1].Item1.Home(false, EnumWizardHomeChainAction.None).Item2);

            // create a configuration; the end of one of its sub-wizards (the keyboard page's Enter) resumes once
            menu.Open<SE5000CreateNewConfigurationWizardDefinition>(new InvokeSE5000CreateNewConfigurationSubWizardMessage(null));
            // Cleared so only pages shown in answer to the done message are counted.
            shown.Clear();
            EA.Publish(new SubWizardDoneMessage());
            // Exactly one page, the menu, means only one wizard answered the done message.
            Assert.AreEqual(1, shown.Count);
            Assert.AreSame(menuPage, shown[0].Item2);
        }
    }
}
