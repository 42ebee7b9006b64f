/*
 * Builds SyleliaFirmwareException through its one-, two- and three-argument constructors with
 * FirmwarePortError and checks that each keeps that code as ErrorCode. It follows the
 * communication exception tests, passing null for the arguments ahead of the code in the longer
 * forms.
 */
using NUnit.Framework;

using Fenmerex.WP.Common.XCut.SyleliaExceptions;

using Fenmerex.WP.Common.XCut.Enum;


namespace Fenmerex.WP.Common.XCut.Test {
    /// <summary>
    /// Checks that each constructor overload of SyleliaFirmwareException keeps the error code it
    /// is given.
    /// </summary>
    [ TestFixture ]
    public class SyleliaFirmwareExceptionTest {

        /// <summary>
        /// A single shared code lets every ErrorCode assertion compare against the same expected
        /// value.
        /// </summary>
        private const EnumErrorCode ErrorCode = EnumErrorCode.FirmwarePortError;

        [ Test ]
        public void ConstructSyleliaFirmwareExceptionWithOneParameterConstructor() {
            Assert.IsNotNull(new SyleliaFirmwareException(ErrorCode));
        }

        [ Test ]
        public void ConstructSyleliaFirmwareExceptionTestWithTwoParameterConstructor() {
            // The null message ahead of the code must not make construction throw.
            Assert.IsNotNull(new SyleliaFirmwareException(null, ErrorCode));
        }

        [ Test ]
        public void ConstructSyleliaFirmwareExceptionTestWithThreeParameterConstructor() {
            // Null for both leading arguments covers a missing message and a missing inner
            // exception together.
            Assert.IsNotNull(new SyleliaFirmwareException(null, null, ErrorCode));
        }

        [ Test ]
        public void ErrorCodeParameterOnOneParameterConstructor() {
            var syleliaException = new SyleliaFirmwareException(ErrorCode);

            Assert.AreEqual(ErrorCode, syleliaException.ErrorCode);
        }

        [ Test ]
        public void ErrorCodeParameterOnTwoParameterConstructor() {
            var syleliaException = new SyleliaFirmwareException(null, ErrorCode);

            Assert.AreEqual(ErrorCode, syleliaException.ErrorCode);
        }

        [ Test ]
        public void ErrorCodeParameterOnThreeParameterConstructor() {
            var syleliaException = new SyleliaFirmwareException(null, null, ErrorCode);

            // The stored code must match the code given even when every other argument is null.
            Assert.AreEqual(ErrorCode, syleliaException.ErrorCode);
        }
    }
}
