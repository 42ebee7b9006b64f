/*
 * Puts a Unity container behind the IoC helper's delegates and checks two things: that Get with
 * name and value pairs hands them to Unity as constructor parameter overrides, and that the EA
 * helper delivers a published message to a subscribed handler.
 */
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using NUnit.Framework;
using Unity;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.Tests
{
    public interface IGreeting { string Text { get; } }

    public class Greeting : IGreeting
    {
        /// <summary>
        /// Repeats name times times, so the result shows both overrides arrived.
        /// </summary>
        public Greeting(string name, int times) { Text = string.Concat(System.Linq.Enumerable.Repeat(name, times)); }
        public string Text { get; }
    }

    public class Ping { }

    public class PingHandler : IHandle<Ping>
    {
        public Ping Received;
        public Task HandleAsync(Ping message, CancellationToken cancellationToken) { Received = message; return Task.CompletedTask; }
    }

    [TestFixture]
    public class IoCAndEATests
    {
        /// <summary>The container and IoC delegates as part 098's AppBootstrapper sets them up (less the WPF window manager).</summary>
        [SetUp]
        public void SetUp()
        {
            IUnityContainer unity = new UnityContainer();
            // The container registers itself and one shared event aggregator, so every resolve of
            // IEventAggregator gets the same instance.
            unity.RegisterInstance(unity);
            unity.RegisterInstance<IEventAggregator>(new EventAggregator());
            unity.RegisterType<IGreeting, Greeting>();
            // Every IoC delegate forwards to the container; SetUp runs before each test, so each
            // test starts with a fresh container.
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            IoC.GetAllInstances = type => unity.ResolveAll(type);
            IoC.BuildUp = instance => unity.BuildUp(instance.GetType(), instance);
        }

        [Test]
        public void GetWithParameterOverridesResolvesThroughUnity()
        {
            // The overrides name "ab" and times 2 give "ab" twice, "abab".
            Assert.AreEqual("abab", IoC.Get<IGreeting>("name", "ab", "times", 2).Text);
        }

        [Test]
        public void PublishReachesSubscribedHandler()
        {
            var handler = new PingHandler();
            var ping = new Ping();
            EA.Subscribe(handler);
            EA.Publish(ping);
            // The handler holds the same Ping instance as soon as Publish returns.
            Assert.AreSame(ping, handler.Received);
        }
    }
}
