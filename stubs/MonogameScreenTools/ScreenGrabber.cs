// Stand-in for the MonogameScreenTools library: the screen recorder (the real one grabs frames for a GIF). Written from the project's call sites.
namespace MonogameScreenTools
{
	/// <summary>
	/// Records the screen while enabled; a service in Game.Services.
	/// </summary>
	public interface IScreenGrabber
	{
		bool Enabled { get; set; }
	}

	/// <summary>
	/// Holds the switch only: nothing is recorded here.
	/// </summary>
	public class ScreenGrabber : IScreenGrabber
	{
		public bool Enabled { get; set; }
	}
}
