using Microsoft.Xna.Framework.Content;
using FlashCards;
using LanguageGame.Data;
using System.Collections.Generic;

namespace LanguageGame
{
    /// <summary>
    /// Sets up decks of questions and answers
    /// </summary>
    public static class DeckManager
    {
        /// <summary>
        /// sets up the the question decks
        /// </summary>
        /// <param name="xmlContent">the content needed to read the xml files</param>
        /// <param name="playerRepo">the Repository that handles all the of the user data</param>
        /// <param name="gameRepo">Repository for the game data</param>
        /// <param name="level">the level to load the questions from</param>
        /// <returns>the deck of cards</returns>
        public static Deck SetupQuestions(ContentManager xmlContent, IPlayerRepository playerRepo, IGameRepository gameRepo, Level level)
        {
            Deck questionDeck = new Deck();

            // get info on the current language and level
            CurrentLanguage currentLanguage = playerRepo.CurrentLanguage();
			List<LanguageResource> resources;
            // The final boss check runs first, so a level that matches both checks gets the final
            // boss resources.
            if(gameRepo.IsFinalBossLevel(level))
            {
                // Final boss resources depend only on the language. Boss resources use the quest,
                // and other levels use the level Id, which must not be null there.
                resources = gameRepo.FinalBossLanguageResources(currentLanguage.CurrentLanguageId);
			}
            else if(gameRepo.IsBossLevel(level))
            {
				resources = gameRepo.BossLanguageResources(level.QuestId, currentLanguage.CurrentLanguageId);
			}
            else
            {
				resources = gameRepo.LanguageResources(level.Id.Value, currentLanguage.CurrentLanguageId);
			}

            // Each resource names an XML deck that is read through the content manager and merged.
            // An empty list leaves the deck without cards.
            foreach (LanguageResource resource in resources)
            {
                Deck deck = new Deck(resource.LanguageContentItem);
                deck.ReadXmlFile(xmlContent);
                questionDeck.AddDeck(deck);
            }

            // it is explicitly stating english here because I do not expect
            // any other type of english to be used
            questionDeck.PrimaryLanguage = "English";
            // The translation language name comes from the Language row for the player's current
            // language.
            questionDeck.TranslationLanguage = gameRepo.Language(currentLanguage.CurrentLanguageId).LanguageName;


			return questionDeck;
        }
    }
}
