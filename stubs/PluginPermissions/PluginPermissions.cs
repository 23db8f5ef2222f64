// Stand-in for Plugin.Permissions: the activity forwards permission answers; nothing asks for permissions here.
using Android.Content.PM;

namespace Plugin.Permissions
{
	/// <summary>The permissions plugin.</summary>
	public class PermissionsImplementation
	{
		public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

		public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
		}
	}
}
