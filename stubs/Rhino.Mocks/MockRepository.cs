// Stand-in for Rhino.Mocks (MockRepository, Expect, SetupResult, Raise): record/replay
// mocks built on Castle DynamicProxy. Only the members the Programmer tests use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Castle.DynamicProxy;
using Rhino.Mocks.Exceptions;
using Rhino.Mocks.Interfaces;

namespace Rhino.Mocks
{
    /// <summary>Creates mocks and switches all of them between record, replay and verify.</summary>
    public class MockRepository
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();
        private readonly List<MockState> _mocks = new List<MockState>();

        public T DynamicMock<T>(params object[] argumentsForConstructor) where T : class => Create<T>(MockKind.Dynamic, argumentsForConstructor);
        public T Stub<T>(params object[] argumentsForConstructor) where T : class => Create<T>(MockKind.Stub, argumentsForConstructor);

        private T Create<T>(MockKind kind, object[] ctorArgs) where T : class
        {
            var state = new MockState(typeof(T), kind);
            var interceptor = new MockInterceptor(state);
            object proxy = typeof(T).IsInterface
                ? Generator.CreateInterfaceProxyWithoutTarget(typeof(T), interceptor)
                : Generator.CreateClassProxy(typeof(T), ctorArgs, interceptor);
            state.Proxy = proxy;
            _mocks.Add(state);
            return (T)proxy;
        }

