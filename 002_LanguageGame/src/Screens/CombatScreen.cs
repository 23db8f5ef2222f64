/*
 * Runs one battle screen. It loads the 3D engine, lights, particle layers and meter renderer for
 * the quest's level, and it creates the CombatEngine that drives the fight. Each frame it updates
 * the combat before the engine and draws the meters over the rendered scene. The quest supplies
 * the ambient light and the background image, and the screen grabber service is switched on while
 * this screen is loaded and off when it unloads.
 */
using AudioBuddy;
using CameraBuddy;
using FilenameBuddy;
using GameDonkeyLib;
using LifeBarBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using RenderBuddy;
using ResolutionBuddy;
using System.Threading.Tasks;
using ClutchPlayBuddy;
using FlashCards;
using HadoukInput;
using LanguageGame.Data;
using LanguageGameDonkey.SharedProject;
using MenuBuddy;
using MonogameScreenTools;
using Elvizo.Analytics;

namespace LanguageGame
{
    public class CombatScreen : WidgetScreen
    {
        IScreenGrabber ScreenGrabber;

        public Quest Quest { get; private set; }
        public Level Level { get; private set; }
        public IRenderer Renderer { get; private set; }
        public IGameDonkey Engine { get; private set; }
        public CombatEngine Combat { get; private set; }
        IMeterRenderer MeterRenderer { get; set; }
        public ParticleLayout AllyParticles { get; set; }
        public ParticleLayout EnemyParticles { get; set; }
        protected IClutchPlayListener Listener { get; set; }

        public CombatScreen(Level level, Quest quest) : base("CombatScreen")
        {
            Transition.OnTime = 1;
            CoveredByOtherScreens = false;
            CoverOtherScreens = true;
            Quest = quest;
            Level = level;
        }

        /// <summary>
        /// Order matters here. The engine must be created and loaded before SetWorldBoundaries,
        /// which does nothing while Engine is null, and Engine.Start runs before Combat.Start.
        /// Creating the CombatEngine casts the game to Game1 to get its analytics, so this screen
        /// expects to run inside Game1.
        /// </summary>
        public async override Task LoadContent()
        {
            await base.LoadContent();

            ScreenGrabber = ScreenManager.Game.Services.GetService<IScreenGrabber>();
            ScreenGrabber.Enabled = true;

            Listener = ScreenManager.Game.Services.GetService<IClutchPlayListener>();

            Listener.Reset();

            // Screen Analytics
            ScreenManager.Game.Services.GetService<IAnalytics>()?.Screen(this.ScreenName);

            // Add particle layouts
            AllyParticles = new ParticleLayout(this)
            {
                Position = new Point(0, 0),
                Size = new Vector2(Resolution.ScreenArea.Width * 0.5f, Resolution.ScreenArea.Height),
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Top,
                Layer = 2f,
            };
            // Allies use the left half of the screen and enemies the right half; each layout is
            // full height on layer 2.
            AddItem(AllyParticles);
            EnemyParticles = new ParticleLayout(this)
            {
                Position = new Point(Resolution.ScreenArea.Right, 0),
                Size = new Vector2(Resolution.ScreenArea.Width * 0.5f, Resolution.ScreenArea.Height),
                Horizontal = HorizontalAlignment.Right,
                Vertical = VerticalAlignment.Top,
                Layer = 2f,
            };
            AddItem(EnemyParticles);

            MeterRenderer = new MeterRenderer(Content, "MeterShader.fx");

            // Setup render
            Renderer = new Renderer(ScreenManager.Game, Content);
            Renderer.AmbientColor = Quest.AmbientLightColor;
            // Clearing first leaves exactly these three directional lights on the renderer.
            Renderer.ClearLights();
            Renderer.AddDirectionalLight(new Vector3(0.5f, -1, 0.6f), new Color(1, 1, 0.75f));
            Renderer.AddDirectionalLight(new Vector3(-0.5f, -1, -0.1f), new Color(1, 0.7f, 0f));
            Renderer.AddDirectionalLight(new Vector3(0f, 1, 0.1f), new Color(0.2f, 0f, 0.3f));

            // setup engine
            var languageEngine = new LanguageDonkey(Renderer, ScreenManager.Game);
            Engine = languageEngine;
            languageEngine.BackgroundImageFile = Quest.BattleBackgroundImageFilename;

            // Load content id needed
            using (ContentManager loadContent = new ContentManager(ScreenManager.Game.Services, "Content"))
            {
                Engine.LoadContent(
                    ScreenManager.Game.GraphicsDevice,
                    loadContent
                );
            }

            // Prevent the camera from shifting too high
            Engine.Renderer.Camera.TopPadding = 0.1f;

            SetWorldBoundaries();

            Game1 game1 = ScreenManager.Game as Game1;
            Combat = new CombatEngine(this, game1.Analytics);

            // Start it up
            Engine.Start();
            Combat.Start();

            // Zoom out
            Engine.UpdateCameraMatrix(true);

            // Play music
            AudioManager.PlayMusic(new Filename("Music\\battle.mp3"), true, 1.0f);
        }

        /// <summary>
        /// The world is 2056 by 1800 units with its top-left corner at (-1028, -1028), so it spans
        /// x from -1028 to 1028 and y from -1028 to 772. The single spawn point is its center, (0,
        /// -128).
        /// </summary>
        private void SetWorldBoundaries()
        {
            if(Engine != null)
            {
                Vector2 dimensions = new Vector2(2056, 1800);
                Rectangle boundaries = new Rectangle(new Point(-1028, -1028), dimensions.ToPoint());
                Engine.WorldBoundaries = boundaries;
                Engine.SpawnPoints = new System.Collections.Generic.List<Vector2>()
                {
                    boundaries.Center.ToVector2()
                };
            }
        }

        /// <summary>
        /// Turns the screen grabber back off; ItemSelectScreen switches it off while open and back
        /// on when it closes.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();

            ScreenGrabber.Enabled = false;
        }

        /// <summary>
        /// Combat state is advanced first and then the engine, every frame, even when another
        /// screen covers this one.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            
            Combat.Update(gameTime);

            // Update engine
            Engine.Update(gameTime);
        }

        /// <summary>
        /// Draws back to front: the 3D scene, then this screen's widgets such as the particle
        /// layouts, then the meters in their own sprite batch using the resolution transform, faded
        /// with the screen's transition alpha.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Engine.UpdateCameraMatrix(false);
            // Render 3d
            Engine.Render(BlendState.AlphaBlend, SpriteSortMode.Immediate);

            base.Draw(gameTime);

            // Draw the meters
            MeterRenderer.Alpha = Transition.Alpha;
            MeterRenderer.SpriteBatchBegin(Renderer.SpriteBatch, Resolution.TransformationMatrix());
            Combat.DrawMeters(MeterRenderer, Renderer.SpriteBatch);
            Renderer.SpriteBatch.End();
        }

        public void HandleInput(IInputState input)
        {
            
        }
    }
}
