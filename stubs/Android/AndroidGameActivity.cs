// Stand-in for MonoGame's Android AndroidGameActivity (not in DesktopGL): the activity base class Activity1 derives from.
namespace Microsoft.Xna.Framework
{
	/// <summary>MonoGame's Android activity; here just the Android activity stand-in.</summary>
	public class AndroidGameActivity : Android.App.Activity
	{
	}
}
