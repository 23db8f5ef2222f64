// Stand-in for the GameDonkeyLib library (the character engine): a plain engine that holds the characters, runs their clocks and draws each as a rectangle. Written from the project's call sites.
using System.Collections.Generic;
using CameraBuddy;
using FilenameBuddy;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ParticleBuddy;
using RenderBuddy;

namespace GameDonkeyLib
{
	/// <summary>
	/// The kinds of game object.
	/// </summary>
	public enum GameObjectType
	{
		Player,
		Graphical
	}

	/// <summary>
	/// The engine's own state-machine messages. Init is the message that ends an animation.
	/// </summary>
	public enum EMessage
	{
		Init,
		ContinueRepeated,
		Initializing
	}

	/// <summary>
	/// The engine's own states.
	/// </summary>
	public enum EState
	{
		InitTemporary
	}

	/// <summary>
	/// The particle effects the engine knows by name.
	/// </summary>
	public enum DefaultParticleEffect
	{
		Block,
		Hit_Cloud,
		Hit_Spark,
		DamageSparks,
		DamageStreaks,
		PropertyBreak
	}

	/// <summary>
	/// The particle effects loaded for the default names: it remembers the data file of each (it reads none).
	/// </summary>
	public class ParticleEffectCollection
	{
		private readonly Dictionary<DefaultParticleEffect, Filename> _files = new Dictionary<DefaultParticleEffect, Filename>();

		public void LoadParticleEffect(DefaultParticleEffect effect, ContentManager content, IRenderer renderer, string xmlFile)
		{
			_files[effect] = new Filename(xmlFile);
		}
	}

	/// <summary>
	/// The character engine as the game sees it.
	/// </summary>
	public interface IGameDonkey
	{
		IRenderer Renderer { get; }

		ParticleEngine ParticleEngine { get; }

		/// <summary>
		/// The world's rectangle, in world coordinates (the background is drawn into it).
		/// </summary>
		Rectangle WorldBoundaries { get; set; }

		List<Vector2> SpawnPoints { get; set; }

		void LoadContent(GraphicsDevice graphics, ContentManager xmlContent);

		void Start();

		/// <summary>
		/// Moves the game on one frame; true if the game has a winner.
		/// </summary>
		bool Update(GameTime gameTime);

		void UpdateCameraMatrix(bool forceToScreen);

		void Render(BlendState blendState, SpriteSortMode sortMode);

		/// <summary>
		/// Creates a player queue and its character from a character data file.
		/// </summary>
		PlayerQueue LoadPlayer(Color color, Filename characterFile, int playerIndex, string playerName, GameObjectType objectType, ContentManager xmlContent, bool useKeyboard);

		void PlayParticleEffect(DefaultParticleEffect effect, Vector2 velocity, Vector2 position, Color color);
	}

	/// <summary>
	/// The engine: games derive from it and make their own player queues.
	/// Characters are drawn as rectangles in their queue's colour standing on their positions, through the renderer's camera.
	/// </summary>
	public abstract class GameDonkey : IGameDonkey
	{
		private readonly List<PlayerQueue> _players = new List<PlayerQueue>();
		private readonly GameClock _clock = new GameClock();
		private Texture2D _pixel;

		public IRenderer Renderer { get; }

		public ParticleEngine ParticleEngine { get; } = new ParticleEngine();

		protected ParticleEffectCollection ParticleEffects { get; } = new ParticleEffectCollection();

		public Rectangle WorldBoundaries { get; set; }

		public List<Vector2> SpawnPoints { get; set; } = new List<Vector2>();

		protected GameDonkey(IRenderer renderer, Game game)
		{
			Renderer = renderer;
		}

		/// <summary>
		/// Loads the renderer (its SpriteBatch) and what the engine draws with.
		/// </summary>
		public virtual void LoadContent(GraphicsDevice graphics, ContentManager xmlContent)
		{
			Renderer.LoadContent(graphics);
			_pixel = new Texture2D(graphics, 1, 1);
			_pixel.SetData(new[] { Color.White });
		}

		public abstract PlayerQueue CreatePlayerQueue(Color color);

		public PlayerQueue LoadPlayer(Color color, Filename characterFile, int playerIndex, string playerName, GameObjectType objectType, ContentManager xmlContent, bool useKeyboard)
		{
			var queue = CreatePlayerQueue(color);
			queue.QueueId = _players.Count;
			queue.PlayerName = playerName;
			queue.LoadCharacter(characterFile, this, xmlContent, useKeyboard);
			_players.Add(queue);
			return queue;
		}

		public void Start()
		{
			_clock.Start();
		}

		public bool Update(GameTime gameTime)
		{
			_clock.Update(gameTime);
			foreach (var player in _players)
			{
				player.Update(_clock);
			}
			ParticleEngine.Update(_clock);

			CheckForTimeOver();
			return CheckForWinner();
		}

		/// <summary>
		/// The camera follows no one; forced to the screen, it zooms out to show the whole world.
		/// </summary>
		public void UpdateCameraMatrix(bool forceToScreen)
		{
			if (forceToScreen)
			{
				(Renderer.Camera as Camera)?.ZoomOut(WorldBoundaries);
			}
		}

		public Matrix GetCameraMatrix()
		{
			return Renderer.Camera.TranslationMatrix;
		}

		public void Render(BlendState blendState, SpriteSortMode sortMode)
		{
			RenderBackground();

			Renderer.SpriteBatchBeginNoEffect(blendState, GetCameraMatrix(), sortMode);
			foreach (var player in _players)
			{
				var position = player.Character.Position;
				Renderer.SpriteBatch.Draw(_pixel, new Rectangle((int)position.X - 64, (int)position.Y - 256, 128, 256), player.PlayerColor);
			}
			ParticleEngine.Render(Renderer.SpriteBatch);
			Renderer.SpriteBatchEnd();

			RenderHUD();
		}

		/// <summary>
		/// The effects' data is not read here, so nothing is played.
		/// </summary>
		public void PlayParticleEffect(DefaultParticleEffect effect, Vector2 velocity, Vector2 position, Color color)
		{
		}

		protected virtual void RenderBackground()
		{
		}

		protected virtual void RenderHUD()
		{
		}

		protected virtual bool CheckForWinner()
		{
			return false;
		}

		protected virtual void CheckForTimeOver()
		{
		}
	}
}
