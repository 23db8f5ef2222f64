/*
 * Shows a treasure chest button for the daily reward. The chest is colored and pulsating when the
 * rewards repository reports a reward available for Constants.Yesterday, and gray and still
 * otherwise. Clicking it opens the daily bonus screen. When a reward was available at
 * construction, LoadContent also places a coin particle effect behind the chest. The button
 * handles the repository's OnDailyRewardCollected event to re-check availability, swap the texture
 * and stop the coins.
 */
using System;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParticleBuddy;
using LanguageGame.Data;
using InputHelper;

namespace LanguageGame
{
    public class DailyRewardButton : RelativeLayoutButton
    {
        private IImage _treasureChest;
        private Emitter _particleEffect;
        private IScreen _screen;
        private IPlayerRepository _playerRepo;
        private IRewardsRepository _rewardRepo;
        private bool _rewardAvailable;

        public DailyRewardButton(IScreen screen, IPlayerRepository playerRepo, IRewardsRepository rewardsRepo)
        {
            _screen = screen;
            _playerRepo = playerRepo;
            _rewardRepo = rewardsRepo;
            // Availability is checked once here. This value picks the chest texture and, later in
            // LoadContent, decides whether the particle effect is created at all.
            _rewardAvailable = rewardsRepo.IsDailyRewardAvailable(Constants.Yesterday);

            _treasureChest = new Image(screen.Content.Load<Texture2D>(_rewardAvailable ? "TreasureChest" : "TreasureChestGray"))
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                Highlightable = false,
                AlwaysPulsate = _rewardAvailable,
                Layer = 1
            };
            // The button takes the size of the loaded chest texture's rect, so its area matches
            // whichever chest image was chosen.
            Size = _treasureChest.Rect.Size.ToVector2();
            AddItem(_treasureChest);
            OnClick += DailyRewardButton_OnClick;
        }

        /// <summary>
        /// This is async void because it is an event handler. The header is added only after the
        /// loading screen's task for DailyBonusScreen completes.
        /// </summary>
        private async void DailyRewardButton_OnClick(object sender, ClickEventArgs e)
        {
            await MenuBuddy.LoadingScreen.Load(_screen.ScreenManager,
                    new DailyBonusScreen(_screen.Content));

            await this._screen.ScreenManager.AddHeader();
        }

        public override async System.Threading.Tasks.Task LoadContent(IScreen screen)
        {
            await base.LoadContent(screen);
            // Removing the handler before adding it keeps a single subscription if LoadContent
            // runs more than once, so the handler doesn't fire twice per collection.
            _rewardRepo.OnDailyRewardCollected -= OnDailyRewardCollected;
            _rewardRepo.OnDailyRewardCollected += OnDailyRewardCollected;
            if (_rewardAvailable)
            {
                // Layer 0 is below the chest's Layer 1, and the emitter has the chest's size and
                // centering, so the coins appear from behind it.
                var emitter = new ParticleLayout(screen) { 
                    Horizontal = HorizontalAlignment.Center, 
                    Vertical = VerticalAlignment.Center, 
                    Layer = 0.0f,
                    Size = _treasureChest.Rect.Size.ToVector2()                     
                };
                // Vertical velocities from -600 to -400 send coins upward while ParticleGravity
                // 1000 pulls them back down. Horizontal velocities from -150 to 150 scatter them
                // to both sides.
                var template = new EmitterTemplate()
                {
                    ParticleSize = 48,
                    MinSpin = -10.0f,
                    MaxSpin = 10.0f,
                    ParticleGravity = 1000.0f,
                    MaxParticleVelocity = new Vector2(150, -600),
                    MinParticleVelocity = new Vector2(-150, -400),
                    MinScale = 0.0f,
                    MaxScale = 5.0f,
                    Expires = false,
                    MinStartRotation = -5.0f,
                    MaxStartRotation = 5.0f,
                    CreationPeriod = 0.1f,
                    FadeSpeed = 0.4f,
                    ParticleLife = 3.0f,
                    NumStartParticles = 10,
                    Texture = screen.Content.Load<Texture2D>("Coin"),
                };
                this.AddItem(emitter);
                _particleEffect = emitter.ParticleEngine.PlayParticleEffect(template, Vector2.Zero, Vector2.Zero, Vector2.Zero, Color.White, false, emitter.ParticlePosition);
            }
        }

        public override void UnloadContent()
        {
            this._rewardRepo.OnDailyRewardCollected -= OnDailyRewardCollected;
        }

        public void OnDailyRewardCollected(object obj, EventArgs e)
        {
            var rewardAvailable = _rewardRepo.IsDailyRewardAvailable(Constants.Yesterday);
            _treasureChest.Texture = _screen.Content.Load<Texture2D>(rewardAvailable ? "TreasureChest" : "TreasureChestGray");
            _treasureChest.AlwaysPulsate = rewardAvailable;

            // _particleEffect stays null when no reward was available at load, since no effect was
            // started then; the null-conditional call covers that case.
            _particleEffect?.Stop();
        }
    }
}
