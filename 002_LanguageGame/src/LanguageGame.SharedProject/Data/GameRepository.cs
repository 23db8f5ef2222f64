/*
 * Stores and loads the language game's quests, levels, monsters, languages and language resources
 * in a SQLite database, together with the link rows that tie levels to monsters and to language
 * resources. Each method that opens a connection first takes one static lock, gets a fresh
 * connection from SQLiteConnectionHelper using DatabaseName and LocalDatabase, does its work and
 * disposes the connection, so no connection is held between calls. Init creates the eight tables
 * that every other query relies on, and Clear drops the same eight. Saves all go through one
 * private helper that writes the row and then its relationships, while reads either return plain
 * rows or use the extension methods to fill in related objects.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteConnectionBuddy;
using SQLiteNetExtensions.Extensions;

namespace LanguageGame.Data
{
	public class GameRepository : IGameRepository
	{
		/// <summary>
		/// Used by the constructor when no database name is given.
		/// </summary>
		public const string DefaultDatabase = "C:\\Projects\\languagegame\\LanguageGame.SharedProject\\LanguageGame.db";
		public const string DefaultDatabaseFile = "LanguageGame.db";

		/// <summary>
		/// Static, so it serializes database access across every GameRepository instance, even
		/// instances pointing at different databases.
		/// </summary>
		static object locker = new object();
		/// <summary>
		/// Passed with DatabaseName to SQLiteConnectionHelper on every call, so changing either
		/// property only affects connections opened afterwards.
		/// </summary>
		public bool LocalDatabase { get; set; }
		public string DatabaseName { get; set; } = DefaultDatabase;

		/// <summary>
		/// With no arguments an instance uses DefaultDatabase with LocalDatabase set to true.
		/// </summary>
		public GameRepository(string databaseName = DefaultDatabase, bool localDatabase = true)
		{
			DatabaseName = databaseName;
			LocalDatabase = localDatabase;
		}

		/// <summary>
		/// Creates the tables for all eight mapped types; the reads and saves below query these
		/// tables and depend on them existing.
		/// </summary>
		public void Init()
		{
			lock (locker)
			{
				using(var connection = SQLiteConnectionHelper.GetConnection(DatabaseName, LocalDatabase))
				{
					connection.CreateTable<Language>();
					connection.CreateTable<LanguageResource>();
					connection.CreateTable<Level>();
					connection.CreateTable<LevelLanguageResource>();
					connection.CreateTable<Monster>();
					connection.CreateTable<LevelMonster>();
					connection.CreateTable<Quest>();
					connection.CreateTable<QuestSprite>();
				}
			}
		}

		/// <summary>
		/// Drops the same eight tables along with their data, so Init has to run again before the
		/// repository is usable.
		/// </summary>
		public void Clear()
		{
			lock (locker)
			{
				using(var connection = SQLiteConnectionHelper.GetConnection(DatabaseName, LocalDatabase))
				{
					connection.DropTable<Language>();
					connection.DropTable<LanguageResource>();
					connection.DropTable<Level>();
					connection.DropTable<LevelLanguageResource>();
					connection.DropTable<Monster>();
					connection.DropTable<LevelMonster>();
					connection.DropTable<Quest>();
					connection.DropTable<QuestSprite>();
				}
			}
		}

		/// <summary>
		/// Each Delete method removes the single row matching the primary key of the object passed
		/// in, under the shared lock.
		/// </summary>
		public void DeleteLevel (Level level)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					connection.Delete (level);
				}
			}
		}

		public void DeleteMonster (Monster monster)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					connection.Delete (monster);
				}
			}
		}

		public void DeleteQuest (Quest quest)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					connection.Delete (quest);
				}
			}
		}

		public void DeleteLevelMonster (LevelMonster levelMonster)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					connection.Delete (levelMonster);
				}
			}
		}

		public void DeleteLevelLanguageResource (LevelLanguageResource levelLanguageResource)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					connection.Delete (levelLanguageResource);
				}
			}
		}

		public void DeleteLanguageResource (LanguageResource languageResource)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					connection.Delete (languageResource);
				}
			}
		}

		public void DeleteLanguage (Language language)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					connection.Delete (language);
				}
			}
		}

		/// <summary>
		/// Loads every quest with its relationship properties filled, then sorts in memory by Index
		/// so callers get quests in play order.
		/// </summary>
		public List<Quest> QuestsWithChildren()
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.GetAllWithChildren<Quest> ().OrderBy(x => x.Index).ToList();
				}
			}
		}

		/// <summary>
		/// Fills the relationships of each level already attached to quest, in place on those same
		/// objects; quest.Levels must already be loaded, for example by QuestsWithChildren, because
		/// a null collection would throw in the foreach.
		/// </summary>
		public void LoadLevelChildren(Quest quest)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					foreach (var level in quest.Levels) {
						connection.GetChildren (level);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern one step down: each LevelMonster already in level.LevelMonsters gets its
		/// own relationships loaded.
		/// </summary>
		public void LoadLevelMonsterChildren(Level level)
		{	
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					foreach (var levelMonster in level.LevelMonsters) {
						connection.GetChildren (levelMonster);
					}
				}
			}
		}

		/// <summary>
		/// Loads relationships for each link row already in level.LevelLanguageResources, leaving
		/// the level itself untouched.
		/// </summary>
		public void LoadLevelLanguageResourceChildren(Level level)
		{	
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					foreach (var levelLanguageResource in level.LevelLanguageResources) {
						connection.GetChildren (levelLanguageResource);
					}
				}
			}
		}

		/// <summary>
		/// Plain rows sorted by Name with relationships left unloaded; MonstersWithChildren loads
		/// relationships but applies no ordering.
		/// </summary>
		public List<Monster> Monsters()
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.Table<Monster> ().OrderBy (x => x.Name).ToList();
				}
			}
		}

		public List<Monster> MonstersWithChildren()
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.GetAllWithChildren<Monster> ();
				}
			}
		}

		/// <summary>
		/// Plain rows sorted by LanguageContentItem.
		/// </summary>
		public List<LanguageResource> LanguageResources()
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.Table<LanguageResource> ().OrderBy (x => x.LanguageContentItem).ToList();
				}
			}
		}		

		public List<LanguageResource> LanguageResourcesWithChildren()
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.GetAllWithChildren<LanguageResource> ();
				}
			}
		}	

		/// <summary>
		/// Only resources whose LanguageId equals language.Id, each with its relationships loaded.
		/// </summary>
		public List<LanguageResource> LanguageResourcesWithChildren(Language language)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.GetAllWithChildren<LanguageResource> (x => x.LanguageId == language.Id);
				}
			}
		}	

		public List<Language> Languages()
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.Table<Language> ().OrderBy (x => x.LanguageName).ToList();
				}
			}

		}	

		public List<Language> LanguagesWithChildren()
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.GetAllWithChildren<Language> ();
				}
			}
		}	

		/// <summary>
		/// Writes the row first, inserting it or replacing an existing row with the same primary
		/// key, and then has the extension library store its relationship data; every Save method
		/// below goes through here.
		/// </summary>
		void InsertOrReplace<T>(T item, SQLiteConnection connection)
		{
			connection.InsertOrReplace(item);
			connection.UpdateWithChildren (item);
		}

		public void SaveQuest (Quest quest)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					InsertOrReplace (quest, connection);
				}
			}
		}

		/// <summary>
		/// Renumbers the quests 1 to n by their current Index order before saving, closing gaps and
		/// splitting duplicates: Index values 3, 7, 7 become 1, 2, 3, with the two 7s keeping their
		/// input order because OrderBy is stable.
		/// </summary>
		public void SaveQuests (IEnumerable<Quest> quests)
		{
			// The ordered sequence is deferred, so the save loop sorts it again after renumbering;
			// the new numbers keep the same order, so both loops visit the quests identically.
			quests = quests.OrderBy (x => x.Index);
			var index = 1;
			foreach (var quest in quests) {
				quest.Index = index++;
			}
			// Renumbering happens before the lock is taken; only the database writes are
			// serialized.
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					foreach (var quest in quests) {
						InsertOrReplace (quest, connection);
					}
				}
			}
		}

		public void SaveLevel(Level level)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					InsertOrReplace (level, connection);
				}
			}
		}

		/// <summary>
		/// Same 1 to n renumbering as SaveQuests, applied to Level.Index; levels from several
		/// quests passed in one call are numbered as a single sequence.
		/// </summary>
		public void SaveLevels(IEnumerable<Level> levels)
		{
			levels = levels.OrderBy (x => x.Index);
			var index = 1;
			foreach (var level in levels) {
				level.Index = index++;
			}
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					foreach (var level in levels) {
						InsertOrReplace (level, connection);
					}
				}
			}
		}

		public void SaveMonster (Monster monster)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					InsertOrReplace (monster, connection);
				}
			}
		}

		/// <summary>
		/// Unlike SaveQuests and SaveLevels, the bulk saves from here on write items as given,
		/// without renumbering anything.
		/// </summary>
		public void SaveMonsters (IEnumerable<Monster> monsters)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					foreach (var monster in monsters) {
						InsertOrReplace (monster, connection);
					}
				}
			}
		}

		public void SaveLanguageResource (LanguageResource languageResource)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					InsertOrReplace (languageResource, connection);
				}
			}
		}	

		public void SaveLanguageResources (IEnumerable<LanguageResource> languageResources)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					foreach (var languageResource in languageResources) {
						InsertOrReplace (languageResource, connection);
					}
				}
			}
		}	

		public void SaveLanguage (Language language)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					InsertOrReplace (language, connection);
				}
			}
		}	

		public void SaveLanguages (IEnumerable<Language> languages)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					foreach (var language in languages) {
						InsertOrReplace (language, connection);
					}
				}
			}
		}	

		public void SaveLevelMonster(LevelMonster levelMonster)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					InsertOrReplace (levelMonster, connection);
				}
			}
		}

		public void SaveLevelMonsters(IEnumerable<LevelMonster> levelMonsters)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					foreach (var levelMonster in levelMonsters) {
						InsertOrReplace (levelMonster, connection);
					}
				}
			}
		}

		public void SaveLevelLanguageResource(LevelLanguageResource levelLanguageResource)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					InsertOrReplace (levelLanguageResource, connection);
				}
			}
		}

		public void SaveLevelLanguageResources(IEnumerable<LevelLanguageResource> levelLanguageResources)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					foreach (var levelLanguageResource in levelLanguageResources) {
						InsertOrReplace (levelLanguageResource, connection);
					}
				}
			}
		}

		/// <summary>
		/// Get throws rather than returning null when no language has that exact name.
		/// </summary>
		public Language Language(string languageName)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return GetLanguage(languageName, connection);
				}
			}
		}

		public Language Language(int languageId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.Get<Language> (x => x.Id == languageId);
				}
			}
		}

		static Language GetLanguage(string languageName, SQLiteConnection connection)
		{
			return connection.Get<Language>(x => x.LanguageName == languageName);
		}

		public Quest Quest(int questId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return GetQuest(questId, connection);
				}
			}
		}

		static Quest GetQuest(int questId, SQLiteConnection connection)
		{
			return connection.Get<Quest>(x => x.Id == questId);
		}

		/// <summary>
		/// Falls back to the quest with Index 1 when the lookup fails for any reason; asking for
		/// index 9 when quests are indexed 1 to 4 returns quest 1, and if quest 1 is also missing
		/// the fallback's exception propagates.
		/// </summary>
		public Quest QuestByIndex(int questIndex)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection(DatabaseName, LocalDatabase)) {
					try {
						return connection.Get<Quest> (x => x.Index == questIndex);
					}
					catch {
						return connection.Get<Quest> (x => x.Index == 1);
					}
				}
			}
		}

		/// <summary>
		/// Unlike QuestByIndex, any failure, including no level with that index in the quest,
		/// yields null instead of a fallback.
		/// </summary>
		public Level LevelByIndex (int questId, int levelIndex)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					try {
						return connection.Get<Level> (x => x.Index == levelIndex && x.QuestId == questId);
					}
					catch {
						return null;
					}
				}
			}
		}

		public Level Level(int levelId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return GetLevel(levelId, connection);
				}
			}
		}

		static Level GetLevel(int levelId, SQLiteConnection connection)
		{
			return connection.Get<Level>(x => x.Id == levelId);
		}

		public List<Level> Levels(int questId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return Levels (questId, connection);
				}
			}
		}

		public Monster Monster(int monsterId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.Get<Monster> (x => x.Id == monsterId);
				}
			}
		}	

		/// <summary>
		/// Joins through LevelMonsters, so a monster linked to the level twice comes back twice, in
		/// whatever order SQLite returns; the table names in the SQL must match the mapped table
		/// names.
		/// </summary>
		public List<Monster> Monsters(int levelId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.Query<Monster> (@"select m.* from Monsters as m
							inner join LevelMonsters as lm on m.Id = lm.MonsterId
							where lm.LevelId = ?", levelId).ToList();
				}
			}
		}

		/// <summary>
		/// Picks the monster whose link row has the lowest LevelMonstersIndex, or null when the
		/// level has no linked monsters.
		/// </summary>
		public Monster FirstMonster (int levelId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.Query<Monster> (@"select m.* from Monsters as m
							inner join LevelMonsters as lm on m.Id = lm.MonsterId
							where lm.LevelId = ?
							order by lm.LevelMonstersIndex asc
							limit 1", levelId).FirstOrDefault();
				}
			}
		}

		public List<LanguageResource> LanguageResources(int levelId, int languageId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return GetLanguageResources (levelId, languageId, connection);
				}
			}
		}

		/// <summary>
		/// The join on Languages means a resource is returned only if its LanguageId matches an
		/// existing language row; results are sorted by LanguageContentItem.
		/// </summary>
		static List<LanguageResource> GetLanguageResources(int levelId, int languageId, SQLiteConnection connection)
		{
			return connection.Query<LanguageResource> (@"select lr.* from LanguageResources as lr
							inner join LevelLanguageResources as llr on lr.Id = llr.LanguageResourceId
							inner join Languages as l on lr.LanguageId = l.Id
							where llr.LevelId = ?
							and l.Id = ?
							order by LanguageContentItem asc", levelId, languageId).ToList();
		}

		/// <summary>
		/// Same query without the level filter: every resource of the language, whichever levels
		/// use it.
		/// </summary>
		static List<LanguageResource> GetLanguageResources(int languageId, SQLiteConnection connection)
		{
			return connection.Query<LanguageResource> (@"select lr.* from LanguageResources as lr
							inner join Languages as l on lr.LanguageId = l.Id
							where l.Id = ?
							order by LanguageContentItem asc", languageId).ToList();
		}

		/// <summary>
		/// Filters by level in SQL, then sorts by LevelMonstersIndex in memory.
		/// </summary>
		public List<LevelMonster> LevelMonsters(int levelId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.Query<LevelMonster> ("select * from LevelMonsters where LevelId = ?", levelId).OrderBy(x => x.LevelMonstersIndex).ToList();
				}
			}
		}

		/// <summary>
		/// Builds a label from the quest's Index and the level's Index, so quest index 2 and level
		/// index 3 give "Level 2-3"; both lookups use Get, so a missing level or quest throws.
		/// </summary>
		public string GetLevelText(int levelId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					var level = GetLevel(levelId, connection);
					var quest = GetQuest (level.QuestId, connection);

					return string.Format ("Level {0}-{1}", quest.Index, level.Index);
				}
			}
		}

		/// <summary>
		/// Filters by quest in SQL and orders by Index in memory; BossLanguageResources relies on
		/// this order.
		/// </summary>
		static List<Level> Levels(int questId, SQLiteConnection connection)
		{
			return connection.Query<Level> ("select * from Levels where QuestId = ?", questId).OrderBy (x => x.Index).ToList();
		}

		public Quest FinalBossQuest()
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return GetLastQuest (connection);
				}
			}
		}

		/// <summary>
		/// The final quest is the one with the highest Index: Max reads through the quests table,
		/// then the row with that index is fetched, and if two quests share it the first one
		/// returned wins.
		/// </summary>
		static Quest GetLastQuest(SQLiteConnection connection)
		{
			var maxQuestIndex = connection.Table<Quest> ().Max (x => x.Index);

			return connection.Table<Quest> ().Where(x => x.Index == maxQuestIndex).First ();
		}

		/// <summary>
		/// The boss level is the quest's level with the highest Index; levels indexed 1, 2 and 5
		/// make the one with index 5 the boss.
		/// </summary>
		public Level BossLevel (int questId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					var questLevels = connection.Table<Level> ().Where (x => x.QuestId == questId);
					var maxLevelIndex = questLevels.Max (x => x.Index);

					return questLevels.Where (w => w.Index == maxLevelIndex).First ();
				}
			}
		}

		/// <summary>
		/// Gathers the resources of every level in the quest, level by level in Index order, each
		/// level's set sorted by LanguageContentItem; a resource linked to several levels appears
		/// once per level, and each level must have an Id for Id.Value.
		/// </summary>
		public List<LanguageResource> BossLanguageResources(int questId, int languageId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					var levels = Levels (questId, connection);
					var languageResources = new List<LanguageResource> ();

					foreach (var level in levels) {
						languageResources.AddRange (GetLanguageResources (level.Id.Value, languageId, connection));
					}

					return languageResources;
				}
			}
		}

		/// <summary>
		/// Not limited to any quest or level: every resource in the given language, sorted by
		/// LanguageContentItem.
		/// </summary>
		public List<LanguageResource> FinalBossLanguageResources (int languageId)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return GetLanguageResources (languageId, connection);
				}
			}
		}

		/// <summary>
		/// The &amp;&amp; short-circuits, so the final quest is looked up only for boss levels;
		/// each call here takes the lock and opens a connection separately.
		/// </summary>
		public bool IsFinalBossLevel(Level level)
		{
			return IsBossLevel(level) && FinalBossQuest ().Id.Value == level.QuestId;
		}

		/// <summary>
		/// Compares Ids rather than references, since BossLevel returns a freshly loaded object.
		/// </summary>
		public bool IsBossLevel(Level level)
		{
			return BossLevel(level.QuestId).Id.Value == level.Id.Value;
		}

		public List<Quest> AllQuests()
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.Table<Quest> ().OrderBy (x => x.Index).ToList();
				}
			}
		}

		/// <summary>
		/// With quests indexed 1 to 4 and currentQuestIndex 2, this returns quests 1 and 2 while
		/// UnavailableQuests returns 3 and 4; the two filters use &lt;= and &gt; on the same value,
		/// so they never overlap.
		/// </summary>
		public List<Quest> AvailableQuests(int currentQuestIndex)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.Table<Quest> ().Where (x => x.Index <= currentQuestIndex).OrderBy (x => x.Index).ToList();
				}
			}
		}

		public List<Quest> UnavailableQuests(int currentQuestIndex)
		{
			lock (locker)
			{
				using (var connection = SQLiteConnectionHelper.GetConnection (DatabaseName, LocalDatabase)) {
					return connection.Table<Quest> ().Where (x => x.Index > currentQuestIndex).OrderBy (x => x.Index).ToList();
				}
			}
		}
	}
}
