/*
 * Reads the shipped game database through the repository and checks what the quest map, combat and
 * editor rely on. That covers quest and level lookups, the boss and final-boss rules, each level's
 * monsters and word lists, and what comes back for indexes that don't exist.
 */
using System.Linq;
using Xunit;
using static LanguageGame.Tests.ShippedGame;

namespace LanguageGame.Tests
{
	public class GameRepositoryTests
	{
		[Fact]
		public void ShippedGameReadsAsTheQuestMapAndCombatNeedIt()
		{
			var spanish = Game.Language("Spanish");
			var quest = Game.QuestByIndex(2);
			var level = Level(2, 4);

			Assert.Equal("Dragon Peak", quest.Name);
			Assert.Equal("QuestMap2", quest.BackgroundImageFilename.GetRelPathFileNoExt());
			// For a player on quest 1, only the first quest is open, and the second is listed as
			// unavailable.
			Assert.Equal(new[] { "Whispering Woods" }, Game.AvailableQuests(1).Select(x => x.Name));
			Assert.Equal(new[] { "Dragon Peak" }, Game.UnavailableQuests(1).Select(x => x.Name));
			Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Game.Levels(quest.Id.Value).Select(x => x.Index));
			Assert.Equal(new Microsoft.Xna.Framework.Point(1140, 510), level.PositionPoint);
			Assert.Equal("Peak 6", Game.BossLevel(quest.Id.Value).Name);
			Assert.Equal(new[] { "Goblin", "Skeleton", "Bat" }, Game.LevelMonsters(level.Id.Value).Select(x => Game.Monster(x.MonsterId).Name));
			Assert.Equal("Goblin", Game.FirstMonster(level.Id.Value).Name);
			Assert.Equal("Monsters/Goblin/Goblin_Data", Game.FirstMonster(level.Id.Value).MonsterResourceNoExt);
			Assert.Equal(new[] { "Spanish/Weather.xml" }, Game.LanguageResources(level.Id.Value, spanish.Id.Value).Select(x => x.LanguageContentItem));
			Assert.Equal("Level 2-4", Game.GetLevelText(level.Id.Value));
		}

		[Fact]
		public void OnlyTheLastQuestsBossIsTheFinalBoss()
		{
			var finalQuestId = Game.FinalBossQuest().Id.Value;

			Assert.True(Game.IsFinalBossLevel(Level(2, 6)));
			Assert.True(Game.IsBossLevel(Level(1, 6)));
			Assert.False(Game.IsFinalBossLevel(Level(1, 6)));
			Assert.False(Game.IsFinalBossLevel(Game.Level(finalQuestId)));
			Assert.False(Game.IsBossLevel(Level(2, 5)));
		}

		[Fact]
		public void JoinedReadsKeepTheirOwnRowsIds()
		{
			var level = Level(1, 3);
			var spanish = Game.Language("Spanish");

			// A joined read must return the joined rows' own ids. The level's monsters carry the
			// monster ids held in its link rows, and the final boss's word lists match the full
			// resource list.
			Assert.Equal(Game.LevelMonsters(level.Id.Value).Select(x => x.MonsterId).OrderBy(x => x), Game.Monsters(level.Id.Value).Select(x => x.Id.Value).OrderBy(x => x));
			Assert.Equal(Game.LanguageResources().Select(x => x.Id).OrderBy(x => x), Game.FinalBossLanguageResources(spanish.Id.Value).Select(x => x.Id).OrderBy(x => x));
		}

		[Fact]
		public void MissingQuestFallsBackToTheFirstAndMissingLevelIsNull()
		{
			// There is no quest 3, so the lookup falls back to quest 1; a level index past the six
			// levels gives null.
			Assert.Equal(1, Game.QuestByIndex(3).Index);
			Assert.Null(Game.LevelByIndex(Game.QuestByIndex(1).Id.Value, 7));
		}

		[Fact]
		public void EditorLoadsQuestsWithTheirLevelsMonstersAndWordLists()
		{
			// Each layer of children is loaded by its own call, the quest's levels first, so the
			// boss level can be picked out before its monsters and word lists are loaded.
			var quest = Game.QuestsWithChildren()[0];
			Game.LoadLevelChildren(quest);
			var boss = quest.Levels.Single(x => x.Index == 6);
			Game.LoadLevelMonsterChildren(boss);
			Game.LoadLevelLanguageResourceChildren(boss);

			Assert.Equal(6, quest.Levels.Count);
			Assert.Equal("Whispering Woods", boss.Quest.Name);
			Assert.Equal("Orc", boss.LevelMonsters.Single().Monster.Name);
			Assert.Equal("Spanish/Food.xml", boss.LevelLanguageResources.Single().LanguageResource.LanguageContentItem);
		}
	}
}
