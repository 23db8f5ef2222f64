/*
 * Event payloads raised by the player repository: the star total after a score change, and an item
 * type with its use count after a purchase.
 */
using System;
using SQLite;

namespace LanguageGame.Data
{
    public class StarEventArgs : EventArgs
    {
        public int Stars { get; set; }

        public StarEventArgs(int stars)
        {
            Stars = stars;
        }
    }

    public class ItemAddedEventArgs : EventArgs
    {
        public ItemType ItemType { get; set; }
        public int Total { get; set; }

        public ItemAddedEventArgs(ItemType itemType, int total)
        {
            ItemType = itemType;
            Total = total;
        }
    }
}
