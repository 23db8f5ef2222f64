using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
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

            AddItem(new Image(screen.Content.Load<Texture2D>(backgroundImage))
            {
                Size = Size,
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                FillRect = true,
                Highlightable = false,
                PulsateOnHighlight = false,
                Layer = 1
            });
            AddItem(new Label($"{level.Name} Lesson Plan", screen.Content)
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                Highlightable = false,
                Layer = 2
            });
            OnClick += OnClickDictionary;
        }

        public async void OnClickDictionary(object obj, ClickEventArgs e)
        {
            var dictionaryScreen = new DictionaryScreen(_level, _screen.Content);
            await _screen.ScreenManager.AddScreen(dictionaryScreen);

            await _screen.ScreenManager.AddHeader();
        }
    }
}
