// Stand-in for the GameTimer library: a clock that advances with MonoGame's GameTime. Written from the project's call sites.
using Microsoft.Xna.Framework;

namespace GameTimer
{
	/// <summary>
	/// A clock that counts game seconds.
	/// </summary>
	public class GameClock
	{
		/// <summary>
		/// Seconds since the clock started.
		/// </summary>
		public float CurrentTime { get; protected set; }

		/// <summary>
		/// Seconds that passed in the last update.
		/// </summary>
		public float TimeDelta { get; protected set; }

		public virtual void Start()
		{
			CurrentTime = 0f;
			TimeDelta = 0f;
		}

		public virtual void Update(GameTime time)
		{
			Advance((float)time.ElapsedGameTime.TotalSeconds);
		}

		public virtual void Update(GameClock time)
		{
			Advance(time.TimeDelta);
		}

		protected virtual void Advance(float seconds)
		{
			TimeDelta = seconds;
			CurrentTime += seconds;
		}
	}

	/// <summary>
	/// The clock that characters run on; a hit pause would stop it for a moment.
	/// </summary>
	public class HitPauseClock : GameClock
	{
	}

	/// <summary>
	/// Counts down from a number of seconds.
	/// </summary>
	public class CountdownTimer : GameClock
	{
		public float CountdownLength { get; private set; }

		public float RemainingTime { get; private set; }

		public bool Paused { get; private set; } = true;

		public bool HasTimeRemaining => RemainingTime > 0f;

		/// <summary>
		/// The remaining share of the time, from 1 down to 0.
		/// </summary>
		public float Lerp => CountdownLength > 0f ? RemainingTime / CountdownLength : 0f;

		public void Start(float seconds)
		{
			base.Start();
			CountdownLength = seconds;
			RemainingTime = seconds;
			Paused = false;
		}

		public void Stop()
		{
			RemainingTime = 0f;
			Paused = true;
		}

		protected override void Advance(float seconds)
		{
			base.Advance(seconds);
			if (!Paused)
			{
				RemainingTime = System.Math.Max(0f, RemainingTime - seconds);
			}
		}
	}
}
