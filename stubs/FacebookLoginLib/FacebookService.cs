// Stand-in for FacebookLoginLib.Android: the Facebook sign-in service Activity1 creates and hands to Game1; no sign-in here.
using Android.Content;

namespace FacebookLoginLib.Android
{
	/// <summary>The Facebook sign-in service.</summary>
	public class FacebookService
	{
		public FacebookCallbackManager CallbackManager { get; } = new FacebookCallbackManager();
	}

	/// <summary>Receives the activity results of the Facebook sign-in screen.</summary>
	public class FacebookCallbackManager
	{
		public void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
		}
	}
}
