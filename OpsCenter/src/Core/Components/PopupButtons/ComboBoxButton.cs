/*
 * Turns a combo box into a menu-like button: each pick raises ItemClicked with the item and its
 * index, then the selection is cleared so the same entry can be picked again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dranetia.Phoenix.UI.Core.Components.PopupButtons
{
	public class ComboBoxButton : ComboBox
	{
		public event EventHandler<ItemClickedEventArgs> ItemClicked;

		static ComboBoxButton()
		{
			ButtonContentProperty = DependencyProperty.Register("ButtonContent", typeof(object), typeof(ComboBoxButton), null);
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxButton), new FrameworkPropertyMetadata(typeof(ComboBoxButton)));
		}

		public ComboBoxButton()
		{
			SelectionChanged += ComboBoxButton_SelectionChanged;
		}

		private void ComboBoxButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Setting SelectedIndex to -1 below raises SelectionChanged again with SelectedItem
			// null, and this check stops that second pass from raising ItemClicked.
			if(SelectedItem != null)
			{
				if(ItemClicked != null)
				{
					ItemClicked(this, new ItemClickedEventArgs(SelectedItem, SelectedIndex));
				}

				// Change it back so the selected item can be selected again.
				// (Otherwise, it will just stay at the selected value!)
				SelectedIndex = -1;
			}
		}

		public static readonly DependencyProperty ButtonContentProperty;
		public object ButtonContent
		{
			get { return GetValue(ButtonContentProperty); }
			set { SetValue(ButtonContentProperty, value); }
		}
	}

	/// <summary>
	/// Carries the picked item and its index, taken before the selection is cleared.
	/// </summary>
	public class ItemClickedEventArgs : EventArgs
	{
		private object _selectedItem = null;
		private int _selectedIndex = -1;

		public ItemClickedEventArgs(object selectedItem, int selectedIndex)
		{
			_selectedItem = selectedItem;
			_selectedIndex = selectedIndex;
		}
	}

}
