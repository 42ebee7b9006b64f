/*
 * Builds SyleliaCommunicationException through its one-, two- and three-argument constructors and
 * reads ErrorCode back from each, using one fixed code. The longer forms get null for every
 * argument before the code. These tests therefore also show that those constructors accept nulls
 * without throwing.
 */
using NUnit.Framework;

using Fenmerex.WP.Common.XCut.SyleliaExceptions;

using Fenmerex.WP.Common.XCut.Enum;


namespace Fenmerex.WP.Common.XCut.Test {
    /// <summary>
    /// Checks that each constructor overload of SyleliaCommunicationException keeps the error code
    /// it is given.
    /// </summary>
    [ TestFixture ]
    public class SyleliaCommunicationExceptionTest {

        /// <summary>
        /// All tests share one code, so any constructor that stores a different or default code
        /// fails its AreEqual check.
        /// </summary>
        private const EnumErrorCode ErrorCode = EnumErrorCode.CommunicationBusDisabled;

        [ Test ]
        public void ConstructSyleliaCommunicationExceptionWithOneParameterConstructor() {
            Assert.IsNotNull(new SyleliaCommunicationException(ErrorCode));
        }

        [ Test ]
        public void ConstructSyleliaCommunicationExceptionTestWithTwoParameterConstructor() {
            // The message passed ahead of the code is null here; the test passes only if
            // construction does not throw.
            Assert.IsNotNull(new SyleliaCommunicationException(null, ErrorCode));
        }

        [ Test ]
        public void ConstructSyleliaCommunicationExceptionTestWithThreeParameterConstructor() {
            // Both arguments ahead of the code are null, so this covers a null message and a null
            // inner exception together.
            Assert.IsNotNull(new SyleliaCommunicationException(null, null, ErrorCode));
        }

        [ Test ]
        public void ErrorCodeParameterOnOneParameterConstructor() {
            var syleliaException = new SyleliaCommunicationException(ErrorCode);

            // The code must come back unchanged from the property, not just be accepted by the
            // constructor.
            Assert.AreEqual(ErrorCode, syleliaException.ErrorCode);
        }

        [ Test ]
        public void ErrorCodeParameterOnTwoParameterConstructor() {
            var syleliaException = new SyleliaCommunicationException(null, ErrorCode);

            Assert.AreEqual(ErrorCode, syleliaException.ErrorCode);
        }

        [ Test ]
        public void ErrorCodeParameterOnThreeParameterConstructor() {
            var syleliaException = new SyleliaCommunicationException(null, null, ErrorCode);

            Assert.AreEqual(ErrorCode, syleliaException.ErrorCode);
        }
    }
}
