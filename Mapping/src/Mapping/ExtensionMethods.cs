/*
 * Collects, depth-first, every visual-tree descendant of an element that is of the requested type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Mapping
{
    public static class ExtensionMethods
    {
        public static List<TChild> FindChildren<TChild>(this DependencyObject d)
            where TChild : DependencyObject
        {
            List<TChild> results = new List<TChild>( );

            int num_children = VisualTreeHelper.GetChildrenCount( d );

            for ( int i = 0; i < num_children; i++ )
            {
                DependencyObject child = VisualTreeHelper.GetChild( d, i );
                if ( child is TChild )
                    results.Add( child as TChild );

                // Each child's matching descendants are added right after the child, so results
                // come in pre-order and the starting element itself is never included.
                foreach ( TChild _child in FindChildren<TChild>( child ) )
                    results.Add( _child );
            }

            return results;
        }
    }
}
