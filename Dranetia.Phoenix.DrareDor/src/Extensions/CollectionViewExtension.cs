using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Extensions
{
    /// <summary>
    /// An extension class for <see cref="ICollectionView"/>.
    /// </summary>
    public static class CollectionViewExtension
    {
        #region Public

        /// <summary>
        /// Makes method call to handle key down for List box type. It handles for HOME/End and Up/Down arrow keys.
        /// </summary>
        /// <param name="collection">Collection view type collection.</param>
        /// <param name="key">The key that is pressed.</param>
        /// <returns>True if key is handled. False for other cases.</returns>
        public static bool PerformKeySelection(this ICollectionView collection, Key key)
        {
            // Uses the view's own current item as the starting point.
            return collection.PerformKeySelection(collection.CurrentItem, key);
        }

        /// <summary>
        /// Makes method call to handle key down for List box type. It handles for HOME/End and Up/Down arrow keys.
        /// </summary>
        /// <typeparam name="T">Current selected item type.</typeparam>
        /// <param name="collection">Collection view type collection.</param>
        /// <param name="currentSelection">Current selected item.</param>
        /// <param name="key">The key that is pressed.</param>
        /// <returns>True if key is handled. False for other cases.</returns>
        public static bool PerformKeySelection<T>(this ICollectionView collection, T currentSelection, Key key)
        {
            // Keeps MoveCurrentTo calls away from a view with no items.
            if (collection.IsEmpty)
            {
                return false;
            }

            bool handled = PerformHomeEndKeySelection(collection, currentSelection, key);

            if (!handled)
            {
                handled = PerformArrowKeySelection(collection, currentSelection, key);
            }

            return handled;
        }

        #endregion

        #region Private
        /// <summary>
        /// Makes method call to handle key down for List box type. It handles for HOME/End keys.
        /// </summary>
        /// <typeparam name="T">Current selected item type.</typeparam>
        /// <param name="collection">Collection view type collection.</param>
        /// <param name="currentSelection">Current selected item.</param>
        /// <param name="key">The key that is pressed.</param>
        /// <returns>True if key is handled. False for other cases.</returns>
        private static bool PerformHomeEndKeySelection<T>(ICollectionView collection, T currentSelection, Key key)
        {
            bool handled = false;

            if (key == Key.Home)
            {
                handled = true;
                collection.MoveCurrentToFirst();
            }
            else if (key == Key.End)
            {
                handled = true;
                collection.MoveCurrentToLast();
            }

            return handled;
        }

        /// <summary>
        /// Makes method call to handle key down for List box type. It handles for Up/Down arrow keys.
        /// </summary>
        /// <typeparam name="T">Current selected item type.</typeparam>
        /// <param name="collection">Collection view type collection.</param>
        /// <param name="currentSelection">Current selected item.</param>
        /// <param name="key">The key that is pressed.</param>
        /// <returns>True if key is handled. False for other cases.</returns>
        private static bool PerformArrowKeySelection<T>(ICollectionView collection, T currentSelection, Key key)
        {
            bool handled = false;

            if (key == Key.Up || key == Key.Down)
            {
                handled = true;
                PerformSelection(collection, currentSelection, key == Key.Up);
            }

            return handled;
        }

        /// <summary>
        /// Performs selection of next and previous item.
        /// </summary>
        /// <typeparam name="T">Current selected item type.</typeparam>
        /// <param name="collection">Collection view type collection.</param>
        /// <param name="currentSelection">Current selected item.</param>
        /// <param name="moveUpDirection">Determines if selection will be moved up or down.</param>
        private static void PerformSelection<T>(ICollectionView collection, T currentSelection, bool moveUpDirection)
        {
            // Only items of type T are counted, so the index is in the filtered list, not the
            // view.
            List<T> list = collection.OfType<T>().ToList();
            // One is added so that a missing selection, IndexOf -1, becomes 0. Down then selects
            // the first item; Up gives -2 and does nothing.
            int currentIndex = list.IndexOf(currentSelection) + 1;
            // Up subtracts two, giving the previous item; for example selection at index 3 becomes
            // 4, then 2.
            currentIndex += -2 * System.Convert.ToInt32(moveUpDirection);

            // At either end the selection stays put, but the key is still reported as handled.
            if (currentIndex < 0 || currentIndex >= list.Count)
            {
                return;
            }

            collection.MoveCurrentTo(list[currentIndex]);
        }
        #endregion
    }
}
