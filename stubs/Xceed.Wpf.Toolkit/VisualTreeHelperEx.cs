// Stand-in for Xceed.Wpf.Toolkit's VisualTreeHelperEx.FindAncestorByType: the nearest ancestor of the given type in
// the visual tree, the element itself included.
using System.Windows;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit.Core.Utilities
{
    public static class VisualTreeHelperEx
    {
        public static T FindAncestorByType<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null && !(element is T))
                element = VisualTreeHelper.GetParent(element);
            return (T)element;
        }
    }
}
