using System;
using LanguageGame.Data;

namespace LanguageGame
{
	/// <summary>
	/// The item the player chose, or none when the choice was cancelled.
	/// </summary>
	public class ItemSelectedEventArgs : EventArgs
	{
		public ItemType? ItemType { get; private set; }

		/// <summary>
		/// A null item type is the only sign of a cancel; there is no separate flag.
		/// </summary>
		public bool Cancelled => ItemType == null;

		public ItemSelectedEventArgs(ItemType? itemType)
		{
			ItemType = itemType;
		}
	}
}
