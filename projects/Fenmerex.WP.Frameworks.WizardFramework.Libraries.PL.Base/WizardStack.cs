/*
 * Holds one shared stack of wizard definitions that sub-wizards pop to return to their parent;
 * reads hand back that definition's current page rather than the definition itself.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base
{
    internal static class WizardStack
    {
        internal static readonly Stack<IWizardDefinition> WStack = new Stack<IWizardDefinition>();
        
        internal static void Push(IWizardDefinition wizard)
        {
            // Null is dropped, so a missing parent never reaches the stack through Push.
            if (wizard == null) return;

            WStack.Push(wizard);
        }

        internal static Tuple<IWizardDefinition, Contracts.PL.Pages.Generic.IPageViewModel> Pop()
        {
            // An empty stack yields null, which callers return as having no page to go back to.
            if (WStack.Count == 0) return null;

            IWizardDefinition wizard = WStack.Pop();

            return wizard.Current();
        }

        internal static Tuple<IWizardDefinition, Contracts.PL.Pages.Generic.IPageViewModel> Peek()
        {
            // Unlike Pop, an empty stack throws here, from Stack.Peek.
            return WStack.Peek().Current();
        }

        internal static void Clear()
        {
            WStack.Clear();
        }

        internal static int Count
        {
            get { return WStack.Count; }
        }
    }
}
