using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Threading;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host.ExceptionHandling;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Resources.Properties;
using NUnit.Framework;
using Unity;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host.Tests
{
    [TestFixture]
    public class ErrorTextTests
    {
        /// <summary>
        /// A code past a byte (the comms timeout, 299) reaches the error page with the texts for an unknown error,
        /// through the host's unhandled-exception handler.
        /// </summary>
        [Test]
        public void ACodePastAByteGetsTheUnknownErrorTexts()
        {
            Trace.Listeners.Clear();
            Environment.CurrentDirectory = Path.GetTempPath();
            var shell = new ShellSpy();
            IUnityContainer unity = new UnityContainer();
            unity.RegisterInstance<IWizardShellViewModel>("startupwizard", shell);
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);

            ExceptionHandler.HandleUnhandledException(this, new TargetInvocationException(new SyleliaException("no reply", EnumErrorCode.CommsInterfaceTimeout)));
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);

            Assert.IsNotNull(shell.Received);
            Assert.AreEqual(WPResources.WPFriendlyError0xFF, shell.Received.UserFriendlyErrorMessage);
            Assert.AreEqual(WPResources.WPErrorSolution0xFF, shell.Received.SuggestedHelpMessage);
        }
    }
}
