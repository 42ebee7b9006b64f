/*
 * Tests the host's container set-up and its unhandled-exception path, with ShellSpy as the wizard
 * shell under the key startupwizard. The container test calls AppBootstrapper's private static
 * BuildContainer by reflection, passing a delegate that adds the shell. The exception test points
 * IoC.GetInstance at a fresh Unity container and runs ExceptionHandler.HandleUnhandledException.
 * It then pumps the current dispatcher so the queued message reaches the shell.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host.ExceptionHandling;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using NUnit.Framework;
using Unity;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host.Tests
{
    /// <summary>A shell of the test's own: records the exception message it is handed.</summary>
    public class ShellSpy : IWizardShellViewModel
    {
        /// <summary>
        /// Stays null until HandleAsync runs, so a non-null value proves the handler delivered a
        /// message.
        /// </summary>
        public IDisplayExceptionToUserMessage Received;
        /// <summary>
        /// Captured from the thread that creates the spy, which here is the test thread whose
        /// dispatcher is pumped.
        /// </summary>
        public Dispatcher UiThreadDispatcher { get; } = Dispatcher.CurrentDispatcher;
        public Task HandleAsync(IDisplayExceptionToUserMessage message, CancellationToken cancellationToken)
        {
            Received = message;
            return Task.CompletedTask;
        }
    }

    [TestFixture]
    public partial class HostTests
    {
        /// <summary>
        /// Runs before each test; the trace listeners and the working directory are both
        /// process-wide, so these changes also hold for whatever runs later.
        /// </summary>
        [SetUp]
        public void SetUp()
        {
            Trace.Listeners.Clear();
            Environment.CurrentDirectory = Path.GetTempPath();
        }

        /// <summary>AppBootstrapper's container set-up (its private BuildContainer) with a host's registrations.</summary>
        [Test]
        public void BuildContainerRegistersWhatHostsResolve()
        {
            // Assume makes the test inconclusive rather than failed when the WPF assembly type
            // can't be loaded.
            Assume.That(Type.GetType("System.Windows.Application, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"),
                Is.Not.Null, "AppBootstrapper derives from the WPF Bootstrapper and registers a WindowManager: needs PresentationFramework, which Mono lacks");
            var shell = new ShellSpy();
            var build = typeof(AppBootstrapper).GetMethod("BuildContainer", BindingFlags.NonPublic | BindingFlags.Static);
            // The delegate receives the container that BuildContainer made and returns it after
            // adding the shell, the way a host's registrations are added.
            var unity = (IUnityContainer)build.Invoke(null, new object[] { (Func<IUnityContainer, IUnityContainer>)(c => c.RegisterInstance<IWizardShellViewModel>("startupwizard", shell)) });

            Assert.IsTrue(unity.IsRegistered<IWindowManager>());
            Assert.IsInstanceOf<EventAggregator>(unity.Resolve<IEventAggregator>());
            // The container resolves to itself, so components can ask for it.
            Assert.AreSame(unity, unity.Resolve<IUnityContainer>());
            // The shared ThreadTaskFactory.Instance is registered, not a new factory.
            Assert.AreSame(ThreadTaskFactory.Instance, unity.Resolve<ThreadTaskFactory>());
            Assert.IsTrue(unity.IsRegistered<MessageTimings>());
            Assert.AreSame(shell, unity.Resolve<IWizardShellViewModel>("startupwizard"));
        }

        [Test]
        public void UnhandledExceptionReachesShellAsDisplayExceptionToUserMessage()
        {
            var shell = Handled(new SyleliaException("no reply", EnumErrorCode.CommsTimeout));

            Assert.IsNotNull(shell.Received);
            // app code Undefined (0x21) and error code CommsTimeout (0x01)
            StringAssert.EndsWith("0x2101", shell.Received.ErrorCode);
        }

        /// <summary>The host's unhandled-exception handler run on an exception; the shell holds the message it was handed.</summary>
        private ShellSpy Handled(SyleliaException ex)
        {
            var shell = new ShellSpy();
            IUnityContainer unity = new UnityContainer();
            unity.RegisterInstance<IWizardShellViewModel>("startupwizard", shell);
            // The handler finds the shell through IoC, so this delegate must be set before the
            // call; it is static and stays set after the test.
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);

            // The exception is wrapped in TargetInvocationException, yet the code still ends in
            // 0x2101, so the inner exception's code is what reaches the shell.
            ExceptionHandler.HandleUnhandledException(this, new TargetInvocationException(ex));
            // run the dispatcher until the message queued at Render priority has been handled
            var frame = new DispatcherFrame();
            // Background runs below Render priority, so this item runs only after the Render
            // message, and then it ends the frame.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            // Blocks and runs dispatcher items until frame.Continue is set to false.
            Dispatcher.PushFrame(frame);
            return shell;
        }
    }
}