        public void ReplayAll() { foreach (var m in _mocks) m.Replay(); }
        public void VerifyAll() { foreach (var m in _mocks) m.Verify(); }
        public void BackToRecordAll() { foreach (var m in _mocks) m.BackToRecord(); }
        /// <summary>
        /// The options are ignored, and every mock is cleared as if All were passed. In Rhino Mocks
        /// the flags choose which of expectations, event subscribers, original-method calls and
        /// property behavior are reset.
        /// </summary>
        public void BackToRecordAll(BackToRecordOptions options) => BackToRecordAll();
    }

    /// <summary>Entry point for recording an expectation on the call just made to a mock.</summary>
    public static class Expect
    {
        public static IMethodOptions<T> Call<T>(T ignored) => new MethodOptions<T>(MockState.TakeLastRecorded());

        public static IMethodOptions<object> Call(Action actionToRecord)
        {
            actionToRecord();
            return new MethodOptions<object>(MockState.TakeLastRecorded());
        }
    }

    /// <summary>Records a call whose result is used whenever it is called, without verifying it.</summary>
    public static class SetupResult
    {
        public static IMethodOptions<T> For<T>(T ignored) => new MethodOptions<T>(MockState.TakeLastRecorded()).Times(0, int.MaxValue);
    }

    public static class RhinoMocksExtensions
    {
        /// <summary>
        /// Raises the event that eventSubscription subscribes to (e.g. m => m.Done += null) on the
        /// mock, calling every handler the code under test attached.
        /// </summary>
        public static void Raise<TEventSource>(this TEventSource mockObject, Action<TEventSource> eventSubscription, object sender, EventArgs args)
        {
            MockState.Of(mockObject).RaiseFromSubscription(() => eventSubscription(mockObject), sender, args);
        }

    }

    /// <summary>What BackToRecord clears: the tests clear all (expectations, event subscribers, stored properties).</summary>
    public enum BackToRecordOptions
    {
        All = 15,
    }

    internal enum MockKind { Dynamic, Stub }

    internal class Expectation
    {
        public MethodInfo Method;
        public object[] Arguments;
        public bool IgnoreArguments;
        public bool HasReturn;
        public object ReturnValue;
        public int Min = 1, Max = 1, Actual;
        public MockState Owner;

        public bool Matches(MethodInfo method, object[] args)
        {
            if (!SameMethod(method, Method)) return false;
            if (IgnoreArguments) return true;
            return Arguments.Length == args.Length && Arguments.Select((a, i) => ArgEquals(a, args[i])).All(b => b);
        }

        internal static bool SameMethod(MethodInfo a, MethodInfo b) =>
            a == b || (a.Name == b.Name && a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType)));

        private static bool ArgEquals(object expected, object actual)
        {
            if (expected is Array ea && actual is Array aa)
            {
                return ea.Length == aa.Length && ea.Cast<object>().Zip(aa.Cast<object>(), Equals).All(b => b);
            }
            return Equals(expected, actual);
        }

        public override string ToString() =>
            $"{Method.DeclaringType?.Name}.{Method.Name}({(IgnoreArguments ? "any" : string.Join(", ", Arguments.Select(a => a ?? "null")))})";
    }

    internal class MockState
    {
        [ThreadStatic] private static Expectation _lastRecorded;
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, MockState> States =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, MockState>();

        private readonly List<Expectation> _expectations = new List<Expectation>();
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        private readonly Dictionary<string, Delegate> _events = new Dictionary<string, Delegate>();
        private object _proxy;
        private string _capturedEvent;
        private bool _capturing;

        public MockState(Type type, MockKind kind) { MockedType = type; Kind = kind; }

        public Type MockedType { get; }
        public MockKind Kind { get; }
        public bool Replaying { get; private set; }

        public object Proxy
        {
            get => _proxy;
            set { _proxy = value; States.Add(value, this); }
        }

        public static MockState Of(object mock)
        {
            if (mock != null && States.TryGetValue(mock, out var state)) return state;
            throw new InvalidOperationException("The object is not a mock object that belongs to this repository.");
        }

        public static Expectation TakeLastRecorded()
        {
            var e = _lastRecorded ?? throw new InvalidOperationException("Previous method requires a return value or an exception to throw; no call was recorded on a mock in record mode.");
            _lastRecorded = null;
            return e;
        }

        public void Replay() { Replaying = true; }

        public void BackToRecord()
        {
            Replaying = false;
            _expectations.Clear();
            _properties.Clear();
            _events.Clear();
        }

        public void Verify()
        {
            if (Kind == MockKind.Stub) return;
            var unmet = _expectations.Where(e => e.Actual < e.Min).ToList();
            if (unmet.Count > 0)
            {
                throw new ExpectationViolationException(string.Join(Environment.NewLine,
                    unmet.Select(e => $"{e}; Expected #{e.Min}, Actual #{e.Actual}.")));
            }
        }

        public void RaiseFromSubscription(Action subscribe, params object[] args)
        {
            _capturing = true;
            _capturedEvent = null;
            try { subscribe(); }
            finally { _capturing = false; }
            if (_capturedEvent == null) throw new InvalidOperationException("The action did not subscribe to an event of the mock.");
            if (_events.TryGetValue(_capturedEvent, out var handler) && handler != null)
            {
                handler.DynamicInvoke(args);
            }
        }

        public void Intercept(IInvocation invocation)
        {
            var method = invocation.Method;
            if (method.IsSpecialName && (method.Name.StartsWith("add_") || method.Name.StartsWith("remove_")) && method.GetParameters().Length == 1
                && typeof(Delegate).IsAssignableFrom(method.GetParameters()[0].ParameterType))
            {
                var evt = method.Name.Substring(method.Name.IndexOf('_') + 1);
                if (_capturing) { _capturedEvent = evt; return; }
                _events.TryGetValue(evt, out var current);
                var given = (Delegate)invocation.Arguments[0];
                _events[evt] = method.Name.StartsWith("add_") ? Delegate.Combine(current, given) : Delegate.Remove(current, given);
                return;
            }

            if (!Replaying && Thread.CurrentThread.ManagedThreadId == FinalizerThread)
            {
                // A model an earlier test dropped disposes its mocks from the finalizer thread: that is no call
                // the recording test makes, so it is not recorded.
                invocation.ReturnValue = DefaultOf(method.ReturnType);
                return;
            }

            if (!Replaying)
            {
                var e = new Expectation { Method = method, Arguments = (object[])invocation.Arguments.Clone(), Owner = this };
                // What is recorded on a stub answers every call, as Rhino's stubs do.
                if (Kind == MockKind.Stub) e.Max = int.MaxValue;
                if (Kind == MockKind.Stub && IsPropertySetter(method))
                {
                    _properties[method.Name.Substring(4)] = invocation.Arguments.Last();
                }
                _expectations.Add(e);
                _lastRecorded = e;
                invocation.ReturnValue = DefaultOf(method.ReturnType);
                return;
            }

            var match = _expectations.FirstOrDefault(x => x.Matches(method, invocation.Arguments) && x.Actual < x.Max)
                        ?? _expectations.LastOrDefault(x => x.Matches(method, invocation.Arguments) && x.Max == int.MaxValue);
            if (match != null)
            {
                match.Actual++;
                invocation.ReturnValue = match.HasReturn ? match.ReturnValue : DefaultOf(method.ReturnType);
                return;
            }

            // Every kind of mock stores the value given to a property setter and returns it from
            // the matching getter. In Rhino Mocks only stubs, or mocks given property behavior, do
            // this; an unexpected getter on a dynamic mock returns the default value.
            if (IsPropertySetter(method)) { _properties[method.Name.Substring(4)] = invocation.Arguments.Last(); return; }
            if (IsPropertyGetter(method) && _properties.TryGetValue(method.Name.Substring(4), out var stored))
            {
                invocation.ReturnValue = stored;
                return;
            }
            // For an unexpected call to a non-abstract method, a dynamic mock of a class runs the
            // class's own implementation. Rhino's dynamic mocks return the default value instead,
            // and only its partial mocks call the base method.
            if (Kind == MockKind.Dynamic && !method.IsAbstract && invocation.InvocationTarget == null && !MockedType.IsInterface)
            {
                invocation.Proceed();
                return;
            }
            invocation.ReturnValue = DefaultOf(method.ReturnType);
        }

        private static readonly int FinalizerThread = FindFinalizerThread();

        private sealed class FinalizerProbe
        {
            public static int ThreadId = -1;
            ~FinalizerProbe() { ThreadId = Thread.CurrentThread.ManagedThreadId; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DropProbe() => new FinalizerProbe();

        private static int FindFinalizerThread()
        {
            DropProbe();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            return FinalizerProbe.ThreadId;
        }

        private static bool IsPropertySetter(MethodInfo m) => m.IsSpecialName && m.Name.StartsWith("set_");
        private static bool IsPropertyGetter(MethodInfo m) => m.IsSpecialName && m.Name.StartsWith("get_");
        internal static object DefaultOf(Type t) => t == typeof(void) || !t.IsValueType ? null : Activator.CreateInstance(t);
    }

    internal class MockInterceptor : IInterceptor
    {
        private readonly MockState _state;
        public MockInterceptor(MockState state) { _state = state; }
        public void Intercept(IInvocation invocation) => _state.Intercept(invocation);
    }
}
