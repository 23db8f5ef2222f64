/*
 * Base for modal end-of-level screens, built around a given level. The constructor makes the
 * screen modal and covering. LoadContent fetches the game repository, player repository and ad
 * manager from the game's services. Draw fades whatever lies beneath before drawing its own
 * widgets. Subclasses should read GameRepo, PlayerRepo and AdManager only after LoadContent has
 * run, because they stay unset until then.
 */
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Threading.Tasks;

namespace LanguageGame
{
    public abstract class BaseLevelEndScreen : WidgetScreen
    {
        protected Level Level { get; set; }
        protected IGameRepository GameRepo { get; private set; }
        protected IPlayerRepository PlayerRepo { get; private set; }
        protected AdMobBuddy.IAdManager AdManager { get; private set; }

        protected BaseLevelEndScreen(Level level, ContentManager content, string screenName)
            : base(screenName, content)
        {
            Level = level;

            this.CoveredByOtherScreens = false;
            this.CoverOtherScreens = true;
            this.Modal = true;
        }

        /// <summary>
        /// The base load runs first, then the three services are read through
        /// ScreenManager.Game.Services.
        /// </summary>
        public override async Task LoadContent()
        {
            await base.LoadContent();

            this.GameRepo = this.ScreenManager.Game.Services.GetService<IGameRepository>();
            this.PlayerRepo = this.ScreenManager.Game.Services.GetService<IPlayerRepository>();
            this.AdManager = this.ScreenManager.Game.Services.GetService<AdMobBuddy.IAdManager>();
            return;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            // The fade gets its own sprite batch begin/end pair, and base.Draw comes after it, so
            // the screen's widgets are drawn on top of the faded backdrop.
            ScreenManager.SpriteBatchBegin();

            this.FadeBackground();

            ScreenManager.SpriteBatchEnd();

            base.Draw(gameTime);
        }
    }
}
