/*
 * Declares the contract for player state: the chosen language, the first-time movie flag, gold and
 * gems, level scores, inventory, and quest and level progress. Callers assign the game and rewards
 * repositories it depends on through write-only properties. Most members are asynchronous, and
 * paired overloads act as getter and setter, so CurrentQuestIndex() reads the index and
 * CurrentQuestIndex(int) writes it.
 */
using PlayFabBuddy.Economy;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LanguageGame.Data
{
    /// <summary>
    /// Interface used for accessing the player state.
    /// </summary>
    public interface IPlayerRepository
    {
        #region Properties

        IGameRepository GameRepository { set; }
        IRewardsRepository RewardsRepository { set; }

        #endregion

        #region Events

        event EventHandler<WalletEventArgs> OnCurrencyAdded;
        event EventHandler<StarEventArgs> OnStarsAdded;
        event EventHandler<ItemAddedEventArgs> OnItemAdded;

        #endregion

        #region Methods

        /// <summary>
        /// The CurrentLanguage getter is synchronous while its setter returns a Task, unlike the
        /// other getter and setter pairs, which are asynchronous both ways.
        /// </summary>
        CurrentLanguage CurrentLanguage();
        Task CurrentLanguage(CurrentLanguage currentLanguage);
        Task<bool> IsFirstTimeMovieShown();
        Task IsFirstTimeMovieShown(bool isFirstTimeMovieShown);
        Task<int> Gold();
        Task<int> Gems();
        Task<bool> HasMoney();
        Task<int> LevelScore(Level level);
        Task<int> PrevLevelScore(Level level);
        /// <summary>
        /// This method is synchronous, unlike UpdateLevelScore, which takes both the previous and
        /// the new score and returns a Task.
        /// </summary>
        void UpdateLevelPrevScore(Level level, int score);
        Task UpdateLevelScore(Level level, int prevScore, int score);
        IEnumerable<InventoryItem> Inventory();
        Task<int> InventoryItemStock(ItemType item);
        Task<string> BuyItem(ItemType item, int cost, CurrencyType currency);
        Task UseItem(ItemType item);
        Task AddCurrency(int amount, CurrencyType currency,
            string description, bool isDoubled);
        Task<int> TotalStars();
        Task<int> CurrentQuestIndex();
        Task CurrentQuestIndex(int currentQuestIndex);
        Task<int> CurrentLevelIndex();
        Task CurrentLevelIndex(int currentLevelIndex);
        Task<bool> IsFirstLevelOfQuest();
        Task<bool> IsNextLevelGameOver();
        Task<bool> IsNextLevelNextQuest();
        Task IncrementLevel();
        Task IncrementQuest();
        #endregion
    }
}
