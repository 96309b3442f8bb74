using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>
    /// This static class provides helper methods for browsing DependencyProperties inside
    /// the visual tree.
    /// </summary>
    public static class VisualHelper
    {
        /// <summary>
        /// This method returns the first ancestor of the specified visual child whose type
        /// corresponds to the given T type parameter depth. If no such element is found, then
        /// null is returned.
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject child) where T : class
        {
            if (child == null) return null;

            // VisualTreeHelper.GetParent throws for anything that is not a Visual or Visual3D,
            // such as content elements, so those return null up front.
            var is2D = child is Visual;
            var is3D = child is System.Windows.Media.Media3D.Visual3D;
            if (!is2D && !is3D)
            {
                return null;
            }

            DependencyObject parent = null;
            try
            {
                parent = VisualTreeHelper.GetParent(child);
            }
            catch (System.Exception ex)
            {
                // This catches the InvalidOperationException when the visual
                // child is no longer connected to the presentation source 
                Log.DebugException(ex);
            }

            // A null parent means the root or a detached element and ends the search.
            if (parent == null) return null;

            // The search starts at the parent, so the child itself is never returned even when it
            // is a T.
            if (parent is T tParent)
            {
                return tParent;
            }
            else
            {
                return FindVisualParent<T>(parent);
            }
        }

        /// <summary>
        /// This method returns all child nodes of the specified parent that are of type T.
        /// If none is found an empty collection will be returned.
        /// 
        /// Note: it is faster to use this method than LINQ.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                // The walk is depth-first, with each parent before its descendants. The
                // enumeration is lazy, so changes to the tree while iterating show up in the
                // results.
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike FindVisualParent, the start element itself is tested first. A null predicate
        /// accepts any T, and a null stopAt climbs to the root. Non-Visual elements make GetParent
        /// throw, and nothing is caught here.
        /// </summary>
        public static T FindAncestor<T>(this DependencyObject current, Func<DependencyObject, bool> stopAt, Func<T, bool> predicate) where T : DependencyObject
        {
            do
            {
                if (current is T foundElement)
                    if (predicate == null || predicate(foundElement))
                        return foundElement;

                current = VisualTreeHelper.GetParent(current);
            } while (current != null && (stopAt == null || !stopAt(current)));

            // The element where stopAt returned true is still tested, so the boundary is
            // inclusive.
            if (current is T foundElement2)
                if (predicate == null || predicate(foundElement2))
                    return foundElement2;

            return null;
        }

        /// <summary>
        /// For some reasons (maybe in case of inflation by a DLL) it is possible
        /// that VisualTreeHelper.GetParent returns null even if the element is in
        /// visual tree. LogicalTreeHelper.GetParent (which is internally used)
        /// produces correct result in that case.
        /// 
        /// This issue is only obvious in case of static (and not dynamic) inflation.
        /// </summary>
        public static T FindParent<T>(this FrameworkElement child) where T : System.Windows.DependencyObject
        {
            //get parent item
            DependencyObject parentObject = child.Parent;

            //we've reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for
            if (parentObject is T parent)
            {
                return parent;
            }
            else
            {
                //use recursion to proceed with next level
                FrameworkElement parentFE = parentObject as FrameworkElement;
                // This walks the logical Parent chain. A parent that is not a FrameworkElement
                // ends the search with null, even if a T lies above it. The child must not be
                // null.
                if (parentFE != null)
                {
                    return FindParent<T>(parentFE);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Removes a child from the passed parent object.
        /// </summary>
        /// <param name="parent">An object which contains the child to be removed</param>
        /// <param name="child">The child to be removed from the passed parent object</param>
        public static void RemoveChild(this DependencyObject parent, UIElement child)
        {
            // Not the most elegant way to do this, but it works and should be lightweight and
            // use little memory.

            var panel = parent as Panel;
            // The checks are exclusive and tried in order. ContentPresenter is not a
            // ContentControl, so each needs its own branch.
            if (panel != null)
            {
                panel.Children.Remove(child);
                return;
            }

            var decorator = parent as Decorator;
            if (decorator != null)
            {
                // A Decorator control can only have one child element
                if (decorator.Child == child)
                {
                    decorator.Child = null;
                }
                return;
            }

            var contentPresenter = parent as ContentPresenter;
            if (contentPresenter != null)
            {
                // A ContentPresenter control can only have one content element
                if (contentPresenter.Content == child)
                {
                    contentPresenter.Content = null;
                }
                return;
            }

            // Single-content parents are cleared only when they hold this exact child. A parent of
            // any other type is left unchanged, without an error.
            var contentControl = parent as ContentControl;
            if (contentControl != null)
            {
                // A ContentControl control can only have one content element
                if (contentControl.Content == child)
                {
                    contentControl.Content = null;
                }
                return;
            }

            // Maybe we forgot a control type above..., or maybe we can
            // get the parent object to remove the child object in a different way
        }

        public static T FindChild<T>(this DependencyObject parent, string childName) where T : DependencyObject
        {
            // Confirm parent is not null
            if (parent == null) return null;

            T foundChild = null;

            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < childrenCount; i++)
            {
                // Only non-T children are descended into, so a T whose name does not match is
                // skipped along with its whole subtree.
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                if (!(child is T childType))
                {
                    // recursively drill down the tree
                    foundChild = child.FindChild<T>(childName);

                    // If the child is found, break so we do not overwrite the found child. 
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    // Only FrameworkElement names are compared. An empty or null childName takes
                    // the first T found depth-first.
                    var frameworkElement = child as FrameworkElement;
                    // If the child's name is set for search
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }
    }
}
