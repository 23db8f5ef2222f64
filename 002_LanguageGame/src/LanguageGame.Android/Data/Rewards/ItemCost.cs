/*
 * Maps a shop price row of item name, currency and cost, with enum views over the two text columns
 * that the mapper ignores.
 */
using System;
using SQLite;

namespace LanguageGame.Data
{
    [Table("ItemCosts")]
    public class ItemCost
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        [MaxLength(32)]
        public string Item { get; set; }
        [MaxLength(32)]
        public string Currency
        {
            get
            {
                return _currency;
            }
            // Normalizes the economy codes "GP" and "GM" to the enum names "Gold" and "Gem"; any
            // other text is stored unchanged, so "Gold" stays "Gold".
            set
            {
                if (value == "GP")
                {
                    value = CurrencyType.Gold.ToString();
                }
                else if (value == "GM")
                {
                    value = CurrencyType.Gem.ToString();
                }
                _currency = value;
            }
        }

        public int Cost { get; set; }
        private string _currency;

        [Ignore]
        public ItemType ItemType
        {
            get
            {
                // Enum.Parse throws for a null Item or for a name that is not in ItemType.
                return (ItemType)Enum.Parse(typeof(ItemType), Item);
            }
            set
            {
                Item = value.ToString();
            }
        }

        [Ignore]
        public CurrencyType CurrencyType
        {
            get
            {
                // Likewise throws when Currency holds text other than a CurrencyType name.
                return (CurrencyType)Enum.Parse(typeof(CurrencyType), Currency);
            }
            set
            {
                Currency = value.ToString();
            }
        }
    }
}
