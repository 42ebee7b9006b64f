using System;
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Fenmerex.WP.Common.HelpersNet6.UI_Utils.ViewHelpers
{
    /// <summary>
    /// Trigger for <c>RoutedEvent</c> events.
    /// </summary>
    public class RoutedEventTrigger : EventTriggerBase<DependencyObject>
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the <see cref="RoutedEvent"/> that can trigger the Action.
        /// </summary>
        /// <value>The <see cref="RoutedEvent"/> that can trigger the Action.</value>
        public RoutedEvent RoutedEvent { get; set; }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Called when the trigger is being attached.
        /// </summary>
        protected override void OnAttached()
        {
            // When the trigger sits on a Behavior, the handler must go on the element that
            // behavior is attached to.
            var actualAssociatedObject = this.AssociatedObject;

            var behavior = actualAssociatedObject as Behavior;

            if (behavior != null)
            {
                actualAssociatedObject = ((IAttachedObject)behavior).AssociatedObject;
            }

            var associatedElement = actualAssociatedObject as FrameworkElement;

            if (associatedElement == null)
            {
                // AddHandler for routed events exists on UIElement and FrameworkElement, so other
                // targets are rejected.
                throw new ArgumentException("Routed Event trigger can only be associated to framework elements");
            }

            // With no event set nothing is hooked and the trigger never fires; the handler is not
            // removed on detach.
            if (this.RoutedEvent != null)
            {
                associatedElement.AddHandler(this.RoutedEvent, new RoutedEventHandler(OnRoutedEvent));
            }
        }

        private void OnRoutedEvent(object sender, RoutedEventArgs args)
        {
            this.OnEvent(args);
        }

        #endregion

        #region Protected Overrides

        /// <summary>
        /// Returns the name of the <see cref="RoutedEvent"/>.
        /// </summary>
        protected override string GetEventName() => this.RoutedEvent.Name;

        #endregion
    }
}
