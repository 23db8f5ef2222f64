// Stand-in for the AudioBuddy library: there is no sound card here, so it only remembers which music should be playing. Written from the project's call sites.
using FilenameBuddy;

namespace AudioBuddy
{
	/// <summary>
	/// Plays nothing; keeps the name of the current music and the pause flag.
	/// </summary>
	public static class AudioManager
	{
		/// <summary>
		/// The music that would be playing (its relative file name), or null.
		/// </summary>
		public static string CurrentMusic { get; private set; }

		public static bool IsPaused { get; private set; }

		public static void PlayMusic(Filename file, bool loop, float volume)
		{
			CurrentMusic = file?.GetRelFilename();
		}

		public static void PushMusic(Filename file, bool loop, float volume)
		{
			PlayMusic(file, loop, volume);
		}

		/// <summary>
		/// The music would fade out over the given seconds; here it stops at once.
		/// </summary>
		public static void FadeMusic(float seconds)
		{
			CurrentMusic = null;
		}

		public static void Pause(bool pause)
		{
			IsPaused = pause;
		}
	}
}
