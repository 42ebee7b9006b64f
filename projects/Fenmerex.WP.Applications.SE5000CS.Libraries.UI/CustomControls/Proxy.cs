/*
 * Proxy is a hidden element that copies the value bound to In into Out, so that Out can feed a
 * binding target that would otherwise be hard to reach. In pushes its new value to Out only while
 * Out has a binding. Any change to Out that is not the same reference as In queues a dispatcher
 * callback at DataBind priority, and that callback sets Out back to In. As a result, Out follows
 * In and does not keep values written to it from elsewhere.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System;
using System.Windows.Threading;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.CustomControls
{
    // Inherit from FrameworkElement to use logical tree - so it inherits DataConext and other
    public class Proxy : FrameworkElement
    {
        /// <summary>
        /// In binds one way by default. Its callback writes the new value to Out only when Out is
        /// bound, and it skips that step otherwise.
        /// </summary>
        public static readonly DependencyProperty InProperty = DependencyProperty.Register(
            "In", typeof(object), typeof(Proxy), new FrameworkPropertyMetadata
        {
            BindsTwoWayByDefault = false,
            DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            PropertyChangedCallback =
                            delegate(DependencyObject p, DependencyPropertyChangedEventArgs args)
                            {
                                // Avoid binding when value is set internally
                                if (BindingOperations.GetBinding(p, OutProperty) != null)
                                    (p as Proxy).Out = args.NewValue;
                            }
        });

        /// <summary>
        /// Out binds two way by default. Any value written into it from its own binding is
        /// overwritten later by the value of In.
        /// </summary>
        public static readonly DependencyProperty OutProperty = DependencyProperty.Register(
            "Out", typeof(object), typeof(Proxy), new FrameworkPropertyMetadata
        {
            BindsTwoWayByDefault = true,
            DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            PropertyChangedCallback =
                            delegate(DependencyObject p, DependencyPropertyChangedEventArgs args)
                            {
                                // Check to see what the source of the property change is
                                ValueSource scrData = DependencyPropertyHelper.GetValueSource(p, args.Property);

                                bool useBinding = true;

                                {
                                    Proxy proxy = p as Proxy;
                                    object proxyIn = proxy.In;

                                    // The objects are compared with != on the object type, so
                                    // boxed values count as different even when they are equal.
                                    // For example, a boxed 5 in Out against a separate boxed 5 in
                                    // In still queues the reset.
                                    if (args.NewValue != proxyIn)
                                    {
                                        // Update binding with new value, only if it's different. The references are compared,
                                        // which avoids unnecessary updates.
                                        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.DataBind,
                                            new System.Action(() =>
                                            {
                                                proxy.Out = proxy.In;
                                            }));
                                    }
                                }
                            }
        });

        public object In
        {
            get => GetValue(InProperty);
            set => SetValue(InProperty, value);
        }

        public object Out
        {
            get => GetValue(OutProperty);
            set => SetValue(OutProperty, value);
        }

        public Proxy()
        {
            // Hidden keeps the element out of sight, but unlike Collapsed it still reserves layout
            // space.
            Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
