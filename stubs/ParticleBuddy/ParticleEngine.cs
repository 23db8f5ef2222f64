// Stand-in for the ParticleBuddy library: a small 2D particle system (emitters of textured sprites that fly, spin, shrink and fade). Written from the project's call sites.
using System;
using System.Collections.Generic;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RandomExtensions;

namespace ParticleBuddy
{
	/// <summary>
	/// Where an emitter creates its particles, asked for each new particle.
	/// </summary>
	public delegate Vector2 PositionDelegate();

	/// <summary>
	/// A rotation, in radians (accepted, not used by this stand-in).
	/// </summary>
	public delegate float RotationDelegate();

	/// <summary>
	/// How an emitter's particles look and move. Speeds are per second; scales are the percent of ParticleSize gained per second.
	/// </summary>
	public class EmitterTemplate
	{
		public float MaxScale { get; set; }
		public float MinScale { get; set; }
		public float MaxSpin { get; set; }
		public float MinSpin { get; set; }
		public float MaxStartRotation { get; set; }
		public float MinStartRotation { get; set; }
		public float ParticleLife { get; set; }
		public float EmitterLife { get; set; }
		public float CreationPeriod { get; set; }
		public float FadeSpeed { get; set; }
		public float ParticleSize { get; set; }
		public float ParticleGravity { get; set; }
		public int NumStartParticles { get; set; }

		/// <summary>
		/// If true the emitter stops creating particles after EmitterLife seconds; otherwise it goes on until Stop.
		/// </summary>
		public bool Expires { get; set; } = true;

		public Texture2D Texture { get; set; }
		public Color ParticleColor { get; set; } = Color.White;
		public Vector2 MaxParticleVelocity { get; set; }
		public Vector2 MinParticleVelocity { get; set; }
	}

	/// <summary>
	/// One playing effect: creates particles from its template and moves them.
	/// </summary>
	public class Emitter
	{
		private class Particle
		{
			public Vector2 Position, Velocity;
			public float Rotation, Spin, Size, Growth, Alpha, Age;
		}

		private static readonly Random _random = new Random();
		private readonly List<Particle> _particles = new List<Particle>();
		private readonly EmitterTemplate _template;
		private readonly Vector2 _velocity, _position, _offset;
		private readonly bool _isFlipped;
		private readonly PositionDelegate _myPosition;
		private float _age, _sinceCreation;
		private bool _stopped;

		/// <summary>
		/// Tints every particle (its alpha fades them all).
		/// </summary>
		public Color Color { get; set; }

		/// <summary>
		/// true once it creates no more particles and the last one is gone.
		/// </summary>
		internal bool IsDead => !IsCreating && _particles.Count == 0;

		private bool IsCreating => !_stopped && !(_template.Expires && _age >= _template.EmitterLife);

		internal Emitter(EmitterTemplate template, Vector2 velocity, Vector2 position, Vector2 offset, Color color, bool isFlipped, PositionDelegate myPosition)
		{
			_template = template;
			_velocity = velocity;
			_position = position;
			_offset = offset;
			Color = color;
			_isFlipped = isFlipped;
			_myPosition = myPosition;
			for (var i = 0; i < template.NumStartParticles; i++)
			{
				AddParticle();
			}
		}

		/// <summary>
		/// Creates no more particles; those alive play out.
		/// </summary>
		public void Stop()
		{
			_stopped = true;
		}

		internal void Update(float seconds)
		{
			_age += seconds;
			_sinceCreation += seconds;
			if (IsCreating && _template.CreationPeriod > 0f)
			{
				for (; _sinceCreation >= _template.CreationPeriod; _sinceCreation -= _template.CreationPeriod)
				{
					AddParticle();
				}
			}

			foreach (var p in _particles)
			{
				p.Age += seconds;
				p.Velocity.Y += _template.ParticleGravity * seconds;
				p.Position += p.Velocity * seconds;
				p.Rotation += p.Spin * seconds;
				p.Size = Math.Max(0f, p.Size + p.Growth * seconds);
				p.Alpha -= _template.FadeSpeed * seconds;
			}
			_particles.RemoveAll(p => p.Age >= _template.ParticleLife || p.Alpha <= 0f || p.Size <= 0f);
		}

		internal void Render(SpriteBatch spriteBatch)
		{
			var texture = _template.Texture;
			if (texture == null)
			{
				return;
			}

			var tint = new Color(_template.ParticleColor.ToVector4() * Color.ToVector4());
			var origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
			foreach (var p in _particles)
			{
				spriteBatch.Draw(texture, p.Position, null, tint * p.Alpha, p.Rotation, origin, p.Size / texture.Width, SpriteEffects.None, 0f);
			}
		}

		private void AddParticle()
		{
			var t = _template;
			var velocity = _velocity + new Vector2(_random.NextFloat(t.MinParticleVelocity.X, t.MaxParticleVelocity.X),
				_random.NextFloat(t.MinParticleVelocity.Y, t.MaxParticleVelocity.Y));
			if (_isFlipped)
			{
				velocity.X = -velocity.X;
			}

			_particles.Add(new Particle
			{
				Position = (_myPosition != null ? _myPosition() : _position) + _offset,
				Velocity = velocity,
				Rotation = _random.NextFloat(t.MinStartRotation, t.MaxStartRotation),
				Spin = _random.NextFloat(t.MinSpin, t.MaxSpin),
				Size = t.ParticleSize,
				Growth = t.ParticleSize * _random.NextFloat(t.MinScale, t.MaxScale) / 100f,
				Alpha = 1f,
			});
		}
	}

	/// <summary>
	/// Plays, updates and draws emitters; an emitter is dropped when it is done.
	/// </summary>
	public class ParticleEngine
	{
		public List<Emitter> Emitters { get; } = new List<Emitter>();

		/// <summary>
		/// Starts an effect at the position (or wherever myPosition says, for each particle) and returns its emitter.
		/// </summary>
		public Emitter PlayParticleEffect(EmitterTemplate template, Vector2 velocity, Vector2 position, Vector2 offset, Color color, bool isFlipped,
			PositionDelegate myPosition = null, RotationDelegate myRotation = null, RotationDelegate ownerRotation = null)
		{
			var emitter = new Emitter(template, velocity, position, offset, color, isFlipped, myPosition);
			Emitters.Add(emitter);
			return emitter;
		}

		public void Update(GameClock clock)
		{
			foreach (var emitter in Emitters)
			{
				emitter.Update(clock.TimeDelta);
			}
			Emitters.RemoveAll(e => e.IsDead);
		}

		/// <summary>
		/// Draws the particles into a SpriteBatch that the caller has begun.
		/// </summary>
		public void Render(SpriteBatch spriteBatch)
		{
			foreach (var emitter in Emitters)
			{
				emitter.Render(spriteBatch);
			}
		}
	}
}
