// Stand-in for the ClutchPlayBuddy library: collects the player's "clutch plays" (the real one makes a clip of them). Written from the project's call sites.
using System.Collections.Generic;

namespace ClutchPlayBuddy
{
	/// <summary>
	/// Told about notable plays; a service in Game.Services.
	/// </summary>
	public interface IClutchPlayListener
	{
		void Reset();

		void AddPlay(int heuristic, string message);
	}

	/// <summary>
	/// Remembers the plays since the last Reset.
	/// </summary>
	public class ClutchPlayListener : IClutchPlayListener
	{
		public List<(int Heuristic, string Message)> Plays { get; } = new List<(int Heuristic, string Message)>();

		public void Reset()
		{
			Plays.Clear();
		}

		public void AddPlay(int heuristic, string message)
		{
			Plays.Add((heuristic, message));
		}
	}
}
