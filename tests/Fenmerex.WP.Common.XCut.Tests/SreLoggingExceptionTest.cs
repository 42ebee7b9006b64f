namespace Fenmerex.WP.Common.XCut.Test
{
    using System;
    using NUnit.Framework;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    #region Tests
    /// <summary>
    /// Tests for SyleliaLoggingException: each constructor keeps the error code, ToString puts the code
    /// before the standard exception text, and the code survives a serialisation round trip.
    /// </summary>
    [TestFixture]
    public class SreLoggingExceptionTest
    {
        /// <summary>
        /// This is the path to the SyleliaLoggingException.
        /// The goal here is that a user can use the code given in the exception.
        /// The string should look like this:
        /// "Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaLoggingException"
        /// </summary>
        private readonly string mySreLoggingExceptionPath = String.Format(
                                    "{0}.{1}",
                                    typeof(SyleliaLoggingException).Namespace,
                                    typeof(SyleliaLoggingException).Name);

        /// <summary>
        /// This is my custom value for the ErrorCode
        /// </summary>
        private const EnumErrorCode ErrorCode = EnumErrorCode.ThreadPoolIndexError;

        /// <summary>
        /// NUnit runs this before every test. It has no per-test state to prepare.
        /// </summary>
        [SetUp]
        public void ClassSetUp()
        {
        }

        /// <summary>
        /// NUnit runs this once before the first test in this fixture.
        /// </summary>
        [TestFixtureSetUp]
        public void TestSetUp()
        {
        }

        [TestFixtureTearDown]
        public void TestTearDown()
        {
        }

        [TearDown]
        public void ClassTearDown()
        {
        }

        /// <summary>
        /// Test SyleliaLoggingException can be constructed with the one parameter constructor.
        /// </summary>
        [Test]
        public void ConstructSreExceptionWithOneParameterConstructor()
        {
            // Constructs a SyleliaLoggingException with one parameter constructor.
            Exception exception = new SyleliaLoggingException(ErrorCode);

            // check that the instance has been created.
            Assert.IsNotNull(exception);
        }

        /// <summary>
        /// Test SyleliaLoggingException can be constructed with the two parameter constructor.
        /// </summary>
        [Test]
        public void ConstructSreExceptionTestWithTwoParameterConstructor()
        {
            // A null message is passed on purpose, so the constructor must accept it and still
            // record the error code.
            string myMessage = null;

            // Constructs a SyleliaLoggingException with two parameter constructor.
            Exception exception = new SyleliaLoggingException(myMessage, ErrorCode);

            // check that the instance has been created.
            Assert.IsNotNull(exception);
        }

        /// <summary>
        /// Test SyleliaLoggingException can be constructed with the three parameter constructor.
        /// </summary>
        [Test]
        public void ConstructSreExceptionTestWithThreeParameterConstructor()
        {
            // Both the message and the inner exception are null, so the three parameter
            // constructor must accept null for each.
            String message = null;
            // A null inner exception means ToString has no inner exception section.
            Exception inner = null;

            // Constructs a SyleliaLoggingException with three parameter constructor.
            Exception exception = new SyleliaLoggingException(message, inner, ErrorCode);

            // check that the instance has been created.
            Assert.IsNotNull(exception);
        }

        #region SyleliaLoggingException class specific property tests

        /// <summary>
        /// Test the ErrorCode Parameter
        /// </summary>
        [Test]
        public void ErrorCodeParameterOnOneParameterConstructor()
        {
            // Constructs a SyleliaLoggingException with the one parameter constructor.
            SyleliaLoggingException exception = new SyleliaLoggingException(ErrorCode);

            // check that the ErrorCode has been set correctly by the constructor.
            Assert.AreEqual(ErrorCode, exception.ErrorCode);
        }

        /// <summary>
        /// The error code must be kept even when the message passed in is null.
        /// </summary>
        [Test]
        public void ErrorCodeParameterOnTwoParameterConstructor()
        {
            string myMessage = null;

            // Constructs a SyleliaLoggingException with the two parameter constructor.
            SyleliaLoggingException exception = new SyleliaLoggingException(myMessage, ErrorCode);

            // check that the ErrorCode has been set correctly by the constructor.
            Assert.AreEqual(ErrorCode, exception.ErrorCode);
        }

        /// <summary>
        /// The error code must be kept when both the message and the inner exception are null.
        /// </summary>
        [Test]
        public void ErrorCodeParameterOnThreeParameterConstructor()
        {
            string myMessage = null;

            Exception myInnerException = null;

            // Constructs a SyleliaLoggingException with the three parameter constructor.
            SyleliaLoggingException exception = new SyleliaLoggingException(myMessage, myInnerException, ErrorCode);

            // check that the ErrorCode has been set correctly by the constructor.
            Assert.AreEqual(ErrorCode, exception.ErrorCode);
        }
        #endregion


        #region ToString Test

        /// <summary>
        /// Test the ToString output when the SyleliaLoggingException is constructed with an ErrorCode
        /// </summary>
        [Test, Category("WindowsOnly")] // Mono's stack trace lines start "  at ", not "   at "
        public void ToStringWithErrorCode()
        {
            // No message is passed, so the default exception text appears and it names the type's
            // full name. That is why the path is used for both placeholders. The line break inside
            // this verbatim string must match the one ToString writes, so keep the file's line
            // endings in step with Environment.NewLine.
            string myExpectedToStringStart = String.Format(
                @"Error Code: CommsTimeout(1, 0x01). {0}: Exception of type '{1}' was thrown.
   at ",
                                this.mySreLoggingExceptionPath,
                                this.mySreLoggingExceptionPath);

            // The exception is thrown and caught rather than only constructed so that it has a
            // stack trace. Without one, ToString would not contain the "   at " line that the
            // expected prefix ends with.
            try
            {
                throw new SyleliaLoggingException(EnumErrorCode.CommsTimeout);
            }
            catch (SyleliaLoggingException sre)
            {
                // Only the start of the text is compared, because the stack trace that follows
                // depends on the build and the machine.
                Assert.IsTrue(sre.ToString().StartsWith(myExpectedToStringStart));
            }
        }

        /// <summary>
        /// Test the ToString output when the SyleliaLoggingException is constructed with an ErrorCode and a Message
        /// </summary>
        [Test, Category("WindowsOnly")] // Mono's stack trace lines start "  at ", not "   at "
        public void ToStringWithErrorCodeAndMessage()
        {
            // A custom message replaces the default "Exception of type ..." text in the expected
            // output.
            string myMessage = "This is message.";
            // The expected text is the error code prefix, then the type's full name, a colon and
            // the message, then the first stack trace line.
            string myExpectedToStringStart = String.Format(
                @"Error Code: CommsTimeout(1, 0x01). {0}: {1}
   at ",
                this.mySreLoggingExceptionPath,
                myMessage);

            // This is thrown for the same reason as above, so that the "   at " stack trace line
            // exists.
            try
            {
                throw new SyleliaLoggingException(myMessage, EnumErrorCode.CommsTimeout);
            }
            catch (SyleliaLoggingException sre)
            {
                Assert.IsTrue(sre.ToString().StartsWith(myExpectedToStringStart));
            }
        }

        /// <summary>
        /// Test the ToString output when the SyleliaLoggingException is constructed with an ErrorCode, Message and an Inner exception.
        /// </summary>
        [Test, Category("WindowsOnly")] // Mono's stack trace lines start "  at ", not "   at "
        public void ToStringWithErrorCodeMessageAndInnerException()
        {
            string myMessage = "This is message.";
            // The inner exception is written after " ---> ", followed by the
            // end-of-inner-stack-trace marker and then the outer trace. An
            // InvalidOperationException that was never thrown has no stack trace of its own, so
            // the marker comes straight after its message.
            string myExpectedToStringStart = String.Format(
                @"Error Code: CommsTimeout(1, 0x01). {0}: {1} ---> System.InvalidOperationException: Operation is not valid due to the current state of the object.
   --- End of inner exception stack trace ---
   at ",
                this.mySreLoggingExceptionPath,
                myMessage);

            try
            {
                // The inner exception is built with its parameterless constructor, so its text is
                // the framework default message that the expected string matches.
                throw new SyleliaLoggingException(myMessage, new InvalidOperationException(), EnumErrorCode.CommsTimeout);
            }
            catch (SyleliaLoggingException sre)
            {
                // Only the prefix is checked. The outer stack trace lines after it differ from run
                // to run.
                Assert.IsTrue(sre.ToString().StartsWith(myExpectedToStringStart));
            }
        }
        #endregion

        #region Serialise and Deserialise end to end tests.
        #region SyleliaLoggingException class specific property tests

        /// <summary>
        /// Test the ErrorCode Parameter
        /// </summary>
        [Test]
        public void ErrorCodeParameterSerialiseDeserialiseOnOneParameterConstructor()
        {
            // Constructs a SyleliaLoggingException with the one parameter constructor.
            SyleliaLoggingException exception = new SyleliaLoggingException(ErrorCode);

            // Serialise & Deserialise exception.
            exception = (SyleliaLoggingException)SyleliaExceptionTestUtility.SerialiseAndDeserialise(exception);

            // check that the ErrorCode has been set correctly when serialised & deserialised by the constructor.
            Assert.AreEqual(ErrorCode, exception.ErrorCode);
        }

        /// <summary>
        /// Test the ErrorCode Parameter
        /// </summary>
        [Test]
        public void ErrorCodeParameterSerialiseDeserialiseOnTwoParameterConstructor()
        {
            // The error code must survive serialisation even when the message is null.
            string myMessage = null;

            // Constructs a SyleliaLoggingException with the two parameter constructor.
            SyleliaLoggingException exception = new SyleliaLoggingException(myMessage, ErrorCode);

            // Serialise & Deserialise exception.
            exception = (SyleliaLoggingException)SyleliaExceptionTestUtility.SerialiseAndDeserialise(exception);

            // check that the ErrorCode has been set correctly when serialised & deserialised by the constructor.
            Assert.AreEqual(ErrorCode, exception.ErrorCode);
        }

        /// <summary>
        /// Test the ErrorCode Parameter
        /// </summary>
        [Test]
        public void ErrorCodeParameterSerialiseDeserialiseOnThreeParameterConstructor()
        {
            // The error code must survive serialisation when both the message and the inner
            // exception are null.
            string myMessage = null;

            Exception myInnerException = null;

            // Constructs a SyleliaLoggingException with the three parameter constructor.
            SyleliaLoggingException exception = new SyleliaLoggingException(myMessage, myInnerException, ErrorCode);

            // Serialise & Deserialise exception.
            exception = (SyleliaLoggingException)SyleliaExceptionTestUtility.SerialiseAndDeserialise(exception);

            // check that the ErrorCode has been set correctly when serialised & deserialised by the constructor.
            Assert.AreEqual(ErrorCode, exception.ErrorCode);
        }
        #endregion
        #endregion
    }
    #endregion
}
