// Stand-in for the AnimationWidget library: a quest-map character drawn as a plain coloured rectangle. No model or animation file is read. Written from the project's call sites.
using System.Collections.Generic;
using AnimationLib;
using FilenameBuddy;
using GameTimer;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using RenderBuddy;

namespace AnimationWidget
{
	/// <summary>
	/// A character on a screen that stands, plays named animations and walks along paths.
	/// It is drawn as a rectangle of a character's size (160x320 times the scale), aligned on Position by Horizontal and Vertical;
	/// its colour comes from the model file's name. The files and renderer are held by nobody: nothing is read.
	/// </summary>
	public class WalkingCharacterWidget : ScreenItem
	{
		/// <summary>
		/// How long a PlayOnce animation lasts before the character goes back to standing.
		/// </summary>
		private const float PlayOnceLength = 0.75f;

		private static readonly Vector2 CharacterSize = new Vector2(160f, 320f);

		private readonly string _standingAnimation;
		private readonly string _walkingAnimation;
		private readonly Color _color;
		private readonly CountdownTimer _playOnceTimer = new CountdownTimer();
		private Point _position;
		private List<Vector2> _path;
		private float _walkLength;
		private float _walkTime;
		private float _walked;

		public WalkingCharacterWidget(IScreen screen, IRenderer renderer, Filename modelFile, Filename animationFile, List<Filename> garmentFiles, string standingAnim, string walkingAnim, bool facesRight, ContentManager content = null, float scale = 1)
		{
			_standingAnimation = standingAnim;
			_walkingAnimation = walkingAnim;
			var hash = (modelFile?.GetRelFilename() ?? string.Empty).GetHashCode();
			_color = new Color(80 + (hash & 0x7F), 80 + ((hash >> 8) & 0x7F), 80 + ((hash >> 16) & 0x7F));
			Scale = scale;
			PlayAnimation(standingAnim, EPlayback.Forward);
		}

		/// <summary>
		/// Where the character is: while it walks, the point it has reached. Moving it during a walk moves the whole path with it
		/// (as a layout that shifts its items does).
		/// </summary>
		public override Point Position
		{
			get => _position;
			set
			{
				var delta = (value - _position).ToVector2();
				_position = value;
				if (IsWalking)
				{
					for (var i = 0; i < _path.Count; i++)
					{
						_path[i] += delta;
					}
				}
			}
		}

		/// <summary>
		/// A character's size; setting it changes nothing.
		/// </summary>
		public override Vector2 Size
		{
			get => CharacterSize;
			set
			{
			}
		}

		public bool IsWalking => _path != null;

		/// <summary>
		/// The animation playing now (the last one played).
		/// </summary>
		public string CurrentAnimation { get; private set; }

		/// <summary>
		/// Plays the animation; a PlayOnce animation ends after 0.75 s and the character goes back to standing (or walking).
		/// </summary>
		public void PlayAnimation(string name, EPlayback playback)
		{
			CurrentAnimation = name;
			if (playback == EPlayback.PlayOnce)
			{
				_playOnceTimer.Start(PlayOnceLength);
			}
			else
			{
				_playOnceTimer.Stop();
			}
		}

		/// <summary>
		/// Walks from the first point of the path through the others to the current Position, at an even speed, in the given seconds; then stands.
		/// </summary>
		public void Walk(List<Vector2> path, float seconds)
		{
			var points = new List<Vector2>(path) { _position.ToVector2() };
			_walkLength = 0f;
			for (var i = 1; i < points.Count; i++)
			{
				_walkLength += Vector2.Distance(points[i - 1], points[i]);
			}
			_walkTime = seconds;
			_walked = 0f;
			_path = points;
			_position = points[0].ToPoint();
			TransitionObject = new WalkTransition(this, (TransitionObject as WalkTransition)?.Drawn ?? TransitionObject);
			SetAnimation();
		}

		/// <summary>
		/// The walk as the character's transition: on for the walk's seconds, done when it stands at the end (and its own transition is done).
		/// </summary>
		private class WalkTransition : ITransitionObject
		{
			private readonly WalkingCharacterWidget _walker;

			public WalkTransition(WalkingCharacterWidget walker, ITransitionObject drawn)
			{
				_walker = walker;
				Drawn = drawn;
			}

			public ITransitionObject Drawn { get; }

			public IScreenTransition ScreenTransition { set => Drawn.ScreenTransition = value; }

			public float OnTime(IScreen screen) => _walker._walkTime;

			public bool Done(IScreen screen) => !_walker.IsWalking && Drawn.Done(screen);

			public Vector2 Position(IScreen screen, Vector2 position) => Drawn.Position(screen, position);

			public float Alpha(IScreen screen) => Drawn.Alpha(screen);
		}

		/// <summary>
		/// Plays the walking animation while walking, else the standing one.
		/// </summary>
		protected virtual void SetAnimation()
		{
			PlayAnimation(IsWalking ? _walkingAnimation : _standingAnimation, EPlayback.Forward);
		}

		public override void Update(IScreen screen, GameClock gameTime)
		{
			_playOnceTimer.Update(gameTime);
			if (!_playOnceTimer.Paused && !_playOnceTimer.HasTimeRemaining)
			{
				SetAnimation();
			}
			if (IsWalking)
			{
				_walked += gameTime.TimeDelta;
				var done = _walked >= _walkTime;
				_position = PointAlongPath(done ? _walkLength : _walkLength * _walked / _walkTime).ToPoint();
				if (done)
				{
					_path = null;
					SetAnimation();
				}
			}
		}

		private Vector2 PointAlongPath(float distance)
		{
			for (var i = 1; i < _path.Count; i++)
			{
				var length = Vector2.Distance(_path[i - 1], _path[i]);
				if (distance <= length && length > 0f)
				{
					return Vector2.Lerp(_path[i - 1], _path[i], distance / length);
				}
				distance -= length;
			}
			return _path[_path.Count - 1];
		}

		public override void Draw(IScreen screen, GameClock gameTime)
		{
			screen.ScreenManager.SpriteBatch.Draw(screen.ScreenManager.WhiteTexture, DrawRect(screen), Tint(_color, DrawAlpha(screen)));
		}
	}
}
