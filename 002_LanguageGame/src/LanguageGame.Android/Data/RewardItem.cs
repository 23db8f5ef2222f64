/*
 * Describes a stored reward as a currency name and an amount, turning the name back into a
 * CurrencyType when read; an unknown name makes Enum.Parse throw.
 */
using SQLite;

namespace LanguageGame.Data
{
    public class RewardItem
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [MaxLength(32)]
        public string RewardType { get; set; }

        public int Amount { get; set; }

        [Ignore]
        public CurrencyType CurrencyType => (CurrencyType)System.Enum.Parse(typeof(CurrencyType), RewardType);
    }
}
