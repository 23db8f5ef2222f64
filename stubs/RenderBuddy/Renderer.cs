// Stand-in for the RenderBuddy library: holds the SpriteBatch, the camera, the content and the lights a scene is drawn with. Written from the project's call sites.
using System.Collections.Generic;
using CameraBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ResolutionBuddy;

namespace RenderBuddy
{
	/// <summary>
	/// Where a moving light is, asked each frame.
	/// </summary>
	public delegate Vector3 Position3Delegate();

	/// <summary>
	/// A light at a point (held only: this stand-in draws no lighting).
	/// </summary>
	public class PointLight
	{
		public Vector3 Position { get; set; }

		public Color Color { get; set; }

		public PointLight(Vector3 position, Color color)
		{
			Position = position;
			Color = color;
		}
	}

	/// <summary>
	/// A point light that flares up and dies down over time (held only).
	/// </summary>
	public class FlarePointLight : PointLight
	{
		public FlarePointLight(Vector3 position, Color color, float flareTimeDelta, float attack, float sustain, float delay,
			float minFlare, float maxFlare, Position3Delegate posDelegate)
			: base(position, color)
		{
		}
	}

	/// <summary>
	/// Draws a scene through a camera.
	/// </summary>
	public interface IRenderer
	{
		ContentManager Content { get; }

		SpriteBatch SpriteBatch { get; }

		ICamera Camera { get; }

		Color AmbientColor { get; set; }

		List<PointLight> PointLights { get; }

		void ClearLights();

		void AddDirectionalLight(Vector3 direction, Color color);

		/// <summary>
		/// Creates the SpriteBatch.
		/// </summary>
		void LoadContent(GraphicsDevice graphics);

		void SpriteBatchBeginNoEffect(BlendState blendState, Matrix translation, SpriteSortMode sortMode);

		void SpriteBatchEnd();
	}

	/// <summary>
	/// A plain renderer: SpriteBatch drawing with the camera's matrix, scaled from the game screen to the window; the lights are kept but not drawn.
	/// </summary>
	public class Renderer : IRenderer
	{
		private readonly List<(Vector3 direction, Color color)> _directionalLights = new List<(Vector3 direction, Color color)>();

		public ContentManager Content { get; }

		public SpriteBatch SpriteBatch { get; private set; }

		public ICamera Camera { get; } = new Camera();

		public Color AmbientColor { get; set; }

		public List<PointLight> PointLights { get; } = new List<PointLight>();

		public Renderer(Game game, ContentManager content)
		{
			Content = content;
		}

		public void LoadContent(GraphicsDevice graphics)
		{
			SpriteBatch = new SpriteBatch(graphics);
		}

		public void ClearLights()
		{
			_directionalLights.Clear();
			PointLights.Clear();
		}

		public void AddDirectionalLight(Vector3 direction, Color color)
		{
			_directionalLights.Add((direction, color));
		}

		public void SpriteBatchBeginNoEffect(BlendState blendState, Matrix translation, SpriteSortMode sortMode)
		{
			SpriteBatch.Begin(sortMode, blendState, null, null, null, null, translation * Resolution.TransformationMatrix());
		}

		public void SpriteBatchEnd()
		{
			SpriteBatch.End();
		}
	}
}
