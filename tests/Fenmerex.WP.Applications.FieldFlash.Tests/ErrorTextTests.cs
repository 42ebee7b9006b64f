using System.IO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.FieldFlash.Tests
{
    [TestFixture]
    public class ErrorTextTests
    {
        /// <summary>
        /// The Net6 line's error message (as FieldFlash's unhandled-exception handler builds it): a code past a byte
        /// (the comms timeout, 299) gets the texts for an unknown error.
        /// </summary>
        [Test]
        public void ACodePastAByteGetsTheUnknownErrorTexts()
        {
            var logs = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName + Path.DirectorySeparatorChar;
            try
            {
                var message = new DisplayExceptionToUserMessage(new SyleliaException("no reply", EnumErrorCode.CommsInterfaceTimeout),
                    EnumAppCode.FieldFlash, string.Empty, logs);

                Assert.AreEqual(WPResources.WPFriendlyError0xFF, message.UserFriendlyErrorMessage);
                Assert.AreEqual(WPResources.WPErrorSolution0xFF, message.SuggestedHelpMessage);
            }
            finally
            {
                Directory.Delete(logs, true);
            }
        }
    }
}
