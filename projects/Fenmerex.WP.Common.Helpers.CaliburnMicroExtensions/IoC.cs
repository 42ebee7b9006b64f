/*
 * Static service locator over a Unity container, used with Caliburn.Micro. Get(Type), Get<T>,
 * keyed Get<T> and GetAll<T> call the GetInstance and GetAllInstances delegates, which startup
 * code must assign first. The overloads that take parameter names, and GetWizard, fetch
 * IUnityContainer through GetInstance and resolve on it directly, passing ParameterOverride values
 * for named constructor arguments. Query attaches an extension that records registrations to that
 * container. The nested WM and EA classes only forward to the top-level helpers of the same names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Unity;
using Unity.Resolution;

namespace Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions
{
    public static class IoC
    {
        /// <summary>
        /// This stays null until it is assigned, and any Get call made before then throws
        /// NullReferenceException. The string argument is the registration key.
        /// </summary>
        public static Func<Type, string, object> GetInstance;
        public static Func<Type, IEnumerable<object>> GetAllInstances;
        public static Action<object> BuildUp;

        public static object Get(Type t)
        {
            return GetInstance(t, null);
        }

        public static object Get(Type t, string paramName1, object value1)
        {
            // The container itself comes through GetInstance, so that delegate must be able to
            // return IUnityContainer.
            var container = Get<IUnityContainer>();
            // Example: Get(typeof(ReportVm), "id", 7) builds ReportVm with its constructor
            // parameter named id set to 7, instead of resolving that parameter from the container.
            return container.Resolve(t, new ParameterOverride(paramName1, value1));
        }

        /// <summary>
        /// A sequence (IEnumerable of T) is built item by item at once, as the older Unity did; Unity 5
        /// hands it out lazily, and callers resolve it for the side effects of building each item.
        /// </summary>
        public static T Get<T>()
        {
            object instance = GetInstance(typeof(T), null);
            // Example: for T = IEnumerable<Order>, the resolved sequence is enumerated here, so
            // each Order is built and copied into a new List<Order>, which is returned as T. For T
            // = List<Order> or IList the type is not IEnumerable<>, so the instance is returned as
            // is.
            if (instance is IEnumerable items && typeof(T).IsGenericType && typeof(T).GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(typeof(T).GetGenericArguments()));
                foreach (var item in items)
                    list.Add(item);
                return (T)list;
            }

            return (T)instance;
        }

        public static T Get<T>(string key)
        {
            return (T)GetInstance(typeof(T), key);
        }

        public static IEnumerable<T> GetAll<T>()
        {
            // Cast is lazy, so an element that is not a T throws only when the result is
            // enumerated.
            return GetAllInstances(typeof(T)).Cast<T>();
        }

        public static T Get<T>(string key, string param1, object value1)
        {
            var container = Get<IUnityContainer>();
            // Combines a named registration with one constructor-argument override.
            return container.Resolve<T>(key, new ParameterOverride(param1, value1));
        }

        public static T Get<T>(string paramName1, object value1)
        {
            var container = Get<IUnityContainer>();
            return container.Resolve<T>(new ParameterOverride(paramName1, value1));
        }

        public static T Get<T>(string paramName1, object value1, string paramName2, object value2)
        {
            var container = Get<IUnityContainer>();
            return container.Resolve<T>(new ParameterOverride(paramName1, value1), new ParameterOverride(paramName2, value2));
        }

        public static T Get<T>(string paramName1, object value1, string paramName2, object value2, string paramName3, object value3)
        {
            var container = Get<IUnityContainer>();
            return container.Resolve<T>(new ParameterOverride(paramName1, value1), new ParameterOverride(paramName2, value2), new ParameterOverride(paramName3, value3));
        }

        /// <summary>
        /// Unlike Get(Type), this resolves on the container directly instead of going through the
        /// GetInstance delegate.
        /// </summary>
        public static object GetWizard(Type type)
        {
            var container = Get<IUnityContainer>();
            return container.Resolve(type);
        }

        public static object GetWizard(Type type, string paramName, object value)
        {
            var container = Get<IUnityContainer>();
            return container.Resolve(type, new ParameterOverride(paramName, value));
        }

        public static object GetWizard(Type type, string paramName1, object value1, string paramName2, object value2)
        {
            var container = Get<IUnityContainer>();
            return container.Resolve(type, new ParameterOverride(paramName1, value1), new ParameterOverride(paramName2, value2));
        }

        public static object GetWizard(Type type, string paramName1, object value1, string paramName2, object value2, string paramName3, object value3)
        {
            var container = Get<IUnityContainer>();
            return container.Resolve(type, new ParameterOverride(paramName1, value1), new ParameterOverride(paramName2, value2), new ParameterOverride(paramName3, value3));
        }

        public static T Get<T>(string paramName1, object value1, string paramName2, object value2, string paramName3, object value3, string paramName4, object value4)
        {
            var container = Get<IUnityContainer>();
            return container.Resolve<T>(new ParameterOverride(paramName1, value1), new ParameterOverride(paramName2, value2), new ParameterOverride(paramName3, value3), new ParameterOverride(paramName4, value4));
        }

        public static T Get<T>(string paramName1, object value1, string paramName2, object value2, string paramName3, object value3, string paramName4, object value4, string paramName5, object value5)
        {
            var container = Get<IUnityContainer>();
            return container.Resolve<T>(new ParameterOverride(paramName1, value1), new ParameterOverride(paramName2, value2), new ParameterOverride(paramName3, value3), new ParameterOverride(paramName4, value4), new ParameterOverride(paramName5, value5));
        }

        public static UnityQueriesExtensions Query
        {
            get
            {
                // Every read creates a new extension and adds it to the container. Its lists start
                // empty in Initialize, so it sees only registrations made after this read.
                var queryExtension = new UnityQueriesExtensions();
                var container = Get<IUnityContainer>();
                container.AddExtension(queryExtension);
                return queryExtension;
            }
        }

        /// <summary>
        /// The window manager helpers, reachable as IoC.WM.
        /// </summary>
        public static class WM
        {
            public static Task<bool?> ShowDialogAsync(object viewModel)
            {
                // The name is fully qualified because inside this nested class the bare name WM
                // binds to the class itself, and an unqualified call would recurse forever.
                return CaliburnMicroExtensions.WM.ShowDialogAsync(viewModel);
            }
        }

        /// <summary>
        /// The event aggregator helpers, reachable as IoC.EA.
        /// </summary>
        public static class EA
        {
            public static void Publish<T>(T instance)
            {
                // Qualified for the same reason as in WM, since the bare name EA here means this
                // nested class.
                CaliburnMicroExtensions.EA.Publish(instance);
            }

            public static void Subscribe(object instance)
            {
                CaliburnMicroExtensions.EA.Subscribe(instance);
            }
        }
    }
}
