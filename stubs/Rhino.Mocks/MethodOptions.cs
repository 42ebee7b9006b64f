// Stand-in for Rhino.Mocks (IMethodOptions, IRepeat, ExpectationViolationException, constraints):
// options applied to an expectation recorded by MockRepository.
using System;
using Rhino.Mocks.Constraints;
using Rhino.Mocks.Exceptions;

namespace Rhino.Mocks.Interfaces
{
    public interface IMethodOptions<T>
    {
        IMethodOptions<T> Return(T objToReturn);
        IMethodOptions<T> Throw(Exception exception);
        IMethodOptions<T> IgnoreArguments();
        IMethodOptions<T> Constraints(params AbstractConstraint[] constraints);
        IMethodOptions<T> Do(Delegate action);
        IMethodOptions<T> WhenCalled(Action<MethodInvocation> action);
        IMethodOptions<T> PropertyBehavior();
        IRepeat<T> Repeat { get; }
    }

    public interface IRepeat<T>
    {
        IMethodOptions<T> Once();
        IMethodOptions<T> Twice();
        IMethodOptions<T> Times(int count);
        IMethodOptions<T> Times(int min, int max);
        IMethodOptions<T> AtLeastOnce();
        IMethodOptions<T> Any();
        IMethodOptions<T> Never();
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
        public IMethodOptions<T> Throw(Exception exception) { _e.Exception = exception; return this; }
        public IMethodOptions<T> IgnoreArguments() { _e.IgnoreArguments = true; return this; }
        public IMethodOptions<T> Constraints(params AbstractConstraint[] constraints) { _e.Constraints = constraints; return this; }
        public IMethodOptions<T> Do(Delegate action) { _e.DoAction = action; return this; }
        public IMethodOptions<T> WhenCalled(Action<MethodInvocation> action) { _e.WhenCalled = action; return this; }

        /// <summary>The property keeps the value last set, as on a stub, instead of this expectation.</summary>
        public IMethodOptions<T> PropertyBehavior() { _e.Min = 0; _e.Max = 0; return this; }

        public IRepeat<T> Repeat => this;

        public IMethodOptions<T> Once() => Times(1, 1);
        public IMethodOptions<T> Twice() => Times(2, 2);
        public IMethodOptions<T> Times(int count) => Times(count, count);
        public IMethodOptions<T> Times(int min, int max) { _e.Min = min; _e.Max = max; return this; }
        public IMethodOptions<T> AtLeastOnce() => Times(1, int.MaxValue);
        public IMethodOptions<T> Any() => Times(0, int.MaxValue);
        public IMethodOptions<T> Never() => Times(0, 0);
    }
}

namespace Rhino.Mocks.Exceptions
{
    /// <summary>Thrown when a mock is called unexpectedly or VerifyAll finds unmet expectations.</summary>
    public class ExpectationViolationException : Exception
    {
        public ExpectationViolationException(string message) : base(message) { }
    }
}

namespace Rhino.Mocks.Constraints
{
    /// <summary>Argument check used by IMethodOptions.Constraints.</summary>
    public abstract class AbstractConstraint : AbstractConstraintBase
    {
        public static AbstractConstraint operator &(AbstractConstraint a, AbstractConstraint b) => new PredicateConstraint(o => a.Eval(o) && b.Eval(o));
        public static AbstractConstraint operator |(AbstractConstraint a, AbstractConstraint b) => new PredicateConstraint(o => a.Eval(o) || b.Eval(o));
        public static AbstractConstraint operator !(AbstractConstraint a) => new PredicateConstraint(o => !a.Eval(o));
    }

    internal class PredicateConstraint : AbstractConstraint
    {
        private readonly Func<object, bool> _p;
        public PredicateConstraint(Func<object, bool> p) { _p = p; }
        public override bool Eval(object obj) => _p(obj);
    }

    public static class Is
    {
        public static AbstractConstraint Anything() => new PredicateConstraint(o => true);
        public static AbstractConstraint Equal(object obj) => new PredicateConstraint(o => Equals(obj, o));
        public static AbstractConstraint NotEqual(object obj) => new PredicateConstraint(o => !Equals(obj, o));
        public static AbstractConstraint Null() => new PredicateConstraint(o => o == null);
        public static AbstractConstraint NotNull() => new PredicateConstraint(o => o != null);
        public static AbstractConstraint Same(object obj) => new PredicateConstraint(o => ReferenceEquals(obj, o));
        public static AbstractConstraint TypeOf<T>() => new PredicateConstraint(o => o is T);
        public static AbstractConstraint GreaterThan(IComparable v) => new PredicateConstraint(o => v.CompareTo(o) < 0);
        public static AbstractConstraint LessThan(IComparable v) => new PredicateConstraint(o => v.CompareTo(o) > 0);
        public static AbstractConstraint Matching<T>(Predicate<T> p) => new PredicateConstraint(o => o is T t && p(t));
    }
}

namespace Rhino.Mocks
{
    /// <summary>Base of all argument constraints.</summary>
    public abstract class AbstractConstraintBase
    {
        public abstract bool Eval(object obj);
    }
}
