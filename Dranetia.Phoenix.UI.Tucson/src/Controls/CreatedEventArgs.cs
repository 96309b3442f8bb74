using System;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
	/// <summary>
	/// Event args used to indicate that some item was created
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class CreatedEventArgs<T> : EventArgs
	{
		/// <summary>
		/// Gets the created item
		/// </summary>
		public T CreatedItem { get; private set; }


		/// <summary>
		/// Creates a new instance of this class
		/// </summary>
		/// <param name="createdItem"></param>
		public CreatedEventArgs(T createdItem)
		{
			// The item is stored as given; null is accepted.
			CreatedItem = createdItem;
		}
	}
}
