/*
 * Makes a UI element's dispatcher process pending work up to Render priority by synchronously
 * invoking an empty delegate.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

public static class UIExtensionMethods
{
    public static void Refresh(this UIElement uiElement)
    {
        uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
    }

    private static Action EmptyDelegate = delegate () { };
}
