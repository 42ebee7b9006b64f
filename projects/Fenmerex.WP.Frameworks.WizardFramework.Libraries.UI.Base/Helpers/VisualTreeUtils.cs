using System.Windows;
using System.Windows.Media;

namespace Fenmerex.WP.Common.Helpers.UI_Utils.ViewHelpers
{
    /// <summary>
    /// The .NET Framework line has no assembly Fenmerex.WP.Common.Helpers.UI_Utils; the one helper the exception
    /// page uses is written here (internal, so it cannot clash with such an assembly) after its Net6 twin (part 190).
    /// </summary>
    internal static class VisualTreeUtils
    {
        /// <summary>
        /// Depth-first search that returns the first element whose Name matches, even if it is not
        /// a T, in which case null comes back and the search stops.
        /// </summary>
        public static T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                string controlName = child.GetValue(FrameworkElement.NameProperty) as string;
                if (controlName == name)
                {
                    return child as T;
                }

                var result = FindVisualChildByName<T>(child, name);
                if (result != null)
                    return result;
            }
            return null;
        }
    }
}
