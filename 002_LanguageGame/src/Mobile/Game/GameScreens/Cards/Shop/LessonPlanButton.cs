using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using System;

namespace LanguageGame
{
    public class LessonPlanButton : RelativeLayoutButton
    {
        Level _level;
        IScreen _screen;

        public async void OnClickDictionary(object obj, ClickEventArgs e)
        {
            var dictionaryScreen = new DictionaryScreen(_level, _screen.Content);
            await _screen.ScreenManager.AddScreen(dictionaryScreen);

            await _screen.ScreenManager.AddHeader();
        }
    }
}
