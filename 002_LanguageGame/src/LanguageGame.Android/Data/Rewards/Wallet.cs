/*
 * Maps the wallet row of gold and gem balances; HasMoney is derived and not stored.
 */
using System;
using SQLite;

namespace LanguageGame.Data
{
    [Table("Wallet")]
    public class Wallet
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public int Gold { get; set; }
        public int Gems { get; set; }
        [Ignore]
        public bool HasMoney { get { return Gold > 0 || Gems > 0; } }

        public Wallet()
        {
            Gold = 0;
            Gems = 0;
        }
    }

    public class WalletEventArgs : EventArgs
    {
        public int Gold { get; set; }
        public int Gems { get; set; }

        /// <summary>
        /// Copies the two balances, so later changes to the wallet do not alter the event.
        /// </summary>
        public WalletEventArgs(Wallet wallet)
        {
            Gold = wallet.Gold;
            Gems = wallet.Gems;
        }
    }
}
