// Stand-in for the WPF part of Caliburn.Micro (Caliburn.Micro.Platform), which no registry here serves:
// binds a view to its view model by Caliburn.Micro's name conventions (x:Name = property or method name).
namespace Caliburn.Micro
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;

    /// <summary>What an action (a view model method run by a named element) was started with.</summary>
    public class ActionExecutionContext
    {
        /// <summary>The event arguments of the event that ran the action.</summary>
        public EventArgs EventArgs { get; set; }

        /// <summary>
        /// Source, View and Target are internal in this stub, while Caliburn.Micro exposes them as
        /// public properties.
        /// </summary>
        internal FrameworkElement Source { get; set; }

        internal DependencyObject View { get; set; }

        internal object Target { get; set; }
    }

    /// <summary>The attached properties behind the conventions (cal:View.Model).</summary>
    internal static class View
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        public static readonly DependencyProperty IsGeneratedProperty = DependencyProperty.RegisterAttached(
            "IsGenerated", typeof(bool), typeof(View), new PropertyMetadata(false));

        /// <summary>The view inside a window the window manager made, else the view itself.</summary>
        public static object GetFirstNonGeneratedView(object view)
        {
            return view is ContentControl host && (bool)host.GetValue(IsGeneratedProperty) ? host.Content : view;
        }

        /// <summary>Takes a view out of the content control that held it before, so it can be shown again.</summary>
        public static void Detach(UIElement view)
        {
            if (view is FrameworkElement element && element.Parent is ContentControl parent)
                parent.Content = null;
        }

        private static void OnModelChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // A host that is not a ContentControl is ignored here, whereas Caliburn.Micro places
            // the view through the host's content property attribute.
            if (e.OldValue == e.NewValue || !(target is ContentControl host))
                return;

            if (e.NewValue == null)
            {
                host.Content = null;
                return;
            }

            // This stub passes a null context, whereas Caliburn.Micro passes the host's
            // View.Context value to locate and bind the view.
            var view = ViewLocator.LocateForModel(e.NewValue, target, null);
            Detach(view);
            host.Content = view;
            ViewModelBinder.Bind(e.NewValue, view, null);
        }
    }

    internal static class ViewModelBinder
    {
        private static readonly DependencyProperty ConventionsForProperty = DependencyProperty.RegisterAttached(
            "ConventionsFor", typeof(Type), typeof(ViewModelBinder), new PropertyMetadata(null));

        private static readonly DependencyProperty ActionProperty = DependencyProperty.RegisterAttached(
            "Action", typeof(string), typeof(ViewModelBinder), new PropertyMetadata(null));

        /// <summary>
        /// Applies the name conventions (once per view model type), sets the DataContext and attaches the
        /// view to an IViewAware model.
        /// </summary>
        public static void Bind(object viewModel, DependencyObject view, object context)
        {
            if (View.GetFirstNonGeneratedView(view) is FrameworkElement element)
            {
                if (viewModel != null && (Type)element.GetValue(ConventionsForProperty) != viewModel.GetType())
                {
                    element.SetValue(ConventionsForProperty, viewModel.GetType());
                    ApplyConventions(viewModel.GetType(), element);
                }

                element.DataContext = viewModel;
            }

            if (view is FrameworkElement frameworkElement)
                frameworkElement.DataContext = viewModel;

            (viewModel as IViewAware)?.AttachView(view, context);
        }

        private static void ApplyConventions(Type modelType, FrameworkElement root)
        {
            foreach (var element in NamedElements(root).ToList())
            {
                if (modelType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Any(m => m.Name == element.Name && !m.IsSpecialName && !m.ContainsGenericParameters))
                {
                    AttachAction(root, element, modelType);
                    continue;
                }

                // Only a direct property name is matched here, whereas Caliburn.Micro also reads
                // an underscore in a name as a nested property path.
                var property = modelType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => string.Equals(p.Name, element.Name, StringComparison.OrdinalIgnoreCase) && p.GetIndexParameters().Length == 0);
                if (property != null)
                    BindProperty(element, property, modelType);
            }
        }

        /// <summary>Named elements of the view, not looking inside nested user controls and windows.</summary>
        private static IEnumerable<FrameworkElement> NamedElements(FrameworkElement root)
        {
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                if (current != root)
                {
                    if (current is FrameworkElement element && !string.IsNullOrEmpty(element.Name))
                        yield return element;
                    if (current is UserControl || current is Window)
                        continue;
                }

                foreach (var child in LogicalTreeHelper.GetChildren(current).OfType<DependencyObject>())
                    queue.Enqueue(child);
            }
        }

        private static void BindProperty(FrameworkElement element, PropertyInfo property, Type modelType)
        {
            var path = property.Name;
            var type = property.PropertyType;
            var writable = property.CanWrite && property.GetSetMethod() != null;

            switch (element)
            {
                case ToggleButton _:
                    SetBinding(element, ToggleButton.IsCheckedProperty, path, writable);
                    break;
                case ButtonBase _:
                    SetBinding(element, ContentControl.ContentProperty, path, false);
                    break;
                case TextBox _:
                    SetBinding(element, TextBox.TextProperty, path, writable);
                    break;
                case TextBlock _:
                    SetBinding(element, TextBlock.TextProperty, path, false);
                    break;
                case ItemsControl items:
                    SetBinding(items, ItemsControl.ItemsSourceProperty, path, false);
                    ApplyItemTemplate(items, type);
                    if (items is Selector)
                    {
                        var single = Singular(path);
                        var selected = new[] { "Active", "Selected", "Current" }
                            .Select(prefix => modelType.GetProperty(prefix + single, BindingFlags.Public | BindingFlags.Instance))
                            .FirstOrDefault(p => p != null);
                        if (selected != null)
                            SetBinding(items, Selector.SelectedItemProperty, selected.Name, selected.CanWrite);
                    }

                    break;
                case ContentControl _:
                    var simple = type.IsValueType || type == typeof(string) || typeof(UIElement).IsAssignableFrom(type);
                    SetBinding(element, simple ? ContentControl.ContentProperty : View.ModelProperty, path, false);
                    break;
                case RangeBase _:
                    SetBinding(element, RangeBase.ValueProperty, path, writable);
                    break;
                case Calendar _:
                    SetBinding(element, Calendar.SelectedDateProperty, path, writable);
                    break;
                default:
                    if (type == typeof(bool) || type == typeof(Visibility))
                        SetBinding(element, UIElement.VisibilityProperty, path, false, type == typeof(bool) ? new BooleanToVisibilityConverter() : null);
                    break;
            }
        }

        private static void SetBinding(FrameworkElement element, DependencyProperty property, string path, bool twoWay, IValueConverter converter = null)
        {
            if (BindingOperations.GetBindingBase(element, property) != null)
                return;

            var binding = new Binding(path) { Mode = twoWay ? BindingMode.TwoWay : BindingMode.OneWay, Converter = converter };
            if (twoWay && property == TextBox.TextProperty)
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(element, property, binding);
        }

        /// <summary>Items that are view models are shown through their own located views.</summary>
        private static void ApplyItemTemplate(ItemsControl items, Type collectionType)
        {
            if (!string.IsNullOrEmpty(items.DisplayMemberPath) || items.ItemTemplate != null || items.ItemTemplateSelector != null
                || BindingOperations.GetBindingBase(items, ItemsControl.ItemTemplateProperty) != null)
                return;

            var itemType = collectionType.IsArray
                ? collectionType.GetElementType()
                : collectionType.GetInterfaces().Concat(new[] { collectionType })
                    .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
            if (itemType != null && itemType != typeof(object) && !typeof(INotifyPropertyChanged).IsAssignableFrom(itemType))
                return;

            var factory = new FrameworkElementFactory(typeof(ContentControl));
            factory.SetBinding(View.ModelProperty, new Binding());
            factory.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch);
            factory.SetValue(Control.VerticalContentAlignmentProperty, VerticalAlignment.Stretch);
            factory.SetValue(UIElement.FocusableProperty, false);
            items.ItemTemplate = new DataTemplate { VisualTree = factory };
        }

        /// <summary>
        /// Here a word ending in "ss" stays as it is, whereas Caliburn.Micro strips every trailing
        /// 's'.
        /// </summary>
        private static string Singular(string word)
        {
            if (word.EndsWith("ies"))
                return word.Substring(0, word.Length - 3) + "y";
            return word.EndsWith("s") && !word.EndsWith("ss") ? word.Substring(0, word.Length - 1) : word;
        }

        /// <summary>
        /// A named element whose name is a method of the model runs that method: buttons on
        /// Click, selectors on SelectionChanged, other item lists on a Click of a button among their items,
        /// text boxes on TextChanged, other elements when clicked.
        /// A bool property "Can" + name enables and disables the element.
        /// </summary>
        private static void AttachAction(FrameworkElement root, FrameworkElement element, Type modelType)
        {
            if (element.GetValue(ActionProperty) == null)
            {
                var routedEvent = element is ButtonBase ? ButtonBase.ClickEvent
                    : element is Selector ? Selector.SelectionChangedEvent
                    : element is ItemsControl ? ButtonBase.ClickEvent
                    : element is TextBoxBase ? TextBoxBase.TextChangedEvent
                    : UIElement.MouseLeftButtonUpEvent;
                element.AddHandler(routedEvent, new RoutedEventHandler((sender, e) => Invoke(root, element, e)));
            }

            element.SetValue(ActionProperty, element.Name);

            // Only a bool guard property is used here, whereas Caliburn.Micro also honours a guard
            // method named "Can" plus the action name.
            var guard = modelType.GetProperty("Can" + element.Name, BindingFlags.Public | BindingFlags.Instance);
            if (guard != null && guard.PropertyType == typeof(bool))
                SetBinding(element, UIElement.IsEnabledProperty, guard.Name, false);
        }

        private static async void Invoke(FrameworkElement root, FrameworkElement source, RoutedEventArgs e)
        {
            var target = source.DataContext;
            var name = (string)source.GetValue(ActionProperty);
            var method = target?.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == name && !m.IsSpecialName && !m.ContainsGenericParameters);
            if (method == null)
                return;

            // The chosen item goes first: a selector's item and its index, or the button clicked among the items.
            var chosen = source is Selector selector ? new object[] { selector.SelectedItem, selector.SelectedIndex }
                : source is ItemsControl && e.OriginalSource is ButtonBase ? new[] { e.OriginalSource } : new object[0];
            var context = new ActionExecutionContext { EventArgs = e, Source = source, View = root, Target = target };
            // Arguments are filled here by type, whereas Caliburn.Micro fills parameters from
            // named elements of the view that match the parameter names.
            var arguments = method.GetParameters().Select((p, i) =>
                i < chosen.Length && p.ParameterType.IsInstanceOfType(chosen[i]) ? chosen[i]
                : p.ParameterType.IsInstanceOfType(context) ? context
                : p.ParameterType.IsInstanceOfType(e) ? e
                : p.HasDefaultValue ? p.DefaultValue
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();

            object result;
            try
            {
                result = method.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception) when (exception.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                throw;
            }

            var coroutineContext = new CoroutineExecutionContext { Source = source, View = root, Target = target };
            switch (result)
            {
                case Task task:
                    await task;
                    break;
                case IResult single:
                    Coroutine.BeginExecute(new List<IResult> { single }.GetEnumerator(), coroutineContext, null);
                    break;
                case IEnumerable<IResult> results:
                    Coroutine.BeginExecute(results.GetEnumerator(), coroutineContext, null);
                    break;
            }
        }
    }
}
