// Makes the game's shipped database, 002_LanguageGame/LanguageGame.db, through the game's own GameRepository.
// Run from the repository root:  dotnet run tools/MakeDatabase.cs
#:project ../002_LanguageGame/LanguageGame.csproj
using System.Collections.Generic;
using System.IO;
using LanguageGame.Data;
using Microsoft.Xna.Framework;

const string path = "002_LanguageGame/LanguageGame.db";
// Each run starts from an empty file. File.Delete does not throw when the file is missing, so the
// first run works too.
File.Delete(path);
var repo = new GameRepository(path, false);
repo.Init();

var spanish = new Language("Spanish");
repo.SaveLanguage(spanish);

// The local function saves each monster once, so all levels that use it share the same Monster
// object. The verbatim string keeps the backslashes literal: "Goblin" gives
// Monsters\Goblin\Goblin_Data.xml.
Monster NewMonster(string name)
{
	var monster = new Monster { Name = name, MonsterResource = $@"Monsters\{name}\{name}_Data.xml" };
	repo.SaveMonster(monster);
	return monster;
}
Monster goblin = NewMonster("Goblin"), bat = NewMonster("Bat"), skeleton = NewMonster("Skeleton"), orc = NewMonster("Orc"), dragon = NewMonster("Dragon");
// The keys are the objects NewMonster returned, and later lookups use those same objects, so each
// LevelMonster gets its monster's health. For example, an orc always fights with 450.
var health = new Dictionary<Monster, int> { { goblin, 120 }, { bat, 80 }, { skeleton, 150 }, { orc, 450 }, { dragon, 700 } };

// Each quest's Topics, Positions and Monsters arrays hold six entries, one per level. The loop
// below reads them by the same index, so their lengths must stay in step with its bound of 6.
var quests = new[]
{
	new
	{
		Index = 1, Name = "Whispering Woods", Level = "Woods",
		Start = "Goblins have stolen the words of the forest!", End = "The woods are safe again. On to the mountains!",
		Topics = new[] { "Greetings", "Animals", "Colors", "Numbers", "Family", "Food" },
		Positions = new[] { new Point(240, 840), new Point(570, 660), new Point(900, 840), new Point(1230, 630), new Point(1500, 630), new Point(1680, 510) },
		Monsters = new[] { new[] { goblin }, new[] { goblin, bat }, new[] { bat, bat, goblin }, new[] { skeleton, goblin }, new[] { skeleton, bat, goblin }, new[] { orc } }
	},
	new
	{
		Index = 2, Name = "Dragon Peak", Level = "Peak",
		Start = "A dragon guards the last words on the peak.", End = "The dragon is beaten and every word is free!",
		Topics = new[] { "Body", "Clothes", "House", "Weather", "Places", "Verbs" },
		Positions = new[] { new Point(210, 510), new Point(540, 690), new Point(840, 510), new Point(1140, 510), new Point(1440, 720), new Point(1680, 900) },
		Monsters = new[] { new[] { skeleton, bat }, new[] { bat, bat, bat }, new[] { skeleton, skeleton }, new[] { goblin, skeleton, bat }, new[] { skeleton, skeleton, goblin }, new[] { dragon } }
	}
};

foreach (var q in quests)
{
	var quest = new Quest
	{
		Name = q.Name, Index = q.Index, QuestStartText = q.Start, QuestEndText = q.End,
		BackgroundImage = $"QuestMap{q.Index}.png", LevelDotImage = "LevelDot.png", LevelDotCompletedImage = "LevelDotCompleted.png",
		IconImage = $"QuestIcon{q.Index}.png", BattleBackgroundImage = $"BattleBackground{q.Index}.png"
	};
	repo.SaveQuest(quest);
	// The loop counter is 0-based, but names and indexes are 1-based. In quest 1, i = 0 gives
	// level "Woods 1" with Index 1 at (240, 840), deck Spanish/Greetings.xml, and a single goblin.
	for (var i = 0; i < 6; i++)
	{
		var level = new Level { Quest = quest, Name = $"{q.Level} {i + 1}", Index = i + 1, PositionPoint = q.Positions[i] };
		repo.SaveLevel(level);

		// Each level gets a deck of its own, attached as that level's first resource (index 1).
		var deck = new LanguageResource { Language = spanish, LanguageContentItem = $"Spanish/{q.Topics[i]}.xml" };
		repo.SaveLanguageResource(deck);
		repo.SaveLevelLanguageResource(new LevelLanguageResource { Level = level, LanguageResource = deck, LevelLanguageResourceIndex = 1 });

		// A level's monsters are numbered from 1 in array order. Quest 1's third level, { bat,
		// bat, goblin }, gives bat 1 (80), bat 2 (80) and goblin 3 (120).
		var index = 1;
		foreach (var monster in q.Monsters[i])
		{
			repo.SaveLevelMonster(new LevelMonster { Level = level, Monster = monster, Health = health[monster], LevelMonstersIndex = index++ });
		}
	}
}
System.Console.WriteLine($"Wrote {path}");
