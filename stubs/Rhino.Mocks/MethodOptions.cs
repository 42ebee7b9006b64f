// Stand-in for Rhino.Mocks (IMethodOptions, IRepeat, ExpectationViolationException):
// options applied to an expectation recorded by MockRepository.
using System;

namespace Rhino.Mocks.Interfaces
{
    public interface IMethodOptions<T>
    {
        IMethodOptions<T> Return(T objToReturn);
        IMethodOptions<T> IgnoreArguments();
        IRepeat<T> Repeat { get; }
    }

    public interface IRepeat<T>
    {
        IMethodOptions<T> AtLeastOnce();
    }
}

namespace Rhino.Mocks
{
    using Rhino.Mocks.Interfaces;

    internal class MethodOptions<T> : IMethodOptions<T>, IRepeat<T>
    {
        private readonly Expectation _e;
        public MethodOptions(Expectation e) { _e = e; }

        public IMethodOptions<T> Return(T objToReturn) { _e.HasReturn = true; _e.ReturnValue = objToReturn; return this; }
        public IMethodOptions<T> IgnoreArguments() { _e.IgnoreArguments = true; return this; }

        public IRepeat<T> Repeat => this;

        public IMethodOptions<T> Times(int min, int max) { _e.Min = min; _e.Max = max; return this; }
        public IMethodOptions<T> AtLeastOnce() => Times(1, int.MaxValue);
    }
}

namespace Rhino.Mocks.Exceptions
{
    /// <summary>Thrown when VerifyAll finds unmet expectations.</summary>
    public class ExpectationViolationException : Exception
    {
        public ExpectationViolationException(string message) : base(message) { }
    }
}
