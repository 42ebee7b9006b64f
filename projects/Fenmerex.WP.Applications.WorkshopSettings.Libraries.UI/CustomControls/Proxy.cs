/*
 * Mirrors In onto Out so that whatever Out is bound to follows In. Out binds two-way by default,
 * and a value pushed back into Out from its target is undone by reassigning In to it on a later
 * dispatcher pass.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.CustomControls
{
    public class Proxy : FrameworkElement
    {
        public Proxy()
        {
            Visibility = Visibility.Hidden;
        }
        public object In { get => (object)GetValue(InProperty); set => SetValue(InProperty, value); }
        /// <summary>
        /// Out is written only when it has a binding, so an unbound Out keeps its own value while
        /// In changes.
        /// </summary>
        public static readonly DependencyProperty InProperty = DependencyProperty.Register("In", typeof(object), typeof(Proxy), new FrameworkPropertyMetadata(new PropertyChangedCallback((d, args) => { if (BindingOperations.GetBinding(d, Proxy.OutProperty) != null) (d as Proxy).Out = args.NewValue; })) { BindsTwoWayByDefault = false, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        public object Out { get => (object)GetValue(OutProperty); set => SetValue(OutProperty, value); }
        public static readonly DependencyProperty OutProperty = DependencyProperty.Register("Out", typeof(object), typeof(Proxy), new FrameworkPropertyMetadata(new PropertyChangedCallback((p, args) =>
        {
            var proxy = p as Proxy;
            var tempOut = proxy.In;

            // The comparison is by reference; once Out holds the same object as In, the queued
            // reset stops repeating.
            if (args.NewValue != tempOut)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() => proxy.Out = proxy.In));
            }
        })) { BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
    }
}
