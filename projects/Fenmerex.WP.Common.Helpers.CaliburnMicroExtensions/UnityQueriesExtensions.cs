using System.Collections.Generic;
using System.Collections.ObjectModel;
using Unity;
using Unity.Extension;
using Unity.Events;

namespace Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions
{
    /// <summary>
    /// A Unity Extension to augment the basic functionality of the Unity container.
    /// Allows queries about the container's content.
    /// </summary>
    public class UnityQueriesExtensions : UnityContainerExtension
    {
        private List<RegisterEventArgs> registrations;
        private List<RegisterInstanceEventArgs> instanceRegistrations;

        /// <summary>
        /// Gets the list of registered types
        /// </summary>
        public IList<RegisterEventArgs> Registrations
        {
            // Wrapped read-only so callers cannot alter the recorded history; the view still
            // reflects later registrations.
            get { return new ReadOnlyCollection<RegisterEventArgs>(registrations); }
        }

        /// <summary>
        /// Gets the list of registered instances
        /// </summary>
        public IList<RegisterInstanceEventArgs> InstanceRegistrations
        {
            get { return new ReadOnlyCollection<RegisterInstanceEventArgs>(instanceRegistrations); }
        }

        /// <summary>
        /// The lists exist only once the extension is added to a container; reading them earlier
        /// fails.
        /// </summary>
        protected override void Initialize()
        {
            registrations = new List<RegisterEventArgs>();
            instanceRegistrations = new List<RegisterInstanceEventArgs>();
            // Registrations made before this extension was added are never seen.
            Context.Registering += (s, e) => registrations.Add(e);
            Context.RegisteringInstance += (s, e) => instanceRegistrations.Add(e);
        }

        /// <summary>
        /// Determines whether a type is registered or not.
        /// </summary>
        /// <typeparam name="TFrom">The 'from' type.</typeparam>
        /// <typeparam name="TTo">The 'to' type.</typeparam>
        /// <returns><see langword="true" /> if the type is registered; otherwise <see langword="false" />.</returns>
        public bool IsTypeRegistered<TFrom, TTo>()
        {
            // Both ends must match exactly; a mapping to a subclass of TTo does not count.
            return registrations.Exists(e => (e.TypeFrom == typeof(TFrom)) && (e.TypeTo == typeof(TTo)));
        }

        public bool IsTypeRegistered<TFrom>()
        {
            return registrations.Exists(e => (e.TypeFrom == typeof(TFrom)));
        }
    }
}
