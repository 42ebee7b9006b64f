// Stand-in for the WPF part of Caliburn.Micro (Caliburn.Micro.Platform), which no registry here serves:
// AssemblySource and ViewLocator, which find the view for a view model by name.
namespace Caliburn.Micro
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>The assemblies searched for views; null and repeated assemblies are not added.</summary>
    public static class AssemblySource
    {
        public static readonly IObservableCollection<Assembly> Instance = new AssemblyCollection();

        private sealed class AssemblyCollection : BindableCollection<Assembly>
        {
            public override void AddRange(IEnumerable<Assembly> items)
            {
                base.AddRange(items.Where(a => a != null).Distinct().Where(a => !Contains(a)).ToList());
            }

            protected override void InsertItemBase(int index, Assembly item)
            {
                if (item != null && !Contains(item))
                    base.InsertItemBase(index, item);
            }
        }
    }

    public static class ViewLocator
    {
        private static Dictionary<string, Type> viewTypes;

        static ViewLocator()
        {
            AssemblySource.Instance.CollectionChanged += (s, e) => viewTypes = null;
        }

        /// <summary>Creates the view of the given type and runs its InitializeComponent.</summary>
        public static Func<Type, UIElement> GetOrCreateViewType = viewType =>
        {
            if (viewType.IsInterface || viewType.IsAbstract || !typeof(UIElement).IsAssignableFrom(viewType))
                return new TextBlock { Text = $"Cannot create {viewType.FullName}." };

            var view = (UIElement)Activator.CreateInstance(viewType);
            viewType.GetMethod("InitializeComponent", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null)?.Invoke(view, null);
            return view;
        };

        /// <summary>
        /// Maps a view model type to its view by name, searching AssemblySource: "ViewModel" becomes "View",
        /// ".ViewModels." becomes ".Views." and ".PL." becomes ".UI." (A.PL.ViewModels.FooViewModel ->
        /// A.UI.Views.FooView); with a context, "A.UI.Views.Foo.Context". If nothing matches, the base types
        /// are tried; at the end a TextBlock says that no view was found.
        /// </summary>
        public static Func<Type, DependencyObject, object, UIElement> LocateForModelType = (modelType, displayLocation, context) =>
        {
            for (var type = modelType; type != null && type != typeof(object) && type.Assembly != typeof(Screen).Assembly; type = type.BaseType)
            {
                foreach (var name in ViewTypeNames(type, context))
                {
                    if (ViewTypes().TryGetValue(name, out var viewType))
                        return GetOrCreateViewType(viewType);
                }
            }

            return new TextBlock { Text = $"Cannot find view for {modelType}." };
        };

        /// <summary>Reuses the view a model already has (windows excepted), else locates one for its type.</summary>
        public static Func<object, DependencyObject, object, UIElement> LocateForModel = (model, displayLocation, context) =>
        {
            if (model is IViewAware viewAware && viewAware.GetView(context) is UIElement view && !(view is Window))
                return view;

            return LocateForModelType(model.GetType(), displayLocation, context);
        };

        private static IEnumerable<string> ViewTypeNames(Type modelType, object context)
        {
            var fullName = modelType.FullName ?? modelType.Name;
            var tick = fullName.IndexOf('`');
            if (tick >= 0)
                fullName = fullName.Substring(0, tick);

            var caliburnName = Regex.Replace(Regex.Replace(fullName, @"\.ViewModels\.", ".Views."), "ViewModel$", "View");
            var projectName = fullName.Replace("Model", string.Empty);
            var names = new[] { ToUI(caliburnName), caliburnName, ToUI(projectName), projectName };

            return names.Distinct().Select(name => context == null
                ? name
                : (name.EndsWith("View") ? name.Substring(0, name.Length - 4) : name) + "." + context);
        }

        private static string ToUI(string name) => name.Replace(".PL.", ".UI.");

        private static Dictionary<string, Type> ViewTypes()
        {
            var types = viewTypes;
            if (types != null)
                return types;

            types = new Dictionary<string, Type>();
            foreach (var assembly in AssemblySource.Instance.ToList())
            {
                foreach (var type in ExportedTypes(assembly).Where(t => typeof(UIElement).IsAssignableFrom(t)))
                {
                    if (!types.ContainsKey(type.FullName))
                        types.Add(type.FullName, type);
                }
            }

            return viewTypes = types;
        }

        private static IEnumerable<Type> ExportedTypes(Assembly assembly)
        {
            try
            {
                return assembly.IsDynamic ? Type.EmptyTypes : assembly.GetExportedTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null && t.IsPublic);
            }
        }
    }
}
