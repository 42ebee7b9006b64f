// Stand-in for Microsoft.Xaml.Behaviors.Wpf (assembly Microsoft.Xaml.Behaviors), which no registry here serves:
// the attached-object base types (IAttachedObject, Behavior, TriggerBase, TriggerAction, EventTriggerBase<T>)
// that part 190's RoutedEventTrigger builds on.
namespace Microsoft.Xaml.Behaviors
{
    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Windows;

    /// <summary>An object that can be attached to another object.</summary>
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }

    /// <summary>Base of the behaviors: attached to one object at a time.</summary>
    public abstract class Behavior : DependencyObject, IAttachedObject
    {
        protected DependencyObject AssociatedObject { get; private set; }

        DependencyObject IAttachedObject.AssociatedObject => AssociatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException("Cannot host a behavior on more than one object at a time.");

            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    /// <summary>An action a trigger runs.</summary>
    public abstract class TriggerAction : DependencyObject
    {
        public bool IsEnabled { get; set; } = true;

        internal void CallInvoke(object parameter)
        {
            if (IsEnabled)
                Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }

    /// <summary>Base of the triggers: runs its actions when it fires.</summary>
    public abstract class TriggerBase : DependencyObject, IAttachedObject
    {
        public Collection<TriggerAction> Actions { get; } = new Collection<TriggerAction>();

        protected DependencyObject AssociatedObject { get; private set; }

        DependencyObject IAttachedObject.AssociatedObject => AssociatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException("Cannot host a trigger on more than one object at a time.");

            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
                action.CallInvoke(parameter);
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    /// <summary>
    /// A trigger that fires on the event named by GetEventName of the object it is attached to
    /// (an event whose handler takes a sender and EventArgs or a type derived from it).
    /// </summary>
    public abstract class EventTriggerBase<T> : TriggerBase where T : class
    {
        private static readonly MethodInfo HandlerMethod = typeof(EventTriggerBase<T>).GetMethod(nameof(OnEventImpl), BindingFlags.NonPublic | BindingFlags.Instance);
        private EventInfo hookedEvent;
        private Delegate handler;

        protected abstract string GetEventName();

        /// <summary>Runs the actions with the event arguments.</summary>
        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }

        protected override void OnAttached()
        {
            var name = GetEventName();
            hookedEvent = name == null ? null : AssociatedObject?.GetType().GetEvent(name);
            if (hookedEvent == null)
                return;

            handler = Delegate.CreateDelegate(hookedEvent.EventHandlerType, this, HandlerMethod);
            hookedEvent.AddEventHandler(AssociatedObject, handler);
        }

        protected override void OnDetaching()
        {
            if (hookedEvent != null && AssociatedObject != null)
                hookedEvent.RemoveEventHandler(AssociatedObject, handler);
            hookedEvent = null;
            handler = null;
        }

        private void OnEventImpl(object sender, EventArgs eventArgs)
        {
            OnEvent(eventArgs);
        }
    }
}
