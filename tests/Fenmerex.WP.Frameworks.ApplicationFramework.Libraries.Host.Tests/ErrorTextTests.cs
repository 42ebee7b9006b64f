using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using NUnit.Framework;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host.Tests
{
    public partial class HostTests
    {
        /// <summary>
        /// A code past a byte (the comms timeout, 299) reaches the error page with the texts for an unknown error,
        /// through the host's unhandled-exception handler.
        /// </summary>
        [Test]
        public void ACodePastAByteGetsTheUnknownErrorTexts()
        {
            var shell = Handled(new SyleliaException("no reply", EnumErrorCode.CommsInterfaceTimeout));

            Assert.IsNotNull(shell.Received);
            Assert.AreEqual(WPResources.WPFriendlyError0xFF, shell.Received.UserFriendlyErrorMessage);
            Assert.AreEqual(WPResources.WPErrorSolution0xFF, shell.Received.SuggestedHelpMessage);
        }
    }
}
