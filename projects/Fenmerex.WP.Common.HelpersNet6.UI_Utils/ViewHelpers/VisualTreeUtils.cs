/*
 * Searches a visual tree depth-first for the first descendant with a given Name and returns it as
 * T.
 */
using System.Windows;
using System.Windows.Media;

namespace Fenmerex.WP.Common.HelpersNet6.UI_Utils.ViewHelpers
{
    public static class VisualTreeUtils
    {
        public static T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                string controlName = child.GetValue(FrameworkElement.NameProperty) as string;
                // A name match ends the search even when the element is not a T, and then null
                // comes back without looking further.
                if (controlName == name)
                {
                    return child as T;
                }

                // Recursing before the next sibling makes the search depth-first.
                var result = FindVisualChildByName<T>(child, name);
                if (result != null)
                    return result;
            }
            return null;
        }
    }
}
