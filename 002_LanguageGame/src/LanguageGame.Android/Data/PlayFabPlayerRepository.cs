/*
 * Keeps player state in PlayFab: progress values and per-language level scores in user data, the
 * star total in a leaderboard statistic, and currency and items in the economy service's cached
 * wallet and inventory. A login-success handler hooked in the constructor preloads the progress
 * keys, resolves the current language and loads the inventory. GameRepository must be set before
 * that handler or any score call runs. Level keys need _currentLanguage, which is null until the
 * language is resolved or set. Wallet, star and item changes raise the matching events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using PlayFab.ClientModels;
using LanguageGame.Analytics;
using PlayFabBuddyLib.Leaderboards;
using PlayFabBuddyLib.UserData;
using PlayFabBuddyLib.Auth;
using System.Collections;
using PlayFabBuddy.Economy;

namespace LanguageGame.Data
{
    public class PlayFabPlayerRepository : IPlayerRepository
    {
        private const string IsFirstTimeMovieShownKey = "IsFirstTimeMovieShown";
        private const string CurrentLanguageKey = "CurrentLanguage";
        private const string CurrentQuestIndexKey = "CurrentQuestIndex";
        private const string CurrentLevelIndexKey = "CurrentLevelIndex";

        /// <summary>
        /// Null until login resolves the language or the setter assigns one; GetLevelKey
        /// dereferences it.
        /// </summary>
        private CurrentLanguage _currentLanguage;
        
        public IGameRepository GameRepository { private get; set; }
        public IRewardsRepository RewardsRepository { private get; set; }

        private GameAnalytics Analytics { get; set; }
        private IPlayFabAuthService AuthService { get; set; }
        private IPlayFabLeaderboardService LeaderboardService { get; set; }
        private IPlayFabUserDataService UserDataService { get; set; }
        private IPlayFabEconomyService InventoryService { get; set; }

        private const string StarsKey = "Stars";
        private const string LevelScoreKey = "{0}_{1}_Score";
        /// <summary>
        /// Per-key cache of the score a level had before the current attempt; it is held in memory
        /// only and starts empty for each new repository.
        /// </summary>
        private Dictionary<string, int> PrevLevelScores { get; set; }

        public event EventHandler<WalletEventArgs> OnCurrencyAdded;
        public event EventHandler<StarEventArgs> OnStarsAdded;
        public event EventHandler<ItemAddedEventArgs> OnItemAdded;

        public PlayFabPlayerRepository(IPlayFabLeaderboardService leaderboardService, IPlayFabUserDataService userDataService, IPlayFabAuthService authService, IPlayFabEconomyService inventoryService, GameAnalytics analytics = null)
        {
            LeaderboardService = leaderboardService;
            UserDataService = userDataService;
            AuthService = authService;
            Analytics = analytics;
            InventoryService = inventoryService;

            PrevLevelScores = new Dictionary<string, int>();
            AuthService.OnLoginSuccess += OnLoginSuccess;
        }

        /// <summary>
        /// As an async void event handler nothing awaits it, so score calls made before it finishes
        /// can still find _currentLanguage null.
        /// </summary>
        private async void OnLoginSuccess(LoginResult success)
        {
            await UserDataService.GetUserData(new List<string>
            {
                IsFirstTimeMovieShownKey,
                CurrentLanguageKey,
                CurrentQuestIndexKey,
                CurrentLevelIndexKey
            }, false);
            await UpdateCurrentLanguage();
            await InventoryService.GetInventory();
        }

        /// <summary>
        /// Reads the level's score. When the key is absent, it seeds "0" for each level of the same
        /// quest that lacks a key, in one write, then reads the key again. A present but
        /// unparseable value returns 0 without seeding.
        /// </summary>
        public async Task<int> LevelScore(Level level)
        {
            var levelKeys = new List<string>{ GetLevelKey(level) };
            var levelScore = await UserDataService.GetUserData(levelKeys, false);

            string levelScoreString;
            if (levelScore.TryGetValue(levelKeys[0], out levelScoreString))
            {
                int levelScoreInt;
                if (int.TryParse(levelScoreString, out levelScoreInt))
                {
                    return levelScoreInt;
                }
            }
            else
            {
                // For example, in a quest with levels A, B and C where only A has a score, B and C
                // are written as "0" before the requested key is reread.
                var questLevels = this.GameRepository.Levels(level.QuestId);
                var levelKeysForQuest = new List<string>();
                foreach (var _level in questLevels)
                {
                    levelKeysForQuest.Add(GetLevelKey(_level));
                }

                var questLevelScores = await UserDataService.GetUserData(levelKeysForQuest, false);
                var missingScores = new Dictionary<string, string>();

                foreach (var _level in questLevels)
                {
                    var levelKeyId = GetLevelKey(_level);
                    if (!questLevelScores.ContainsKey(levelKeyId))
                    {
                        missingScores[levelKeyId] = "0";
                    }
                }

                if (missingScores.Count > 0)
                {
                    await UserDataService.SetUserData(missingScores);
                }

                var levelScore2 = await UserDataService.GetUserData(levelKeys, false);

                string levelScoreString2;
                if (levelScore2.TryGetValue(levelKeys[0], out levelScoreString2))
                {
                    int levelScoreInt2;
                    if (int.TryParse(levelScoreString2, out levelScoreInt2))
                    {
                        return levelScoreInt2;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// The first call per key loads the stored score and caches it. Later calls return the
        /// cached value, even if the stored score has since changed, until UpdateLevelPrevScore
        /// replaces it.
        /// </summary>
        public async Task<int> PrevLevelScore(Level level)
        {
            string key = GetLevelKey(level);

            int prevScore = 0;
            if (!PrevLevelScores.TryGetValue(key, out prevScore))
            {
                prevScore = await this.LevelScore(level);
                PrevLevelScores[key] = prevScore;
            }

            return prevScore;
        }

        /// <summary>
        /// Touches only the in-memory cache; nothing is written to user data.
        /// </summary>
        public void UpdateLevelPrevScore(Level level, int score)
        {
            string key = GetLevelKey(level);
            PrevLevelScores[key] = score;
        }

        /// <summary>
        /// Writes the new score, then passes only the change to the Stars statistic: prevScore 1
        /// and score 3 send +2, and 3 to 1 sends -2. Equal scores skip both the statistic and the
        /// event.
        /// </summary>
        public async Task UpdateLevelScore(Level level, int prevScore, int score)
        {
            string key = GetLevelKey(level);
            await UserDataService.SetUserData(new Dictionary<string, string>
            {
                {key, score.ToString()}
            });

            if (score != prevScore)
            {
                await LeaderboardService.SetStat(StarsKey, score - prevScore);

                // The event carries the Stars high score read back after the update, not the
                // delta.
                OnStarsAdded?.Invoke(this, new StarEventArgs(await LeaderboardService.GetHighScore(StarsKey)));
            }
        }

		/// <summary>
		/// Formats the GameRepository Language object (via its ToString) and the level name into
		/// LevelScoreKey. A level therefore has a separate score per language, and level names must
		/// differ within a language for keys not to collide.
		/// </summary>
		private string GetLevelKey(Level level)
		{
            return string.Format(LevelScoreKey, this.GameRepository.Language(_currentLanguage.CurrentLanguageId), level.Name);
		}

        /// <summary>
        /// Returns false when logged out, when the key is missing, or when the stored text is not a
        /// boolean.
        /// </summary>
        public async Task<bool> IsFirstTimeMovieShown()
        {
            if (AuthService.IsLoggedIn)
            {
                var data = await UserDataService.GetUserData(new List<string>
                {
                    IsFirstTimeMovieShownKey
                }, false);

                string isFirstTimeMovieShownStr;
                if (data.TryGetValue(IsFirstTimeMovieShownKey, out isFirstTimeMovieShownStr))
                {
                    bool result;
                    if (bool.TryParse(isFirstTimeMovieShownStr, out result))
                    {
                        return result;
                    }
                }
            }

			return false;
        }

        /// <summary>
        /// Stores bool.ToString() text ("True" or "False"), which bool.TryParse reads back.
        /// </summary>
        public async Task IsFirstTimeMovieShown(bool isFirstTimeMovieShown)
        {
            await UserDataService.SetUserData(new Dictionary<string, string>
            {
                { IsFirstTimeMovieShownKey, isFirstTimeMovieShown.ToString() }
            });
        }

        public CurrentLanguage CurrentLanguage()
        {
            return _currentLanguage;
        }

        /// <summary>
        /// Updates the in-memory language before the write completes. It stores the language's name
        /// rather than its id, matching UpdateCurrentLanguage, which looks the language up by name.
        /// </summary>
        public async Task CurrentLanguage(CurrentLanguage currentLanguage)
        {
            _currentLanguage = currentLanguage;
            var language = this.GameRepository.Language(currentLanguage.CurrentLanguageId);
            await UserDataService.SetUserData(new Dictionary<string, string>
            {
                { CurrentLanguageKey, language.LanguageName }
            });
        }

        /// <summary>
        /// Falls back to the name "Spanish" when no language is stored, then resolves the name
        /// through GameRepository; the found language needs a saved Id, because Id.Value is read.
        /// </summary>
        private async Task<CurrentLanguage> UpdateCurrentLanguage()
        {
            string languageName = "Spanish";
            var data = await UserDataService.GetUserData(new List<string>
            {
                CurrentLanguageKey
            }, false);
            if (data.ContainsKey(CurrentLanguageKey))
            {
                languageName = data[CurrentLanguageKey];
            }

            _currentLanguage = new CurrentLanguage();
            var language = this.GameRepository.Language(languageName);
            _currentLanguage.CurrentLanguageId = language.Id.Value;

            return _currentLanguage;
        }

        /// <summary>
        /// The Stars statistic's high score serves as the running star total.
        /// </summary>
        public Task<int> TotalStars()
        {
            return LeaderboardService.GetHighScore(StarsKey);
        }

        /// <summary>
        /// Builds a new list from the service's cached inventory values without refreshing them;
        /// adding to or removing from this list leaves the service's dictionary unchanged.
        /// </summary>
        public IEnumerable<PlayFabBuddy.Economy.InventoryItem> Inventory()
        {
            List<PlayFabBuddy.Economy.InventoryItem> inventory = new List<PlayFabBuddy.Economy.InventoryItem>();

            foreach(var item in InventoryService.Inventory)
            {
                inventory.Add(item.Value);
            }

            return inventory;
        }

        /// <summary>
        /// A null or empty response is treated as success. It then raises OnCurrencyAdded with
        /// reread balances and, when there is a listener, OnItemAdded with the local use count. Any
        /// other response skips both events and is returned as is.
        /// </summary>
        public async Task<string> BuyItem(ItemType item, int cost, CurrencyType currency)
        {
            var response = await InventoryService.PurchaseItem(item.ToString(), cost, Convert(currency));
            if (String.IsNullOrEmpty(response))
            {
                OnCurrencyAdded?.Invoke(this, new WalletEventArgs(new Wallet { Gems = await Gems(), Gold = await Gold() } ));
            }
            if (String.IsNullOrEmpty(response) && OnItemAdded != null)
            {
                PlayFabBuddy.Economy.InventoryItem inventoryItem;
                if (InventoryService.Inventory.TryGetValue(item.ToString(), out inventoryItem))
                {
                    // NumUses is nullable, and .Value requires the purchased entry to carry a use
                    // count.
                    OnItemAdded(this, new ItemAddedEventArgs(item, inventoryItem.NumUses.Value));
                }
            }
            return response;
        }

        public Task UseItem(ItemType item)
        {
            // Consumes one use of the item, keyed by its enum name.
            return InventoryService.ConsumeItem(item.ToString(), 1);
        }

        /// <summary>
        /// Reads the cached inventory, refreshes it once on a miss and retries; an item that is
        /// still missing, or that has no use count, gives 0.
        /// </summary>
        public async Task<int> InventoryItemStock(ItemType item)
        {
            if (!InventoryService.Inventory.TryGetValue(item.ToString(), out var result))
            {
                await InventoryService.GetInventory();
                InventoryService.Inventory.TryGetValue(item.ToString(), out result);
            }

            return result?.NumUses ?? 0;
        }

        /// <summary>
        /// Gold maps to "GP" and every other CurrencyType to "GM"; ItemCost.Currency maps these
        /// codes back to enum names.
        /// </summary>
        private string Convert(CurrencyType currency)
        {
            return currency == CurrencyType.Gold ? "GP" : "GM";
        }

        public Task<int> Gold()
        {
            return VirtualCurrency(Convert(CurrencyType.Gold));
        }

        public Task<int> Gems()
        {
            return VirtualCurrency(Convert(CurrencyType.Gem));
        }

        /// <summary>
        /// Uses the same refresh-once pattern as InventoryItemStock; if the code is still absent,
        /// TryGetValue leaves result at 0.
        /// </summary>
        private async Task<int> VirtualCurrency(string currencyId)
        {
            if (!InventoryService.Wallet.TryGetValue(currencyId, out var result))
            {
                await InventoryService.GetInventory();
                InventoryService.Wallet.TryGetValue(currencyId, out result);
            }

            return result;
        }

        public async Task<bool> HasMoney()
        {
            int gold = await Gold();
            int gems = await Gems();

            return gold > 0 || gems > 0;
        }

        /// <summary>
        /// Credits the server first, then records analytics when an instance was passed to the
        /// constructor, then raises OnCurrencyAdded with both balances reread.
        /// </summary>
        public async Task AddCurrency(int amount, CurrencyType currency, string description, bool isDoubled)
        {
            await InventoryService.AddVirtualCurrency(Convert(currency), amount);

            if (Analytics != null)
            {
                await Analytics.AddMoney(amount, currency, description, isDoubled);
            }

            OnCurrencyAdded?.Invoke(this, new WalletEventArgs(new Wallet { Gems = await Gems(), Gold = await Gold() }));
        }

        /// <summary>
        /// Defaults to 1 when logged out, when the key is missing, or when the value is not an
        /// integer.
        /// </summary>
        public async Task<int> CurrentQuestIndex()
        {
            if (AuthService.IsLoggedIn)
            {
                var data = await UserDataService.GetUserData(new List<string>
                {
                    CurrentQuestIndexKey
                }, false);

                string currentQuestIndexStr;
                if (data.TryGetValue(CurrentQuestIndexKey, out currentQuestIndexStr))
                {
                    int currentQuestIndex;
                    if (int.TryParse(currentQuestIndexStr, out currentQuestIndex))
                    {
                        return currentQuestIndex;
                    }
                }
            }

            return 1;
        }

        /// <summary>
        /// Writes the level index as "1" in the same call, so switching quest, including through
        /// IncrementQuest, restarts at level 1.
        /// </summary>
        public async Task CurrentQuestIndex(int currentQuestIndex)
        {
            await UserDataService.SetUserData(new Dictionary<string, string> {
                { CurrentLevelIndexKey, "1" },
                { CurrentQuestIndexKey, currentQuestIndex.ToString() } });
        }

        /// <summary>
        /// Uses the same fallback as CurrentQuestIndex: 1 when logged out, missing or unparseable.
        /// </summary>
        public async Task<int> CurrentLevelIndex()
        {
            if (AuthService.IsLoggedIn)
            {
                var data = await UserDataService.GetUserData(new List<string>
                {
                    CurrentLevelIndexKey
                }, false);

                string currentLevelIndexStr;
                if (data.TryGetValue(CurrentLevelIndexKey, out currentLevelIndexStr))
                {
                    int currentLevelIndex;
                    if (int.TryParse(currentLevelIndexStr, out currentLevelIndex))
                    {
                        return currentLevelIndex;
                    }
                }
            }

            return 1;
        }

        public async Task CurrentLevelIndex(int currentLevelIndex)
        {
            await UserDataService.SetUserData(new Dictionary<string, string> { { CurrentLevelIndexKey, currentLevelIndex.ToString() } });
        }

        public async Task<bool> IsFirstLevelOfQuest()
        {
            int currentLevelIndex = await CurrentLevelIndex();
            return currentLevelIndex <= 1;
        }

        /// <summary>
        /// True only when both indexes match the final boss quest and its boss level. For example,
        /// a final quest with index 5 and a boss level with index 8 needs current quest 5 and level
        /// 8.
        /// </summary>
        public async Task<bool> IsNextLevelGameOver()
        {
            Quest lastQuest = this.GameRepository.FinalBossQuest();
            if (await CurrentQuestIndex() == lastQuest.Index)
            {
                Level lastLevel = this.GameRepository.BossLevel(lastQuest.Id.Value);
                return await CurrentLevelIndex() == lastLevel.Index;
            }

            return false;
        }

        /// <summary>
        /// Works like IsNextLevelGameOver but checks against the boss level of the current quest;
        /// the quest looked up by index must have a saved Id.
        /// </summary>
        public async Task<bool> IsNextLevelNextQuest()
        {
            Quest lastQuest = this.GameRepository.QuestByIndex(await CurrentQuestIndex());
            Level lastLevel = this.GameRepository.BossLevel(lastQuest.Id.Value);
            return await CurrentLevelIndex() == lastLevel.Index;
        }

        public async Task IncrementLevel()
        {
            await CurrentLevelIndex(await CurrentLevelIndex() + 1);
        }

        public async Task IncrementQuest()
        {
            await CurrentQuestIndex(await CurrentQuestIndex() + 1);
        }
    }
}
