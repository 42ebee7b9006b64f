/*
 * Menu button that holds a wizard Type and an integer order as dependency properties, meeting
 * IWizardMenuButton on top of CustomMenuButton.
 */
using Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Interfaces;
using System;
using System.Windows;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models
{
    public class WizardMenuButton : CustomMenuButton, IWizardMenuButton
    {
        /// <summary>
        /// Defaults to null, so a button with no wizard assigned reports no type.
        /// </summary>
        public static readonly DependencyProperty WizardTypeProperty =
            DependencyProperty.Register("WizardType", typeof(Type), typeof(WizardMenuButton), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to 0 until set.
        /// </summary>
        public static readonly DependencyProperty OrderProperty =
            DependencyProperty.Register("Order", typeof(int), typeof(WizardMenuButton), new PropertyMetadata(0));

        /// <summary>
        /// Backed by the dependency property store, so styles and bindings can set it.
        /// </summary>
        public int Order
        {
            get => (int)GetValue(OrderProperty);
            set => SetValue(OrderProperty, value);
        }

        public Type WizardType
        {
            get => (Type)GetValue(WizardTypeProperty);
            set => SetValue(WizardTypeProperty, value);
        }
    }
}
