/*
 * Adds two dependency properties to the menu button: WizardType, a Type that is null by default,
 * and Order, an int that is 0 by default. XAML, bindings and styles can set either one.
 */
using System;
using System.Windows;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models
{
    /// <summary>
    /// Menu button that carries the wizard type it starts and its place in the menu.
    /// </summary>
    public class WizardMenuButton : CustomMenuButton, IWizardMenuButton
    {
        public static readonly DependencyProperty WizardTypeProperty =
            DependencyProperty.Register("WizardType", typeof(Type), typeof(WizardMenuButton), new PropertyMetadata(null));

        public static readonly DependencyProperty OrderProperty =
            DependencyProperty.Register("Order", typeof(int), typeof(WizardMenuButton), new PropertyMetadata(0));

        /// <summary>
        /// Like WizardType below, this wrapper only forwards to GetValue and SetValue. Bound and
        /// XAML values go straight through the property, so logic added here would be skipped.
        /// </summary>
        public int Order
        {
            get { return (int)GetValue(OrderProperty); }
            set { SetValue(OrderProperty, value); }
        }

        public Type WizardType
        {
            get { return (Type)GetValue(WizardTypeProperty); }
            set { SetValue(WizardTypeProperty, value); }
        }
    }
}
