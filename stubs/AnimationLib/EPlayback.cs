// Stand-in for the AnimationLib library: only its playback modes are used by the project. Written from the project's call sites.
namespace AnimationLib
{
	/// <summary>
	/// How an animation plays.
	/// </summary>
	public enum EPlayback
	{
		Forward,
		PlayOnce
	}
}
