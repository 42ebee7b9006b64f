/*
 * Holds wizard definitions in one process-wide stack. Pop and Peek return each wizard's current
 * definition and page.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base;

internal static class WizardStack
{
    internal static readonly Stack<IWizardDefinition> WStack = new();

    internal static void Push(IWizardDefinition wizard)
    {
        // Null wizards are skipped, so Count only counts real entries.
        if (wizard == null) return;

        WStack.Push(wizard);
    }
    
    internal static Tuple<IWizardDefinition, Contracts.PL.Pages.Generic.IPageViewModel> Pop()
    {
        if (WStack.Count == 0) return null;
        var lastWizard = WStack.Pop();
        return lastWizard.Current();
    }

    internal static Tuple<IWizardDefinition, Contracts.PL.Pages.Generic.IPageViewModel> Peek()
    {
        // Unlike Pop, this throws on an empty stack, so callers should check Count first.
        return WStack.Peek().Current();
    }

    internal static void Clear()
    {
        WStack.Clear();
    }

    internal static int Count => WStack.Count;
}
