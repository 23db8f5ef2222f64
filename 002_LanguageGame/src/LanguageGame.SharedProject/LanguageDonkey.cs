/*
 * Sets up the language game's engine. After the base engine loads, it registers three default
 * particle effects from XML and, if a file is set, loads a background texture that is drawn behind
 * the world each frame. The winner and time-over checks are stubbed, so nothing here ends a round.
 * Player queues come from LanguagePlayerQueue.
 */
using Microsoft.Xna.Framework.Graphics;
using RenderBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using FilenameBuddy;
using GameTimer;
using GameDonkeyLib;

namespace LanguageGameDonkey.SharedProject
{
    public class LanguageDonkey : GameDonkey
    {
		#region Properties
		/// <summary>
		/// Must be set before LoadContent runs. If it is null, no background is loaded and
		/// RenderBackground draws nothing.
		/// </summary>
		public Filename BackgroundImageFile { get; set; }
		Texture2D BackgroundImage { get; set; }
		#endregion

		#region Constructor
		public LanguageDonkey(IRenderer renderer, Game game)
            : base(renderer, game)
        {
        }
		#endregion

		#region Public Methods
		public override void LoadContent(GraphicsDevice graphics, 
                                         ContentManager xmlContent)
        {
            base.LoadContent(graphics, xmlContent);

			if (xmlContent != null)
			{
				ParticleEffects.LoadParticleEffect(
					DefaultParticleEffect.Block, xmlContent, Renderer,
					"Particles\\Block.xml");

				ParticleEffects.LoadParticleEffect(
					DefaultParticleEffect.Hit_Cloud, xmlContent, Renderer,
					"Particles\\Hit Cloud.xml");

				ParticleEffects.LoadParticleEffect(
					DefaultParticleEffect.Hit_Spark, xmlContent, Renderer,
					"Particles\\Hit Spark.xml");
			}

			if (BackgroundImageFile != null)
			{
				// Loads through the renderer's content manager rather than xmlContent, using the
				// relative path with the extension dropped.
				BackgroundImage = Renderer.Content.Load<Texture2D>(BackgroundImageFile.GetRelPathFileNoExt());
			}
		}

        public override PlayerQueue CreatePlayerQueue(Color color)
        {
            return new LanguagePlayerQueue(color);
        }
		
		#endregion

		#region Helpers
		protected override void RenderHUD()
		{
        }

		protected override void RenderBackground()
		{
			if (BackgroundImage != null)
			{
				Renderer.SpriteBatchBeginNoEffect(BlendState.AlphaBlend, GetCameraMatrix(), SpriteSortMode.Immediate);
				// Stretches the texture over WorldBoundaries in world space, because the camera
				// matrix was applied when the batch began.
				Renderer.SpriteBatch.Draw(BackgroundImage, WorldBoundaries, Color.White);
				Renderer.SpriteBatchEnd();
			}
		}

		protected override bool CheckForWinner()
		{
			// Always false, so the base engine never sees a winner from this game.
			return false;
		}

		protected override void CheckForTimeOver()
		{
		}

		#endregion
	}
}
