/*
 * Wraps an IIdentifiable item as a dynamic object whose members are a snapshot of the item's
 * public property values, plus a Selected flag that raises PropertyChanged. The constructor copies
 * every property into the members dictionary. TryGetMember, TrySetMember, TryInvokeMember and
 * GetDynamicMemberNames then serve dynamic access from that dictionary, so later changes to the
 * wrapped item are not seen.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Reflection;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Utils
{
    /// <summary>
    /// A selectable object
    /// </summary>
    public sealed class Selectable<T> : DynamicObject, ISelectable where T : IIdentifiable
    {
        /// <summary>
        /// the selectable member values
        /// </summary>
        private readonly Dictionary<string, object> members = new Dictionary<string, object>();

        /// <summary>
        /// the selected state
        /// </summary>
        private bool selected;

        /// <summary>
        /// Internal constructor from the object
        /// </summary>
        internal Selectable(T item)
        {
            var properties = typeof(T).GetProperties();
            foreach (var member in properties)
            {
                // A property named PreSelected seeds the selected state directly, bypassing the
                // setter so no PropertyChanged is raised; its value must be a non-null bool or the
                // cast throws.
                if (member.Name == "PreSelected")
                    selected = (bool)member.GetValue(item, null);

                members.Add(member.Name, member.GetValue(item, null));
            }
            Id = item.Id;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public int Id { get; private set; }
        public bool Updated { get { return false; } }
        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                // Assigning the current value returns early, so setting true twice raises one
                // notification.
                if (value == selected)
                    return;
                this.selected = value;
                NotifyPropertyChanged("Selected");
            }
        }
        private void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // Any name is accepted: unknown names become new members and known ones are
            // overwritten, so this always succeeds.
            if (!members.ContainsKey(binder.Name))
                members.Add(binder.Name, value);
            else
                members[binder.Name] = value;
            return true;
        }
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            if (members.ContainsKey(binder.Name))
            {
                result = members[binder.Name];
                return true;
            }
            return base.TryGetMember(binder, out result);
        }
        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            // Only members holding a delegate can be called; the args go to DynamicInvoke, and
            // anything else falls to the base, which reports failure.
            if (members.ContainsKey(binder.Name) && members[binder.Name] is System.Delegate)
            {
                result = ((System.Delegate)members[binder.Name]).DynamicInvoke(args);
                return true;
            }
            return base.TryInvokeMember(binder, args, out result);
        }
        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return members.Keys;
        }
    }
}
