using System.Diagnostics;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace Fenmerex.WP.Common.HelpersNet6.UI_Utils.CustomControls
{
    /// <summary>
    /// Makes a Two way binding between Two Dependency properties In and Out
    ///
    /// Useful for creating a Property Proxy through which to expose a Subcontrols property, while retaining the binding 
    /// capabilities of a Dependency Property
    ///
    /// When Forwarding Properties of Child controls that are DependecyProperties
    /// You cannot regsister a normal property (a get { return Child.SomeDependancyProperty}}).
    /// To be able to forward the property, you need to register a dependency property and bind it to the one in the
    /// Child control.
    ///
    /// This Control facilitates that.
    /// 
    /// A typical use for this is forwarding the "ItemsSource" dependecy property of a Child DataGrid or ListView Control.
    /// 
    /// If the Dependency property On the Child control knows how to react to value changes, the Proxy control will forward those changes.  
    /// 
    /// Similarly Changes to the parent dependecy Property will be send to the Child Control.
    /// 
    /// 
    /// This is Basically a Two Way Binding relay
    /// </summary>
    public class Proxy : FrameworkElement
    {
        public static readonly DependencyProperty InProperty =
            DependencyProperty.Register(
                "In",
                typeof(object),
                typeof(Proxy),
                new FrameworkPropertyMetadata(
                    delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
                    {
                        // Only forward to the Child control when the Out property is bound.
                        if (BindingOperations.GetBinding(p, OutProperty) == null)
                            return;

                        // When a source Value changes forward the
                        // changed value to the Child control
                        if (p is Proxy proxy)
                            proxy.Out = args.NewValue;

                    })
                {
                    // In is a one-way source by default; Out below is two-way so edits from the
                    // child flow back.
                    BindsTwoWayByDefault = false,
                    DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                }
                );

        public static readonly DependencyProperty OutProperty =
            DependencyProperty.Register("Out",
                typeof(object),
                typeof(Proxy),
                new FrameworkPropertyMetadata(

                    delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
                    {
                        // Unused here; the relay does not depend on the value source.
                        ValueSource oldSource = DependencyPropertyHelper.GetValueSource(p, args.Property);
                        var proxy = p as Proxy;
                        Debug.Assert(proxy != null, nameof(proxy) + " != null");
                        var oldValue = proxy.In;
                        // Reference comparison, so equal boxed values still count as different and
                        // trigger the reset.
                        if (args.NewValue != oldValue)
                        {
                            // force changes to override existing bindings (changes in this case cause the existing binding to be removed by WPF)
                            Dispatcher.CurrentDispatcher.BeginInvoke(
                                DispatcherPriority.DataBind,
                                new System.Action(() => { proxy.Out = proxy.In; }));
                        }
                    })
                {
                    BindsTwoWayByDefault = true,
                    DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                }
                );

        public object In
        {
            get { return GetValue(InProperty); }
            set { SetValue(InProperty, value); }
        }

        public object Out
        {
            get { return GetValue(OutProperty); }
            set { SetValue(OutProperty, value); }
        }

        public Proxy()
        {
            // Collapsed so the relay element takes no layout space and never draws.
            Visibility = Visibility.Collapsed;
        }
    }
}
