/*
 * Shows an OK prompt with the answer, for example: The Spanish word for "dog" is "perro".
 */
using MenuBuddy;
using Microsoft.Xna.Framework.Content;
namespace LanguageGame
{
    public class AnswerScreen : OkScreen
    {
        public AnswerScreen(string language, string question, string answer, ContentManager content = null) : base("The " + language + " word for \"" + question + "\" is \"" + answer + "\"", content)
        {

        }
    }
}
