// Stand-in for the MenuBuddy library: screen transitions and the objects that move items with them. Written from the project's call sites.
using GameTimer;
using Microsoft.Xna.Framework;
using ResolutionBuddy;

namespace MenuBuddy
{
	/// <summary>
	/// A value that goes from 0 to 1 while something comes on, and back to 0 while it goes off.
	/// </summary>
	public interface IScreenTransition
	{
		float OnTime { get; set; }

		float OffTime { get; set; }

		TransitionState State { get; set; }

		/// <summary>
		/// 0 = all off, 1 = all on.
		/// </summary>
		float Alpha { get; }

		void Restart(bool transitionOn);

		void Update(GameClock time, bool transitionOn);
	}

	/// <summary>
	/// A transition that moves its Alpha over OnTime seconds going on, and OffTime seconds going off.
	/// </summary>
	public class ScreenTransition : IScreenTransition
	{
		public float OnTime { get; set; } = 0.5f;

		public float OffTime { get; set; } = 0.5f;

		public TransitionState State { get; set; } = TransitionState.On;

		public float Alpha { get; private set; }

		/// <summary>
		/// Starts over: from 0 when coming on, from 1 when going off.
		/// </summary>
		public void Restart(bool transitionOn)
		{
			State = transitionOn ? TransitionState.On : TransitionState.Off;
			Alpha = transitionOn ? 0f : 1f;
		}

		public void Update(GameClock time, bool transitionOn)
		{
			State = transitionOn ? TransitionState.On : TransitionState.Off;
			var length = transitionOn ? OnTime : OffTime;
			var step = length > 0f ? time.TimeDelta / length : 1f;
			Alpha = MathHelper.Clamp(Alpha + (transitionOn ? step : -step), 0f, 1f);
		}
	}

	/// <summary>
	/// Moves an item with a transition: its own one when set, else its screen's.
	/// </summary>
	public interface ITransitionObject
	{
		IScreenTransition ScreenTransition { set; }

		float OnTime(IScreen screen);

		bool Done(IScreen screen);

		/// <summary>
		/// Where a point of the item is drawn now.
		/// </summary>
		Vector2 Position(IScreen screen, Vector2 position);

		/// <summary>
		/// How opaque the item is drawn now.
		/// </summary>
		float Alpha(IScreen screen);
	}

	/// <summary>
	/// What the transition objects share: which transition drives them.
	/// </summary>
	public abstract class TransitionObject : ITransitionObject
	{
		protected TransitionObject(IScreenTransition screenTransition)
		{
			ScreenTransition = screenTransition;
		}

		public IScreenTransition ScreenTransition { get; set; }

		private IScreenTransition Current(IScreen screen)
		{
			return ScreenTransition ?? screen?.Transition;
		}

		public float OnTime(IScreen screen)
		{
			return Current(screen)?.OnTime ?? 0f;
		}

		public bool Done(IScreen screen)
		{
			var transition = Current(screen);
			return transition == null || (transition.State == TransitionState.On ? transition.Alpha >= 1f : transition.Alpha <= 0f);
		}

		public Vector2 Position(IScreen screen, Vector2 position)
		{
			return Move(position, Current(screen)?.Alpha ?? 1f);
		}

		public float Alpha(IScreen screen)
		{
			return (ScreenTransition?.Alpha ?? 1f) * (screen?.Transition.Alpha ?? 1f);
		}

		/// <summary>
		/// The position when the transition is at alpha (1 = in place).
		/// </summary>
		protected abstract Vector2 Move(Vector2 position, float alpha);

		protected static float Ease(float alpha)
		{
			var rest = 1f - alpha;
			return rest * rest;
		}
	}

	/// <summary>
	/// Slides an item in from a side of the screen; the fades and spins only fade.
	/// </summary>
	public class WipeTransitionObject : TransitionObject
	{
		private readonly Vector2 _offset;

		public WipeTransitionObject(TransitionWipeType transitionType) : base(null)
		{
			var area = Resolution.ScreenArea;
			switch (transitionType)
			{
				case TransitionWipeType.RightToLeft:
				case TransitionWipeType.FastRightToLeft:
				case TransitionWipeType.Right:
					_offset = new Vector2(area.Width, 0f);
					break;
				case TransitionWipeType.LeftToRight:
				case TransitionWipeType.LeftIn:
				case TransitionWipeType.SlideRight:
					_offset = new Vector2(-area.Width, 0f);
					break;
				case TransitionWipeType.TopToBottom:
					_offset = new Vector2(0f, -area.Height);
					break;
				case TransitionWipeType.BottomToTop:
				case TransitionWipeType.FlyIn:
					_offset = new Vector2(0f, area.Height);
					break;
				case TransitionWipeType.DownRightReveal:
					_offset = new Vector2(-area.Width, -area.Height);
					break;
			}
		}

		protected override Vector2 Move(Vector2 position, float alpha)
		{
			return position + _offset * Ease(alpha);
		}
	}

	/// <summary>
	/// Moves an item in from a distance along a direction.
	/// </summary>
	public class DirectionTransitionObject : TransitionObject
	{
		private readonly Vector2 _offset;

		public DirectionTransitionObject(Vector2 direction, float distance, IScreenTransition screenTransition = null) : base(screenTransition)
		{
			_offset = direction == Vector2.Zero ? Vector2.Zero : Vector2.Normalize(direction) * distance;
		}

		protected override Vector2 Move(Vector2 position, float alpha)
		{
			return position + _offset * Ease(alpha);
		}
	}

	/// <summary>
	/// Moves an item in from a start point.
	/// </summary>
	public class PointTransitionObject : TransitionObject
	{
		private readonly Vector2 _start;

		public PointTransitionObject(Vector2 startPosition, IScreenTransition screenTransition = null) : base(screenTransition)
		{
			_start = startPosition;
		}

		protected override Vector2 Move(Vector2 position, float alpha)
		{
			return Vector2.Lerp(_start, position, 1f - Ease(alpha));
		}
	}
}
