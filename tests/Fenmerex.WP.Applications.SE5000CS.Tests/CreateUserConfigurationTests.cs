/*
 * Drives the SE5000 create-configuration sub-wizard end to end in the host's real container, with
 * TachoOnTheBox as the interface box, and plays the shell itself. Pages reach the test through
 * WizardInvokedMessage, which fills `shown`, and through AutoAdvanceWizardMessage, which sets
 * `advanced`. The test reads parameters, moves to the save page and types five fields through the
 * keyboard page. It then writes the configuration and checks the file and the final-page model.
 * Steps must run in shell order: activate, wait for the advance, Next, deactivate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;
using Unity;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.SE5000CS.Tests
{
    /// <summary>
    /// The create-user-configuration sub-wizard in the host's own container, with an SE5000 on the stand-in box; the
    /// test plays the wizard shell (pages shown, activated, advanced). WindowsOnly: the keyboard page holds a WPF
    /// keypad.
    /// </summary>
    [TestFixture, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
    public class CreateUserConfigurationTests : IHandle<WizardInvokedMessage>, IHandle<AutoAdvanceWizardMessage>
    {
        /// <summary>
        /// Every wizard/page pair a page asks the shell to show, in order; the last entry is the
        /// page currently on screen.
        /// </summary>
        private readonly List<Tuple<IWizardDefinition, IPageViewModel>> shown = new List<Tuple<IWizardDefinition, IPageViewModel>>();
        /// <summary>
        /// Set once any page asks to auto-advance; the read page's wait depends on it.
        /// </summary>
        private readonly ManualResetEventSlim advanced = new ManualResetEventSlim();

        public Task HandleAsync(WizardInvokedMessage message, CancellationToken cancellationToken)
        {
            shown.Add(message.Wizard);
            return Task.CompletedTask;
        }

        public Task HandleAsync(AutoAdvanceWizardMessage message, CancellationToken cancellationToken)
        {
            advanced.Set();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stops the K-line tester-present that the read page's communication leaves running, so it
        /// does not carry into other tests.
        /// </summary>
        [TearDown]
        public void TearDown() => new KLineMessageRoutines().StopTesterPresent();

        [Test]
        public void KeyboardEnterReturnsToTheSavePage_AndNextWritesTheUgc()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB"); // the keyboard's key set
            // The box is registered after BuildContainer so it replaces whatever comms the host
            // registered for all later resolutions.
            var unity = HostStart.Run("Fenmerex.WP.Applications.SE5000CS.Host", "BuildContainer");
            unity.RegisterInstance<IInterfaceComms>(new TachoOnTheBox());
            // Subscribing before the wizard is built means no page invocation is missed.
            EA.Subscribe(this);
            var wizard = (IWizardDefinition)IoC.GetWizard(typeof(SE5000CreateNewConfigurationWizardDefinition));

            // the read page reads the tacho's parameters, then asks to move on; leaving it hands them to the save page
            var read = (SE5000ReadParametersViewModel)wizard.First;
            read.Populate();
            ((IActivate)read).ActivateAsync().GetAwaiter().GetResult();
            // Fails if the read page has not asked to advance within 60 seconds.
            Assert.IsTrue(advanced.Wait(60000));
            // Next returns a pair whose second item is the page now current; the read page is
            // deactivated only after this, which is the step that passes the parameters across.
            var save = (SE5000SaveUserConfigViewModel)wizard.Next().Item2;
            ((IDeactivate)read).DeactivateAsync(false).GetAwaiter().GetResult();

            // Each setter opens the keyboard page, which arrives as the last entry in `shown`.
            // Typing into the active keyboard and pressing Enter must bring the save page back as
            // the newest shown page.
            var fields = new (Action Press, string Text)[] { (save.SetManufacturer, "MAN"), (save.SetModel, "TGX"), (save.SetManufYear, "2020"),
                (save.SetEngine, "D26"), (save.SetGearBox, "TipMatic") };
            foreach (var field in fields)
            {
                field.Press();
                var keyboard = (KeyboardPageViewModel)shown.Last().Item2;
                ((KeyboardViewModel)keyboard.Keyboard.ActiveItem).OutputContent = field.Text;
                keyboard.Keyboard.Enter();
                Assert.AreSame(save, shown.Last().Item2);
            }
            Assert.AreEqual("TGX", save.Model);
            Assert.IsTrue(save.CanNext);

            // Moving forward writes the user configuration. The file is found by its unique
            // gearbox, and Single fails on zero or two matches. It is deleted before the field
            // asserts so a failed check leaves no file behind.
            Assert.IsTrue(save.CanWizardMoveForward());
            var written = unity.Resolve<ISE5000UserConfigsDataProvider>().GetUserConfigs().Single(c => c.Gearbox == "TipMatic");
            File.Delete(written.FilePath);
            Assert.AreEqual(new[] { "MAN", "TGX", "2020", "D26" }, new[] { written.Manufacturer, written.Model, written.Year, written.Engine });
            Assert.IsTrue(unity.Resolve<ISE5000FinalPageModel>().IsSuccess);
        }
    }
}
