/*
 * Starts the WPF app through Caliburn.Micro with ShellViewModel as the root screen and a Unity
 * container as the service locator. The static constructor forces software rendering, keeps the
 * default view-locating function and builds a container; Configure then builds a fresh one that
 * replaces it. GetInstance, GetAllInstances and BuildUp all go to whichever container the static
 * field holds at that moment.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using Unity;
using Unity.Injection;
using OptimoLogger.ViewModels;
using OptimoLogger.Logger;
using OptimoLogger.Models;
using System.Windows.Controls;

using OptimoLogger.Interfaces;

using OptimoLogger.Process;

namespace OptimoLogger
{
    public class Bootstrapper : Caliburn.Micro.Bootstrapper<ShellViewModel>
    {

        private static IUnityContainer unity;
        /// <summary>
        /// Caliburn's default LocateForModelType delegate, captured once in the static constructor.
        /// </summary>
        private static readonly Func<Type, DependencyObject, object, UIElement> LocateForModelTypeBase;

        static Bootstrapper()
        {

            LocateForModelTypeBase = Caliburn.Micro.ViewLocator.LocateForModelType;
            // This setting is process-wide: every WPF window in this process renders in software
            // instead of on the GPU.
            System.Windows.Media.RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            unity = BuildContainer();
            

        }
        protected override void Configure()
        {
            // Each build registers the same mappings, but objects already resolved from the
            // earlier container are not shared with this one.
            unity = BuildContainer();
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            // APWS-2180: Using the unity container to resolve, and this may return null if none of the registered
            // mappings are for this serviceType
            object resolvedObject = unity.Resolve(serviceType, key);
            // Turns a null resolve into an exception that names the requested contract.
            if (resolvedObject == null)
            {
                throw new Exception(string.Format("Could not locate any instances of contract {0}", serviceType));
            }
            return resolvedObject;
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return unity.ResolveAll(serviceType);
        }

        protected override void BuildUp(object instance)
        {
            unity.BuildUp(instance.GetType(), instance);
        }


        /// <summary>
        /// Builds the container.
        /// </summary>
        /// <returns>The build unity container</returns>
        private static IUnityContainer BuildContainer()
        {
            IUnityContainer container = new UnityContainer();

            // Registers the container itself, so any resolved class asking for IUnityContainer
            // gets this instance.
            container.RegisterInstance<IUnityContainer>(container);
            // RegisterInstance makes one window manager and one event aggregator that every
            // resolve shares.
            container.RegisterInstance<Caliburn.Micro.IWindowManager>(new Caliburn.Micro.WindowManager());
            container.RegisterInstance<Caliburn.Micro.IEventAggregator>(new Caliburn.Micro.EventAggregator());

            container.RegisterType<ShellModel>();
            container.RegisterType<ICredentials, Credentials>();
            container.RegisterType<Log4NetLogger>();
            container.RegisterType<ICultureModel, CultureModel>();
            container.RegisterType<ChangeKeyboardProcess>();

            // Pins Unity to the ShellViewModel constructor that takes a ShellModel; ShellModel has
            // no lifetime set, so each resolve builds a new one.
            container.RegisterType<Caliburn.Micro.IScreen, ShellViewModel>(new InjectionConstructor(typeof(ShellModel)));

            return container;
        }
    }
}
