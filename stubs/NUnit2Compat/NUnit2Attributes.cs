// Stand-in for the NUnit 2 attributes that the first commit's tests use and NUnit 3.14 no longer has
// ([ExpectedException], [TestFixtureSetUp], [TestFixtureTearDown]); they map onto NUnit 3's own mechanisms.
using System;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;
using NUnit.Framework.Internal.Commands;

namespace NUnit.Framework
{
    /// <summary>How ExpectedMessage is compared with the message of the exception thrown.</summary>
    public enum MessageMatch
    {
        Exact,
        Contains,
    }

    /// <summary>The test passes only when it throws an exception of this type (and message).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExpectedExceptionAttribute : NUnitAttribute, IWrapTestMethod
    {
        private Type _expectedType;

        public ExpectedExceptionAttribute(Type exceptionType)
        {
            _expectedType = exceptionType;
        }

        /// <summary>The named form: [ExpectedException(ExpectedException = typeof(...))].</summary>
        public ExpectedExceptionAttribute()
        {
        }

        public Type ExpectedException { get => _expectedType; set => _expectedType = value; }

        public string ExpectedMessage { get; set; }

        public MessageMatch MatchType { get; set; }

        public TestCommand Wrap(TestCommand command)
        {
            return new ExpectedExceptionCommand(command, this);
        }

        private sealed class ExpectedExceptionCommand : DelegatingTestCommand
        {
            private readonly ExpectedExceptionAttribute _expected;

            public ExpectedExceptionCommand(TestCommand innerCommand, ExpectedExceptionAttribute expected)
                : base(innerCommand)
            {
                _expected = expected;
            }

            public override TestResult Execute(TestExecutionContext context)
            {
                Exception caught = null;
                try
                {
                    innerCommand.Execute(context);
                }
                catch (Exception ex)
                {
                    caught = ex is NUnitException && ex.InnerException != null ? ex.InnerException : ex;
                }

                if (caught == null)
                {
                    context.CurrentResult.SetResult(ResultState.Failure,
                        string.Format("Expected {0} but no exception was thrown", _expected._expectedType.Name));
                }
                else if (caught.GetType() != _expected._expectedType)
                {
                    context.CurrentResult.SetResult(ResultState.Failure,
                        string.Format("Expected {0} but was {1}: {2}", _expected._expectedType.Name, caught.GetType().Name, caught.Message));
                }
                else if (_expected.ExpectedMessage != null &&
                         (_expected.MatchType == MessageMatch.Contains
                             ? !caught.Message.Contains(_expected.ExpectedMessage)
                             : caught.Message != _expected.ExpectedMessage))
                {
                    context.CurrentResult.SetResult(ResultState.Failure,
                        string.Format("Expected message \"{0}\" but was \"{1}\"", _expected.ExpectedMessage, caught.Message));
                }
                else
                {
                    context.CurrentResult.SetResult(ResultState.Success);
                }
                return context.CurrentResult;
            }
        }
    }
}

namespace NUnit.Framework
{
    /// <summary>NUnit 2's name for a method run once before the fixture's tests.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TestFixtureSetUpAttribute : OneTimeSetUpAttribute
    {
    }

    /// <summary>NUnit 2's name for a method run once after the fixture's tests.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TestFixtureTearDownAttribute : OneTimeTearDownAttribute
    {
    }
}
