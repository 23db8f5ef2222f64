using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AdMobBuddy.Android;
using FacebookLoginLib.Android;
using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework.Audio;
using SQLiteConnectionBuddy;
using Xunit;

namespace LanguageGame.Tests
{
	/// <summary>
	/// The game's tests open a window, one game at a time (run them under Xvfb where there is no display).
	/// </summary>
	[CollectionDefinition("Game", DisableParallelization = true)]
	public class GameCollection
	{
	}

	/// <summary>
	/// Starts the game as Activity1 does (the embedded database copied, Game1 created, the ad service registered)
	/// and plays it frame by frame, clicking what a player would click.
	/// </summary>
	internal sealed class GameDriver : IDisposable
	{
		public Game1 Game { get; }

		public AdMobAdapter Ads { get; }

		public bool Finished { get; private set; }

		public StringWriter Console { get; } = new StringWriter();

		public ScreenManager Screens => Game.ScreenManager;

		public IPlayerRepository Player => Game.Services.GetService<IPlayerRepository>();

		public GameDriver()
		{
			_ = ShippedGame.Game;
			// Every game starts from the shipped database with no rewards database, so nothing one
			// test does carries into the next. File.Delete does not throw when the file is absent.
			SQLiteConnectionHelper.CopyEmbeddedDatabase(GameRepository.DefaultDatabaseFile, null, true);
			File.Delete(Path.Combine(SQLiteConnectionHelper.Folder, RewardsRepository.DefaultDatabaseFile));
			// Analytics lines ("Segment: ...") printed to the console are captured here for the
			// tests to read. Dispose gives standard output back.
			System.Console.SetOut(Console);
			// a disposed game shuts OpenAL down, and MonoGame starts it once per process: let this game start it again
			typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);

			// The exit callback marks the game finished, for the back-key test.
			Game = new Game1(() => Finished = true, new FacebookService());
			Ads = new AdMobAdapter(null, "ADMOB_APP_ID", "ADMOB_AD_UNIT_ID_1", "ADMOB_AD_UNIT_ID_2", "", false);
			Game.Services.AddService<AdMobBuddy.IAdManager>(Ads);
			Frames(2);
		}

		public void Frames(int count)
		{
			for (var i = 0; i < count; i++)
			{
				Game.RunOneFrame();
			}
		}

		/// <summary>
		/// Plays until the condition holds (at most ten seconds of play).
		/// </summary>
		public void Until(Func<bool> condition, string what)
		{
			// 600 frames at 60 frames a second. The condition is checked once more after the loop
			// so that a timeout fails with its message.
			for (var i = 0; i < 600 && !condition(); i++)
			{
				Frames(1);
			}
			Assert.True(condition(), $"timed out waiting for {what}");
		}

		/// <summary>
		/// Waits for the screen to be shown and ready, and returns it.
		/// </summary>
		public T Shown<T>() where T : WidgetScreen
		{
			Until(() => Screens.FindScreens<T>().Any(x => x.IsActive || x.HasFocus), typeof(T).Name);
			// When several screens of the type are open, the last one found is returned.
			return Screens.FindScreens<T>().Last();
		}

		public void Gone<T>() where T : WidgetScreen
		{
			Until(() => Screens.FindScreens<T>().Count == 0, $"{typeof(T).Name} to leave");
		}

		/// <summary>
		/// Depth first, with each layout before its children, so First finds the outermost match.
		/// </summary>
		public static IEnumerable<IScreenItem> Items(IEnumerable<IScreenItem> items)
		{
			foreach (var item in items)
			{
				yield return item;
				if (item is Layout layout)
				{
					foreach (var child in Items(layout.Items))
					{
						yield return child;
					}
				}
			}
		}

		public static IEnumerable<string> Texts(WidgetScreen screen)
		{
			return Items(screen.Items).OfType<Label>().Select(x => x.Text);
		}

		/// <summary>
		/// Clicks the middle of the item, where the player would put a finger; true when something took the click.
		/// </summary>
		public bool Tap(IScreenItem item)
		{
			// The click result is read before the frames run; the frames let the click's effects
			// play out.
			var taken = Screens.HandleClick(new ClickEventArgs { Position = item.Rect.Center.ToVector2() });
			Frames(2);
			return taken;
		}

		/// <summary>
		/// Clicks the label with this text on the screen.
		/// </summary>
		public void Click(WidgetScreen screen, string text)
		{
			// First throws when no label has this text.
			Assert.True(Tap(Items(screen.Items).OfType<Label>().First(x => x.Text == text)), $"nothing took the click on {text}");
		}

		/// <summary>
		/// Clicks "Begin!" and waits for the main menu.
		/// </summary>
		public MainMenuScreen SignIn()
		{
			Click(Shown<MainMenuBackgroundScreen>(), "Begin!");
			Gone<MainMenuBackgroundScreen>();
			return Shown<MainMenuScreen>();
		}

		public void Dispose()
		{
			Game.Dispose();
			// The writer used by the game is left behind, and standard output is reopened with
			// AutoFlush so that later output is not held back.
			System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
		}
	}
}
