/*
 * Builds a scaled lesson-plan button labelled with the level's name; clicking it opens the level's
 * dictionary screen and then adds the header once that screen has been added.
 */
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

        public LessonPlanButton(string backgroundImage, Level level, IScreen screen, float scale)
        {
            _level = level;
            _screen = screen;
            Size = new Vector2(600, 137) * scale;
            Horizontal = HorizontalAlignment.Center;
            Vertical = VerticalAlignment.Top;

            this.AddBackgroundAndLabel(screen, backgroundImage, Size, $"{level.Name} Lesson Plan", TransitionWipeType.FlyIn, Color.White);
            OnClick += OnClickDictionary;
        }

        /// <summary>
        /// Awaiting AddScreen first keeps the header from being added before the dictionary screen.
        /// </summary>
        public async void OnClickDictionary(object obj, ClickEventArgs e)
        {
            var dictionaryScreen = new DictionaryScreen(_level, _screen.Content);
            await _screen.ScreenManager.AddScreen(dictionaryScreen);

            await _screen.ScreenManager.AddHeader();
        }
    }
}
