/*
 * Declares the data-access contract for game pack content: quests, levels, monsters, language
 * resources, languages, and the link records that join levels to monsters and to language
 * resources. Init is documented as opening the database connection and Clear as wiping all data.
 * Members fall into delete, load, save and lookup groups, and lookups take either database ids or
 * positional indexes.
 */
using System.Collections.Generic;

namespace LanguageGame.Data
{
    /// <summary>
    /// Interface for game pack data accessors.
    /// </summary>
    public interface IGameRepository
    {
        #region Properties

        string DatabaseName { get; set; }
        bool LocalDatabase { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a connection to the database.
        /// </summary>
        void Init();

        /// <summary>
        /// Clears the database of all data.
        /// </summary>
        void Clear();

        // Delete methods
        void DeleteQuest(Quest quest);
        void DeleteLevel(Level level);
        void DeleteLevelMonster(LevelMonster levelMonster);
        void DeleteLevelLanguageResource(LevelLanguageResource levelLanguageResource);
        void DeleteMonster(Monster monster);
        void DeleteLanguageResource(LanguageResource languageResource);
        void DeleteLanguage(Language language);

        // Load methods
        List<Quest> QuestsWithChildren();
        /// <summary>
        /// Returns void, so any loaded levels can reach the caller only through the quest passed in
        /// or through repository state.
        /// </summary>
        void LoadLevelChildren(Quest quest);
        void LoadLevelMonsterChildren(Level level);
        void LoadLevelLanguageResourceChildren(Level level);
        List<Monster> Monsters();
        List<Monster> MonstersWithChildren();
        List<LanguageResource> LanguageResources();
        List<LanguageResource> LanguageResourcesWithChildren();
        /// <summary>
        /// Overload that narrows the resources to one language; the parameterless form above has no
        /// language filter.
        /// </summary>
        List<LanguageResource> LanguageResourcesWithChildren(Language language);
        List<Language> Languages();
        List<Language> LanguagesWithChildren();

        // Save methods
        void SaveQuest(Quest quest);
        /// <summary>
        /// Batch form of SaveQuest; every Save method here has both a single-record form and an
        /// IEnumerable form.
        /// </summary>
        void SaveQuests(IEnumerable<Quest> quests);
        void SaveLevel(Level level);
        void SaveLevels(IEnumerable<Level> levels);
        void SaveMonster(Monster monster);
        void SaveMonsters(IEnumerable<Monster> monsters);
        void SaveLanguageResource(LanguageResource languageResource);
        void SaveLanguageResources(IEnumerable<LanguageResource> languageResources);
        void SaveLanguage(Language language);
        void SaveLanguages(IEnumerable<Language> languages);
        void SaveLevelMonster(LevelMonster levelMonster);
        void SaveLevelMonsters(IEnumerable<LevelMonster> levelMonsters);
        void SaveLevelLanguageResource(LevelLanguageResource levelLanguageResource);
        void SaveLevelLanguageResources(IEnumerable<LevelLanguageResource> levelLanguageResources);

        /// <summary>
        /// Plain lookups take database ids, while the ByIndex variants take a position, and
        /// LevelByIndex also needs the quest id.
        /// </summary>
        Language Language(string languageName);
        Language Language(int languageId);
        Quest Quest(int questId);
        Quest QuestByIndex(int questIndex);
        Level Level(int levelId);
        Level LevelByIndex(int questId, int levelIndex);
        List<Level> Levels(int questId);
        Monster Monster(int monsterId);
        List<Monster> Monsters(int levelId);
        /// <summary>
        /// Returns a single Monster for a level, unlike Monsters(levelId), which returns the whole
        /// list.
        /// </summary>
        Monster FirstMonster(int levelId);
        List<LanguageResource> LanguageResources(int levelId, int languageId);
        List<LevelMonster> LevelMonsters(int levelId);
        string GetLevelText(int levelId);
        /// <summary>
        /// FinalBossQuest takes no arguments and BossLevel takes a quest id, while the two Is
        /// checks below test a Level object the caller already holds.
        /// </summary>
        Quest FinalBossQuest();
        Level BossLevel(int questId);
        bool IsFinalBossLevel(Level level);
        bool IsBossLevel(Level level);
        List<LanguageResource> BossLanguageResources(int questId, int languageId);
        List<LanguageResource> FinalBossLanguageResources(int languageId);
        List<Quest> AllQuests();
        /// <summary>
        /// Both quest lists take a quest index such as the one returned by
        /// IPlayerRepository.CurrentQuestIndex.
        /// </summary>
        List<Quest> AvailableQuests(int currentQuestIndex);
        List<Quest> UnavailableQuests(int currentQuestIndex);
        #endregion
    }
}
