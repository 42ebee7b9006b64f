/*
 * Exercises SyleliaException: its three constructors, the ErrorCode they store, and its ToString.
 * That text puts an "Error Code: name(decimal, hex). " prefix in front of the standard exception
 * text. The tests also cover the static helpers that build this prefix and the padded hex, and a
 * binary serialisation round trip. The ToString tests throw and catch the exception so that a
 * stack trace exists. They then compare only the start of the string, up to the first "   at ",
 * because the rest of the trace varies. SyleliaExceptionTestUtility holds the round-trip helpers
 * used by the serialisation tests.
 */
using System;
using System.IO;

using NUnit.Framework;

using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.Test {
    /// <summary>
    /// Covers construction, ErrorCode storage, ToString layout, hex formatting and the binary
    /// serialisation round trip of SyleliaException.
    /// </summary>
    [ TestFixture ]
    public class SyleliaExceptionTest {

        /// <summary>
        /// The construction and serialisation tests use this code. The ToString tests use
        /// CommsTimeout instead, because its name and value, 1, are written out in their expected
        /// strings.
        /// </summary>
        private const EnumErrorCode ErrorCode = EnumErrorCode.KLineTransmitOrReceiveError;
        /// <summary>
        /// The full type name, for example "Namespace.SyleliaException", as the base ToString
        /// prints it before the message.
        /// </summary>
        private readonly string mySyleliaExceptionPath = string.Format( "{0}.{1}", typeof ( SyleliaException ).Namespace, typeof ( SyleliaException ).Name );

        [SetUp]
        public void ClassSetUp() {
        }

        [TestFixtureSetUp]
        public void TestSetUp() {
        }

        [TestFixtureTearDown]
        public void TestTearDown() {
        }

        [TearDown]
        public void ClassTearDown() {
        }

        [ Test ]
        public void ConstructSyleliaExceptionWithOneParameterConstructor() {
            Assert.IsNotNull( new SyleliaException( ErrorCode ) );
        }

        [ Test ]
        public void ConstructSyleliaExceptionTestWithTwoParameterConstructor() {
            Assert.IsNotNull( new SyleliaException( null, ErrorCode ) );
        }

        [ Test ]
        public void ConstructSyleliaExceptionTestWithThreeParameterConstructor() {
            Assert.IsNotNull( new SyleliaException( null, null, ErrorCode ) );
        }

        [ Test ]
        public void ErrorCodeParameterOnOneParameterConstructor() {
            var syleliaException = new SyleliaException( ErrorCode );

            Assert.AreEqual( ErrorCode, syleliaException.ErrorCode );
        }

        [ Test ]
        public void ErrorCodeParameterOnTwoParameterConstructor() {
            var syleliaException = new SyleliaException( null, ErrorCode );

            Assert.AreEqual( ErrorCode, syleliaException.ErrorCode );
        }

        [ Test ]
        public void ErrorCodeParameterOnThreeParameterConstructor() {
            var syleliaException = new SyleliaException( null, null, ErrorCode );

            Assert.AreEqual( ErrorCode, syleliaException.ErrorCode );
        }

        [ Test, Category( "WindowsOnly" ) ] // Mono's stack trace lines start "\n  at ", not "\r\n   at "
        public void ToStringWithErrorCode() {
            // With no message, the base text is the default "Exception of type '...' was thrown.",
            // so the full type name appears twice: once before the colon and once inside the
            // quotes.
            var expectedResult = string.Format( "Error Code: CommsTimeout(1, 0x01). {0}: Exception of type '{1}' was thrown.\r\n   at ",
                mySyleliaExceptionPath, mySyleliaExceptionPath );

            // Throwing fills in the stack trace. An exception that was only constructed would have
            // no "   at " line, and StartsWith would fail.
            try {
                throw new SyleliaException( EnumErrorCode.CommsTimeout );
            } catch( SyleliaException exception ) {
                Assert.IsTrue( exception.ToString().StartsWith( expectedResult ) );
            }
        }

        [ Test, Category( "WindowsOnly" ) ] // Mono's stack trace lines start "\n  at ", not "\r\n   at "
        public void ToStringWithErrorCodeAndMessage() {
            var message = "This is message.";

            // A supplied message replaces the default text; the "Error Code: CommsTimeout(1,
            // 0x01). " prefix stays the same.
            var expectedResult = string.Format( "Error Code: CommsTimeout(1, 0x01). {0}: {1}\r\n   at ",
                                 mySyleliaExceptionPath, message );

            try {
                // The two-argument form takes the message first and the code second.
                throw new SyleliaException( message, EnumErrorCode.CommsTimeout );
            } catch( SyleliaException exception ) {
                Assert.IsTrue( exception.ToString().StartsWith( expectedResult ) );
            }
        }

        [ Test, Category( "WindowsOnly" ) ] // Mono's stack trace lines start "\n  at ", not "\r\n   at "
        public void ToStringWithErrorCodeMessageAndInnerException() {
            var message = "This is message.";

            // The inner exception is never thrown, so it has no stack trace of its own, and the
            // end-of-inner-exception marker follows its message directly.
            var expectedResult = string.Format( "Error Code: CommsTimeout(1, 0x01). {0}: {1} ---> System.InvalidOperationException: Operation is not valid due to the current state of the object.\r\n   --- End of inner exception stack trace ---\r\n   at ",
                                 mySyleliaExceptionPath, message );

            try {
                // The three-argument form takes message, inner exception, then code.
                throw new SyleliaException( message, new InvalidOperationException(), EnumErrorCode.CommsTimeout );
            } catch( SyleliaException exception ) {
                Assert.IsTrue( exception.ToString().StartsWith( expectedResult ) );
            }
        }

        [ Test ]
        public void ErrorCodeParameterSerialiseDeserialiseOnOneParameterConstructor() {
            var exception1 = new SyleliaException( ErrorCode );

            // The copy is a new instance rebuilt from bytes, so the assertion below fails if
            // ErrorCode is not carried through serialisation.
            var exception2 = SyleliaExceptionTestUtility.SerialiseAndDeserialise( exception1 );

            Assert.AreEqual( ErrorCode, exception2.ErrorCode );

        }

        [ Test ]
        public void ErrorCodeParameterSerialiseDeserialiseOnTwoParameterConstructor() {
            var exception1 = new SyleliaException( null, ErrorCode );

            var exception2 = SyleliaExceptionTestUtility.SerialiseAndDeserialise( exception1 );

            Assert.AreEqual( ErrorCode, exception2.ErrorCode );
        }

        [ Test ]
        public void ErrorCodeParameterSerialiseDeserialiseOnThreeParameterConstructor() {
            var exception1 = new SyleliaException( null, null, ErrorCode );

            var exception2 = SyleliaExceptionTestUtility.SerialiseAndDeserialise( exception1 );

            Assert.AreEqual( ErrorCode, exception2.ErrorCode );
        }

        /// <summary>
        /// A null, empty or whitespace-only description adds nothing after the prefix, not even a
        /// space; any other description follows the prefix after one space. LoggingError's value
        /// 241 prints as 0xF1.
        /// </summary>
        [ Test ]
        [ TestCase( EnumErrorCode.CommsTimeout,     null,   "Error Code: CommsTimeout(1, 0x01)." )]
        [ TestCase( EnumErrorCode.LoggingError,     "",     "Error Code: LoggingError(241, 0xF1)." )]
        [ TestCase( EnumErrorCode.LoggingError,     "  ",   "Error Code: LoggingError(241, 0xF1)." )]
        [ TestCase( EnumErrorCode.LoggingError,     "Exception Description.", "Error Code: LoggingError(241, 0xF1). Exception Description." )]
        public void StaticToStringWithNullExceptionToString( EnumErrorCode errorCode, string ExceptionDescription, string expectedResult) {
            Assert.AreEqual( expectedResult, SyleliaException.GetToString( errorCode, ExceptionDescription ) );
        }

        /// <summary>
        /// Hex digits get a leading zero to make their count even: 10 gives 0x0A, 256 gives 0x0100
        /// and 65536 gives 0x010000. A negative value prints as a minus sign before its magnitude,
        /// so -256 gives -0x0100. int.MinValue gives -0x80000000 even though its magnitude,
        /// 2147483648, does not fit in an int.
        /// </summary>
        [ Test ]
        [ TestCase(         0, "0x00")]
        [ TestCase(    -65535, "-0xFFFF") ]
        [ TestCase(-2147483648, "-0x80000000") ]
        [ TestCase(   -65536, "-0x010000") ]
        [ TestCase(         1, "0x01") ]
        [ TestCase( 2147483647, "0x7FFFFFFF") ]
        [ TestCase(     -255, "-0xFF") ]
        [ TestCase(      -10, "-0x0A") ]
        [ TestCase(       -1, "-0x01") ]
        [ TestCase(     -256, "-0x0100") ]
        [ TestCase(       10, "0x0A") ]
        [ TestCase(      255, "0xFF") ]
        [ TestCase(      256, "0x0100") ]
        [ TestCase(    65535, "0xFFFF") ]
        [ TestCase(    65536, "0x010000") ]
        public void StaticConvertToSignedPaddedHex( int valueToConvert, string expectedResult) {
            Assert.AreEqual( expectedResult, SyleliaException.ConvertToSignedPaddedHex( valueToConvert ) );
        }
    }

    static class SyleliaExceptionTestUtility {
        /// <summary>
        /// Writes the exception into memory with BinaryFormatter and reads a new instance back, so
        /// any state the exception does not serialise is missing from the copy.
        /// </summary>
        internal static SyleliaException SerialiseAndDeserialise(SyleliaException syleliaException ) {
            using( Stream stream = new MemoryStream() ) {
                var bin = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                bin.Serialize( stream, syleliaException );

                // After writing, the position sits at the end of the stream. Deserialize reads
                // from the current position, so without this rewind it would find no data.
                stream.Position = 0;

                // The cast works because the formatter recreates the runtime type that was
                // written.
                return ( SyleliaException ) bin.Deserialize( stream );
            }
        }

        /// <summary>
        /// Same round trip as above, typed for SyleliaLoggingException so callers get that type
        /// back without casting.
        /// </summary>
        internal static SyleliaLoggingException SerialiseAndDeserialise( SyleliaLoggingException syleliaLoggingException ) {
            using( Stream stream = new MemoryStream() ) {
                var bin = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                bin.Serialize( stream, syleliaLoggingException );

                stream.Position = 0;

                return ( SyleliaLoggingException ) bin.Deserialize( stream );
            }
        }

        internal static string CreateToString( EnumErrorCode errorCode, Exception exception ) {
            return " ";
        }
    }
}
