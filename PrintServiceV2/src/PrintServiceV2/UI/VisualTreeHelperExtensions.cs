/*
 * Searches depth first: each child is checked, then its own subtree, before the next sibling. The
 * first element matching both type and Name in that order wins, even when a shallower match lies
 * under a later sibling; null comes back if nothing matches.
 */
using System.Windows;
using System.Windows.Media;

namespace PrintServiceV2
{
    public static class VisualTreeHelperExtensions
    {
        /// <summary>
        /// The first element below parent of type T with the given name, or null.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T;
                if (found != null && found.Name == name)
                {
                    return found;
                }
                found = FindVisualChild<T>(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
