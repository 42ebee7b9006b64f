/*
 * Builds the Diagnostics menu wizard over a Unity container that resolves the event aggregator,
 * the page context and the tool models. Then, for each chained tool, it publishes the chain
 * message, opens the tool through the root's Next and presses Home. Home must return the root
 * definition and the very same page the menu first gave, so every pass of the loop starts again
 * from the menu. IoC.GetInstance is pointed at the container before the root is made, because the
 * definitions resolve through it.
 */
using System;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Messages;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.ViewContexts;
using NUnit.Framework;
using Unity;
using Unity.Injection;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Diagnostics.Tests
{
    [TestFixture]
    public class ToolHomeTests
    {
        /// <summary>Each tool the menu chains to goes back to the menu on Home, as the shell's home (Cancel) asks it (the serial
        /// number page holds a WPF keypad and is left out under Mono).</summary>
        [Test]
        public void Home_OnEachToolGoesBackToTheMenu()
        {
            IUnityContainer unity = new UnityContainer();
            unity.RegisterInstance<IEventAggregator>(new EventAggregator());
            unity.RegisterType<IPageViewContext, PageViewContext>(new InjectionConstructor(typeof(string))); // as the wizard framework's plug-in does
            unity.RegisterType<IDiagnosticsModel, DiagnosticsModel>();
            unity.RegisterType<IFirmwareReFlashModel, FirmwareReFlashModel>();
            unity.RegisterType<ICardAndVuDownloadModel, CardAndVuDownloadModel>();
            unity.RegisterType<IPowerManagementModel, PowerManagementModel>();
            unity.RegisterType<IWirelessDiagnosticsModel, WirelessDiagnosticsModel>();
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            var root = new DiagnosticsWizardDefinition();
            // menu.Item2 is the menu's page, which each Home is compared with by reference.
            var menu = root.Next();

            foreach (Type tool in new[] { typeof(FirmwareReFlashWizardDefinition), typeof(CardAndVuDownloadWizardDefinition),
                typeof(PowerManagementWizardDefinition), typeof(WirelessDiagnosticsWizardDefinition) })
            {
                EA.Publish(new DiagnosticsChainNextWizardMessage(tool));
                // After the chain message, the root's next Next returns the named tool's
                // definition in Item1.
                var opened = root.Next();
                Assert.IsInstanceOf(tool, opened.Item1);

                var home = opened.Item1.Home(false, EnumWizardHomeChainAction.None);

                // tool.Name as the assertion message names the tool whose Home went elsewhere.
                Assert.AreSame(root, home.Item1, tool.Name);
                Assert.AreSame(menu.Item2, home.Item2, tool.Name);
            }
        }
    }
}
