/*
 * Builds a deck from the shipped game data for a signed-in player and one level, then checks its
 * card count, a known word pair and its two languages.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Content;
using Xunit;
using static LanguageGame.Tests.ShippedGame;

namespace LanguageGame.Tests
{
	public class DeckManagerTests
	{
		/// <summary>
		/// Rows give quest, level and card count: an ordinary level, the first quest's boss, then
		/// the final boss.
		/// </summary>
		[Theory]
		[InlineData(1, 2, 6)]
		[InlineData(1, 6, 36)]
		[InlineData(2, 6, 72)]
		public async Task DeckHoldsTheLevelsWordListsTheQuestsForABossAndAllForTheFinalBoss(int questIndex, int levelIndex, int cards)
		{
			var player = await SignIn();
			using var content = new ContentManager(new Microsoft.Xna.Framework.GameServiceContainer(), "Content");

			var deck = DeckManager.SetupQuestions(content, player, Game, Level(questIndex, levelIndex));

			Assert.Equal(cards, deck.Cards.Count);
			Assert.Contains(deck.Cards, x => x.Word == "dog" && x.Translation == "perro");
			Assert.Equal("English", deck.PrimaryLanguage);
			Assert.Equal("Spanish", deck.TranslationLanguage);
		}
	}
}
