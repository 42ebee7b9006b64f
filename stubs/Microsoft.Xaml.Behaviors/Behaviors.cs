// Stand-in for Microsoft.Xaml.Behaviors.Wpf (assembly Microsoft.Xaml.Behaviors), which no registry here serves:
// the attached-object base types (IAttachedObject, Behavior, TriggerBase, TriggerAction, EventTriggerBase<T>)
// that part 190's RoutedEventTrigger builds on.
namespace Microsoft.Xaml.Behaviors
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;

    /// <summary>An object that can be attached to another object.</summary>
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
    }

    /// <summary>Base of the behaviors.</summary>
    public abstract class Behavior : DependencyObject, IAttachedObject
    {
        protected DependencyObject AssociatedObject { get; }

        DependencyObject IAttachedObject.AssociatedObject => AssociatedObject;
    }

    /// <summary>An action a trigger runs.</summary>
    public abstract class TriggerAction : DependencyObject
    {
        internal void CallInvoke(object parameter)
        {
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

    /// <summary>A trigger that fires on the event named by GetEventName; a subclass hooks it in OnAttached.</summary>
    public abstract class EventTriggerBase<T> : TriggerBase where T : class
    {
        protected abstract string GetEventName();

        /// <summary>Runs the actions with the event arguments.</summary>
        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }
    }
}
