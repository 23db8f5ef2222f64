// Stand-in for the Android system's start of the app: creates the [Activity(MainLauncher = true)] class and runs its lifecycle.
using System;
using LanguageGame.Android;

namespace AndroidHost
{
	/// <summary>Starts Language Warriors as Android would.</summary>
	public static class Program
	{
		public static void Main()
		{
			var activity = new Activity1();

			// Activity1.OnFinish calls MoveTaskToBack(true) when the player leaves from the main menu: here that ends the program.
			activity.MovedTaskToBack += (sender, e) => Environment.Exit(0);

			// OnCreate creates Game1 and calls Run(), which blocks here (unlike on Android) until the window closes.
			activity.PerformCreate(null);
			activity.PerformResume();
		}
	}
}
