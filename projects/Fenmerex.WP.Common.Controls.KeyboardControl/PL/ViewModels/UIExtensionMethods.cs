/*
 * Adds a Refresh extension that makes an element's dispatcher run its pending render work before
 * returning.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
{
    public static class UIExtensionMethods
    {
        private static readonly Action EmptyDelegate = delegate
        {
        };

        public static void Refresh(this UIElement uiElement)
        {
            // Invoke blocks until the empty delegate runs at Render priority.
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
